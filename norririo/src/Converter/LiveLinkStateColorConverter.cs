/*
 * Maps a LiveLinkState to a status brush, using white for null or string values. Connected and
 * Reconnected share LawnGreen, while None, Reconnecting and any unnamed value share Yellow. Every
 * call returns a new SolidColorBrush, and ConvertBack is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.Converter
{
  public class LiveLinkStateColorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null)
        return new SolidColorBrush(Colors.White);

      // A string value is treated like null, so both of them show as white rather than as a state
      // color.
      if (value is string)
        return new SolidColorBrush(Colors.White);

      // A value that is neither null nor a string must unbox to LiveLinkState, or this cast
      // throws.
      switch ((LiveLinkState)value)
      {
        case LiveLinkState.None:
          return new SolidColorBrush(Colors.Yellow);
        case LiveLinkState.Connecting:
          return new SolidColorBrush(Colors.GreenYellow);
        case LiveLinkState.Connected:
          return new SolidColorBrush(Colors.LawnGreen);
        case LiveLinkState.Disconnected:
          return new SolidColorBrush(Colors.OrangeRed);
        case LiveLinkState.Reconnected:
          return new SolidColorBrush(Colors.LawnGreen);
        case LiveLinkState.Reconnecting:
          return new SolidColorBrush(Colors.Yellow);
        case LiveLinkState.HardResetReconnecting:
          return new SolidColorBrush(Colors.Red);
        case LiveLinkState.Slow:
          return new SolidColorBrush(Colors.LightCoral);
        // A value with no named case looks the same as None.
        default:
          return new SolidColorBrush(Colors.Yellow);
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
