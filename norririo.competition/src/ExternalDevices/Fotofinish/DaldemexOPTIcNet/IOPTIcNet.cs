/*
 * Settings for a photo-finish integration: four status code strings for results and a flag for
 * whether times use thousandths.
 */
namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet
{
    /// <summary>
    /// Daldemex-specific configuration entries
    /// </summary>
    public interface IOPTIcNet
    {
        string Code_DSQ { get; set; }
        string Code_DNF { get; set; }
        string Code_CAN { get; set; }
        string Code_DNS { get; set; }
        bool UseThousandth { get; set; }

    }
}
