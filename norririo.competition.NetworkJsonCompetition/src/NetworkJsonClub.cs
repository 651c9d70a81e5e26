/*
 * Club record exchanged as JSON, carrying identity, address and contact strings plus the owning
 * competition's Guid.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonClub : NetworkJsonEntity
    {
        public string SecondaryName { get; set; }

        /// <summary>
        ///     ID of the competition in which the club is used
        /// </summary>
        public Guid? CompetitionID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int? Townstart { get; set; }

        public string Nation { get; set; }

        public string Area { get; set; }

        public string District { get; set; }

        public string Region { get; set; }

        public string Street { get; set; }

        public string Town { get; set; }

        public string Zip { get; set; }

        public string Mail { get; set; }

        public string Web { get; set; }

        public string Tel { get; set; }

        public string Fax { get; set; }

        /// <summary>
        /// Nullable, so an absent value stays null instead of becoming 0; no range is enforced
        /// here.
        /// </summary>
        public int? OrganisationPercentage { get; set; }

        /// <summary>
        /// ClubType is not nullable, so JSON without it yields the enum's default value.
        /// </summary>
        public ClubType Type { set; get; }

        public Guid? DradetraGuid { get; set; }
    }
}
