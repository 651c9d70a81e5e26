/*
 * Carries a Communication across the network as flat JSON-friendly values, with the single entry,
 * multi entry and competition replaced by their ObjId Guids. The constructor fills these from a
 * live entity. getEntity obtains the target entity for the same ObjID from the Serie, applies the
 * base data and resolves each present ID back to an object. It then overwrites every scalar field
 * and finally calls UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCommunication : NetworkJsonEntity
    {
        public NetworkJsonCommunication()
        {
        }

        public NetworkJsonCommunication(Communication e)
            : base(e)
        {
            if (e.SingleEntry != null)
            {
                this.SingleEntryId = e.SingleEntry.ObjId;
            }

            if (e.MultiEntry != null)
            {
                this.MultiEntryId = e.MultiEntry.ObjId;
            }

            if (e.Competition != null)
            {
                this.CompetitionId = e.Competition.ObjId;
            }

            this.CommunicationType = e.CommunicationType;
            this.CreatedOn = e.CreatedOn;
            this.Content = e.Content;
            this.TitleMain = e.TitleMain;
            this.TitleSecondary = e.TitleSecondary;
            this.Issuer = e.Issuer;
            this.AffectsResults = e.AffectsResults;
            this.AffectsSchedule = e.AffectsSchedule;
            this.AffectsOther = e.AffectsOther;
            this.ConcernedStructureGuid = e.ConcernedStructureGuid;
        }

        /// <summary>
        /// This is copied through as is in both directions, as a plain Guid value, and is not
        /// resolved to an object like the three ID properties.
        /// </summary>
        public Guid? ConcernedStructureGuid { get; set; }
        public CommunicationType CommunicationType { get; set; }
        public Guid? SingleEntryId { get; set; }
        public Guid? MultiEntryId { get; set; }
        public Guid? CompetitionId { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string Content { get; set; }
        public string TitleMain { get; set; }
        public string TitleSecondary { get; set; }
        public string Issuer { get; set; }
        public bool AffectsSchedule { get; set; }
        public bool AffectsResults { get; set; }
        public bool AffectsOther { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            Communication e = NetworkJsonCompetition.GetCommunication(serie, this.ObjID);

            SetBaseData(e);

            // A null ID leaves the entity's current reference as it is rather than clearing it, so
            // a link missing on the sending side is not removed here.
            if (MultiEntryId != null)
            {
                e.MultiEntry = NetworkJsonCompetition.GetMultiEntry(serie, MultiEntryId.Value);
            }
            if (SingleEntryId != null)
            {
                e.SingleEntry = NetworkJsonCompetition.GetSingleEntry(serie, SingleEntryId.Value);
            }
            if (CompetitionId != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, CompetitionId.Value);
            }

            // Scalar fields are copied unconditionally, so null strings or a null CreatedOn
            // overwrite existing values on the receiving entity.
            e.CommunicationType = CommunicationType;
            e.Content = Content;
            e.CreatedOn = CreatedOn;
            e.TitleMain = TitleMain;
            e.TitleSecondary = TitleSecondary;
            e.Issuer = Issuer;
            e.AffectsResults = AffectsResults;
            e.AffectsSchedule = AffectsSchedule;
            e.AffectsOther = AffectsOther;
            e.ConcernedStructureGuid = ConcernedStructureGuid;
            // This is called last, after every reference and field has been assigned.
            e.UpdateNavigation();

            return e;
        }        
    }
}
