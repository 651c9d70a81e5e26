/*
 * Holds one fee amount of a given FeeType for a series, attached to one EventsClasses link. The
 * constructor puts it in its series' Fees list, and the navigation methods keep that list and the
 * link's Fees list in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition {
    [System.Serializable]
    [Table("Fees")]
    public class Fee : EntityBase {


        public int Id
        {
            get;
            set;
        }


        public virtual Serie Serie { get; set; }

        public EventsClasses EventClass { get; set; }

        public Fee() : this(null) { }
        public Fee(Serie serie) {
            Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.Fees.AddIfNotExists(this);
            }

            // New fees start as Normal with value zero.
            this.Type = FeeType.Normal;
            this.Value = 0;
        }


        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }
            set { SetProperty(ref _value, value); }
        }

        private FeeType _type;
        public FeeType Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetProperty(ref _type, value);
            }
        }
        
        /// <summary>
        /// The copy joins the same series but has no EventClass. EventsClasses.Clone sets it before
        /// calling UpdateNavigation.
        /// </summary>
        public Fee Clone()
        {
            Fee res = new Fee(Serie) { Type = Type, Value = Value };
            return res;
        }

        /// <summary>
        /// Removes the fee from both owning lists and clears both references. It always returns
        /// true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            EventClass?.Fees.Remove(this);
            EventClass = null;
            Serie?.Fees.Remove(this);
            Serie = null;
            return true;
        }

        public override void UpdateNavigation()
        {
            EventClass?.Fees.AddIfNotExists(this);
            Serie?.Fees.AddIfNotExists(this);
        }
    }
}
