/*
 * Maps one bit of a 32-bit status word to a boolean, with the bit index given as the converter
 * parameter; converting back yields a word with only that bit set, or 0.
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
  [ValueConversion(typeof(UInt32), typeof(bool))]
  public class StatusFlagConverter : IValueConverter
  {
    // converts the status bit given by the parameter to boolean
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      Boolean retValue = false;
      try
      {
        int intParam = int.Parse(parameter.ToString());
        // An index outside 0 to 31 leaves false, and a non-integer parameter or a value that is
        // not a boxed UInt32 throws into the empty catch, also giving false.
        if(intParam >= 0 && intParam < 32)
        {
          // For index 3 the mask is 8, so a value of 10 (binary 1010) gives true.
          UInt32 mask_ = (UInt32)(1 << intParam);
          retValue = ((UInt32)value & mask_) != 0;
        }
      }
      catch
      { }
      return retValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      UInt32 retVal = 0;
      try
      {
        Boolean converted = (Boolean)value;
        if(converted)
        {
          int intParam = int.Parse(parameter.ToString());
          if(intParam >= 0 && intParam < 32)
          {
            retVal = (UInt32)(1 << intParam);
          }
        }
      }
      catch
      { }
      return retVal;
    }
  }
}
