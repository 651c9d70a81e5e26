/*
 * Videowall image object; adds nothing to OutputImage beyond its own type for XML.
 */
using System;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns
{
    [Serializable]
    public class VideoImage : OutputImage
    {
    }
}
