/*
 * Joins a single entry to an alternative evaluation and holds its overall rank and class rank,
 * reported through OutputRank. UpdateNavigation adds the object to the evaluation's SingleEntries
 * and to the entry's Evaluations. DeleteNavigations removes it from both lists before clearing
 * both references, because the removals reach the parents through those references.
 */
namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using resources;

    [Serializable]
    [NotMapped]
    public class AlternativeEvaluationSingleEntry : EntityBase
    {
        private AlternativeEvaluation _alternativeEvaluation;
        public AlternativeEvaluation AlternativeEvaluation
        {
            get
            {
                return _alternativeEvaluation;
            }
            set
            {
                _alternativeEvaluation = value;
            }
        }

        public int? Rank { get; set; }

        public int? Classrank { get; set; }

        /// <summary>
        /// With SplitClasses true, Rank 7 and Classrank 2 give 2; with it false they give 7; the
        /// result is still null when the chosen rank is unset.
        /// </summary>
        public int? OutputRank { get { return this.AlternativeEvaluation == null ? null : this.AlternativeEvaluation.SplitClasses ? this.Classrank : this.Rank; } }

        public SingleEntry SingleEntry { get; set; }

        #region ctor
        public override void UpdateNavigation()
        {
            this.AlternativeEvaluation?.SingleEntries.AddIfNotExists(this);
            this.SingleEntry?.Evaluations.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            this.AlternativeEvaluation?.SingleEntries.Remove(this);
            this.SingleEntry?.Evaluations.Remove(this);
            this.AlternativeEvaluation = null;
            this.SingleEntry = null;
            return true;
        }

        #endregion ctor
    }
}
