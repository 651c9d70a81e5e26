/*
 * Converts a Club into a flat record that can be sent as JSON, and writes such a record back onto
 * a club. The constructor copies every club field and the id of the club's competition. getEntity
 * finds the club in the given Serie by ObjID and applies base data. It then overwrites most fields
 * only when they arrived non-null, so a partial record leaves the other local values as they were.
 * Navigation is updated last, after all fields and the competition reference are set.
 */
using System;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonClub : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonClub() : base()
        {
        }

        public NetworkJsonClub(Club c) : base(c)
        {
            // c.Competition is read without a null check, so a club passed here must already
            // belong to a competition.
            CompetitionID = c.Competition.ObjId;
            Code = c.Code;
            Name = c.Name;
            Townstart = c.Townstart;
            Nation = c.Nation;
            Area = c.Area;
            District = c.District;
            Region = c.Region;
            Street = c.Street;
            Town = c.Town;
            Zip = c.Zip;
            Mail = c.Mail;
            Web = c.Web;
            Tel = c.Tel;
            Fax = c.Fax;
            OrganisationPercentage = c.OrganisationPercentage;
            Type = c.Type;
            SecondaryName = c.SecondaryName;
            DradetraGuid = c.DradetraGuid;
        }
        #endregion

        #region Properties

        public string SecondaryName { get; set; }
        /// <summary>
        /// This is nullable so that a record without a competition id keeps the club's current
        /// competition when getEntity runs.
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
        public int? OrganisationPercentage { get; set; }
        public ClubType Type { get; set; }
        public Guid? DradetraGuid { get; set; }
        #endregion

        public override EntityBase getEntity(Serie serie)
        {
            // The look-up comes before any field is written, so every assignment below goes to the
            // object GetClub returns for this ObjID.
            var club = GetClub(serie, ObjID);
            SetBaseData(club);
            if (CompetitionID != null) club.Competition = GetCompetition(serie, CompetitionID.Value);
            if (Code != null) club.Code = Code;
            if (Name != null) club.Name = Name;
            if (Townstart != null) club.Townstart = Townstart.Value;
            if (Nation != null) club.Nation = Nation;
            if (Area != null) club.Area = Area;
            if (District != null) club.District = District;
            if (Region != null) club.Region = Region;
            if (Street != null) club.Street = Street;
            if (Town != null) club.Town = Town;
            if (Zip != null) club.Zip = Zip;
            if (Mail != null) club.Mail = Mail;
            if (Web != null) club.Web = Web;
            if (Tel != null) club.Tel = Tel;
            if (Fax != null) club.Fax = Fax;
            // Type is a non-nullable enum, so unlike the string fields it is always copied; a
            // record that never had it set carries the enum's default value.
            club.Type = Type;
            if (OrganisationPercentage != null) club.OrganisationPercentage = OrganisationPercentage.Value;
            // SecondaryName and DradetraGuid are assigned unconditionally, so a null sent here
            // clears the local value.
            club.SecondaryName = SecondaryName;
            club.DradetraGuid = DradetraGuid;
            // This runs after every assignment, so navigation is updated against the final field
            // values and the final competition.
            club.UpdateNavigation();

            return club;
        }
    }
}
