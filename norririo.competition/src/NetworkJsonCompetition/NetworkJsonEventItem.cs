using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of a Helper.EventItem, which links a competition, event, single entry and
    /// multientry with a checked flag and a multiplier.
    /// </summary>
    public class NetworkJsonEventItem : NetworkJsonEntity
    {
        public NetworkJsonEventItem()
        {

        }

        /// <summary>
        /// Konstruktor NetworkJsonEventItem
        /// Sets the properties of the EventItem the NetworkJson instance covers.
        /// </summary>
        /// <param name="c"></param>
        public NetworkJsonEventItem(Helper.EventItem c) : base(c)
        {
            // Every link is optional, and each ID is set only when its target exists.
            if (c.Competition != null)
                this.CompetitionID = c.Competition.ObjId;
            if (c.Evt != null)
                this.EventID = c.Evt.ObjId;
            if (c.Entry != null)
                this.EntryID = c.Entry.ObjId;
            if (c.MultiEntry != null)
                this.MultiEntryID = c.MultiEntry.ObjId;
            this.IsChecked = c.IsChecked;
            this.Multiplicator = c.Multiplicator;
        }

        /// <summary>
        /// The ID of the Event belonging to the EventItem
        /// </summary>
        public System.Guid? EventID { get; set; }

        /// <summary>
        /// The ID of the SingleEntry belonging to the EventItem
        /// </summary>
        public System.Guid? EntryID { get; set; }

        /// <summary>
        /// The ID of the MultiEntry belonging to the EventItem
        /// </summary>
        public System.Guid? MultiEntryID { get; set; }

        /// <summary>
        /// The ID of the Competition belonging to the EventItem
        /// </summary>
        public System.Guid? CompetitionID { get; set; }

        /// <summary>
        /// Setting to True/False to indicate if the EventItem has status checked
        /// </summary>
        public bool? IsChecked { get; set; }

        /// <summary>
        /// The multiplier associated to the EventItem. Used for multichecked items
        /// </summary>
        public double? Multiplicator { get; set; }

        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            // Looks up the cached item by ObjID and changes it in place.
            Helper.EventItem c = GetEventItem(serie, this.ObjID);

            SetBaseData(c);

            // Links are only ever set here and never cleared. A null ID keeps the previous target.
            if(CompetitionID.HasValue)
                c.Competition = GetCompetition(serie, this.CompetitionID.Value);
            if (EventID.HasValue)
                c.Evt = GetEvent(serie, this.EventID.Value);
            if (EntryID.HasValue)
                c.Entry = GetSingleEntry(serie, this.EntryID.Value);
            if (MultiEntryID.HasValue)
                c.MultiEntry = GetMultiEntry(serie, this.MultiEntryID.Value);
            // A null IsChecked or Multiplicator keeps the stored value, so a multiplier of 0 must
            // be sent explicitly.
            if(IsChecked.HasValue)
                c.IsChecked = IsChecked.Value;
            if(Multiplicator.HasValue)
                c.Multiplicator = Multiplicator.Value;

            // Runs after all links are set so that reverse collections on the targets are brought
            // in line.
            c.UpdateNavigation();

            return c;
        }

    }
}
