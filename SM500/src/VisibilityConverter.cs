/*
 * Maps true to Visible and anything else to Hidden, and back again; Hidden rather than Collapsed
 * keeps the element's layout space.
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
  // converts a boolean to Visibility
  [ValueConversion(typeof(bool), typeof(Visibility))]
  public class VisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      Visibility visibility = Visibility.Hidden;
      try
      {
        // A null or non-boolean value makes the unboxing throw, so the catch yields Hidden.
        bool isVisible = (bool)value;
        if(isVisible)
          visibility = Visibility.Visible;
        else
          visibility = Visibility.Hidden;
      }
      catch
      {
        visibility = Visibility.Hidden;
      }
      return visibility;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      bool isVisible = false;
      try
      {
        Visibility visibility = (Visibility)value;
        // Only Visible maps to true; Hidden, Collapsed and non-Visibility values all give false.
        if(visibility == Visibility.Visible)
          isVisible = true;
        else
          isVisible = false;
      }
      catch
      {
        isVisible = false;
      }
      return isVisible;
    }
  }
}
