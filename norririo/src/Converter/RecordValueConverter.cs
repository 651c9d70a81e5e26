/*
 * Converts a record's numeric value to display text, and typed text back to a number. Both
 * directions take the record from the value, then the parameter, then the DataContext of a
 * parameter element. They then find the matching event definition in the static JSON store by
 * short or international short name. The event type decides whether the value is formatted and
 * parsed as a single-event result with the event's measure or handled as a plain number.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using Record = norririo.competition.Record;

namespace norririo.Converter
{
    public class RecordValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Record record = null;
            var rec = value as Record;
            if (rec != null)
            {
                record = rec;
            }
            else
            {
                var rec2 = parameter as Record;
                if (rec2 != null)
                {
                    record = rec2;
                }
                else
                {
                    var fe = parameter as FrameworkElement;
                    if (fe != null)
                    {
                        var rec3 = fe.DataContext as Record;
                        if (rec3 != null)
                        {
                            record = rec3;
                        }
                    }
                }
            }
            // With no record found, the result is the number -1 rather than text.
            if (record == null)
                return -1;

            // Matching ignores case, and the first event whose short or international short name
            // matches is used.
            var j = StaticJsonStore.JEvents.Values.FirstOrDefault(je => je.Shortname.ToLower() == record.EventShort.ToLower()
                                                                    || je.ShortnameInternational.ToLower() == record.EventShortInternational.ToLower());

            if (j == null)
                return -1;

            var type = j.Type;
            double val = record.Value;
            // Single events use the record's own formatting with the event's measure. Other event
            // types show the raw value.
            if (EventTypeHelper.isSingleEvent(type))
            {
                return record.OutputValue(j.strTypeMeasure);
            }
            else
            {
                double db = val;
                // ToString here uses the current thread culture, not the converter's culture
                // argument.
                return db.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Record record = null;
            var rec = value as Record;
            if (rec != null)
            {
                record = rec;
            }
            else
            {
                var rec2 = parameter as Record;
                if (rec2 != null)
                {
                    record = rec2;
                }
                else
                {
                    var fe = parameter as FrameworkElement;
                    if (fe != null)
                    {
                        var rec3 = fe.DataContext as Record;
                        if (rec3 != null)
                        {
                            record = rec3;
                        }
                    }
                }
            }
            // ConvertBack resolves the record in the same order as Convert.
            if (record == null)
                return -1;

            // This lookup compares the names exactly, including case.
            var j = StaticJsonStore.JEvents.Values.FirstOrDefault(je => je.Shortname == record.EventShort
                                                                        || je.ShortnameInternational == record.EventShortInternational);

            if (j == null)
                return -1;

            EventType type = j.Type;
            double val = 0;
            // Empty input gives -1 before any parsing starts.
            if ((string)value == "")
                return -1;

            try
            {
                if (EventTypeHelper.isSingleEvent(type))
                {
                    // Runs not measured in metres or points are parsed from time strings into
                    // milliseconds. Endurance runs use the overload that takes a ref counter and
                    // the "h" argument.
                    if (EventTypeHelper.isRun(type) && !ValueFormatHelper.ValueFormatIsMeterOrPoints(j.strTypeMeasure))
                    {
                        if (EventTypeHelper.isEndurance(type))
                        {
                            int dot = 0;
                            val = TextHelper.TimestringToMilliseconds((string)value, ref dot, "h");
                        }
                        else
                        {
                            val = TextHelper.TimestringToMilliseconds((string)value);
                        }
                    }
                    else
                    {
                        // All other single events, including runs measured in metres or points,
                        // are parsed as technical values using the event's measure.
                        val = TextHelper.TechStringToValue((string)value, j.strTypeMeasure);
                    }
                }
                else
                {
                    // Events that are not single events expect a plain number, parsed with the
                    // current culture.
                    val = double.Parse(value.ToString());
                }
            }
            catch (Exception)
            {
                // Any parse failure becomes 0, so bad input yields zero instead of -1.
                val = 0;
            }
            return val;
        }
    }
}
