/*
 * Turns a Result from a multi-binding into the text of one result cell, and parses edited text
 * back into that Result. Convert tries its display cases in a fixed order: wind when values[4]
 * asks for it, vertical-jump try strings, O/X counting horizontal jumps, the special values 0, -1
 * and -2, run times, and finally a plain number. ConvertBack gets the Result through the parameter
 * and writes the wind or value, the state and the try marker into it. It then marks the heat group
 * as having dirty results. On the way back the ShowWind property selects wind mode, while Convert
 * reads the fifth bound value instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.UI;
using norririo.resources;
using norririo.resources.Helper;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class DetailResultValueConverter : DependencyObject, IMultiValueConverter
    {
        /// <summary>
        /// Defaults to Performance, so ConvertBack writes the result value unless ShowWind is set
        /// to Wind.
        /// </summary>
        public static readonly DependencyProperty ShowWindProperty = DependencyProperty.Register("ShowWind", typeof(WindPerformance), typeof(DetailResultValueConverter),
                                             new PropertyMetadata(WindPerformance.Performance));

        public WindPerformance ShowWind
        {
            get { return (WindPerformance)GetValue(ShowWindProperty); }
            set { SetValue(ShowWindProperty, value); }
        }
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue) { return ""; }
            if (values[0] == null) { return ""; }
            if (!(values[0] is Result)) { return ""; }

            Result res = (Result)values[0];
            string valuestring;

            #region Wind or Performance
            // Wind is shown only when at least five values are bound and the fifth is
            // WindPerformance.Wind. A -2 value shows "-" and a missing wind shows nothing.
            // Positive wind gets a sign, so 1.5 shows "+1.5", -0.3 shows "-0.3" and 0 shows "0.0".
            if ((values.Length > 4) &&
                (values[4] is WindPerformance) &&
                ((WindPerformance)values[4] == WindPerformance.Wind))
            {
                if (res.Value == -2) { return "-"; }
                if (!res.Wind.HasValue) { return ""; }
                valuestring = res.Wind.Value.ToString("F1", System.Globalization.CultureInfo.CurrentCulture);
                if (res.Wind.Value > 0) { valuestring = valuestring.Insert(0, "+"); }
                return valuestring;
            }
            #endregion Wind or performance

            #region Hoehensprung techn. Darstellung
            // Vertical jumps show the stored try string instead of the value, cut to the round's
            // number of tries: with 3 tries, a four-character string keeps its first three
            // characters.
            if (res.Entry?.Round?.Event != null && res.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                valuestring = res.Highjumptries;
                if (valuestring.Length > res.Entry.Round.Tries) { valuestring = valuestring.Substring(0, res.Entry.Round.Tries); }
                return valuestring;
            }
            #endregion Hojo tech Darstellung

            #region Horizontal OX
            // In O/X counting horizontal jumps 1 shows "O" and -1 shows "X". An entry in a fail
            // state or a value of 0 shows nothing, and any other value falls through to the
            // handling below.
            if (res.Entry?.Round != null && competition.Helper.EventAndEvaluationTypeHelper.IsOxCountHorizontalJump(res.Entry.Round))
            {
                if (res.Entry.HasFailState()) { return ""; }
                if (res.Value == 1) { return "O"; }
                if (res.Value == -1) { return "X"; }
                if (res.Value == 0) { return ""; }
            }
            #endregion Horizontal OX

            valuestring = res.Value.ToString();

            #region NonSeriesValues
            // An entry in a fail state hides its values. 0 means no input and shows empty, -1
            // (entered as x, * or +) shows "x", and -2 shows "-" unless the try marker is "r".
            if (res.Entry != null && res.Entry.HasFailState()) { return ""; }
            if (res.Value == 0) { return ""; }
            if (res.Value == -1) { return "x"; }
            if (res.Value == -2)
            {
                if (res.Highjumptries == "r") { return "r"; }
                return "-";
            }
            #endregion

            #region Changes for Timerun and others
            if (res.Entry?.Round?.Event != null)
            {
                // Runs not measured in meters or points are formatted as times by the Result
                // itself, using the hours form when the value format is "h".
                if (res.Entry.Round.Event.Type.isRun() && !res.Entry.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    if (res.Entry.Round.Event.ValueFormat == "h")  // Stundenendlauf
                    {
                        return res.GetTimeHoursString(4); 
                    }

                    return res.GetTimeString();
                }

                if (res.Entry.Round.Event.Type == EventType.VerticalJump) { return valuestring; }
                // Points events show the raw value from valuestring, without fixed decimals.
                if (res.Entry.Round.Event.ValueFormatIsPoints) { return valuestring; }
            }
            #endregion

            // Anything else, such as distances, uses the culture's default decimal count, so 7.5
            // shows "7.50" where that count is two.
            return res.Value.ToString("F", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a one-element array holding the edited Result. The input is lower-cased so that
        /// "X" and "R" match the checks below.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            object[] results = new object[1];

            Result res = null;

            // Any other kind of parameter leaves res null, and the method returns [null] without
            // changing anything.
            if (parameter is C1.WPF.DataGrid.C1DataGrid)
            {
                res = ((C1.WPF.DataGrid.C1DataGrid)parameter).CurrentCell.Value as Result;
            }

            if (parameter is TextBox)
            {
                res = ((TextBox)parameter).DataContext as Result;
            }

            string newinput = ((string)value).ToLower();
            results[0] = res;
            if (res == null) { return results; }


            // Wind mode parses only the wind. If this result carries the entry's best value, Best
            // is re-notified so that views showing the best mark pick up the new wind.
            if (ShowWind == WindPerformance.Wind)
            {
                res.Wind = TextHelper.WindToValue(newinput);
                if (res?.Entry?.Best != null)
                {
                    if (res.Value == res.Entry.Best.Value)
                    {
                        res.Entry.Notify(nameof(SingleEntry.Best));
                    }
                }
                res.Entry.HeatGroup.hasDirtyResults = true;
                return results;
            }

            // Vertical-jump input is ignored here: nothing changes and nothing is flagged dirty.
            if (res.Entry.Round.Event.Type == EventType.VerticalJump) { return results; }

            if (string.IsNullOrWhiteSpace(newinput))
            {
                res.Highjumptries = "";
                res.Value = 0;
            }
            else
            {
                // When SetEntryState accepts the input, the value is cleared. A Dsq state then
                // opens the rule dialog modally before the method continues.
                if (competition.Helper.CommandHelper.SetEntryState(newinput, res.Entry))
                {
                    res.Highjumptries = "";
                    res.Value = 0;
                    if (res.Entry.State == EntryState.Dsq) { new norririo.UI.Execution.wdApplyRule() { Entry = res.Entry }.ShowDialog(); }
                }
                else
                {
                    // The order of these checks decides the value. "o" or "0" means O only in O/X
                    // counting horizontal jumps; elsewhere "0" goes on to the numeric parse. Input
                    // containing *, x or + gives -1, input containing - gives -2, and input
                    // containing r gives -2 with marker "r". So "x-" becomes -1 because the x
                    // check comes first.
                    if (competition.Helper.EventAndEvaluationTypeHelper.IsOxCountHorizontalJump(res.Entry.Round) && (newinput == "o" || newinput == "0"))
                    {
                        res.Highjumptries = "";
                        res.Value = 1;
                        res.Entry.State = EntryState.Finished;
                    }
                    else if (newinput.Contains("*") || newinput.Contains("x") || newinput.Contains("+"))
                    {
                        res.Highjumptries = "";
                        res.Value = -1;
                        res.Entry.State = EntryState.Finished;
                    }
                    else if (newinput.Contains("-"))
                    {
                        res.Highjumptries = "";
                        res.Value = -2;
                        res.Entry.State = EntryState.Finished;
                    }
                    else if (newinput.Contains("r"))
                    {
                        res.Value = -2;
                        res.Highjumptries = "r";
                        res.Entry.State = EntryState.Finished;

                        // Only the "r" case sends the entry's data to the network at once, and
                        // only when the application implements INetworkApp. The send is not
                        // awaited.
                        var network = Application.Current as INetworkApp;
                        network?.SendDataAsync(res.Entry.GetDataForNetwork(true));
                    }
                    else
                    {
                        res.Highjumptries = "";
                        double oldval = res.Value;

                        double newval = 0;
                        // Runs store the time through SetTimeResult. newval stays 0 there, so the
                        // state and value lines below run only after a technical-value parse.
                        if (res.Entry.Round.Event.Type.isRun() && !res.Entry.Round.Event.ValueFormatIsMeterOrPoints)
                        {
                            res.SetTimeResult(newinput);
                        }
                        else
                        {
                            // The text is read according to the event's value format. A result of
                            // 0 or less leaves the old value in place, although the try marker has
                            // already been cleared.
                            newval = TextHelper.TechStringToValue(newinput, res.Entry.Round.Event.ValueFormat);
                        }

                        if (newval > 0)
                        {
                            res.Entry.State = EntryState.Finished;
                            res.Value = newval;
                            if (oldval != res.Value && res != res.Entry.Best)
                            {
                                var x = res.Entry.Best.Order;
                            }
                        }
                    }
                }
            }

            // Every path that reaches this line marks the heat group dirty, including parses that
            // left the value unchanged.
            res.Entry.HeatGroup.hasDirtyResults = true;
            return results;
        }
    }
}
