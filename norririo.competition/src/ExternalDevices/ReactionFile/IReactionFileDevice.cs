/*
 * File-based reaction device bound to a competition and holding reaction heat results. Its write
 * and read calls take no arguments and return a success flag.
 */
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
namespace norririo.competition.ExternalDevices.ReactionFile
{
    public interface IReactionFileDevice : IExternalHardware
    {
        Competition Competition { get; set; }
        ObservableList<ReactionHeatResult> Results { get; set; }

        bool WriteFiles();
        bool ReadFiles();
    }
}
