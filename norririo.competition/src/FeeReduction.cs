/*
 * Holds one fee-reduction rule for a series and optionally a competition: an entry count, a
 * whole-number Percentage and a decimal Absolute amount. The constructor puts a new instance in
 * its series' FeeReductions list. UpdateNavigation also adds it to the competition's list, and
 * DeleteNavigations removes it from both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace norririo.competition
{
    [System.Serializable]
    [Table("FeeReductions")]
    
    public class FeeReduction : EntityBase
    {

        public int Id
        {
            get;
            set;
        }



        public virtual Serie Serie { get; set; }
        public virtual Competition Competition { get; set; }

        private int _entryCount;
        public int EntryCount
        {
            get
            {
                return _entryCount;
            }
            set
            {
                SetProperty(ref _entryCount, value);
            }
        }
        private int _percentage;
        public int Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                SetProperty(ref _percentage, value);
            }
        }
        private decimal _absolute;
        public decimal Absolute
        {
            get
            {
                return _absolute;
            }
            set
            {
                SetProperty(ref _absolute, value);
            }
        }

        public FeeReduction() : this(null) { }
        /// <summary>
        /// Only the series list is updated here. A Competition set later is linked only once
        /// UpdateNavigation runs.
        /// </summary>
        public FeeReduction(Serie serie) {
            Serie = serie;
            if (this.Serie != null)
            {
                this.Serie.FeeReductions.AddIfNotExists(this);
            }
        }


        /// <summary>
        /// Removes the rule from each owner's list before clearing that reference, and always
        /// returns true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Serie?.FeeReductions.Remove(this);
            Serie = null;
            Competition?.FeeReductions.Remove(this);
            Competition = null;
            return true;
        }

        public override void UpdateNavigation()
        {
            Competition?.FeeReductions.AddIfNotExists(this);
            Serie?.FeeReductions.AddIfNotExists(this);
        }
    }
}
