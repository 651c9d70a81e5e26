/*
 * List entry for an alternative evaluation, or for the special all and nothing choices, whose
 * display text comes from ToString.
 */
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public class AlternativeEvaluationItem
    {
        public AlternativeEvaluation AlternativeEvaluation { get; set; }
        public bool IsAll { get; set; }
        public bool IsNothing { get; set; }

        public override string ToString()
        {
            // IsAll is checked first, so it wins if both flags are set; AlternativeEvaluation is
            // read only when neither flag is set.
            if (IsAll)
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_alternative_evaluations");

            if (IsNothing)
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation");

            return AlternativeEvaluation.Name;
        }
    }
}
