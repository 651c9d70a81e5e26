using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of a Fee attached to an EventsClass.
    /// </summary>
    public class NetworkJsonFee : NetworkJsonEntity
    {
        public NetworkJsonFee()
        {

        }
        /// <summary>
        /// Konstruktor NetworkJsonFee
        /// Sets the properties of the Fee. 
        /// </summary>
        /// <param name="f"></param>
        public NetworkJsonFee(Fee f) : base(f)
        {
            // EventClass is optional, so the ID stays null when there is no link.
            if (f.EventClass != null)
                this.EventsClassID = f.EventClass.ObjId;
            this.FeeType = f.Type;
            this.Value = f.Value;
        }
        /// <summary>
        /// The GUID of the EventsClass this fee belongs to
        /// </summary>
        public System.Guid? EventsClassID { get; set; }
        /// <summary>
        /// Type of fee
        /// </summary>
        public FeeType? FeeType { get; set; }
        /// <summary>
        /// The value of the fee. 
        /// </summary>
        public double? Value { get; set; }
        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            // The cached fee is updated in place, and only the fields that were supplied change.
            Fee f = GetFee(serie, this.ObjID);

            SetBaseData(f);

            // A null ID keeps the current EventClass and never unlinks it.
            if(EventsClassID.HasValue)
                f.EventClass = GetEventsClasses(serie, EventsClassID.Value);
            // A null Value means "unchanged", not zero.
            if (Value.HasValue)
                f.Value = Value.Value;
            if (this.FeeType.HasValue)
                f.Type = this.FeeType.Value;

            f.UpdateNavigation();

            return f;
        }
    }
}
