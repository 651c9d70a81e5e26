/*
 * Describes one best performance of a kid and turns its text fields into typed values: the date
 * into a DateTime, the time into a TimeSpan, and the discipline key into a local event code
 * through a shared mapping table. Each getter returns null instead of throwing when its input is
 * blank or does not match.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.ExternalInterfaces.GARNEMEX;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class EventKidDataBestTime
    {
        public string time { get; set; }

        [JsonProperty("event")]
        public string eventname { get; set; }
        public string date { get; set; }
        public string nwpType { get; set; }
        public string nwpCategory { get; set; }
        public string eventNumber { get; set; }
        public string eventCategory { get; set; }
        public string discipline { get; set; }

        public DateTime? BestTimeDateParsed
        {
            get
            {
                if (string.IsNullOrWhiteSpace(date))
                {
                    return null;

                }

                //MM.dd.yyyy
                DateTime time;
                // The month comes first, so a value whose first field is 13 or more fails the
                // exact parse and the property returns null.
                if (DateTime.TryParseExact(date, "MM.dd.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    return time;
                }

                return null;
            }
        }
        public string NorririoEventCode
        {
            get
            {
                if (string.IsNullOrWhiteSpace(discipline))
                {
                    return null;
                }

                //Lov.Sat.Discipline.40 -> 40
                var alabusLic = this.discipline.Replace("Lov.Sat.Discipline.", "");
                // The first table entry whose Alabus code equals the stripped value wins, and no
                // match gives null. Replace drops the prefix wherever it occurs, and a value
                // without the prefix is looked up unchanged.
                var data = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(d => d.Alabus == alabusLic);

                return data?.Norririo;
            }
        }

        public TimeSpan? ParsedBestTime
        {
            get
            {
                //00:00:15:760
                TimeSpan time;

                // The milliseconds follow a colon, not a dot, so the sample parses to 15.760
                // seconds, while "00:00:15.760" or a null time gives null.
                if (TimeSpan.TryParseExact(this.time, "hh\\:mm\\:ss\\:fff", CultureInfo.InvariantCulture, out time))
                {
                    return time;
                }

                return null;
            }
        }
    }
}
