/*
 * Converts para-guides between the domain model and network JSON. GetEntity finds the guide in the
 * serie by ObjID and applies base data. It links the single entry only when its ID is given,
 * overwrites the name, bib, nation, year-of-birth and order fields, and then calls
 * UpdateNavigation. ToNetworkJsonParaGuide copies the same fields back and turns the single entry
 * into its ObjId.
 */
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonParaGuideExtension
    {
        public static norririo.resources.EntityBase GetEntity(this NetworkJsonParaGuide dto, Serie serie)
        {
            ParaGuide paraGuide = serie.GetParaGuide(dto.ObjID);
            dto.SetBaseData(paraGuide);
            
            if (dto.SingleEntryId != null) { paraGuide.SingleEntry = serie.GetSingleEntry(dto.SingleEntryId.Value); }
            // These fields are copied as they are, so null values in the DTO clear them on the
            // guide.
            paraGuide.Firstname = dto.Firstname;
            paraGuide.Lastname = dto.Lastname;
            paraGuide.Bib = dto.Bib;
            paraGuide.Nation = dto.Nation;
            paraGuide.Yob = dto.Yob;
            paraGuide.Order = dto.Order;

            paraGuide.UpdateNavigation();

            return paraGuide;
        }

        public static NetworkJsonParaGuide ToNetworkJsonParaGuide(this ParaGuide r) 
        {
            if (r == null) { return null; }
            var dto = new NetworkJsonParaGuide()
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent = r.GenericJsonStoreContent,

                SingleEntryId = r.SingleEntry?.ObjId,
                Firstname = r.Firstname,
                Lastname = r.Lastname,
                Bib = r.Bib,
                Nation = r.Nation,
                Yob = r.Yob,
                Order = r.Order
            };

            return dto;
        }

    }
}
