/*
 * Converts a club between its Club entity in a Serie and the network JSON form. GetEntity fetches
 * the club through the serie by ObjID and applies base data. It links the competition when an id
 * is given, overlays each supplied field and finishes with UpdateNavigation. ToNetworkJsonClub
 * copies every field into a new dto and replaces the competition with its ObjId.
 */
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonClubExtension
    {
        /// <summary>
        /// Merges the dto onto the club the serie returns and hands back that same instance.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonClub dto, Serie serie)
        {
            Club c = serie.GetClub(dto.ObjID, true);
            dto.SetBaseData(c);
            // A missing CompetitionID keeps the current competition link.
            if (dto.CompetitionID != null)
            {
                c.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }

            // Text fields are merged: only non-null values replace stored ones, so a partial dto
            // updates just what it carries. An empty string is not null, so it still replaces the
            // stored value.
            if (dto.Code != null)
            {
                c.Code = dto.Code;
            }

            if (dto.Name != null)
            {
                c.Name = dto.Name;
            }

            // Townstart is applied only when given, and the cast unwraps its nullable value.
            if (dto.Townstart != null)
            {
                c.Townstart = (int)dto.Townstart;
            }

            if (dto.Nation != null)
            {
                c.Nation = dto.Nation;
            }

            if (dto.Area != null)
            {
                c.Area = dto.Area;
            }

            if (dto.District != null)
            {
                c.District = dto.District;
            }

            if (dto.Region != null)
            {
                c.Region = dto.Region;
            }

            if (dto.Street != null)
            {
                c.Street = dto.Street;
            }

            if (dto.Town != null)
            {
                c.Town = dto.Town;
            }

            if (dto.Zip != null)
            {
                c.Zip = dto.Zip;
            }

            if (dto.Mail != null)
            {
                c.Mail = dto.Mail;
            }

            if (dto.Web != null)
            {
                c.Web = dto.Web;
            }

            if (dto.Tel != null)
            {
                c.Tel = dto.Tel;
            }

            if (dto.Fax != null)
            {
                c.Fax = dto.Fax;
            }

            // Type is assigned even when the dto leaves it unset, unlike the guarded fields above.
            c.Type = dto.Type;

            if (dto.OrganisationPercentage != null)
            {
                c.OrganisationPercentage = (int)dto.OrganisationPercentage;
            }

            // SecondaryName and DradetraGuid are also copied unconditionally, so a null here
            // clears them.
            c.SecondaryName = dto.SecondaryName;
            c.DradetraGuid = dto.DradetraGuid;

            // Called last so navigation sees the completed club.
            c.UpdateNavigation();
            return c;
        }

        public static NetworkJsonClub ToNetworkJsonClub(this Club c)
        {
            // A null club yields a null dto.
            if (c == null)
            {
                return null;
            }

            // The ?. on Competition gives a null CompetitionID for a club without a competition.
            // Reading that dto back through GetEntity keeps the existing link rather than clearing
            // it.
            var dto = new NetworkJsonClub
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,

                CompetitionID = c.Competition?.ObjId,
                Code = c.Code,
                Name = c.Name,
                Townstart = c.Townstart,
                Nation = c.Nation,
                Area = c.Area,
                District = c.District,
                Region = c.Region,
                Street = c.Street,
                Town = c.Town,
                Zip = c.Zip,
                Mail = c.Mail,
                Web = c.Web,
                Tel = c.Tel,
                Fax = c.Fax,
                OrganisationPercentage = c.OrganisationPercentage,
                Type = c.Type,
                SecondaryName = c.SecondaryName,
                DradetraGuid = c.DradetraGuid
            };

            return dto;
        }
    }
}
