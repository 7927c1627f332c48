/*
 * Shows a DateTime as day/month/year text, with "---" standing for DateTime.MinValue or a non-date
 * value, and parses entered text back.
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
  [ValueConversion(typeof(DateTime), typeof(string))]
  public class ValidDateConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      String retValue = "---";
      if(value != null && value is DateTime)
      {
        if((DateTime)value > DateTime.MinValue)
        {
          // The "/" in a custom format is replaced by the culture's date separator.
          retValue = String.Format(culture, "{0:dd/MM/yyyy}", (DateTime)value);
        }
      }
      return retValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      DateTime retValue = DateTime.MinValue;

      // user entered a string
      String vals = value.ToString();
      // Single-digit day and month are accepted; on failure TryParseExact sets MinValue, which
      // Convert shows as "---".
      DateTime.TryParseExact(vals, "d/M/yyyy", culture, DateTimeStyles.None, out retValue);

      return retValue;
    }
  }
}
