using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of a MultiPoint: links are carried as nullable GUIDs, and each is left
    /// null when the record has no such link.
    /// </summary>
    public class NetworkJsonMultiPoint : NetworkJsonEntity
    {
        public NetworkJsonMultiPoint()
        {

        }

        /// <summary>
        /// Konstruktor NetworkJsonMultiPoint
        /// Sets the properties of the MultiPoint
        /// </summary>
        /// <param name="m"></param>
        public NetworkJsonMultiPoint(MultiPoint m) : base(m)
        {
            // Each of the three owners is optional, so only the links that exist are written.
            if (m.MultiEntry != null)
                MultiEntryId = m.MultiEntry.ObjId;
            if (m.SingleEntry != null)
                SingleEntryId = m.SingleEntry.ObjId;
            if (m.MultiEntryChild != null)
                MultiEntryChildId = m.MultiEntryChild.ObjId;
            Points = m.Points;
        }

        /// <summary>
        /// The GUID of the multientry this set of points belong to
        /// </summary>
        public System.Guid? MultiEntryId { get; set; }

        /// <summary>
        /// The GUID of the entry this set of points belong to
        /// </summary>
        public System.Guid? SingleEntryId { get; set; }

        /// <summary>
        /// The GUID of the child-multientry this set of points belong to
        /// </summary>
        public System.Guid? MultiEntryChildId { get; set; }

        /// <summary>
        /// The points. Can be 0 or partial points
        /// </summary>
        public double Points { get; set; }

        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            // The cached record is looked up by this object's ObjID and is edited in place rather
            // than built new.
            MultiPoint m = GetMultiPoint(serie, this.ObjID);

            SetBaseData(m);

            // A missing ID leaves the current link untouched. It does not clear the link, so a
            // sender cannot unlink through this object.
            if(MultiEntryId.HasValue)
                m.MultiEntry = GetMultiEntry(serie, MultiEntryId.Value);

            if (SingleEntryId.HasValue)
                m.SingleEntry = GetSingleEntry(serie, SingleEntryId.Value);

            // The child link is resolved through the same multientry lookup as MultiEntryId,
            // because both point at MultiEntry records.
            if (MultiEntryChildId.HasValue)
                m.MultiEntryChild = GetMultiEntry(serie, MultiEntryChildId.Value);

            m.Points = Points;
            // Runs after every link is set so that the reverse collections on the linked records
            // match the final state.
            m.UpdateNavigation();

            return m;
        }
    }
}
