/*
 * Declares the transponder passing delegate, which passes the reporting device along with the
 * passing, and a live transponder interface raising two passing events. The interface also holds a
 * WPF dispatcher, a virtual transponder channel name and a finish-line flag.
 */
using norririo.competition.ExternalDevices.Transponder;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices
{
    public delegate void TransponderPassingHandler(TransponderPassing passing,ILiveTransponderDevice transponderDevice);
}

namespace norririo.competition.ExternalDevices.Transponder
{
    public interface ILiveTransponderDevice : ILiveDevice
    {
        event TransponderPassingHandler Passing;
        event TransponderPassingHandler PassingReceived;
        System.Windows.Threading.Dispatcher Sync { get; set; }
        string VirtualTransponderChannel { get; set; }
        bool IsFinishLine { get; set; }
    }
}
