/*
 * Maps categories between the network JSON DTO and the serie entity. GetEntity fetches the
 * category by id, applies base data, competition and name, then reconciles its classes by id on
 * both sides before refreshing navigation; ToNetworkJsonCategory writes the class links back as an
 * id list.
 */
namespace norririo.competition.NetworkJson
{
    using System.Linq;
    using norririo.resources;

    public static class NetworkJsonCategoryExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonCategory dto, Serie serie)
        {
            var c = serie.GetCategory(dto.ObjID, true);
            dto.SetBaseData(c);

            if(dto.CompetitionID != null)
                c.Competition = serie.GetCompetition((System.Guid)dto.CompetitionID, true);
            // As with the competition, a null name leaves the stored value in place.
            if(dto.Name != null)
                c.Name = dto.Name;

            if(c.Classes == null)
                c.Classes = new ObservableList<Class>();

            // Classes named in the DTO are linked on both sides and unresolvable ids are skipped;
            // classes not named are unlinked, iterating a reversed sequence so removal does not
            // disturb the loop. A null ClassIDs keeps the current links.
            if(dto.ClassIDs != null)
            {
                foreach(var id in dto.ClassIDs)
                {
                    var cl = serie.GetClass(id);
                    if(cl != null)
                    {
                        c.Classes.AddIfNotExists(cl);
                        cl.Categories.AddIfNotExists(c);
                    }
                }

                foreach(var item in c.Classes.Reverse())
                {
                    if(!dto.ClassIDs.Contains(item.ObjId))
                    {
                        c.Classes.Remove(item);
                        item.Categories.Remove(c);
                    }
                }
            }

            c.UpdateNavigation();

            return c;
        }

        public static NetworkJsonCompetition.NetworkJsonCategory ToNetworkJsonCategory(this Category c)
        {
            if(c == null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonCategory
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,
            };

            if(c.Competition != null)
                dto.CompetitionID = c.Competition.ObjId;
            dto.Name = c.Name;

            // The list is always created, so a category without classes yields an empty list,
            // which GetEntity treats as unlinking every class.
            dto.ClassIDs = new System.Collections.Generic.List<System.Guid>();

            foreach(var cl in c.Classes)
            {
                dto.ClassIDs.Add(cl.ObjId);
            }

            return dto;
        }
    }
}
