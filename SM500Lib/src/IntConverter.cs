using System;
using System.Linq;
using System.Windows.Data;

namespace SM500Lib
{
    public class IntConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// conversion
        /// </summary>
        /// <param name="value">wert in</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">parameter to devide wert</param>
        /// <param name="culture"></param>
        /// <returns>wert / parameter</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            short wert = 0;
            double devider = 10.0;
            int rounding = 0;
            double result = 0;
            string param = string.Empty;
            string format = string.Empty;

            try
            {
                // extract parameter on split character ':'
                if (parameter != null)
                {
                    string[] strings = parameter.ToString().Split(':');
                    if (strings.Length > 0)
                    {
                        format = strings[0];
                        if (strings.Length > 1)
                        {
                            param = strings[1];
                        }
                    }
                }

                wert = System.Convert.ToInt16(value);

                // there is a divider
                if (!string.IsNullOrEmpty(param))
                {
                    devider = System.Convert.ToDouble(param);
                }

                // set rounding depens on divider
                // ten means rounding 1 digit after komma
                if (devider == 10) rounding = 1;
                if (devider == 100) rounding = 2;
                if (devider == 1000) rounding = 3;

                // conversion
                result = Math.Round((float)(wert / devider), rounding);

                // check if a format is asked
                if (!string.IsNullOrEmpty(format))
                    return result.ToString(culture) + format;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// conversion from double string to int16
        /// </summary>
        /// <param name="value">double string</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>multiplicated value and parameter</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double wert = 0.0;
            double devider = 10.0;

            try
            {
                // there is a parameter
                if (parameter != null)
                {
                    string[] param = parameter.ToString().Split(':');

                    // get rid off the format shown behind the value
                    if (param[0].Trim().Length > 0)
                        value = value.ToString().Replace(param[0].Trim(), "");

                    // there is a second parameter
                    if (param.Length > 1)
                        devider = System.Convert.ToDouble(param[1]);
                }

                wert = System.Convert.ToDouble(value, culture);
            }
            catch
            {
                return null;
            }

            return (short)Math.Round(wert * devider);
        }

        #endregion
    }
}
