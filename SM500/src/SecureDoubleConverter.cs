/*
 * WPF value converter that shows a double as text with at most one decimal place and parses edited
 * text back, mapping unusable values to an empty string or NaN instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO.Ports;
using System.Globalization;

namespace SM500
{
  [ValueConversion(typeof(double), typeof(string))]
  public class SecureDoubleConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      String strVal = String.Empty;
      try
      {
        double val = (double)value;
        // Infinity and NaN stay as the empty string; otherwise 3.14 becomes "3.1" and 2.0 becomes
        // "2".
        if(!(Double.IsInfinity(val) || Double.IsNaN(val)))
          strVal = String.Format(culture, "{0:0.#}", val);
      }
      catch
      {
        strVal = String.Empty;
      }
      return strVal;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double retVal = 0;
      try
      {
        retVal = Double.Parse(value.ToString(), culture);
      }
      catch
      {
        // Unparsable text yields NaN, which Convert then renders as an empty string.
        retVal = Double.NaN;
      }

      return retVal;
    }
  }
}
