/*
 * Videowall design that adds VideoText, VideoImage and VideoSubDesign to XmlExtraTypes, so saved
 * designs can hold these derived types. Its OutputControl is excluded from XML, JSON and mapping,
 * and the videowall uses it as its preview.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns
{
    public class VideoDesign : OutputDesign
    {
        public VideoDesign()
        {
            XmlExtraTypes.Add(typeof(VideoText));
            XmlExtraTypes.Add(typeof(VideoImage));
            XmlExtraTypes.Add(typeof(VideoSubDesign));
            OutputControl = new ucVideoOutput();
        }

        [NotMapped]
        [JsonIgnore]
        [XmlIgnore]
        public ucVideoOutput OutputControl { get; set; }

        /// <summary>
        /// Does not call base.Init, so SubDesigns and PreviewControl keep their current values.
        /// </summary>
        public override void Init()
        {
            OutputControl = new ucVideoOutput();
            Width = 10;
            Height = 10;
            Name = "";
        }
    }
}
