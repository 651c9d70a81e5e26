/*
 * Shows a control when any event in the bound values has IsUBSKidsCup, IsMilleGruyere or
 * IsVisanaSprint set. The events come from the first bound IList<Event>, or failing that from the
 * first bound Competition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
  public class KidsCupToVisibilityConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      bool ret = false;
      // With a null values array, or with neither an event list nor a competition bound, events
      // stays null and the result is false.
      var events = values?.OfType<IList<Event>>().FirstOrDefault() ??
                   (values?.OfType<Competition>().FirstOrDefault()?.Events);
      if (events != null)
      {
        ret = events.Any(e => e.IsUBSKidsCup || e.IsMilleGruyere || e.IsVisanaSprint);
      }

      // A bool target gets the raw flag; every other target type, including null, gets a
      // Visibility.
      if (targetType != null && targetType == typeof(bool))
      {
        return ret;
      }

      return ret ? Visibility.Visible : Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
