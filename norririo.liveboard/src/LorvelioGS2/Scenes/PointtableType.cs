namespace norririo.liveboard.LorvelioGS2.Scenes
{
    /// <summary>
    /// Ids (as the event's PointtableId names them) of the combined-event point tables for which
    /// the name-with-result graphic switches its points display on.
    /// </summary>
    public enum PointtableType
    {
        DEC_30_APR_2019_WorldRecord,
        NDR_29_SEP_2019_Outdoor,
        NDR_29_SEP_2019_Indoor,
        NDR_29_SEP_2019_IndoorHeptathlon3Field,
        NDR_29_SEP_2019_Outdoor2
    }
}
