/*
 * Holds one string value of an alternative evaluation within a serie, stored in the
 * AlternativeEvaluationValues table. Constructing it with a serie registers the value in that
 * serie's list at once, while the evaluation side is linked only when UpdateNavigation runs. Value
 * raises change notification through SetProperty and starts as an empty string, and ToString
 * returns it unchanged.
 */
namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using resources;

    [Serializable]
    [Table("AlternativeEvaluationValues")]
    public class AlternativeEvaluationValue : EntityBase
    {
        public virtual Serie Serie { get; set; }

        #region ctor

        public AlternativeEvaluationValue() : this(null)
        {
        }

        #endregion ctor

        public override string ToString()
        {
            return this.Value;
        }

        public AlternativeEvaluationValue(Serie serie)
        {
            this.Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.AlternativeEvaluationsValues.AddIfNotExists(this);
            }
            this.Value = "";
        }
        public int Id { get; set; }

        public AlternativeEvaluation AlternativeEvaluation { get; set; }

        public string Value { get { return this._value; } set { this.SetProperty(ref this._value, value); } }
        private string _value;

        public override void UpdateNavigation()
        {
            this.AlternativeEvaluation?.Values.AddIfNotExists(this);
            this.Serie?.AlternativeEvaluationsValues.AddIfNotExists(this);
        }

        /// <summary>
        /// Each list removal runs before its reference is nulled, since the removal is reached
        /// through that reference.
        /// </summary>
        public override bool DeleteNavigations()
        {
            this.AlternativeEvaluation?.Values.Remove(this);
            this.AlternativeEvaluation = null;
            this.Serie?.AlternativeEvaluationsValues.Remove(this);
            this.Serie = null;

            return true;
        }
    }
}
