/*
 * Links a bool binding to whether an AlternativeEvaluation is selected for an Entry. Convert
 * returns true when the entry's FreeEvaluations list contains the evaluation's ObjId. ConvertBack
 * gets the evaluation from the parameter element's DataContext and the entry from its Tag, adds or
 * removes that id to match the bool, and then notifies GlobalListener.Instance.NotifyNetwork with
 * the entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;


namespace norririo.Converter
{
  public class IsFreeEvalSelectedConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
        return false;

      AlternativeEvaluation ae;
      Entry entry;

      try
      {
        // If either value has the wrong type, the cast throws and the method returns false.
        ae = (AlternativeEvaluation)values[0];
        entry = (Entry)values[1];
      }
      catch (Exception)
      {
        return false;
      }

      if (ae == null || entry == null)
        return false;

      if (entry.FreeEvaluations.Contains(ae.ObjId))
        return true;

      return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes,
        object parameter, System.Globalization.CultureInfo culture)
    {
      FrameworkElement fe = (FrameworkElement)parameter;
      AlternativeEvaluation ae = fe.DataContext as AlternativeEvaluation;
      Entry entry = (Entry)fe.Tag;
      bool val = (bool)value;

      if (ae == null || entry == null)
        return null;

      if (val)
      {
        // This check keeps each ObjId in the list at most once.
        if (!entry.FreeEvaluations.Contains(ae.ObjId))
        {
          entry.FreeEvaluations.Add(ae.ObjId);
        }
      }
      else
      {
        if (entry.FreeEvaluations.Contains(ae.ObjId))
        {
          entry.FreeEvaluations.Remove(ae.ObjId);
        }
      }
      // The notification is sent even when the list did not change, for example when an id that is
      // already present is checked again.
      GlobalListener.Instance.NotifyNetwork("this", entry, null, null);

      return new object[] { ae, entry };
    }
  }
}
