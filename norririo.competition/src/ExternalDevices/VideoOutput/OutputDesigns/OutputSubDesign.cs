/*
 * Groups output objects under one DesignType. It concatenates their data into a message and
 * forwards received data to each of them for preview.
 */
using System;
using System.Collections.Generic;
using System.Text;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.resources;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    [Serializable]
    public class OutputSubDesign
    {
        public OutputSubDesign()
        {
            OutputObjects = new List<OutputObject>();
        }

        public List<OutputObject> OutputObjects { get; set; }

        public OutputSubDesignTypes DesignType { get; set; }

        /// <summary>
        /// A tab follows every object, including the last. For example, two text objects give
        /// "Firstname|X\tLastname|Y\t".
        /// </summary>
        public void GenerateData(StringBuilder sb, Result res)
        {
            foreach (OutputObject outputObject in OutputObjects)
            {
                outputObject.GenerateData(sb, res);
                sb.Append('\t');
            }
        }

        /// <summary>
        /// Every object receives the same data string.
        /// </summary>
        public virtual void RenderPreview(ucVideoOutput target, string data)
        {
            foreach (OutputObject outputObject in OutputObjects)
            {
                outputObject.RenderPreview(target, data);
            }
        }
    }
}
