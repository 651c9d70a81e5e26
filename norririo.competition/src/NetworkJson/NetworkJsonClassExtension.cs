/*
 * Converts a class between its Class entity, which lives in a Serie, and its network JSON form, in
 * both directions. GetEntity fetches the entity through the serie by the dto's ObjID and applies
 * base data. It then copies the fields and calls UpdateNavigation last. ToNetworkJsonClass builds
 * a new dto and refers to the competition only by its ObjId.
 */
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonClassExtension
    {
        /// <summary>
        /// Changes the class the serie returns in place and returns that same instance.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonClass dto, Serie serie)
        {
            Class c = serie.GetClass(dto.ObjID, true);
            dto.SetBaseData(c);

            // With no CompetitionID, the current Competition link is kept rather than cleared.
            if (dto.CompetitionID != null)
            {
                c.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }

            c.Short = dto.Short;

            // Nullable numbers, gender and flags overwrite only when present. For example, with
            // Start null, a stored Start of 3 stays 3.
            if (dto.Start != null)
            {
                c.Start = (int)dto.Start;
            }

            if (dto.End != null)
            {
                c.End = (int)dto.End;
            }

            if (dto.Gender != null)
            {
                c.Gender = (Dradetra.Athletics.Enums.Gender)dto.Gender;
            }

            if (dto.Order != null)
            {
                c.Order = (int)dto.Order;
            }

            if (dto.Official != null)
            {
                c.Official = (bool)dto.Official;
            }

            // These four fields are copied even when null, so a missing value clears the stored
            // one.
            c.Name = dto.Name;
            c.ParaClassification = dto.ParaClassification;
            c.SecondaryName = dto.SecondaryName;
            c.ExcludeFromSplitPrint = dto.ExcludeFromSplitPrint;

            // Runs after every field and link is set, so navigation reflects the final state.
            c.UpdateNavigation();
            return c;
        }

        public static NetworkJsonClass ToNetworkJsonClass(this Class c)
        {
            // A null class maps to a null dto instead of throwing.
            if (c == null)
            {
                return null;
            }

            var dto = new NetworkJsonClass
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,

                Short = c.Short,
                Start = c.Start,
                End = c.End,

                Name = c.Name,
                Official = c.Official,
                Order = c.Order,
                Gender = c.Gender,
                ParaClassification = c.ParaClassification,
                ExcludeFromSplitPrint = c.ExcludeFromSplitPrint,
                SecondaryName = c.SecondaryName
            };

            // For a class without a competition, CompetitionID keeps its initial value.
            if (c.Competition != null)
            {
                dto.CompetitionID = c.Competition.ObjId;
            }

            return dto;
        }
    }
}
