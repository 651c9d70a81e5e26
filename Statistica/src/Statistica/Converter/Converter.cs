/*
 * WPF binding helpers for the results-entry views, built around Performance, RelayMember and
 * EventsClasses objects from the datamodel. A template selector picks a layout from an event's
 * type, and value converters turn points, relay member values, wind readings and point-table ids
 * into display text or lists. Most ConvertBack methods do not return only the parsed input. They
 * take the edited object from the DataContext of the TextBox passed as ConverterParameter, write
 * the parsed value into it, and recompute the aggregate on its parent or owning performance. The
 * XAML must therefore pass that TextBox as the parameter. Parse and lookup failures are mostly
 * caught and reported in a message box rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using MoreLinq;
using Statistica.Datamodel;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using RelayMember = Statistica.Datamodel.RelayMember;
using EventsClasses = Statistica.Datamodel.EventsClasses;

namespace Statistica.Converter
{
    /// <summary>
    /// Chooses a template from the Event.Type of an EventsClasses item. The checks run in order and
    /// the first match wins, so the relay team-competition test takes priority over the run and
    /// hurdle tests below it.
    /// </summary>
    public class EvclDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate HurdleTemplate { get; set; }
        public DataTemplate ThrowTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }
        public DataTemplate MultiTemplate { get; set; }
        public DataTemplate RunTemplate { get; set; }
        public DataTemplate TeamTemplate { get; set; }
        public DataTemplate HorizontalJumpTemplate { get; set; }
        public DataTemplate DmmTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            //um die Darstellung zu entscheiden...
            if (item is EventsClasses)
            {
                EventsClasses t = (EventsClasses)item;
                if (t.Event.Type == EventType.Multi)
                {
                    return TeamTemplate;
                }
                // A relay event evaluated as a team competition gets the team layout, whatever its
                // run type would otherwise select.
                if (t.Event.IsRelayEvent && t.Event.EvalType == EvaluationType.Team_Event_Competition)
                {
                    return TeamTemplate;
                }
                if (t.Event.Type == EventType.HurdleRun)
                {
                    return HurdleTemplate;
                }
                if (t.Event.Type == EventType.DMM)
                {
                    return DmmTemplate;
                }
                if (t.Event.Type == EventType.GenericRun || t.Event.Type == EventType.SprintRun || t.Event.Type == EventType.Endurance)
                {
                    return RunTemplate;
                }
                if (t.Event.Type == EventType.HorizontalJump)
                {
                    return HorizontalJumpTemplate;
                }
                if (t.Event.Type == EventType.Throw)
                {
                    return ThrowTemplate;
                }
                if (t.Event.Type == EventType.MultiCup)
                {
                    return MultiTemplate;
                }
            }
            // Reached for items that are not EventsClasses and for event types with no branch, so
            // WPF falls back to its default presentation.
            return null;
        }
    }

    /// <summary>
    /// Binds a Pointtable selection to its id. Convert yields the id, and ConvertBack resolves an
    /// id back to the matching entry in StaticJsonStore.JPointtables.
    /// </summary>
    public class PointtableIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not Pointtable objects pass through unchanged, so an id that is
            // already bound survives Convert.
            if (value is Pointtable)
                return ((Pointtable)value).id;
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or empty store yields null without searching, so the bound selection is
            // cleared.
            if (StaticJsonStore.JPointtables == null || StaticJsonStore.JPointtables.Values == null || StaticJsonStore.JPointtables.Values.Count == 0)
                return null;
            // The id is compared by value with object.Equals, not by reference identity.
            return StaticJsonStore.JPointtables.Values.FirstOrDefault(jp => object.Equals(jp.id, value));
        }
    }

    /// <summary>
    /// Colours a points box: red when the performance's points were typed by hand, otherwise the
    /// application's TextBoxBackgroundBrush. Its ConvertBack applies typed points to the
    /// performance in the same way as PerformancePointsConverter, but without the Dsq branch.
    /// </summary>
    public class PerformancePointsColorConverter : IMultiValueConverter
    {
        private Performance _sourceElement;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Performance performance = null;
            // The bound value is preferred, and the DataContext of the TextBox parameter is the
            // fallback. With neither, the box is transparent.
            if (values[0] is Performance)
                performance = (Performance)values[0];
            else if (parameter is TextBox)
                performance = (Performance)(parameter as TextBox).DataContext;
            if (performance == null || performance.EventsClasses == null)
                return Brushes.Transparent;
            try
            {
                if (performance.IsPointsOverridden)
                    return Brushes.Red;
                // FindResource throws if the key is not defined in application resources, which
                // lands in the catch below.
                return Application.Current.FindResource("TextBoxBackgroundBrush");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return "";
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] result = new object[1];
            // The edited Performance comes from the TextBox parameter, not from the bound values,
            // so the converter must be used with that TextBox as ConverterParameter.
            _sourceElement = (Performance)(parameter as TextBox).DataContext;
            if (_sourceElement == null)
                return result;
            string strNewVal = (string)value;
            try
            {
                // Clearing the text removes the manual override and restores calculated points.
                // Only a non-negative Value triggers recalculation, so a negative Value keeps the
                // existing points.
                if (string.IsNullOrEmpty(strNewVal))
                {
                    _sourceElement.IsPointsOverridden = false;
                    if (_sourceElement.Value >= 0.0)
                        _sourceElement.Points = _sourceElement.CalculatePoints();
                    result[0] = _sourceElement.Points;
                    // The parent's points are recomputed from its children and mirrored into its
                    // Value, so the parent total follows every edit.
                    if (_sourceElement.Parent != null)
                    {
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                    return result;
                }
                // Parsing uses the current culture. Non-numeric text throws, is shown in the
                // catch, and null is returned.
                double dbl = double.Parse(strNewVal);
                double calcPoints = _sourceElement.CalculatePoints();
                _sourceElement.Points = dbl;
                // The override flag is set only when the typed points differ from the calculated
                // ones by more than 0.0001. For example, with 812 calculated, typing 800 sets it,
                // while typing 812 leaves the flag as it was.
                if (Math.Abs(dbl - calcPoints) > 0.0001)
                {
                    _sourceElement.IsPointsOverridden = true;
                }
                result[0] = _sourceElement.Points;
                if (_sourceElement.Parent != null)
                {
                    _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                    _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                }
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return null;
        }
    }

    /// <summary>
    /// Shows a performance's points as text and applies typed points back to it. Like the colour
    /// converter, it reads the edited Performance from the TextBox parameter.
    /// </summary>
    public class PerformancePointsConverter : IMultiValueConverter
    {
        private Performance _sourceElement;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Performance performance = null;
            if (values[0] is Performance)
                performance = (Performance)values[0];
            else if (parameter is TextBox)
                performance = (Performance)(parameter as TextBox).DataContext;
            if (performance == null || performance.EventsClasses == null)
                return "";
            try
            {
                // Points is nullable, and an empty nullable renders as an empty string, so a
                // performance without points shows a blank box.
                return performance.Points.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return "";
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] result = new object[1];
            _sourceElement = (Performance)(parameter as TextBox).DataContext;
            if (_sourceElement == null)
                return result;
            string strNewVal = (string)value;
            try
            {
                // For a disqualified (Dsq) entry the typed text is ignored and the points are always
                // cleared.
                if (_sourceElement.EntryState == EntryState.Dsq)
                {
                    _sourceElement.Points = null;
                    result[0] = _sourceElement.Points;
                    if (_sourceElement.Parent != null)
                    {
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                    return result;
                }

                // Unlike the colour converter, this branch requires a strictly positive Value: a
                // Value of 0 sets Points to null instead of calculating zero-value points.
                if (string.IsNullOrEmpty(strNewVal))
                {
                    _sourceElement.IsPointsOverridden = false;
                    if (_sourceElement.Value > 0.0)
                        _sourceElement.Points = _sourceElement.CalculatePoints();
                    else _sourceElement.Points = null;
                    result[0] = _sourceElement.Points;
                    if (_sourceElement.Parent != null)
                    {
                        _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                        _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                    }
                    return result;
                }
                // Same override rule as the colour converter: typing a value within 0.0001 of the
                // calculated points leaves IsPointsOverridden unchanged.
                double dbl = double.Parse(strNewVal);
                double calcPoints = _sourceElement.CalculatePoints();
                _sourceElement.Points = dbl;
                if (Math.Abs(dbl - calcPoints) > 0.0001)
                {
                    _sourceElement.IsPointsOverridden = true;
                }
                result[0] = _sourceElement.Points;
                if (_sourceElement.Parent != null)
                {
                    _sourceElement.Parent.Points = _sourceElement.Parent.CalculatePoints();
                    _sourceElement.Parent.Value = _sourceElement.Parent.Points;
                }
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return null;
        }
    }

    /// <summary>
    /// Edits one member of a relay or team performance. For Multi events it handles the member's
    /// points, for other events its time-style value, and after each edit it re-sums all members
    /// into the owning performance.
    /// </summary>
    public class RelayMemberValueConverter : IMultiValueConverter
    {
        private RelayMember _sourceElement;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            RelayMember relayMember = null;
            // The member is read from the second bound value, with the TextBox parameter's
            // DataContext as fallback.
            if (values[1] is RelayMember)
                relayMember = (RelayMember)values[1];
            else if (parameter is TextBox)
                relayMember = (RelayMember)(parameter as TextBox).DataContext;
            if (relayMember == null)
                return "";

            try
            {
                // Null and zero both render as blank, so members without a result show an empty
                // box rather than 0.
                if (relayMember.Performance != null && relayMember.Performance.EventsClasses.Event.Type == EventType.Multi)
                {
                    if (!relayMember.Points.HasValue)
                        return "";
                    if (relayMember.Points == 0.0)
                        return "";
                    return relayMember.Points.ToString();
                }
                else
                {
                    if (!relayMember.Value.HasValue)
                        return "";
                    if (relayMember.Value == 0.0)
                        return "";
                    // Non-Multi values are formatted with the owning performance's Resolution, so
                    // all members share one display precision.
                    return TextHelper.GetTimeNormalString(relayMember.Value.Value, relayMember.Performance.Resolution);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string strNewVal = (string)value;
            _sourceElement = null;
            if (parameter is TextBox)
                _sourceElement = (RelayMember)(parameter as TextBox).DataContext;
            object[] result = new object[1];
            if (_sourceElement.Performance.EventsClasses.Event.Type == EventType.Multi)
            {
                try
                {
                    // If parsing fails, a message is shown and the member keeps its previous
                    // points, but the totals below are still rebuilt.
                    _sourceElement.Points = double.Parse(strNewVal);
                }
                catch (Exception)
                {
                    MessageBox.Show("Dateneingabe fehlerhaft");
                }
                
                // The performance points are rebuilt as the sum of the members' non-null points
                // and copied into Value. For example, 600, null and 550 give 1150.
                _sourceElement.Performance.Points = 0.0;
                foreach (var rm in _sourceElement.Performance.RelayMembers)
                {
                    if (rm.Points != null)
                        _sourceElement.Performance.Points += rm.Points;
                }
                _sourceElement.Performance.Value = _sourceElement.Performance.Points;
                result[0] = _sourceElement.Points;
                return result;
            }
            try
            {
                // TimestringToMilliseconds takes the resolution by ref and its result is written
                // back to the performance. Only the Distance and Points measurements are handled
                // here; any other measurement leaves the member's Value untouched.
                if (_sourceElement.Performance?.EventsClasses?.Event != null)
                {
                    int resInt = _sourceElement.Performance.Resolution;
                    switch (_sourceElement.Performance.EventsClasses.Event.Measurement)
                    {
                        case MeasurementType.Distance:
                            resInt = _sourceElement.Performance.Resolution;
                            _sourceElement.Value = TextHelper.TimestringToMilliseconds(strNewVal, ref resInt);
                            _sourceElement.Performance.Resolution = resInt;
                            break;
                        case MeasurementType.Points:
                            // Points measurements force resolution 0 before parsing.
                            _sourceElement.Performance.Resolution = 0;
                            resInt = _sourceElement.Performance.Resolution;
                            _sourceElement.Value = TextHelper.TimestringToMilliseconds(strNewVal, ref resInt);
                            _sourceElement.Performance.Resolution = resInt;
                            break;
                    }
                }
                else
                {
                    // Without an event, resolution 2 is passed to the parser, and the adjusted
                    // value is not stored anywhere.
                    int resInt = 2;
                    _sourceElement.Value = TextHelper.TimestringToMilliseconds(strNewVal, ref resInt);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // Empty text sends null back to the binding, and anything else sends the member's
            // current Value.
            result[0] = string.IsNullOrEmpty(strNewVal) ? null : (double?)_sourceElement.Value;
            if (_sourceElement != null)
            {
                // The performance Value becomes the sum of the members' non-null values. For
                // example, 11200, 11350 and null give 22550.
                double resVal = 0.0;
                foreach (var rm in _sourceElement.Performance.RelayMembers)
                {
                    if (rm.Value != null)
                        resVal += rm.Value.Value;
                }
                _sourceElement.Performance.Value = resVal;
            }
            return result;
        }
    }

    /// <summary>
    /// Builds the choices for a weight or height picker. It collects every distinct WeightHeight
    /// among the EventsClasses of the same Performancelist that share the item's discipline, in
    /// ascending order.
    /// </summary>
    public class WeightHeightItemSourceConverterEvcl : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            EventsClasses _sourceElement = null;
            if (values[0] is EventsClasses)
            {
                _sourceElement = (EventsClasses)values[0];
            }
            if (_sourceElement == null)
                return null;
            Performancelist _pl = null;
            if (_sourceElement.Performancelist != null)
                _pl = _sourceElement.Performancelist;
            if (_pl == null)
                return null;
            if (_sourceElement == null)
                return null;

            List<decimal> res = new List<decimal>();
            try
            {
                foreach (EventsClasses evcl in _pl.EventsClasses.Where(ec =>
                    ec.Event != null && ec.Event.Discipline == _sourceElement.Event.Discipline))
                {
                    // Each value is cast to decimal and added only once. For example, 5, 4, 5 and
                    // 3 give 3, 4, 5 after sorting.
                    if (evcl.HasWeightHeight && !res.Contains((decimal)evcl.WeightHeight))
                    {
                        res.Add((decimal)evcl.WeightHeight);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Problem finding Height or Weight");
            }

            // OrderBy returns a deferred sequence, which the binding enumerates when it reads the
            // items.
            return res.OrderBy(r => r);
        }

        /// <summary>
        /// One-way only: edits are never written back through this converter.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Same picker list, but the first bound value may be either a Performance or an EventsClasses,
    /// and a Performancelist in the second bound value takes precedence.
    /// </summary>
    public class WeightHeightItemSourceConverter : IMultiValueConverter
    {
        private Performance _sourceElement;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Performance performance = null;
            EventsClasses evcl = null;
            Performancelist _pl = null;
            if (values[0] is Performance)
                performance = (Performance)values[0];
            else if (parameter is TextBox)
                performance = (Performance)(parameter as TextBox).DataContext;
            // An EventsClasses supplies its own Performancelist. A Performance supplies only the
            // discipline, so in that case the list must come from values[1], or null is returned.
            if (values[0] is EventsClasses)
            {
                evcl = (EventsClasses)values[0];
                _pl = evcl.Performancelist;
            } else
            {
                if (performance == null)
                    return null;
                if (performance.EventsClasses == null)
                    return null;
                evcl = performance.EventsClasses;
            }
            if (values[1] is Performancelist)
            {
                _pl = (Performancelist)values[1];
            }
            
            if (_pl == null)
                return null;

            List<decimal> res = new List<decimal>();
            try
            {
                // Events are matched by discipline alone, so entries with different weights or
                // heights in the same discipline all contribute.
                foreach (EventsClasses evcl2 in _pl.EventsClasses.Where(ec =>
                    ec.Event != null && ec.Event.Discipline == evcl.Event.Discipline))
                {
                    if (evcl2.HasWeightHeight && !res.Contains((decimal)evcl2.WeightHeight))
                    {
                        res.Add((decimal)evcl2.WeightHeight);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Problem finding Height or Weight");
            }

            return res.OrderBy(r => r);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Displays and parses a performance's wind reading with an explicit sign and one decimal
    /// place. When a TextBox is the parameter, the value is stored on the Performance in its
    /// DataContext.
    /// </summary>
    public class PerformanceWindConverter : IValueConverter
    {
        private Performance _sourceElement;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When a TextBox parameter is given, the text comes from that performance's Wind, and
            // the bound value only decides whether the box is blanked.
            if (parameter != null)
            {
                _sourceElement = (Performance)(parameter as TextBox).DataContext;
                if (_sourceElement == null || _sourceElement.EventsClasses == null)
                    return "";
            }
            if (value == null)
                return "";

            // A bound integer 0 renders blank. A bound decimal without a parameter is formatted
            // directly, so no Performance is needed in that case.
            if (value as int? != null)
            {
                if ((int)value == 0)
                    return "";
            } else if (value as decimal? != null)
            {
                if (parameter == null)
                    return ((decimal)value).ToString("+0.0;-0.0;0.0");
            }
            
            try
            {
                if (!_sourceElement.Wind.HasValue) return "";

                // The format prints 1.2 as "+1.2", -0.4 as "-0.4" and 0 as "0.0".
                return _sourceElement.Wind.Value.ToString("+0.0;-0.0;0.0");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return "";


        }
        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            _sourceElement = (Performance)(parameter as TextBox).DataContext;
            if (_sourceElement == null)
                return "";
            string strWind = (string)value;
            decimal decWind = Decimal.Zero;
            try
            {
                // Clearing the box stores zero wind on the performance but sends null back to the
                // binding.
                if (strWind == "")
                {
                    _sourceElement.Wind = decimal.Zero;
                    return null;
                }
                // Unparseable text leaves decWind at zero, which is then stored as the wind.
                if (decimal.TryParse(strWind, out decWind))
                {
                    // Values above 100 in magnitude are zeroed, and values from 10 to 100 are
                    // scaled down by ten. For example, "15" becomes 1.5 and "-21" becomes -2.1.
                    if (Math.Abs(decWind) > 100) decWind = Decimal.Zero; // versehentliches Windkomma gefixt
                    else if (Math.Abs(decWind) >= 10) decWind /= 10;
                    // A leading zero, after an optional sign, is scaled down again if the value is
                    // still at least 1. For example, "04" becomes 0.4 and "-05" becomes -0.5.
                    if (strWind[0] == '0' || (strWind[0] == '+' && strWind[1] == '0') || (strWind[0] == '-' && strWind[1] == '0')) // für Dezimale -0.4 bis something
                    {
                        if (Math.Abs(decWind) >= Decimal.One) decWind /= 10;
                    }
                }

                // The normalised wind is stored on the performance and also returned, so the box
                // shows the corrected value.
                _sourceElement.Wind = decWind;
                return decWind;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return null;
        }
    }





}
