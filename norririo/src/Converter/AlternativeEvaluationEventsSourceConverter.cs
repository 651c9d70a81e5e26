/*
 * Builds the checkbox list for editing an alternative evaluation. values[2] is the evaluation
 * being edited, values[0] the candidate events and values[1] the candidate evaluations. Items
 * already attached to it come first and are checked, followed by candidates that share at least
 * one class with it and are not yet listed. Candidate events are limited to endurance or
 * non-endurance events to match the evaluation's type. Candidate evaluations are offered only to
 * non-endurance evaluations, and only when they are free multi-event evaluations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class AlternativeEvaluationEventsSourceConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset first or second binding source yields null, so the target shows nothing
            // until those sources resolve; a null or non-AlternativeEvaluation third value does
            // the same.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue) return null;
            if (values[2] == null ) return null;


            AlternativeEvaluation currentAe = values[2] as AlternativeEvaluation;
            if (currentAe == null) return null;
            
            List<AeEventItem> results = new List<AeEventItem>();
            

            foreach (Event e in currentAe.Events)
            {
                AeEventItem newItem = new AeEventItem() { Evt = e };
                newItem.IsChecked = true;
                results.Add(newItem);
            }
            // Only child evaluations keyed as free evaluations of the multi-event type are listed
            // here; children with any other key or type do not appear.
            foreach (AlternativeEvaluation ToCheck in currentAe.AeChildren.Where(a => a.Key == EvaluationKeyType.FreeEval && a.Type == Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition))
            {
                AeEventItem newItem = new AeEventItem() { AltEval = ToCheck };
                newItem.IsChecked = true;
                results.Add(newItem);
            }

            IEnumerable<Event> unique = values[0] as IEnumerable<Event>;
            if (unique == null) return null;
            // An endurance evaluation is offered only endurance events, and every other type only
            // non-endurance ones.
            if (currentAe.Type == Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition)
            {
                unique = unique.Where(e => EventTypeHelper.isEndurance(e.Type));
            }
            else
            {
                unique = unique.Where(e => !EventTypeHelper.isEndurance(e.Type));
            }

            foreach (Event Unique in unique)
            {
                // Events already in the list are skipped so each event appears at most once; the
                // attached ones were added as checked above.
                if (results.Any(r => r.Evt == Unique)) continue;
                // A candidate needs at least one class in common with the evaluation: classes
                // {A,B} against {B,C} qualify, {A} against {C} does not.
                if (Unique.Classes.Intersect(currentAe.Classes).Any())
                {
                    AeEventItem newItem = new AeEventItem() { Evt = Unique };
                    if (currentAe.Events.Contains(Unique)) newItem.IsChecked = true;
                    results.Add(newItem);

                }
            }

            IEnumerable<AlternativeEvaluation> uniqueAes = values[1] as IEnumerable<AlternativeEvaluation>;
            // Endurance evaluations get no sub-evaluation candidates, only events.
            if (currentAe.Type != Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition)
            {
                foreach (AlternativeEvaluation ae in uniqueAes.Where(a => a.Key == EvaluationKeyType.FreeEval && a.Type == Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition))
                {
                    if (results.Any(r => r.AltEval == ae)) continue;
                    if (ae.Classes.Intersect(currentAe.Classes).Any())
                    {
                        AeEventItem newItem = new AeEventItem() { AltEval = ae };
                        if (currentAe.AeChildren.Contains(ae)) newItem.IsChecked = true;
                        results.Add(newItem);
                    }
                }
            }
            return results;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
