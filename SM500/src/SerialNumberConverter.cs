/*
 * Shows a 16-bit serial number left-padded with dashes to at least five characters, and strips the
 * dashes to parse it back, giving 0 for null or unparsable input.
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
  [ValueConversion(typeof(UInt16), typeof(string))]
  public class SerialNumberConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      String strSerial = String.Empty;
      if(value != null)
      {
        strSerial = ((UInt16)value).ToString();
        // For example 42 becomes "---42", while numbers that already have five digits are
        // unchanged.
        while(strSerial.Length < 5)
        {
          strSerial = strSerial.Insert(0, "-");
        }
      }

      return strSerial;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      UInt16 serialNumber = 0;
      if(value != null)
      {
        String strValue = (String)value;
        // Every dash is removed, not only leading ones, so "--1-2" parses as 12; text above 65535
        // fails and falls to 0.
        strValue = strValue.Replace("-", "");
        try
        {
          serialNumber = UInt16.Parse(strValue);
        }
        catch
        {
          serialNumber = 0;
        }
      }
      return serialNumber;
    }
  }
}
