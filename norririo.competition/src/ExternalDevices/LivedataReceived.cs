using norririo.competition.ExternalDevices.Fotofinish;
#pragma warning disable CA1716 // Identifiers should not match keywords
namespace norririo.competition.ExternalDevices
{
    /// <summary>
    /// One of the three result arguments is expected per call.
    /// </summary>
    public delegate void LivedataReceived(FotofinishSingleResult singleResult, FotofinishHeatResult heatResult,FotofinishDeleteSingleResult deleteSingleResult);
}
#pragma warning restore CA1716 // Identifiers should not match keywords
