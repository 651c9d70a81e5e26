/*
 * Output object that stores an image path; it writes no data.
 */
using System;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    [Serializable]
    public class OutputImage : OutputObject
    {
        public string ImagePath { get; set; }
    }
}
