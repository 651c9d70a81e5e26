/*
 * Holds one extra fee for a series, optionally tied to a competition, class, event, alternative
 * evaluation and fee item, with a numeric Value. The constructor puts a new instance in its
 * series' ExtraFees list. UpdateNavigation re-adds it to the series and competition lists, and
 * DeleteNavigations removes it from both.
 */
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace norririo.competition
{
    [System.Serializable]
    [Table("ExtraFees")]
    public class ExtraFee : EntityBase
    {

        public int Id
        {
            get;
            set;
        }

        public virtual Serie Serie { get; set; }
        public virtual Competition Competition { get; set; }

        public ExtraFee() : this(null) { }
        public ExtraFee(Serie serie)
        {
            Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.ExtraFees.AddIfNotExists(this);
            }

            // New extra fees start at zero.
            this.Value = 0;
        }

        private Class _class;
        public Class Class
        {
            get
            {
                return _class;
            }
            set
            {
                SetProperty(ref _class, value);
            }
        }

        private Event _event;
        public Event Event
        {
            get
            {
                return _event;
            }
            set
            {
                SetProperty(ref _event, value);
            }
        }

        private AlternativeEvaluation _alternativeEvaluation;
        public AlternativeEvaluation AlternativeEvaluation
        {
            get
            {
                return _alternativeEvaluation;
            }
            set
            {
                SetProperty(ref _alternativeEvaluation, value);
            }
        }

        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(ref _value, value);
            }
        }

        private FeeItem _feeItem;
        public FeeItem FeeItem
        {
            get
            {
                return _feeItem;
            }
            set
            {
                SetProperty(ref _feeItem, value);
            }
        }

        /// <summary>
        /// The copy joins the same series through the constructor. It keeps only FeeItem and Value.
        /// Competition, Class, Event and AlternativeEvaluation stay unset.
        /// </summary>
        public ExtraFee Clone()
        {
            ExtraFee res = new ExtraFee(Serie) { FeeItem = FeeItem, Value = Value };
            return res;
        }

        /// <summary>
        /// Only the series and competition links are undone. Class, Event and FeeItem keep their
        /// references.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Serie?.ExtraFees.Remove(this);
            Serie = null;
            Competition?.ExtraFees.Remove(this);
            Competition = null;
            return true;
        }

        public override void UpdateNavigation()
        {
            Competition?.ExtraFees.AddIfNotExists(this);
            Serie?.ExtraFees.AddIfNotExists(this);
        }
    }
}
