using norririo.jsondata;

namespace norririo.competition
{
    /// <summary>
    /// The para points tables among the point table ids: the tables that SingleEntry.getMultiPoints scores with
    /// para class constants (Raza, Raza youth, German, Austrian and Swiss parapoints).
    /// </summary>
    public static class ParaPointtableId
    {
        public static bool IsParaPointtableId(string pointtableId)
        {
            return pointtableId == JsonRazas.RAZAID || pointtableId == JsonRazas.RAZA_YOUTH_ID
                || pointtableId == JsonNationalParapoints.GERMAN_PARAPOINTS_ID
                || pointtableId == JsonNationalParapoints.AUSTRIAN_PARAPOINTS_ID
                || pointtableId == JsonNationalParapoints.SWISS_PARAPOINTS_ID;
        }
    }
}
