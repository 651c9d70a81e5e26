using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of an IntermediateTimeValue, holding one split time for an entry within a
    /// heat group.
    /// </summary>
    public class NetworkJsonIntermediateTimeValue : NetworkJsonEntity
    {
        public NetworkJsonIntermediateTimeValue()
        {

        }

        /// <summary>
        /// Konstruktor NetworkJsonIntermediateTimeValue
        /// Sets the properties of the IntermediateTimeValue the NetworkJson instance covers.
        /// </summary>
        /// <param name="t"></param>
        public NetworkJsonIntermediateTimeValue(IntermediateTimeValue t) : base(t)
        {
            if (t.Entry != null)
                this.EntryID = t.Entry.ObjId;
            if (t.HeatGroup != null)
                this.HeatgroupID = t.HeatGroup.ObjId;
            if (t.IntermediateTime != null)
                this.IntermediateTimeID = t.IntermediateTime.ObjId;
            this.TimeValue = t.TimeValue;
        }

        /// <summary>
        /// The GUID of the Entry this IntermediateTimeValue belongs to
        /// </summary>
        public System.Guid? EntryID { get; set; }

        /// <summary>
        /// The GUID of the HeatGroup this IntermediateTimeValue belongs to
        /// </summary>
        public System.Guid? HeatgroupID { get; set; }

        /// <summary>
        /// The GUID of the IntermediateTime this IntermediateTimeValue belongs to
        /// </summary>
        public System.Guid? IntermediateTimeID { get; set; }

        /// <summary>
        /// The time value of the IntermediateTimeValue
        /// </summary>
        public double? TimeValue { get; set; }

        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            // The cached record for ObjID is updated in place.
            IntermediateTimeValue t = GetIntermediateTimeValue(serie, this.ObjID);

            SetBaseData(t);

            // Unlike the other links, Entry is cleared when EntryID is null. The lookup is called
            // with false, so the result may be null even when an ID is supplied.
            t.Entry = EntryID.HasValue ? GetSingleEntry(serie, this.EntryID.Value, false) : null;
            // HeatGroup and IntermediateTime keep their current targets when no ID is sent.
            if (HeatgroupID.HasValue)
                t.HeatGroup = GetHeatGroup(serie, this.HeatgroupID.Value, false);
            if (IntermediateTimeID.HasValue)
                t.IntermediateTime = GetIntermediateTime(serie, this.IntermediateTimeID.Value);
            // A null TimeValue keeps the previously stored time.
            if (TimeValue.HasValue)
                t.TimeValue = TimeValue.Value;

            // Called last so that the heat group, entry and intermediate time see the final links.
            t.UpdateNavigation();

            return t;
        }
    }
}
