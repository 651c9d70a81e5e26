/*
 * Joins the short names of classes from the first bound value into one comma-separated display
 * string for a WPF multi-binding. It accepts either a list of event-class links or a list of
 * classes, and it only converts in one direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    public class EventsClassesConverter:IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string displayString = "";
            // Only values[0] is read. Any other type yields the empty string.
            if (values[0] is resources.ObservableList<competition.EventsClasses>)
            {

                foreach (competition.EventsClasses item in (resources.ObservableList<competition.EventsClasses>)values[0])
                {
                    // Links with no class are skipped, so they add no empty entry.
                    if (item.Class != null)
                    {
                        displayString = displayString + item.Class.Short + ", ";
                    }
                }

                // Removes the trailing separator, so "A, B, " becomes "A, B".
                return displayString.TrimEnd(' ', ',');
            }

            if (values[0] is resources.ObservableList<competition.Class>)
            {

                foreach (competition.Class item in (resources.ObservableList<competition.Class>)values[0])
                {
                    if (item != null)
                    {
                        displayString = displayString + item.Short + ", ";
                    }
                }

                return displayString.TrimEnd(' ', ',');
            }

            return displayString;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion back yields null.
            return null;
        }
    }
}
