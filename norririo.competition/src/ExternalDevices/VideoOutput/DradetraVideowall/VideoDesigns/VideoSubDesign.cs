/*
 * Videowall subdesign whose data generation writes each object's data followed by a tab.
 */
using System;
using System.Text;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;
using norririo.resources;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns
{
    [Serializable]
    public class VideoSubDesign : OutputSubDesign
    {
        /// <summary>
        /// This method is declared new, so it hides the base method rather than overriding it. A
        /// caller holding an OutputSubDesign reference, such as SendData, runs the base version,
        /// which has the same body.
        /// </summary>
        public new void GenerateData(StringBuilder sb, Result res)
        {
            foreach (OutputObject outputObject in OutputObjects)
            {
                outputObject.GenerateData(sb, res);
                sb.Append('\t');
            }
        }
    }
}
