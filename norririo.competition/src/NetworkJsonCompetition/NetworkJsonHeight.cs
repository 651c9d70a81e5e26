/*
 * Carries a Height as its heat group id, value, order and jump-off flag, and writes these back
 * onto the Height that the Serie yields for ObjID. getEntity copies only values that arrived
 * non-null, so an absent field keeps the local value. A heat group id re-links the height to that
 * heat group before UpdateNavigation runs.
 */
using System;
using System.Collections.Generic;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonHeight : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonHeight() : base()
        {
        }

        public NetworkJsonHeight(Height h) : base(h)
        {
            if (h.HeatGroup != null) HeatgroupID = h.HeatGroup.ObjId;
            Value = h.Value;
            Order = h.Order;
            IsJumpOff = h.IsJumpOff;
        }
        #endregion

        #region Properties

        public List<NetworkJsonResult> Results { get; set; }
        public Guid? HeatgroupID { get; set; }
        public decimal? Value { get; set; }
        public int? Order { get; set; }
        public bool? IsJumpOff { get; set; }
        #endregion

        public override EntityBase getEntity(Serie serie)
        {
            var heght = GetHeight(serie, ObjID);
            SetBaseData(heght);
            if (HeatgroupID != null) heght.HeatGroup = GetHeatGroup(serie, HeatgroupID.Value);
            if (Value != null) heght.Value = Value.Value;
            if (Order != null) heght.Order = Order.Value;
            if (IsJumpOff != null) heght.IsJumpOff = IsJumpOff.Value;
            heght.UpdateNavigation();

            return heght;
        }
    }
}
