/*
 * Text output object holding a Text and a list of TextCompare color rules, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    [Serializable]
    public class OutputText : OutputObject
    {
        public OutputText()
        {
            TextCompares = new List<TextCompare>();
        }

        public string Text { get; set; }

        public List<TextCompare> TextCompares { get; set; }
    }
}
