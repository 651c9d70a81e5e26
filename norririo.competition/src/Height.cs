/*
 * Holds one ordered height value for a Serie, and optionally for a HeatGroup, with its own list of
 * Result entries and a jump-off flag. The Serie constructor and UpdateNavigation add the object to
 * its owners' Heights collections. DeleteNavigations undoes these links: it clears the heat
 * group's current and next pointers, detaches each result, and finally leaves the serie. Heights
 * sort by Order alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources;

namespace norririo.competition
{
    [System.Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Heights")]
    public class Height : EntityBase, System.IComparable<Height>
    {
        #region Member Variables

        private HeatGroup _heatGroup;
        private bool _isjumpoff;

        private int _order;
        private decimal _value;
        private int importJumpOff;

        #endregion Member Variables

        #region Properties

        public virtual Serie Serie { get; set; }

        #endregion Properties

        #region Construction

        public Height() : this(null) { }

        /// <summary>
        /// Registers in the serie's Heights before the defaults are set, so a new height starts at
        /// Value 0 and Order 1, is not a jump-off, and has an empty results list. HeatGroup stays
        /// null until it is assigned.
        /// </summary>
        public Height(Serie serie)
        {
            Serie = serie;

            if (Serie != null)
            {
                Serie.Heights.AddIfNotExists(this);
            }

            Value = decimal.Zero;
            Order = 1;
            IsJumpOff = false;
            Results = new ObservableList<Result>();
        }

        #endregion Construction

        #region Interfaces

        #region IIdentyfiable

        public int Id { get; set; }

        public ObservableList<Result> Results { get; set; }
    public HeatGroup HeatGroup
        {
            get { return _heatGroup; }
            set
            {
                _heatGroup = value;
            }
        }
        #endregion IIdentyfiable

        #region IComparable

        /// <summary>
        /// Compares by Order only, so two heights with equal Order but different Value compare as
        /// equal. The other height must not be null.
        /// </summary>
        public int CompareTo(Height other)
        {
            return Order.CompareTo(other.Order);
        }

        #endregion IComparable

        public override void UpdateNavigation()
        {
            HeatGroup?.Heights.AddIfNotExists(this);
            Serie?.Heights.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // The heat group's current and next pointers are cleared before the group is dropped,
            // so the group does not keep pointing at a detached height.
            if (HeatGroup?.NextHeight == this)
                HeatGroup.NextHeight = null;

            if (HeatGroup?.CurrentHeight == this)
                HeatGroup.CurrentHeight = null;

            HeatGroup?.Heights.Remove(this);
            HeatGroup = null;


            #region Results

            // Each result detaches its own navigations, walking from last to first, before the
            // list is emptied.
            foreach (var entry in Results.Reverse())
            {
                entry.DeleteNavigations();
            }
            Results.Clear();

            #endregion Results




            Serie?.Heights.Remove(this);
            Serie = null;

            return true;
        }


        #endregion Interfaces

        #region Overrides

        /// <summary>
        /// Uses two decimals in the current culture, so a Value of 1.5 prints as 1.50.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString("N2");
        }

        #endregion Overrides

    #region Properties

    public int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value, nameof(Order)); }
        }

        public decimal Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        public bool IsJumpOff
        {
            get { return _isjumpoff; }
            set { SetProperty(ref _isjumpoff, value, nameof(IsJumpOff)); }
        }

    public int ImportJumpOff
    {
        get { return importJumpOff; }
        set { SetProperty(ref importJumpOff, value, nameof(ImportJumpOff)); }
    }

    #endregion Properties
}
}
