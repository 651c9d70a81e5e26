/*
 * Transfers a relay member as the ids of its competitor, single entry and multi entry plus its
 * order. It applies them back onto the member found by ObjID in a Serie, and null ids leave the
 * current links unchanged.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRelayMember : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonRelayMember() : base()
        {
        }

        public NetworkJsonRelayMember(RelayMember m) : base(m)
        {
            if (m.Competitor != null) CompetitorID = m.Competitor.ObjId;
            // The [Obsolete] EntryID is given the same id as SingleEntryID, so the record carries
            // the single entry id under both names.
            if (m.SingleEntry != null) EntryID = m.SingleEntry.ObjId;
            if (m.SingleEntry != null) SingleEntryID = m.SingleEntry.ObjId;
            if (m.MultiEntry != null) MultiEntryID = m.MultiEntry.ObjId;
            Order = m.Order;
        }
        #endregion

        #region Properties

        public Guid? CompetitorID { get; set; }
        [Obsolete]
        public Guid? EntryID { get; set; }
        public Guid? SingleEntryID { get; set; }
        public Guid? MultiEntryID { get; set; }
        public int? Order { get; set; }
        #endregion

        public override EntityBase getEntity(Serie serie)
        {
            var relay = GetRelayMember(serie, ObjID);
            SetBaseData(relay);
            if (CompetitorID != null) relay.Competitor = GetCompetitor(serie, CompetitorID.Value);
            if (SingleEntryID != null) relay.SingleEntry = GetSingleEntry(serie, SingleEntryID.Value);
            if (MultiEntryID != null) relay.MultiEntry = GetMultiEntry(serie, MultiEntryID.Value);
            // EntryID is only a fallback. When both ids are present SingleEntryID wins, and a
            // record with EntryID alone still sets the single entry.
            if (SingleEntryID == null)
            {
                if (EntryID != null) relay.SingleEntry = GetSingleEntry(serie, EntryID.Value);
            }
            if (Order != null) relay.Order = Order.Value;
            relay.UpdateNavigation();

            return relay;
        }
    }
}
