/*
 * Converts a Performance into display text for a WPF multi-binding, and parses typed text back
 * into that Performance. Convert gets the element from the first bound value, or else from the
 * DataContext of the TextBox passed as parameter. It shows fixed labels for cancelled,
 * disqualified or not-finished entries, and otherwise formats the value by the event's measurement
 * type. ConvertBack always takes the element from the TextBox parameter and writes the parsed
 * value onto it, and also the resolution for times and the points for points events. It then saves
 * to the database or recalculates points for the element and its parent. Both methods show errors
 * in a message box.
 */
using System;

using System.Linq;
using System.Windows;
using System.Windows.Data;
using Statistica.Datamodel;
using System.Windows.Controls;
using System.Globalization;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace Statistica.Converter
{
    /// <summary>
    /// Only values[0] of the multi-binding is read, so the binding needs at least one value.
    /// </summary>
    public class PerformanceValueConverter: IMultiValueConverter
    {
        /// <summary>
        /// Set at the start of each ConvertBack call and used for the rest of that call; Convert
        /// does not use it.
        /// </summary>
        private Performance _sourceElement;

        /// <summary>
        /// Erzeugt aus einem <see cref="Performance"/> die Performanceanzeige in <see cref="String"/> 
        /// </summary>
        /// <param name="values"><see cref="Performance"/>Element</param>
        /// <param name="targetType">Typ des Ziels XAML</param>
        /// <param name="parameter">TextBox, deren DataContext ersatzweise verwendet wird</param>
        /// <param name="culture">Aktuelle Kultur</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Performance value = null;
            // A first value that is not a Performance, such as null, makes the converter fall back
            // to the TextBox parameter's DataContext.
            if (values[0] is Performance)
                value = (Performance) values[0];
            else if(parameter is TextBox)
                value = (Performance) (parameter as TextBox).DataContext;
            // Without event class data the measurement type is unknown, so the field shows
            // nothing.
            if (value == null || value.EventsClasses == null)
                return "";
            try
            {
                // Entry states take precedence over any stored value, and a missing or zero value
                // then shows as empty, so an untouched entry displays a blank field.
                if (value.EntryState == EntryState.Can)
                    return "abg.";
                else if (value.EntryState == EntryState.Dsq)
                    return "dsq";
                else if (value.EntryState == EntryState.Dnf)
                    return "aufg.";
                else if (value.Value == null || value.Value == 0)
                    return "";

                string sstring = "";

                // A measurement type not listed below leaves sstring empty.
                switch (value.EventsClasses.Event.Measurement)
                {
                    case MeasurementType.Minutes:
                        sstring = TextHelper.GetTimeMinutesString((double) value.Value, value.Resolution, -1);
                        break;

                    case MeasurementType.Hours:
                        sstring = TextHelper.GetTimeNormalString((double) value.Value, value.Resolution, -1);
                        break;

                    case MeasurementType.Seconds:
                        sstring = TextHelper.GetTimeSecondsString((double) value.Value, value.Resolution, -1);
                        break;

                    case MeasurementType.Distance:
                        // "F" uses the current culture's default number of decimals; under en-US,
                        // 7.5 becomes "7.50".
                        sstring = ((double) value.Value).ToString("F");
                        break;

                    case MeasurementType.Points:
                        // Points events show the Points property, not Value.
                        sstring = value.Points.ToString();
                        break;
                }

                return sstring;
            }
            catch (Exception ex)
            {
                // Any formatting error is reported and the field falls back to empty text.
                MessageBox.Show(ex.ToString());
            }

            return "";
        }

        /// <summary>
        /// Übernimmt die eingegebene Leistung als Wert in das <see cref="Performance"/> Element
        /// </summary>
        /// <param name="value">Leistungsangabe als string</param>
        /// <param name="targetTypes">Typen der Ziele XAML</param>
        /// <param name="parameter">TextBox, deren DataContext das <see cref="Performance"/> Element ist</param>
        /// <param name="culture">Aktuelle Kultur</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Holds the single value for the one bound source; with a null DataContext it is
            // returned with a null entry.
            var results = new object[1];
            // The parameter must be a TextBox, and the element always comes from its DataContext,
            // never from the binding values.
            _sourceElement = (Performance) (parameter as TextBox).DataContext;

            if (_sourceElement == null)
                return results;

            var text = (string) value;

            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    // In a relay team-competition event, clearing the field sets the value to the
                    // sum of the members' values, skipping members with none; for example 10.0,
                    // null and 12.5 give 22.5.
                    if (_sourceElement.EventsClasses.Event.IsRelayEvent &&
                        _sourceElement.EventsClasses.Event.EvalType == EvaluationType.Team_Event_Competition)
                    {
                        var relaySum = 0.0;

                        foreach (var relayMember in _sourceElement.RelayMembers)
                        {
                            if (relayMember.Value != null)
                                relaySum += (double) relayMember.Value;
                        }
                        _sourceElement.Value = relaySum;
                        results[0] = _sourceElement.Value;
                        return results;
                    }

                    // Other events treat empty input as zero, which Convert then displays as an
                    // empty field.
                    _sourceElement.Value = 0;

                    results[0] = _sourceElement.Value;
                    return results;
                }

                // The resolution is passed by ref so the parser can report the precision it read;
                // it is stored back so that Convert formats with the same precision.
                var ref_resolution = _sourceElement.Resolution;

                switch (_sourceElement.EventsClasses.Event.Measurement)
                {
                    case MeasurementType.Hours:
                        // For hour-based events the resolution is reset to 0 before parsing, so
                        // the parser does not start from the previously stored precision.
                        _sourceElement.Resolution = 0;
                        ref_resolution = _sourceElement.Resolution;
                        _sourceElement.Value = TextHelper.TimestringToMilliseconds(text, ref ref_resolution);
                        _sourceElement.Resolution = ref_resolution;
                        break;

                    case MeasurementType.Minutes:
                    case MeasurementType.Seconds:
                        ref_resolution = _sourceElement.Resolution;
                        _sourceElement.Value = TextHelper.TimestringToMilliseconds(text, ref ref_resolution);
                        _sourceElement.Resolution = ref_resolution;
                        break;

                    case MeasurementType.Distance:
                        {
                            // Input without the culture's decimal separator is read as digits with
                            // two implied decimals: non-digits are dropped and the separator goes
                            // before the last two digits, so "752" becomes "7.52" under a period
                            // culture. A single digit gets the separator in front, so "5" becomes
                            // ".5", which parses as 0.5.
                            if (!text.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                            {
                                text = new String(text.Where(c => Char.IsDigit(c)).ToArray());
                                //only digits
                                if (text.Length >= 2)
                                    text = text.Insert(text.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                else
                                    text = text.Insert(text.Length - 1, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            }
                                
                            // Parsed with the current culture, the same one whose separator was
                            // inserted above.
                            var distance = Double.Parse(text);
                            _sourceElement.Value = distance;
                            break;
                        }
                        
                    case MeasurementType.Points:
                        {
                            // The points are stored both as the value and, truncated to int, as
                            // Points; 812.7 gives Points 812.
                            double points = double.Parse(text);
                            _sourceElement.Value = points;
                            _sourceElement.Points = (int) points;
                            break;
                        }
                }

                // The result is set before the follow-up work, and any failure below is swallowed,
                // so saving or recalculating cannot block the binding update.
                results[0] = _sourceElement.Value;

                try
                {
                    // A top-level element that belongs to a subevent is saved right away through
                    // the application's database.
                    if (_sourceElement.Parent == null && _sourceElement.Subevent != null)
                    {
                        ((App)Application.Current).DataBase.SaveChanges(true);
                    }
                    

                    // For a child element, its own points are recalculated unless overridden. The
                    // parent's points are recalculated next and also written as the parent's
                    // value, so the parent's Value equals its Points.
                    if (_sourceElement.Parent != null)
                    {
                        if (!_sourceElement.IsPointsOverridden)
                            _sourceElement.Points = _sourceElement.CalculatePoints();
                  
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                }
                catch (Exception){ }
                
                return results;
            }
            catch (Exception ex)
            {
                // Parse errors, such as non-numeric distance text, are shown, and null is returned
                // instead of the results array.
                MessageBox.Show(ex.ToString());
            }

            return null;
        }
    }
}
