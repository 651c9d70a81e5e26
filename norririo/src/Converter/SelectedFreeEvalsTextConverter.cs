/*
 * Builds the display text for an entry's selected free evaluations from a multi-binding. Each
 * evaluation id stored on the entry is looked up in the full evaluation list, and the matching
 * names are joined with commas. An entry with no selected ids yields a localized prompt to select
 * one instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using WPFLocalizeExtension.Extensions;

using norririo.competition;

namespace norririo.Converter
{
    /// <summary>
    /// The converter for getting the text of selected free evaluations for a specific entry.
    /// </summary>
    public class SelectedFreeEvalsTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converter for the selected free evaluations.
        /// </summary>
        /// <param name="values">values[0]: selected entry, values[1]: free evaluations</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both bound values must be real. While a source is unresolved, WPF passes
            // DependencyProperty.UnsetValue and the converter falls through to null, as it does
            // for wrongly typed values.
            if((values != null) && 
                (values.Length >= 2) && 
                (values[0] != DependencyProperty.UnsetValue) && 
                (values[1] != DependencyProperty.UnsetValue))
            {
                if (values[0] is Entry entry)
                    if (values[1] is IEnumerable<AlternativeEvaluation> freeEvalsAll)
                    {
                        if (entry.FreeEvaluations.Count == 0)
                        {
                            return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:select_free_eval");
                        }
                        else
                        {
                            string result = "";
                            foreach (Guid efe in entry.FreeEvaluations)
                            {
                                // Ids with no match in the full list are skipped, so only
                                // evaluations that still exist are named.
                                AlternativeEvaluation ae = freeEvalsAll.FirstOrDefault(x => x.ObjId == efe);
                                if (ae != null)
                                    result += ae.Name + ", ";
                            }
                            // Trimming spaces before commas strips the trailing separator: "A, B,
                            // " becomes "A, B". If no id matched, the result is an empty string
                            // rather than the prompt.
                            result = result.TrimEnd(' ');
                            result = result.TrimEnd(',');

                            return result;
                        }
                    }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
