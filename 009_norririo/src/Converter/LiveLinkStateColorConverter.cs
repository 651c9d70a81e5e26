using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.Converter
{
  /// <summary>
  /// Colours the live link state; a missing or string value shows white.
  /// </summary>
  public class LiveLinkStateColorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null)
        return new SolidColorBrush(Colors.White);

      // A string value is caught here because the enum cast below would throw on it.
      if (value is string)
        return new SolidColorBrush(Colors.White);

      switch ((LiveLinkState)value)
      {
        case LiveLinkState.Disabled:
          return new SolidColorBrush(Colors.Yellow);
        // Waiting and running states share green shades.
        case LiveLinkState.WaitCompetitionStart:
          return new SolidColorBrush(Colors.GreenYellow);
        case LiveLinkState.OnlineCompetitionRunning:
          return new SolidColorBrush(Colors.LawnGreen);
        case LiveLinkState.OnlineCompetitionStopping:
          return new SolidColorBrush(Colors.OrangeRed);
        case LiveLinkState.OnlineEventRunning:
          return new SolidColorBrush(Colors.LawnGreen);
        case LiveLinkState.XmlSending:
          return new SolidColorBrush(Colors.Yellow);
        case LiveLinkState.RenderingErrors:
          return new SolidColorBrush(Colors.Red);
        case LiveLinkState.AuthenticationFailed:
          return new SolidColorBrush(Colors.LightCoral);
        // States without a colour of their own show yellow, the same as disabled.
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
