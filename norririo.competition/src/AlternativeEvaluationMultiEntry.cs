/*
 * Joins a multi entry to an alternative evaluation and holds its overall rank and its rank within
 * the class. OutputRank returns the class rank when the evaluation splits classes, the overall
 * rank otherwise, and null when no evaluation is set. UpdateNavigation registers the object in
 * both parents' lists; DeleteNavigations removes it from both lists and nulls both references.
 */
namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using resources;

    [Serializable]
    [NotMapped]
    public class AlternativeEvaluationMultiEntry : EntityBase
    {
        public AlternativeEvaluation AlternativeEvaluation { get; set; }

        public int? OutputRank { get { return this.AlternativeEvaluation == null ? null : this.AlternativeEvaluation.SplitClasses ? this.Classrank : this.Rank; } }

        public int? Rank { get; set; }

        public int? Classrank { get; set; }

        public MultiEntry MultiEntry { get; set; }

        #region ctor

        public override void UpdateNavigation()
        {
            this.AlternativeEvaluation?.MultiEntries.AddIfNotExists(this);
            this.MultiEntry?.Evaluations.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            this.AlternativeEvaluation?.MultiEntries.Remove(this);
            this.MultiEntry?.Evaluations.Remove(this);
            this.AlternativeEvaluation = null;
            this.MultiEntry = null;

            return true;
        }

        #endregion ctor
    }
}
