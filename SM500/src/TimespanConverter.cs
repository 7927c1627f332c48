/*
 * Displays a TimeSpan as hours:minutes:seconds text and parses such text back for two-way binding.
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
  [ValueConversion(typeof(TimespanConverter), typeof(string))]
  public class TimespanConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      String strSerial = String.Empty;
      if(value != null)
      {
        TimeSpan span = (TimeSpan)value;
        // Hours come from the truncated TotalHours, so days are folded in: 1 day 2 h 5 min 3 s
        // shows as "26:05:03".
        strSerial = ((int)span.TotalHours).ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
      }

      return strSerial;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      TimeSpan retValue = TimeSpan.Zero;
      if(value != null)
      {
        // user entered a string
        String vals = (String)value;
        string[] timeVals = vals.Split(new Char[] { ':' });
        // Fewer than three colon-separated parts leaves TimeSpan.Zero, and any parts beyond the
        // third are ignored.
        if(timeVals.Length > 2)
        {
          try
          {
            int h = Int32.Parse(timeVals[0]);
            int m = Int32.Parse(timeVals[1]);
            int s = Int32.Parse(timeVals[2]);

            retValue = new TimeSpan(h, m, s);
          }
          catch
          {
            // Non-numeric parts, or a total outside the TimeSpan range, return UnsetValue so the
            // binding does not write to the source.
            return DependencyProperty.UnsetValue;
          }
        }
      }

	    return retValue;
    }
  }
}
