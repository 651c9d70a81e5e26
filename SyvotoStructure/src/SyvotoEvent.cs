/*
 * Holds one event for Newtonsoft.Json to read and write. This covers its classification and
 * scoring settings, optional custom rules, team-evaluation limits, and the nested agegroups,
 * entries, child events and rounds. The constructor gives each of the four collections an empty
 * list, so a new event can be filled with Add calls right away. Those collections then serialize
 * as empty arrays rather than being left out. Most settings are nullable and left out of the JSON
 * when null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
namespace SyvotoStructure
{
    /// <summary>
    /// Event to be held somewhere including the procedure to qualify for evaluated competition,
    /// including an actual result, including children if an umbrella event.
    /// </summary>
    public class SyvotoEvent
    {
        /// <summary>
        /// Filling the collections here means they are never null on a freshly built event. With
        /// Newtonsoft.Json's default reuse of existing collections, deserialized items are added to
        /// these lists. A JSON null for one of them is skipped because of NullValueHandling.Ignore,
        /// so the empty list stays.
        /// </summary>
        public SyvotoEvent()
        {
            Rounds = new List<SyvotoRound>();
            Agegroups = new List<SyvotoAgegroup>();
            Entries = new List<SyvotoEntry>();
            Children = new List<SyvotoSubEvent>();
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database"), CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so its null handling follows the serializer settings.
        /// With Newtonsoft.Json defaults, a null Environment is written as null rather than
        /// omitted.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter)), Description("Environment where this event takes place")]
        public SyvotoEnvironment? Environment { get; set; }

        /// <summary>
        /// Also has no JsonProperty attribute, so its null handling follows the serializer
        /// settings. Required is a DataAnnotations marker.
        /// </summary>
        [Required, Description("Shortcode of Event, according to the DRADETRA International Shortcodes for Track And Field Events Table")]
        public string Shortcode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Freetext name of Event, in local language")]
        public string Longname { get; set; }

        /// <summary>
        /// With DefaultValue(true) and IgnoreAndPopulate, only false is written. A missing value
        /// reads back as true, so null, omitted and true all end up as true.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(true), Description("Set to false, if this event is not allowed to participate in bestlists. If omitted, true will be assumpted")]
        public bool? Official { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("The pointssystem in use to calculate this event")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SyvotoPointssystem? Pointssystem { get; set; }

        /// <summary>
        /// A null default with DefaultValueHandling.Ignore adds nothing beyond the null handling.
        /// An absent value stays null on read, because Ignore does not populate.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), Description("Length of course in meters; If length is a duration use Duration instead")]
        [CanBeNull]
        public decimal? Custom_CourseLength { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), Description("Number of attempts every competitor has")]
        [CanBeNull]
        public int? Custom_Attempts { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), Description("For Relay Events: Number of allowed members, For Team Events: How many members per Team are allowed per discipline")]
        [CanBeNull]
        public int? Custom_Members { get; set; }

        /// <summary>
        /// Being nullable, it has a third state besides the optional and required cases described.
        /// That state is left out of the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), Description("Indicate if wind should be measured for this event. If false -> measurement is optional, if true -> measurement is required")]
        [CanBeNull]
        
        public bool? Custom_Wind { get; set; }

        /// <summary>
        /// An entry's AgegroupId is meant to point into this list.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("List of agegroups that will compete in this event")]
        public ICollection<SyvotoAgegroup> Agegroups { get; set; }

        /// <summary>
        /// Each SyvotoEntry here carries its own round, heat and result data, so the event needs no
        /// other result structure.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("List of entries/w results inside this event")]
        public ICollection<SyvotoEntry> Entries { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("List of child events (events sending points). If Children are used, this event is mostly a multi or team event")]
        public ICollection<SyvotoSubEvent> Children { get; set; }

        /// <summary>
        /// Empty by default. The entries hold their own round type and heat, so results can be read
        /// without this list.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("List of rounds inside this event. This is only needed for full structural data support (e.g. before entries exist). For results only, can be omitted")]
        public ICollection<SyvotoRound> Rounds { get; set; }


        [Description("Dradetra Object Identifier, globally unique")]
        [CanBeNull]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? _Dradetra_Guid { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), Description("Code according to the Olympic Data Format")]
        [DefaultValue(null), CanBeNull]
        public string ODF_Code { get; set; }

        /// <summary>
        /// A plain count with no range check here. Null, its default, is left out of the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("For Team Events: How many athletes are counted"), DefaultValue(null), CanBeNull]
        public int? EvaluatedCompetitors { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("For Team Events: How many relays are counted"), DefaultValue(null), CanBeNull]
        public int? EvaluatedRelays { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("For Team Events: How many starts an athlete is allowed"), DefaultValue(null), CanBeNull]
        public int? MaximumStarts { get; set; }

        /// <summary>
        /// Same null-default handling as the other team settings.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), Description("If multiple attempts should be counted")]
        [DefaultValue(null), CanBeNull]
        public int? Counted_Attempts { get; set; }

        /// <summary>
        /// Custom_CourseLength's description sends timed events here instead of a length. It is
        /// omitted when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null), CanBeNull]
        [Description("How long this event should take place (E.g. 1 hour run)")]
        public TimeSpan? Duration { get; set; }
    }
}
