/*
 * Video output device holding a design file path, a preview control and a WPF dispatcher. SendData
 * pushes a result for one sub-design type. RenderPreview draws a sub-design with string data.
 * Start and stop listening both return a success flag.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.VideoOutput
{
    public interface IVideoOutputDevice : IExternalHardware
    {
        string CurrentDesignFile { get; set; }
        ucVideoOutput PreviewControl { get; set; }
        Dispatcher Dispatcher { get; set; }

        void SendData(OutputSubDesignTypes type, Result result);
        void RenderPreview(OutputSubDesign subdesign, List<string> data);
        bool StopListening();
        bool StartListening();
    }
}
