/*
 * Reads a JSON array of event definitions from a file into a static list and looks entries up by
 * code, indoor flag and gender. Each lookup turns the gender into "M", "W" or "X" and returns the
 * first definition matching all three values. GetWaCode returns only that definition's id.
 * Definitions must be filled, by EnsureLoadFile or by setting it, before any lookup, because the
 * LINQ query throws on a null list. The definition type raises change events only for its code and
 * the name derived from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.resources.ExternalInterfaces.WorldAthletics
{
    public class WaCompetition
    {
        public int id { get; set; }
        public string name { get; set; }
        public WaVenue venue { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public bool indoor { get; set; }
        public string category { get; set; }
    }

    public class WaVenue
    {
        public int id { get; set; }
        public string type { get; set; }
        public string country { get; set; }
        public string name { get; set; }
    }

    public static class WorldAthleticsEventDefinitionTable
    {
        public static List<WorldAthleticsEventDefinition> Definitions { get; set; }

        /// <summary>
        /// Reads the file only while the list is null or empty. Once a non-empty list is loaded,
        /// later calls do nothing, even with a different file. A file holding an empty array is
        /// read again on the next call.
        /// </summary>
        public static void EnsureLoadFile(string file)
        {
            if (Definitions == null || Definitions.Count == 0)
            {
                Definitions = new List<WorldAthleticsEventDefinition>(JsonConvert.DeserializeObject<List<WorldAthleticsEventDefinition>>(File.ReadAllText(file)));
            }
        }

        /// <summary>
        /// A null gender, or any value other than Male or Female, stays "X". For example, Female
        /// gives "W", so only definitions whose gender is "W" can match.
        /// </summary>
        public static WorldAthleticsEventDefinition GetDefinition(string norririoCode, bool indoor, SyvotoGender? gender)
        {
            var g = "X";
            if (gender.HasValue)
            {
                switch (gender.Value)
                {
                    case SyvotoGender.Male:
                        g = "M";
                        break;
                    case SyvotoGender.Female:
                        g = "W";
                        break;
                }
            }

            // Equality is ordinal and case-sensitive, and when entries repeat, the first one in
            // file order wins.
            return Definitions.FirstOrDefault(d => d.tafcode_international == norririoCode && d.indoor == indoor && d.gender == g);
        }

        /// <summary>
        /// Same lookup for the other gender enum; any value other than Male or Female maps to "X".
        /// </summary>
        public static WorldAthleticsEventDefinition GetDefinition(string norririoCode, bool indoor, Gender gender)
        {
            var g = "X";
            switch (gender)
            {
                case Gender.Male:
                    g = "M";
                    break;
                case Gender.Female:
                    g = "W";
                    break;
            }
            return Definitions.FirstOrDefault(d => d.tafcode_international == norririoCode && d.indoor == indoor && d.gender == g);
        }

        /// <summary>
        /// Returns null when no definition matches, otherwise that definition's id. The type of the
        /// gender argument picks the overload.
        /// </summary>
        public static int? GetWaCode(string norririoCode, bool indoor, Gender gender)
        {
            return GetDefinition(norririoCode, indoor, gender)?.id;
        }

        public static int? GetWaCode(string norririoCode, bool indoor, SyvotoGender? gender)
        {
            return GetDefinition(norririoCode, indoor, gender)?.id;
        }
    }

    /// <summary>
    /// Instances are filled by JSON deserialization. Only tafcode_international raises
    /// PropertyChanged; the other properties are plain auto-properties.
    /// </summary>
    public class WorldAthleticsEventDefinition : INotifyPropertyChanged
    {
        private string _tafcodeInternational;

        public int id { get; set; }
        public string name { get; set; }
        public string shortName { get; set; }
        public bool indoor { get; set; }
        /// <summary>
        /// The lookups compare this to "M", "W" or "X" exactly.
        /// </summary>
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
        /// NorririoName is derived from ToString, so it is kept out of the JSON.
        /// </summary>
        [JsonIgnore]
        public string NorririoName => ToString();

        public string tafcode_international
        {
            get => _tafcodeInternational;
            set
            {
                // Setting an equal value raises no events. A change also notifies NorririoName, because
                // ToString includes this code.
                if (value == _tafcodeInternational) return;
                _tafcodeInternational = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(NorririoName));
            }
        }

        /// <summary>
        /// With name "A", indoor true, code "B" and HeightWeight 1.5, this gives "A (True) / B
        /// (1.5)". A null HeightWeight leaves empty parentheses.
        /// </summary>
        public override string ToString()
        {
            return $"{name} ({indoor}) / {tafcode_international} ({HeightWeight})";
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call means having no subscribers is harmless. When called from
            // a setter without an argument, CallerMemberName supplies that property's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
