/*
 * Event definitions are loaded once from a JSON file into a static list and matched by code,
 * indoor flag and gender to find an event's numeric id. EnsureLoadFile must run before
 * GetDefinition or GetWaCode, since both read Definitions directly. The list is process-wide state
 * shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NLog;
using NLog.LayoutRenderers;
using norririo.resources;
using Enums = norririo.resources.Enums;

namespace ExternalInterfaces.WorldAthletics
{
    public class WorldAthleticsEventDefinition
    {
        public int id { get; set; }
        public string name { get; set; }
        public string shortName { get; set; }
        public bool indoor { get; set; }
        string _tafcodeInternational;
        public string gender { get; set; }
        public int participants { get; set; }
        public string resultFormat { get; set; }
        public bool isRelay { get; set; }
        public bool isRun { get; set; }
        public bool isJump { get; set; }
        public bool isThrow { get; set; }
        public bool isRoadRace { get; set; }
        public bool isCrossCountry { get; set; }
        public bool isDistance { get; set; }
        public bool isTimed { get; set; }
        public bool isHurdles { get; set; }
        public bool isVertical { get; set; }
        public bool isHorizontal { get; set; }
        public decimal? HeightWeight { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of both reading and writing. It returns ToString: name Shot
        /// Put, indoor true, code SP and HeightWeight 7.26 give "Shot Put (True) / SP (7.26)", and
        /// a null HeightWeight leaves empty parentheses.
        /// </summary>
        [JsonIgnore]
        public string NorririoName => ToString();
        /// <summary>
        /// Backed by _tafcodeInternational and bound from the JSON key tafcode_international; this
        /// is the code GetDefinition matches against.
        /// </summary>
        public string tafcode_international
        {
            get => _tafcodeInternational;
            set
            {
                if (value == _tafcodeInternational) return;
                _tafcodeInternational = value;
            }
        }
        public override string ToString()
        {
            return $"{name} ({indoor}) / {tafcode_international} ({HeightWeight})";
        }
    }

    public static class WorldAthleticsEventDefinitionTable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public static List<WorldAthleticsEventDefinition> Definitions { get; set; }

        public static void EnsureLoadFile(string file)
        {
            // Loads only when the list is null or empty, so once it is filled, later calls with
            // another file are ignored. A read or parse failure is logged and leaves Definitions
            // as it was.
            if (Definitions == null || Definitions.Count == 0)
            {
                try
                {
                    Definitions = new List<WorldAthleticsEventDefinition>(JsonConvert
                        .DeserializeObject<List<WorldAthleticsEventDefinition>>(File.ReadAllText(file)));
                }
                catch (Exception e)
                {
                    logger.Error(e, "Unable to load WA Definitions File!");
                }
            }
        }

        public static WorldAthleticsEventDefinition GetDefinition(string norririoCode, bool indoor, Dradetra.Athletics.Enums.Gender gender)
        {
            // Male maps to M, Female to W, and every other Gender value to X. Matching is exact
            // and case-sensitive on all three fields, and the first match wins.
            string gendr = "X";
            switch (gender)
            {
                case Dradetra.Athletics.Enums.Gender.Male:
                    gendr = "M";
                    break;
                case Dradetra.Athletics.Enums.Gender.Female:
                    gendr = "W";
                    break;
            }


            return Definitions.FirstOrDefault(d => d.tafcode_international == norririoCode && d.indoor == indoor && d.gender == gendr);
        }

        public static int? GetWaCode(string norririoCode, bool indoor, Dradetra.Athletics.Enums.Gender gender)
        {
            // Null when no definition matches, otherwise the matching definition's id.
            return GetDefinition(norririoCode, indoor, gender)?.id;
        }
    }
}
