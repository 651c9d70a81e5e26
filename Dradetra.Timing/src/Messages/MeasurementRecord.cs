/*
 * Carries one measurement from a device to its listeners: the channel, the bib, optional times,
 * speed, heat and track. The constructor sets -1 and "-" as not-set markers for the channel, the
 * bib number and the heat.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using BRARETEC.SportTime;

namespace Dradetra.Timing.Messages
{
    [Serializable]
    public class MeasurementRecord
    {
        public TimingDevice Device { get; set; }
        public bool IsFromMainDevice { get; set; }

        public string DeviceChannel { get; set; }
        public int SimplifiedChannel { get; set; }

        public int BibInteger { get; set; }
        public string Bib { get; set; }
        public string Transponder { get; set; }
        

        public SportTime TimeOfDay { get; set; }
        public SportTime RunTime { get; set; }
        public SportTime TotalTime { get; set; }

        /// <summary>
        /// Nullable decimal units depend on timing device.
        /// </summary>
        public Nullable<decimal> Speed { get; set; }
        public int Heat { get; set; }
        public TrackIdentification Track { get; set; }
        public ChannelActionType Action { get; set; }

        protected static readonly Regex regexBib = new Regex("\\d+");
        /// <summary>
        /// ParseBib takes the first run of digits, so "A12B" gives 12, "K7-3" gives 7, and text
        /// without digits gives -1. A digit run beyond int range makes int.Parse throw, and a null
        /// argument makes Regex.Match throw.
        /// </summary>
        public void ParseBib(string bib)
        {
            Match m = regexBib.Match(bib);
            if (m.Success)
            {
                BibInteger = int.Parse(bib.Substring(m.Index, m.Length));
            }
            else
                BibInteger = -1;
        }

        public MeasurementRecord()
        {
            IsFromMainDevice = true;
            DeviceChannel = "-";
            SimplifiedChannel = -1;
            BibInteger = -1;
            Heat = -1;

            Track = TrackIdentification.None;
        }
    }
}
