using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Athlete or team in one competition. Entries and fees are referenced by identifier and sent
    /// as separate entities.
    /// </summary>
    public class NetworkJsonCompetitor : NetworkJsonEntity
    {
        public string NEDExternalId { get; set; }
        public string WorldAthleticsId { get; set; }

        /// <summary>
        /// Nullable short number, unlike the event's non-nullable ShortID.
        /// </summary>
        public int? ShortID { get; set; }

        public string SecondaryFirstname { get; set; }

        public string SecondaryLastname { get; set; }

        public List<Guid> SingleEntryIDs { get; set; }

        public List<Guid> MultiEntryIDs { get; set; }

        /// <summary>
        ///     ID of the club in which the club is used
        /// </summary>
        public Guid? ClubID { get; set; }

        /// <summary>
        ///     ID of the competition in which the competition is used
        /// </summary>
        public Guid? CompetitionID { get; set; }

        public string Bib { get; set; }

        /// <summary>
        /// Non-nullable enum; a missing value reads as its zero member.
        /// </summary>
        public CompetitorType Type { set; get; }

        public string Lastname { get; set; }

        public string Firstname { get; set; }

        /// <summary>
        ///     07: Will be used for disqualifications, empty or e.g. withdrawn withdrawn or “INJ” for injured or something else =
        ///     withdrawn
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///     Gender of the performer.
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Birth date is split into day, month and year numbers, each nullable so a partial date
        /// such as year only can be sent.
        /// </summary>
        public int? Dob { set; get; }

        public int? Mob { set; get; }

        public int? Yob { set; get; }

        public string Nation { set; get; }

        public string Hometown { set; get; }

        public string Info1 { set; get; }

        public string Info2 { set; get; }

        public string Transpondercode { set; get; }

        public string ParaClassification { get; set; }

        public string Infix { get; set; }

        public string Postfix { get; set; }

        public string Prefix { get; set; }

        /// <summary>
        /// Optional second global identifier, separate from ObjID.
        /// </summary>
        public Guid? DradetraGuid { get; set; }

        public List<Guid> CompetitorFeeItems { set; get; }
    }
}
