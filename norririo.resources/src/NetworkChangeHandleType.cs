/*
 * Network change kinds; Instance, value 0, is the default handle in INetworkApp.SendDataAsync.
 */
namespace norririo.resources
{
    public enum NetworkChangeHandleType
    {
        Instance,
        Delete,
        OpenHeat,
        CloseHeat,
        Unknown,
        ReopenRound
    }
}
