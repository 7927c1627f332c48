using System;
using System.Linq;
using System.Windows.Data;

namespace SM500Lib
{
    public class TimeConverter : IValueConverter
    {
        private int offset = 0;
        #region IValueConverter Members

        /// <summary>
        /// conversion to time string
        /// </summary>
        /// <param name="value">seconds since 2000</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>short time string</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            long seconds = 0;
            DateTime date = DateTime.MinValue;

            try
            {
                // need to set offset
                offset = DateTime.Now.IsDaylightSavingTime() ? 3600 : 0;

                // convert to local time
                seconds = System.Convert.ToInt64(value) - offset;

                // calculate date for local time
                date = DateTime.FromFileTime((TimeSpan.TicksPerSecond * seconds) + new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime());
            }
            catch
            {
            }

            return date.ToShortTimeString();
        }

        /// <summary>
        /// conversion back is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    public class ShortDateConverter : IValueConverter
    {
        
        private int offset = 0;
        #region IValueConverter Members

        /// <summary>
        /// conversion to date string
        /// </summary>
        /// <param name="value">seconds since 2000</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>short date string</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            long seconds = 0;
            DateTime date = DateTime.MinValue;

            try
            {
                // need to set offset
                offset = DateTime.Now.IsDaylightSavingTime() ? 3600 : 0;

                // convert to local time
                seconds = System.Convert.ToInt64(value) - offset;

                // calculate date for local time
                date = DateTime.FromFileTime((TimeSpan.TicksPerSecond * seconds) + new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime());
            }
            catch
            {
            }

            return date.ToShortDateString();
        }

        /// <summary>
        /// conversion from date or date string to seconds
        /// </summary>
        /// <param name="value">date or date string</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>seconds since 2000</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Int64 filetime;
            Int64 datetime;
            UInt32 spantime;
            DateTime date;

            if (value is DateTime)
            {
                try
                {
                    filetime = ((DateTime)value).ToFileTime();          // the filetime contains daylight saving time
                    datetime = new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime();
                    filetime -= datetime;
                    spantime = checked((UInt32)(filetime / TimeSpan.TicksPerSecond));
                    date = DateTime.FromFileTime(TimeSpan.TicksPerSecond * spantime + datetime);     // the local date, correct offset from above
                    if (date.IsDaylightSavingTime())
                    {
                       spantime += 3600; // remove daylight stuff
                    }
                    return spantime;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                // Fragment - string to datetime
                try
                {
                    filetime = DateTime.Parse((string)value).ToFileTime();          // the filetime contains daylight saving time
                    datetime = new DateTime(2000, 1, 1, 0, 0, 0).ToFileTime();
                    filetime -= datetime;
                    spantime = checked((UInt32)(filetime / TimeSpan.TicksPerSecond));
                    date = DateTime.FromFileTime(TimeSpan.TicksPerSecond * spantime + datetime);     // the local date, correct offset from above
                    if (date.IsDaylightSavingTime())
                    {
                        spantime += 3600; // remove daylight stuff
                    }
                    return spantime;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
