/*
 * Classifies an event by combining its EventType with the EvaluationType, separating KiLa
 * evaluations from ordinary ones. Several predicates are built from the others, so changing one
 * changes those that call it.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.jsondata;
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;

namespace norririo.competition.Helper
{
    public static class EventAndEvaluationTypeHelper
    {
        public static bool IsSingleEventWithoutKiLa(EventType eventType, EvaluationType evaluationType)
        {
            // Any evaluation other than the two KiLa single kinds counts as non-KiLa here,
            // including Kila_Competition.
            return evaluationType != EvaluationType.KiLa_SingleCompetitorEvent 
                   && evaluationType != EvaluationType.KiLa_SingleTeamEvent 
                   && eventType.isSingleEvent();
        }

        public static bool IsKiLaSingleEvent(EventType eventType, EvaluationType evaluationType)
        {
            return (evaluationType == EvaluationType.KiLa_SingleCompetitorEvent 
                    || evaluationType == EvaluationType.KiLa_SingleTeamEvent) 
                   && eventType.isSingleEvent();
        }

        public static bool IsKiLaMultiEvent(EventType eventType, EvaluationType evaluationType)
        {
            // A multi event counts as KiLa only with Kila_Competition evaluation.
            return eventType.isMultiEvent() && evaluationType == EvaluationType.Kila_Competition;
        }

        public static bool IsMultiEventWithoutKiLa(EventType eventType, EvaluationType evaluationType)
        {
            return eventType.isMultiEvent() && !IsKiLaMultiEvent(eventType, evaluationType);
        }

        public static bool IsPossibleSquadEvent(EventType eventType, EvaluationType evaluationType)
        {
            // This is true for every non-KiLa multi event, and for any event type that
            // isKilaTeamEvent whatever its evaluation.
            return IsMultiEventWithoutKiLa(eventType, evaluationType) || eventType.isKilaTeamEvent();
        }

        public static bool IsPossibleSplitAndMergeEvent(this EventType eventType, EvaluationType evaluationType)
        {
            // This is an extension method. It excludes team event types and both KiLa variants;
            // everything else qualifies.
            return !eventType.isTeamEvent() && !IsKiLaSingleEvent(eventType, evaluationType) && !IsKiLaMultiEvent(eventType, evaluationType);
        }

        public static bool IsOxCountHorizontalJump(Round round)
        {
            // A null round or event yields false. For example, a horizontal jump with 8 tries, all 8
            // counted, and a non-meter format gives true; 6 tries gives false.
            return round?.Event != null && round.Event.Type == EventType.HorizontalJump
                   && round.Tries > 6 && round.Tries == round.CountedTries && !round.Event.ValueFormatIsMeter;
        }
    }
}
