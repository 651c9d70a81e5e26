/*
 * Maps competitors between the network JSON DTO and the Serie's Competitor entity. GetEntity
 * fetches the competitor by ObjID, applies base data, and resolves competition and club ids
 * through the same serie. It then copies the personal fields and syncs the fee item links before
 * refreshing navigation. ToNetworkJsonCompetitor builds the reverse DTO, turning the references
 * and collections into ObjIds and id lists.
 */
using System.Collections.Generic;
using norririo.resources;
using System.Linq;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonCompetitorExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonCompetitor dto, Serie serie)
        {
            Competitor e =
                serie.GetCompetitor(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            // Each reference id is optional; when it is absent the existing competition or club
            // link is kept, not cleared.
            if (dto.CompetitionID != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }
            if (dto.ClubID != null)
            {
                e.Club = serie.GetClub(dto.ClubID.Value, true);
            }
            // From here, most fields are copied only when the DTO carries them, so an omitted bib,
            // name part, code or date keeps the stored value. Type, Gender, ParaClassification,
            // the secondary names and the three external ids are assigned without a check and are
            // overwritten even when the DTO holds null or a default.
            if (dto.Bib != null)
            {
                e.Bib = dto.Bib;
            }
            e.Type = dto.Type;

            if (dto.Lastname != null)
            {
                e.Lastname = dto.Lastname;
            }
            if (dto.Firstname != null)
            {
                e.Firstname = dto.Firstname;
            }

            if (dto.Prefix != null)
            {
                e.Prefix = dto.Prefix;
            }
            if (dto.Infix != null)
            {
                e.Infix = dto.Infix;
            }
            if (dto.Postfix != null)
            {
                e.Postfix = dto.Postfix;
            }

            if (dto.Code != null)
            {
                e.Code = dto.Code;
            }
            e.Gender = dto.Gender;
            // Dob, Mob and Yob arrive nullable and are unwrapped with .Value only inside the null
            // checks, so an absent date part never throws.
            if (dto.Dob != null)
            {
                e.Dob = dto.Dob.Value;
            }
            if (dto.Mob != null)
            {
                e.Mob = dto.Mob.Value;
            }
            if (dto.Yob != null)
            {
                e.Yob = dto.Yob.Value;
            }
            if (dto.Nation != null)
            {
                e.Nation = dto.Nation;
            }
            if (dto.Hometown != null)
            {
                e.Hometown = dto.Hometown;
            }
            if (dto.Info1 != null)
            {
                e.Info1 = dto.Info1;
            }
            if (dto.Info2 != null)
            {
                e.Info2 = dto.Info2;
            }
            if (dto.Transpondercode != null)
            {
                e.Transpondercode = dto.Transpondercode;
            }

            if (dto.ShortID != null)
            {
                e.ShortID = dto.ShortID.Value;
            }

            e.ParaClassification = dto.ParaClassification;

            e.SecondaryFirstname = dto.SecondaryFirstname;
            e.SecondaryLastname = dto.SecondaryLastname;

            e.NEDExternalId = dto.NEDExternalId;
            e.WorldAthleticsId = dto.WorldAthleticsId;
            e.DradetraGuid = dto.DradetraGuid;

            // The DTO's CompetitorFeeItems is a list of ObjIds, matched here against the
            // competitor's own collection. The single and multi entry id lists written by
            // ToNetworkJsonCompetitor are not read in this method.
            e.SyncChildCollection(e.CompetitorFeeItems, dto.CompetitorFeeItems);

            // Runs last so it sees the competition, club and fee item links set above.
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonCompetitor ToNetworkJsonCompetitor(this Competitor c)
        {
            // A null competitor yields a null DTO rather than an exception.
            if (c == null) return null;

            NetworkJsonCompetition.NetworkJsonCompetitor dto = new NetworkJsonCompetition.NetworkJsonCompetitor()
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,
            };

            dto.CompetitionID = c.Competition.ObjId;
            // ClubID stays unset when the competitor has no club.
            if (c.Club != null)
            {
                dto.ClubID = c.Club.ObjId;
            }

            dto.Bib = c.Bib;
            dto.Type = c.Type;

            dto.Lastname = c.Lastname;
            dto.Firstname = c.Firstname;

            dto.Code = c.Code;
            dto.Gender = c.Gender;
            dto.Dob = c.Dob;
            dto.Mob = c.Mob;
            dto.Yob = c.Yob;
            dto.Nation = c.Nation;
            dto.Hometown = c.Hometown;
            dto.Info1 = c.Info1;
            dto.Info2 = c.Info2;
            dto.Transpondercode = c.Transpondercode;

            dto.Prefix = c.Prefix;
            dto.Infix = c.Infix;
            dto.Postfix = c.Postfix;
            dto.SecondaryFirstname = c.SecondaryFirstname;
            dto.SecondaryLastname = c.SecondaryLastname;

            dto.ShortID = c.ShortID;
            dto.ParaClassification = c.ParaClassification;

            dto.NEDExternalId = c.NEDExternalId;
            dto.WorldAthleticsId = c.WorldAthleticsId;
            dto.DradetraGuid = c.DradetraGuid;

            // Each id list is created even when the source collection is null or empty, so the DTO
            // always carries a list. A competitor with no single entries, for example, sends an
            // empty SingleEntryIDs rather than null.
            dto.SingleEntryIDs = new List<System.Guid>();
            if (c.SingleEntries != null && c.SingleEntries.Count > 0)
            {
                dto.SingleEntryIDs.AddRange(c.SingleEntries.Select(s => s.ObjId));
            }

            dto.MultiEntryIDs = new List<System.Guid>();
            if (c.MultiEntries != null && c.MultiEntries.Count > 0)
            {
                dto.MultiEntryIDs.AddRange(c.MultiEntries.Select(s => s.ObjId));
            }

            dto.CompetitorFeeItems = new List<System.Guid>();
            if (c.CompetitorFeeItems != null && c.CompetitorFeeItems.Count > 0)
            {
                foreach (CompetitorFeeItem cfi in c.CompetitorFeeItems)
                {
                    dto.CompetitorFeeItems.Add(cfi.ObjId);
                }
            }

            return dto;
        }
    }
}
