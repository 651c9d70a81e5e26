/*
 * Serializable layout: a named design with width, height and subdesigns looked up by DesignType.
 * PreviewControl is excluded from XML, JSON and mapping. Init resets the design to an empty 10 by
 * 10 layout with no name.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.resources;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    public class OutputDesign : XmlSettings
    {
        public OutputDesign()
        {
            PreviewControl = new ucVideoOutput();
            SubDesigns = new List<OutputSubDesign>();
        }

        [NotMapped]
        [JsonIgnore]
        [XmlIgnore]
        public ucVideoOutput PreviewControl { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public string Name { get; set; }

        public List<OutputSubDesign> SubDesigns { get; set; }

        public override void Init()
        {
            PreviewControl = new ucVideoOutput();
            SubDesigns = new List<OutputSubDesign>();
            Width = 10;
            Height = 10;
            Name = "";
        }

        /// <summary>
        /// Empty hook that derived designs may override.
        /// </summary>
        public virtual void Render(OutputSubDesign subDesign)
        {
        }
    }
}
