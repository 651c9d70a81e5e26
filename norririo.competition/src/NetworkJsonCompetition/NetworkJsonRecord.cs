/*
 * Flattens a Record into JSON-friendly values, keeping its competition, multi entry and single
 * entry only as ObjId Guids. The constructor copies every descriptive field. getEntity obtains the
 * Serie's Record for this ObjID, applies the base data and resolves each present ID back to an
 * object. It then overwrites all descriptive fields and calls UpdateNavigation last.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRecord : NetworkJsonEntity
    {
        public NetworkJsonRecord()
        {
        }

        public NetworkJsonRecord(Record r)
            : base(r)
        {
            this.ClassShort = r.ClassShort;
            this.Code = r.Code;
            this.CompetitorFirstName = r.CompetitorFirstName;
            this.CompetitorLastName = r.CompetitorLastName;
            this.CompetitorNation = r.CompetitorNation;
            this.CompetitorYob = r.CompetitorYob;
            this.Date = r.Date;
            this.Environment = r.Environment;
            this.EventShort = r.EventShort;
            this.EventShortInternational = r.EventShortInternational;
            this.Gender = r.Gender;
            // The entity's Location_Town and Location_Nation map to LocationTown and
            // LocationNation here. A rename must therefore be made on both sides of the mapping,
            // here and in getEntity.
            this.LocationTown = r.Location_Town;
            this.LocationNation = r.Location_Nation;
            this.TypeValue = r.TypeValue;
            this.Value = r.Value;
            this.Wind = r.Wind;

            // The competition ID and both entry IDs are read independently, and none of them is
            // required.
            if (r.Competition != null)
            {
                this.CompetitionID = r.Competition.ObjId;
            }

            if (r.MultiEntry != null)
            {
                this.MultiEntryId = r.MultiEntry.ObjId;
            }

            if (r.SingleEntry != null)
            {
                this.SingleEntryId = r.SingleEntry.ObjId;
            }

        }

        public string ClassShort { get; set; }
        public string Code { get; set; }
        public string CompetitorFirstName { get; set; }
        public string CompetitorLastName { get; set; }
        public string CompetitorNation { get; set; }
        /// <summary>
        /// CompetitorYob and Date are non-nullable here and on the entity. An unset value is
        /// therefore sent and applied as the type's default, 0 or DateTime.MinValue.
        /// </summary>
        public int CompetitorYob { get; set; }
        public DateTime Date { get; set; }
        public CompetitionEnvironment Environment { get; set; }
        public string EventShort { get; set; }
        public string EventShortInternational { get; set; }
        public Gender Gender { get; set; }
        public string LocationTown { get; set; }
        public string LocationNation { get; set; }
        public string TypeValue { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// This is nullable, so a record without a wind reading passes through as null and clears
        /// any wind value on the receiving entity.
        /// </summary>
        public decimal? Wind { get; set; }
        public Guid? CompetitionID { get; set; }
        public Guid? MultiEntryId { get; set; }
        public Guid? SingleEntryId { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            Record e = NetworkJsonCompetition.GetRecord(serie, this.ObjID);

            SetBaseData(e);

            // Each reference is replaced only when its ID is present, and a null ID keeps the
            // current link.
            if (CompetitionID != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, CompetitionID.Value);
            }
            if (MultiEntryId != null)
            {
                e.MultiEntry = NetworkJsonCompetition.GetMultiEntry(serie, MultiEntryId.Value);
            }
            if (SingleEntryId != null)
            {
                e.SingleEntry = NetworkJsonCompetition.GetSingleEntry(serie, SingleEntryId.Value);
            }

            // Every descriptive field is overwritten with no null checks, matching what the
            // constructor copied.
            e.ClassShort = this.ClassShort;
            e.Code = this.Code;
            e.CompetitorFirstName = this.CompetitorFirstName;
            e.CompetitorLastName = this.CompetitorLastName;
            e.CompetitorNation = this.CompetitorNation;
            e.CompetitorYob = this.CompetitorYob;
            e.Date = this.Date;
            e.Environment = this.Environment;
            e.EventShort = this.EventShort;
            e.EventShortInternational = this.EventShortInternational;
            e.Gender = this.Gender;
            e.Location_Town = this.LocationTown;
            e.Location_Nation = this.LocationNation;
            e.TypeValue = this.TypeValue;
            e.Value = this.Value;
            e.Wind = this.Wind;

            e.UpdateNavigation();

            return e;
        }
    }
}
