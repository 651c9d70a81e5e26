/*
 * Contract for hardware that exchanges false-start files, reading them into Results against the
 * assigned Competition and writing files back.
 */
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.FailstartFile
{
    public interface IFailstartFileDevice : IExternalHardware
    {

        Competition Competition { get; set; }
        ObservableList<FailstartHeatResult> Results { get; set; }
        bool WriteFiles();
        bool ReadFiles();
    }
}
