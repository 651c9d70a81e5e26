/*
 * Live device that forwards transponder passings, either tied to a timeline or by bib with an
 * optional net time. SendNetTime toggles whether the net time is sent.
 */
using norririo.competition.ExternalDevices.Transponder;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Transponder
{
    public interface ILiveTransponderPassingSenderDevice : ILiveDevice
    {
        bool SendNetTime { get; set; }

        void SendTransponderTimelinePassing(Timeline data, TransponderPassing passing);
        void SendTransponderPassing(int bib, int? netTime, TransponderPassing passing);
    }
}
