/*
 * Maps a LiveEventState to a background brush, with each known state getting its own color. Null
 * and string values get a transparent brush, and every call creates a new SolidColorBrush.
 * ConvertBack is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.Converter
{
  public class LiveEventStateColorConverter : IValueConverter
  {

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null)
        return new SolidColorBrush(Colors.Transparent);

      // A string, for example placeholder text bound in place of the state, is treated like null.
      if (value is string)
        return new SolidColorBrush(Colors.Transparent);

      // Any other value must unbox to LiveEventState, or this cast throws.
      switch ((LiveEventState)value)
      {
        case LiveEventState.None:
          return new SolidColorBrush(Colors.LightGray);
        case LiveEventState.StartlistAvailable:
          return new SolidColorBrush(Colors.PaleVioletRed);
        case LiveEventState.InProgress:
          return new SolidColorBrush(Colors.Orange);
        case LiveEventState.Finished:
          return new SolidColorBrush(Colors.LightGreen);
        // Values outside the four named states get Salmon.
        default:
          return new SolidColorBrush(Colors.Salmon);
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
