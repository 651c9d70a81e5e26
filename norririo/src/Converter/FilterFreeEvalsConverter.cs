/*
 * Filters a collection of alternative evaluations down to the free evaluations that apply to a
 * round's event and, when one is given, to a class. The multi-binding supplies its values in a
 * fixed order: index 0 is the evaluation collection, index 1 the class and index 2 the round. The
 * same filtered result feeds two outputs: the list itself, or, when the target is Visibility,
 * Visible only if the list is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    public class FilterFreeEvalsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<competition.AlternativeEvaluation> items = new List<competition.AlternativeEvaluation>();
            // If any of the three bindings has not resolved yet, an empty list comes back before
            // any cast is attempted.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
            {
                return items;
            }

            competition.Class c = (competition.Class)values[1];
            competition.Round r = (competition.Round)values[2];
            IEnumerable<competition.AlternativeEvaluation> evals = values[0] as IEnumerable<competition.AlternativeEvaluation>;
            // A round without an event, or a missing or empty evaluation collection, leaves the
            // list empty.
            if (r?.Event != null && evals != null && evals.Any())
            {
                foreach (competition.AlternativeEvaluation eval in evals)
                {
                    if (eval.Key == Dradetra.Athletics.Enums.EvaluationKeyType.FreeEval && eval.Events.Contains(r.Event))
                    {
                        // A null class means no class filter, so every free evaluation for the
                        // round's event is kept.
                        if (c == null)
                        {
                            items.Add(eval);
                        }else                        
                        if (eval.Classes.Contains(c))
                        {
                            items.Add(eval);
                        }
                    }                   
                }
            }

            if (targetType == typeof(Visibility))
            {
                if (items.Count > 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
                
            }

            return items;
        }

        


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
