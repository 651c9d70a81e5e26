/*
 * Binds a combo box's selection to the marking a performance carries for one class. Both
 * directions work on a KeyValuePair of Class and Performance. Convert reads the Marking of the
 * PerformanceMarking whose Class matches. ConvertBack writes the chosen Marking into that
 * PerformanceMarking, creating it and adding it to the performance's Markings if none exists yet.
 */
using Statistica.Datamodel;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Statistica.Converter
{
    public class MarkingsSelectionSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A value that is not such a pair fails this cast, and the catch returns null.
                KeyValuePair<Class, Performance> s = (KeyValuePair<Class, Performance>)value;
                Performance per = s.Value;
                Class cls = s.Key;
                if (per == null || cls == null)
                    return null;
                PerformanceMarking pm = per.Markings.FirstOrDefault(m => m.Class == cls);
                // With no marking for this class, the display string "Keine" is returned in place
                // of a Marking.
                if (pm == null)
                    return "Keine";
                return pm.Marking;

            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is ComboBox)
            {
                // The pair comes from the DataContext of the ComboBox passed as the converter
                // parameter, because the selected value alone does not say which class and
                // performance it belongs to. Without a ComboBox parameter, null is returned.
                KeyValuePair<Class, Performance> s = (KeyValuePair<Class, Performance>)(parameter as ComboBox).DataContext;
                Marking mark = value as Marking;
                Performance per = s.Value;
                Class cls = s.Key;
                PerformanceMarking pm = per.Markings.FirstOrDefault(m => m.Class == cls);
                if (pm == null)
                {
                    pm = new PerformanceMarking();
                    pm.Performance = per;
                    pm.Class = cls;
                    per.Markings.Add(pm);
                }
                // A selected value that is not a Marking is stored as null.
                pm.Marking = mark;
                return s;
            }

            return null;
        }

    }
}
