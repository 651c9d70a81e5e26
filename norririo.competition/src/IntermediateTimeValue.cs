/*
 * Holds one timing value recorded at an intermediate timing point, linked to a series, a heat
 * group, an entry and the intermediate time it belongs to. Constructing it with a series adds it
 * to that series' collection. UpdateNavigation adds it to the series and heat group collections
 * again. DeleteNavigations unlinks it from both collections and then clears all four references.
 */
namespace norririo.competition
{
	using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using norririo.resources;

    [Serializable]
    [Table("IntermediateTimeValues")]
    public class IntermediateTimeValue : EntityBase, ICloneable
    {
        private SingleEntry _entry;
        /// <summary>
        /// Serie
        /// </summary>
        public virtual Serie Serie { get; set; }

        /// <summary>
        /// Chains with a null series, so the constructor's registration step is skipped and Serie
        /// stays null.
        /// </summary>
        public IntermediateTimeValue() : this(null)
        {
            
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="serie"></param>
        public IntermediateTimeValue(Serie serie)
        {
            Serie = serie;
            // Adds the new value to the series' own collection, so the link can be seen from the
            // series as well.
            Serie?.IntermediateTimeValues.AddIfNotExists(this);
            TimeValue = 0;

        }
        /// <summary>
        /// IntermediateTime
        /// </summary>
        private IntermediateTime _intermediateTime;
        public virtual IntermediateTime IntermediateTime
        {
            get => _intermediateTime;
            set => SetProperty(ref _intermediateTime, value);
        }

        /// <summary>
        /// Id
        /// </summary>
        public Int32 Id { get; set; }

        /// <summary>
        /// TimeValue
        /// </summary>
        private Double _timeValue;
        public Double TimeValue
        {
            get => _timeValue;
            set => SetProperty(ref _timeValue, value);
        }
        /// <summary>
        /// Heat
        /// </summary>
        private HeatGroup _heatGroup;
        public virtual HeatGroup HeatGroup
        {
            get => _heatGroup;
            set => _heatGroup = value;
        }
		
		/// <summary>
		/// Entry/Start
		/// </summary>
		public virtual SingleEntry Entry
		{
			get => _entry;
			set => SetProperty(ref _entry, value);
		}

        /// <summary>
        /// The copy carries only TimeValue (for example 12.5); its Id, series, heat group, entry
        /// and intermediate time are left unset.
        /// </summary>
        public object Clone()
        {
            return new IntermediateTimeValue
            {
                TimeValue = TimeValue
            };
        }

        public override void UpdateNavigation()
        {
            Serie?.IntermediateTimeValues.AddIfNotExists(this);
            HeatGroup?.IntermediateTimeValues.AddIfNotExists(this);

        }
        /// <summary>
        /// Each value is removed from a collection before its reference is cleared, because once it
        /// is null the collection can no longer be reached. Returns true in every case.
        /// </summary>
        public override bool DeleteNavigations()
        {

            HeatGroup?.IntermediateTimeValues.Remove(this);
            HeatGroup = null;

            Serie?.IntermediateTimeValues.Remove(this);
            Serie = null;

            Entry = null;

            IntermediateTime = null;

            return true;
        }

    }
}
