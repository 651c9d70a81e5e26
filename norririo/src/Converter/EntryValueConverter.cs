/*
 * Formats an entry's result value for display and parses typed text back into a numeric result.
 * The entry is taken from the converter parameter, either directly or from a FrameworkElement's
 * DataContext, not from the bound value. Parsing picks a time, technical or points parser from the
 * round's event type and value format. As a side effect it can flag the entry's value as manual.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class EntryValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            // Convert ignores value; the displayed text is produced by EntryHelper from the whole
            // entry.
            Entry ent = null;
            if(parameter is Entry)
            {
                ent = (Entry)parameter;
            } else if(parameter is FrameworkElement)
            {
                FrameworkElement fe = (FrameworkElement)parameter;
                if (fe.DataContext != null)
                {
                    if (fe.DataContext is Entry)
                    {
                        ent = (Entry)fe.DataContext;
                    }
                }
            }


            if (ent == null)
                return null;

            return EntryHelper.EntryValueToString(ent);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Entry ent = null;
            if (parameter is Entry)
            {
                ent = (Entry)parameter;
            }
            else if (parameter is FrameworkElement)
            {
                FrameworkElement fe = (FrameworkElement)parameter;
                if (fe.DataContext != null)
                {
                    if (fe.DataContext is Entry)
                    {
                        ent = (Entry)fe.DataContext;
                    }
                }
            }

            // -1 marks input that cannot be tied to an entry and round, or empty text. This keeps
            // it apart from the 0 returned when parsing fails.
            if (ent == null)
                return -1;

            double result = 0;

            if ((string) value == "")
                return -1;

            if (ent == null)
                return -1;

            if (ent.Round == null)
                return -1;

            try
            {
                if (EventTypeHelper.isSingleEvent(ent.Round.Event.Type))
                {
                    // Runs are parsed as times unless the event's value format is meters or
                    // points. In that case they go through the technical parser like field events.
                    if (EventTypeHelper.isRun(ent.Round.Event.Type) && !ent.Round.Event.ValueFormatIsMeterOrPoints)
                    {
                        // resolution starts at 2 and is passed by ref. After parsing, a value of 1
                        // marks the time as manual, and that flag is written to the entry.
                        int resolution = 2;
                        result = TextHelper.TimestringToMilliseconds((string)value, ref resolution, ent.Round.Event.ValueFormat);
                        ent.EntryValueIsManual = resolution == 1;
                    }
                    else
                    {
                        result = TextHelper.TechStringToValue((string)value, ent.Round.Event.ValueFormat);
                    }

                }
                else
                {
                    // Events that are not single events take the text as points.
                    result = TextHelper.PointsToValue((string)value);
                }
            }
            catch (Exception)
            {
                // Any parse exception becomes 0 instead of reaching the binding.
                result = 0;
            }

            return result;
        }
    }
}
