/*
 * Formats a number for display with a unit after it, and parses that text back into a number. Both
 * directions read the binding parameter as "unit:numberformat". When the unit contains "mg/m", it
 * is shown as "g/m". The value is then divided by 1000 on display and multiplied by 1000 when
 * parsed back.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace SM500Lib
{
    public class UnitConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            float faktor = 1;

            string szParameter = parameter != null ? parameter.ToString() : string.Empty;
            if (szParameter.Contains("mg/m"))
            {
                szParameter = szParameter.Replace("mg/m", "g/m");
                // The ".000" goes on the end of the whole parameter. It lengthens the number
                // format only when there is a ':' part; otherwise it joins the unit text. Example:
                // value 2500 with " mg/m3:0" gives " g/m3:0.000" and factor 0.001, so the result
                // is "2.500 g/m3".
                szParameter += ".000"; // hack to show more digits
                                       // default internal unit for value is mg/m3
                                       // so, we need to devide by one thousand
                faktor = 0.001f;
            }

            double wert = 0;
            try
            {
                wert = System.Convert.ToDouble(value);
                // NaN and infinity show as "---". A value that cannot be converted yields null
                // instead.
                if (Double.IsNaN(wert)) return "---";
                if (Double.IsInfinity(wert)) return "---";
            }
            catch (Exception)
            {
                return null;
            }

            string format = string.Empty;
            string param = string.Empty;
            // extract parameter on split character ':'
            if (parameter != null)
            {
                string[] strings = szParameter.Split(':');
                if (strings.Length > 0)
                {
                    format = strings[0];
                    if (strings.Length > 1)
                    {
                        param = strings[1];
                    }
                }
            }

            // With no ':' part, param stays empty and the number uses the default format, followed
            // by the unit text.
            return string.Format(culture, (faktor * wert).ToString(param, culture) + format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // get rid off parameter string

            double faktor = 1;
            string strFormat = null;
            try
            {
                if (parameter != null)
                {
                    string szParameter = parameter.ToString();
                    if (szParameter.Contains("mg/m"))
                    {
                        // shown in g/m3, so we need to multiply by one thousand
                        szParameter = szParameter.Replace("mg/m", "g/m");
                        faktor = 1000;
                    }

                    string[] strings = szParameter.Split(':');
                    // there is a unit before the format
                    strFormat = strings[0].Replace(" ", "");
                    // Spaces are removed from the unit before it is stripped from the input. So
                    // "2.500 g/m3" leaves "2.500 ", which parses to 2.5 and returns 2500 for an
                    // mg/m parameter.
                    if (strFormat.Length > 0)
                    {
                        value = value.ToString().Replace(strFormat, "");
                    }
                }

                double wert = System.Convert.ToDouble(value, culture);
                return wert * faktor;

            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
