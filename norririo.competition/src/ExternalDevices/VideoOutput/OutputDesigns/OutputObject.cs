/*
 * Base for positioned output objects. GenerateData writes nothing by default, and RenderPreview
 * places the object's preview element on a ucVideoOutput canvas at X and Y, sized Width by Height.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using Newtonsoft.Json;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.resources;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    [Serializable]
    public class OutputObject
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string Name { get; set; }

        [XmlIgnore]
        [NotMapped]
        [JsonIgnore]
        public FrameworkElement PreviewFrameworkElement { get; set; }

        public virtual void GenerateData(StringBuilder sb, Result res)
        {
        }

        /// <summary>
        /// PreviewFrameworkElement is not set by this class; among the classes here, VideoText
        /// assigns it.
        /// </summary>
        public virtual void RenderPreview(ucVideoOutput target, string data)
        {
            target.AddChildren(this);
        }
    }
}
