/*
 * Formats a single Result for display, choosing by target type: a FontWeight marks the entry's
 * best result in bold, a Brush colours the box, and any other target gets a tooltip text.
 * Non-vertical-jump results are coloured and tooltipped with the same warning and problem checks
 * as the other result converters. Vertical jump results are coloured from the entry's try pattern,
 * and those with a value get no tooltip. A value that is not a Result, and any branch that finds
 * nothing to report, returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class BestResultColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
           object parameter, CultureInfo culture)
        {
            if (value is Result)
            {
                Result result = (Result)value;
                if (targetType == typeof(FontWeight))
                {
                    // Bold only for a positive value equal to the entry's best value: 6.20 against
                    // a best of 6.20 is bold, 6.05 is not.
                    if (result.Value > 0)
                    {
                        if (result.Value == result.Entry.Best.Value)
                        {
                            // A vertical jump result matching the best value is bold only when its
                            // oCount is above zero.
                            if (result.Entry.Round.Event.Type == EventType.VerticalJump)
                            {
                                if (result.oCount > 0) return FontWeights.Bold;
                                else return FontWeights.Normal;
                            }
                            else return FontWeights.Bold;
                            
                        }
                        else return FontWeights.Normal;
                    }
                    else return FontWeights.Normal;
                }
                else if (targetType == typeof(Brush))
                {
                    // Failed entries are grayed before anything else, even without a value;
                    // results without a positive value stay white.
                    if (result.Entry.HasFailState()) return NorririoBrushes.Blocking_Gray;
                    if (result.Value <= 0) return NorririoBrushes.Nothing_White;
                    if (result.Entry.Round.Event.Type != EventType.VerticalJump)  //Reject Jump
                    {
                        // Non-vertical events start from the Color_001 resource; later checks
                        // override earlier ones, so problem brushes outrank warning brushes.
                        SolidColorBrush result_Brush = (SolidColorBrush)Application.Current.FindResource("Color_001");
                        if (result.isOutofRoundAverage())
                            result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                        if (result.isOutofEntryAverage())
                            result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
                        if (result.isOutofEntryValue())
                            result_Brush = (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Warning");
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
                    else //HiJu Color
                    {

                        if (result.Entry.Round.Event.Type == EventType.VerticalJump)
                        {
                            // PadMinus is called on the entry before the try pattern is evaluated,
                            // but only when the result has tries; it runs each time this brush is
                            // converted.
                            if (result.Highjumptries.Length > 0)
                            {
                                result.Entry.PadMinus(result);
                            }
                            // In order: a jump-off entry stays white, XafterO returns the problem
                            // brush, a remainingXcount of 3 or more with no jump-off available
                            // returns gray, and the start height returns blue. Any other height
                            // falls through to the null return at the end.
                            if (result.Entry.IsJumpOffEntry) return NorririoBrushes.Nothing_White;
                            if (result.Entry.XafterO(result))
                                return (SolidColorBrush)Application.Current.FindResource("ExecutionBox_Problem");
                            if (result.Entry.remainingXcount(result) >= 3 && result.Entry.JumpOffAvailable() == false)
                            {
                                return NorririoBrushes.Blocking_Gray;
                            }
                            if (result.Height == result.Entry.Startheight) return NorririoBrushes.Startheight_Blue;
                        }
                    }
                }
                else
                {
                    // Tooltip stays "OK" for a result without an entry or positive value; for
                    // vertical jumps with a value nothing is set and null is returned.
                    string tooltip = "OK";
                    if (result.Entry == null || result.Value <= 0) return tooltip;
                    if (result.Entry.Round.Event.Type != EventType.VerticalJump)
                    {
                        // The failed-state text is set first and is overwritten by any later
                        // matching check, leaving the extreme value messages with the highest
                        // precedence.
                        if (result.Entry.HasFailState())
                            tooltip = String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:athlete_state"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + result.Entry.State.ToString()));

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

            // Reached for non-Result values, vertical jump brushes that match no rule and vertical
            // jump tooltips.
            return null;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
