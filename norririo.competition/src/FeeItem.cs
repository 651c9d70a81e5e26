using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;

namespace norririo.competition
{
    /// <summary>
    /// Represents a fee item.
    /// </summary>
    [Serializable]
    [Table("FeeItems")]
    public class FeeItem : EntityBase
    {
        #region properties

        /// <summary>
        /// The Id is a unique number within this serie.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The name of the fee item.
        /// </summary>
        private string _name;
        /// <summary>
        /// Gets or sets the name of the fee item.
        /// </summary>
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        /// <summary>
        /// The serie this fee item applies to. Can be null for generic fee items.
        /// </summary>
        public virtual Serie Serie { get; set; }

        /// <summary>
        /// The amount type.
        /// </summary>
        private Dradetra.Athletics.Enums.FeeItemType _feeItemType;
        /// <summary>
        /// Gets or sets the amount type of the fee item.
        /// </summary>
        public Dradetra.Athletics.Enums.FeeItemType FeeItemType { get { return _feeItemType; } set { SetProperty(ref _feeItemType, value); } }

        /// <summary>
        /// The value of the fee item.
        /// </summary>
        private double _value;
        /// <summary>
        /// Gets or sets the value of the fee item.
        /// </summary>
        public double Value { get { return _value; } set { SetProperty(ref _value, value); } }

        /// <summary>
        /// Gets or sets the actual <see cref="Competition"/>.
        /// </summary>
        public virtual Competition Competition { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Generates the necessary <see cref="ExtraFee"/> objects for this fee item.
        /// </summary>
        public void GenerateExtraFees(bool allEvents = false)
        {
            IEnumerable<EventsClasses> evcls;
            if (allEvents)
            {
                // Includes child events, so sub-events get their own extra fees too.
                evcls = Competition.EventsClasses;
            }
            else
            {
                // Top-level means the event has no parents. Competition must be set before
                // calling, or this throws.
                evcls = Competition.EventsClasses.Where(evcl => evcl.Event.Parents.Count() == 0);
            }
            GenerateExtraFees(evcls);
        }

        /// <summary>
        /// Generates the necessary <see cref="ExtraFee"/> objects for this fee item.
        /// </summary>
        public void GenerateExtraFees(IEnumerable<EventsClasses> ecls)
        {
            foreach (var evcl in ecls)
            {
                // An extra fee is keyed by fee item, event and class, so running this again adds
                // only the missing combinations. Existing fees are left alone and keep their old
                // Value even if this item's Value has changed since.
                if (Competition.ExtraFees.FirstOrDefault(ff => ff.FeeItem == this && ff.Event == evcl.Event && ff.Class == evcl.Class) == null)
                {
                    // Value and Serie are copied at generation time and are not kept in sync with
                    // this item afterwards.
                    var newFee = new ExtraFee()
                    {
                        FeeItem = this,
                        Value = Value,
                        Event = evcl.Event,
                        Class = evcl.Class,
                        Competition = Competition,
                        Serie = Serie
                    };
                    // This method places the new fee in no collection itself, so without this call
                    // nothing here records it.
                    newFee.UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Creates a new <see cref="FeeItem"/> instance.
        /// </summary>
        public FeeItem() : this(null)
        {

        }

        /// <summary>
        /// Creates a new <see cref="FeeItem"/> instance.
        /// </summary>
        /// <param name="serie">The serie this fee item applies to.</param>
        public FeeItem(Serie serie)
        {
            Name = "";
            Value = 0;
            // Zero is the enum's default member.
            FeeItemType = 0;
            Serie = serie;
            if (Serie != null)
            {
                // The parameterless constructor passes null, so only an item built with a serie
                // joins that serie's list here.
                Serie.FeeItems.AddIfNotExists(this);
            }
        }

        /// <inheritdoc cref="EntityBase.UpdateNavigation"/>
        public override void UpdateNavigation()
        {
            Serie?.FeeItems.AddIfNotExists(this);
            Competition?.FeeItems.AddIfNotExists(this);
        }

        /// <inheritdoc cref="EntityBase.DeleteNavigations"/>
        public override bool DeleteNavigations()
        {
            // Both owners are unlinked and cleared, and the result is always true.
            Competition?.FeeItems.Remove(this);
            Competition = null;
            Serie?.FeeItems.Remove(this);
            Serie = null;
            return true;
        }
        #endregion
    }
}
