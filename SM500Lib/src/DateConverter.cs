using System;
using System.Linq;
using System.Windows.Data;

namespace SM500Lib
{
    public class DateConverter : IValueConverter
    {
        private int offset = 0;
        #region IValueConverter Members

        /// <summary>
        /// conversion to date
        /// </summary>
        /// <param name="value">seconds since 2000</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>local date</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            long seconds = 0;
            DateTime date = DateTime.MinValue;

            // need to set offset
            offset = DateTime.Now.IsDaylightSavingTime() ? 3600 : 0;

            try
            {
                // convert to local time
                seconds = System.Convert.ToInt64(value) - offset;

                // calculate date for local time
                date = DateTime.FromFileTime((TimeSpan.TicksPerSecond * seconds) + new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime());
            }
            catch
            {
            }

            return date;
        }

        /// <summary>
        /// conversion from date to int
        /// </summary>
        /// <param name="value">date</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>seconds since 2000</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = DateTime.MinValue;

            // need to set offset
            offset = DateTime.Now.IsDaylightSavingTime() ? 3600 : 0;

            int seconds = 0;
            try
            {
                date = System.Convert.ToDateTime(value);
                seconds = (int)((date.ToFileTime() - new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime()) / TimeSpan.TicksPerSecond) + offset;
            }
            catch
            {
                return null;
            }

            return seconds;
        }
        #endregion
    }
}
