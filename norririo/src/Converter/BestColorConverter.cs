/*
 * Colours and tooltips a result box by checking its result against plausibility limits. Both the
 * single-value and multi-value entry points ignore the bound values and use only the converter
 * parameter. That parameter is a TextBox whose DataContext is either a Result or a SingleEntry
 * whose Best result is used. A Brush target gets an application resource brush, where later checks
 * override earlier ones, so problem brushes outrank warning brushes. Any other target gets a
 * localized tooltip text chosen the same way.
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
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;


namespace norririo.Converter
{
    public class BestColorConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
           object parameter, CultureInfo culture)
        {
            // The bound values only cause the binding to call Convert again; the result itself is
            // read from the parameter.
            return ProcessConvert(targetType, parameter);
        }



        public object[] ConvertBack(object value, Type[] targetTypes,
                   object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        public object Convert(object value, Type targetType,
    object parameter, CultureInfo culture)
        {
            return ProcessConvert(targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType,
object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Expects parameter to be a TextBox. A DataContext of any other type leaves the result
        /// null, which yields the default brush or the plain "OK" tooltip.
        /// </summary>
        public object ProcessConvert(Type targetType, object parameter)
        {

            Result result = null;
            TextBox boundResult = parameter as TextBox;
            if (boundResult.DataContext is Result)
            {
                result = (Result)boundResult.DataContext;
            }
            else if (boundResult.DataContext is SingleEntry)
            {
                result = ((SingleEntry)boundResult.DataContext).Best;
            }

            // Brush branch: starts from the ExecutionBox_Best resource and returns it unchanged
            // for a missing result or an endurance event, which get no plausibility colouring.
            if (targetType == typeof(Brush))
            {
                SolidColorBrush result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Best");
                if (result == null) return result_Brush;

                if (result.Entry != null && EventTypeHelper.isEndurance(result.Entry.Round.Event.Type)) return result_Brush;
                // A non-positive value or a failed entry reassigns the same default brush; the
                // checks below still run and can replace it.
                if (result.Value <= 0 || (result.Entry != null && result.Entry.HasFailState()))
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Best");
                if (result.isOutofRoundAverage())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                if (result.isOutofEntryAverage())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                if (result.isOutofEntryValue())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                // Problem checks run after the warning checks, so a result that is both out of
                // average and extremely out of range ends as ExecutionBox_Problem.
                if (result.isExtremeOutofRoundAverage())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (result.isExtremeOutofEntryAverage())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (result.isExtremeOutofEntryValue())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (result.isOverExtremeValue())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                if (result.isUnderExtremeValue())
                    result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");

                return result_Brush;
            }
            else
            {
                // Tooltip branch: stays "OK" unless a check applies; without an entry there is
                // nothing to check against.
                string tooltip = "OK";
                if (result == null || result.Entry == null) return tooltip;

                // The failed-state message is set before the value test, so it survives for a
                // result with no positive value; any later matching check overwrites it.
                if (result.Entry.HasFailState()) tooltip = String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:athlete_state"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + result.Entry.State.ToString()));

                if (result.Value <= 0) return tooltip;
                if (EventTypeHelper.isEndurance(result.Entry.Round.Event.Type)) return tooltip;
                // Each later matching check replaces the text, so the extreme value messages at
                // the end win over the average and entry value messages.
                if (result.isOutofRoundAverage() || result.isExtremeOutofRoundAverage())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_heatgroup_average"), result.Entry.HeatGroup.AverageString);
                if (result.isOutofEntryAverage() || result.isExtremeOutofEntryAverage())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_entry_average"), result.Entry.AverageString);
                if (result.isOutofEntryValue() || result.isExtremeOutofEntryValue())
                    tooltip = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:outof_entry_value"), result.Entry.EntryValueDetail);
                if (result.isOverExtremeValue())
                    tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:over_extreme_value");
                if (result.isUnderExtremeValue())
                    tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:under_extreme_value"); 
                return tooltip;
            }
        }
    }
}
