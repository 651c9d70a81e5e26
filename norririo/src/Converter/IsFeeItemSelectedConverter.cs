/*
 * Links a bool binding, such as a check box, to whether a FeeItem is attached. Convert returns
 * true when values[1] is a Competitor with a CompetitorFeeItem for the FeeItem in values[0], or an
 * Entry with an EntryExtraFee whose ExtraFee has that FeeItem. ConvertBack reads the FeeItem from
 * the parameter element's DataContext and the Entry from its Tag, adds or removes the matching
 * EntryExtraFee, and then passes the changed entities to GlobalListener.Instance.NotifyNetwork.
 * ConvertBack handles entries only, never competitors.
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
  public class IsFeeItemSelectedConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Unset values, which can occur while the bindings are still resolving, give false.
      if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
        return false;

      FeeItem fi;
      Competitor co;

      try
      {
        // A value of the wrong type throws InvalidCastException here, and the catch below turns it
        // into false.
        fi = (FeeItem)values[0];
        if (fi == null)
          return false;

        if (values[1] == null)
          return false;

        co = values[1] as Competitor;
        if (co != null)
        {
          if (co.CompetitorFeeItems.Any(f => f.FeeItem == fi))
            return true;
        }
        else
        {
          Entry entry = values[1] as Entry;
          if (entry != null && entry.EntryExtraFees.Any(f => f.ExtraFee.FeeItem == fi))
            return true;
        }
      }
      catch (Exception)
      {
        return false;
      }

      return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes,
        object parameter, System.Globalization.CultureInfo culture)
    {
      // The parameter must be a FrameworkElement whose DataContext holds the FeeItem and whose Tag
      // holds the Entry; any other Tag type makes the cast throw.
      FrameworkElement fe = (FrameworkElement)parameter;
      FeeItem fi = fe.DataContext as FeeItem;
      Entry entry = (Entry)fe.Tag;
      bool val = (bool)value;

      if (fi == null || entry == null)
        return null;

      // The entry is always sent in the change list, even when no fee row gets added.
      List<EntityBase> changes = new List<EntityBase>();
      changes.Add(entry);

      if (val)
  {
        // This check prevents a second fee row when the fee item is already attached.
        if (!entry.EntryExtraFees.Any(f => f.ExtraFee.FeeItem == fi))
        {
          Class cl = entry.Class;
          // An entry without a class falls back to the first class of its round; if the round has
          // no classes, cl stays null and is passed on as null.
          if (cl == null)
            cl = entry.Round.Classes.FirstOrDefault();
          
          ExtraFee fee = entry.Round.Event.Competition.GetExtraFee(fi, cl, entry.Round.Event); 

          // If the competition has no ExtraFee for this fee item, class and event, nothing is
          // added, but the entry is still notified.
          if (fee != null)
          {
            EntryExtraFee entryFee = new EntryExtraFee(entry.Serie);
            entryFee.ExtraFee = fee;
            entryFee.Entry = entry;
            entryFee.UpdateNavigation();
            
            changes.Add(entryFee);
          }
        }
      }
      else
  {
        // Only the first matching fee row is taken, and its navigations are removed; the change
        // list then holds only the entry.
        EntryExtraFee entryFee = entry.EntryExtraFees.FirstOrDefault(c => c.ExtraFee.FeeItem == fi);
        if (entryFee != null)
        {
          entryFee.DeleteNavigations();
        }
      }
      GlobalListener.Instance.NotifyNetwork("this", changes, null, null);

      // Hands back the same pair that Convert receives as its source values.
      return new object[] { fi, entry };
    }
  }
}
