/*
 * Colours and tooltips result boxes in a grid where one result is the current attempt and one is
 * the next. The multi-value Convert compares the TextBox parameter's Result by reference with
 * values[1] and values[2] to pick marker brushes. Otherwise it applies the same warning and
 * problem checks as the other result converters, using application resources. The single-value
 * Convert uses fixed NorririoResultColors with a shared opacity and plain English tooltip texts.
 * Converting back is not supported in either form.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class BestMultiColorConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType,
           object parameter, CultureInfo culture)
        {
            // The result shown is taken from the DataContext of the TextBox passed as parameter;
            // values[1] and values[2] are only compared against it.
            Result r = (Result)((TextBox)parameter).DataContext;
            Result current = values[1] as Result;
            Result next = values[2] as Result;

            if (targetType == typeof(Brush))
            {
                SolidColorBrush result = new SolidColorBrush(Colors.Transparent);
                // Markers are tested by reference, so only the very same Result object counts. A
                // result that is both current and next gets the combined marker before the single
                // markers are tried.
                if (current != null && ReferenceEquals(current, r)
                    && next != null && ReferenceEquals(next, r))
                    return NorririoBrushes.Next_Current_Marker;
                else if (current != null && ReferenceEquals(current, r))
                    return NorririoBrushes.Current_Marker;
                else if (next != null && ReferenceEquals(next, r))
                    return NorririoBrushes.Next_Marker;
                else if (r?.Entry?.Round.Event != null && r.Entry.Round.Event.Type == EventType.VerticalJump)
                {
                    result = new SolidColorBrush(Colors.Transparent);
                    return result;
                }
                // From here the brush starts transparent and later checks override earlier ones,
                // so any problem check outranks the warning checks.
                if (r.Value <= 0) result = new SolidColorBrush(Colors.Transparent);
                if (r.isOutofRoundAverage())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                if (r.isOutofEntryAverage())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                if (r.isOutofEntryValue())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                if (r.isExtremeOutofRoundAverage())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (r.isExtremeOutofEntryAverage())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (r.isExtremeOutofEntryValue())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (r.isOverExtremeValue())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (r.isUnderExtremeValue())
                    result = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");

                return result;
            }
            else
            {
                // Tooltip stays "OK" for a result without an entry or without a positive value, so
                // the failed-state text is shown only for results that have a value.
                string tooltip = "OK";
                if (r.Entry == null || r.Value <= 0) return tooltip;
                if (r.Entry.HasFailState())
                    tooltip = String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:athlete_state"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + r.Entry.State.ToString()));

                // Later matching checks overwrite earlier text; the over and under extreme
                // messages, tested last, take precedence.
                if (r.isOutofRoundAverage() || r.isExtremeOutofRoundAverage())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_heatgroup_average"), r.Entry.HeatGroup.AverageString);
                if (r.isOutofEntryAverage() || r.isExtremeOutofEntryAverage())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_entry_average"), r.Entry.AverageString);
                if (r.isOutofEntryValue() || r.isExtremeOutofEntryValue())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_entry_value"), r.Entry.EntryValueDetail);
                if (r.isOverExtremeValue())
                    tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:over_extreme_value");
                if (r.isUnderExtremeValue())
                    tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:under_extreme_value");
                return tooltip;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                   object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Single-value form: no markers, and fixed colours instead of application resources.
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            Result result = (Result)((TextBox)parameter).DataContext;
            if (targetType == typeof(Brush))
            {
                // Order matters here: the red over/under extreme checks run before the yellow
                // warning checks, so a result that is also out of an average or entry value ends
                // up yellow.
                SolidColorBrush result_Brush = new SolidColorBrush(NorririoResultColors.Best_Yellow);
                if (result.Value <= 0) result_Brush = new SolidColorBrush(NorririoResultColors.Best_Yellow);
                if (result.isOverExtremeValue()) result_Brush = new SolidColorBrush(NorririoResultColors.Problem_Red);
                if (result.isUnderExtremeValue()) result_Brush = new SolidColorBrush(NorririoResultColors.Problem_Red);
                if (result.isOutofRoundAverage()) result_Brush = new SolidColorBrush(NorririoResultColors.Warning_Yellow);
                if (result.isOutofEntryAverage()) result_Brush = new SolidColorBrush(NorririoResultColors.Warning_Yellow);
                if (result.isOutofEntryValue()) result_Brush = new SolidColorBrush(NorririoResultColors.Warning_Yellow);
                // Opacity is applied to whichever brush was chosen, after all checks.
                result_Brush.Opacity = NorririoResultColors.Opacity;
                return result_Brush;
            }
            else
            {
                // Returns null, meaning no tooltip, for a result without an entry or positive
                // value. Otherwise the first matching check returns, with the extreme value texts
                // tested before the failed state and the average and entry value texts.
                if (result.Entry == null || result.Value <= 0) return null;
                if (result.isOverExtremeValue()) return "Over Exterme Value (World Record!)";
                if (result.isUnderExtremeValue()) return "Under Extreme Value";
                if (result.Entry.HasFailState()) return "Competitor has Status" + result.Entry.State.ToString();
                if (result.isOutofRoundAverage()) return "Out of HeatGroup Average(" + result.Entry.HeatGroup.AverageString + ")";
                if (result.isOutofEntryAverage()) return "Out of Entry Average(" + result.Entry.AverageString + ")";
                if (result.isOutofEntryValue()) return "Out of Entry Value(" + result.Entry.EntryValueDetail + ")";
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
