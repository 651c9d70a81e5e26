/*
 * Describes one competition as a data object that Newtonsoft.Json writes to and reads from JSON:
 * its dates, place, nation-specific identifiers, contacts, clubs and events. All behaviour sits in
 * attributes. DataAnnotations attributes mark rules that a validator can check, while the
 * JsonProperty settings decide which members are left out of the JSON and which get a value when
 * they are absent. The constructor creates four empty lists so callers can add to them at once.
 * Enum members are written by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace SyvotoStructure
{
    public class SyvotoCompetition
    {
        /// <summary>
        /// NullValueHandling.Ignore drops the key while Id is null, so a competition that has not
        /// yet been stored carries no Id field.
        /// </summary>
        [Description("ID inside Document or Database"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Id { get; set; }

        [Required]
        [Description("Name of competition")]
        public string Name { get; set; }

        /// <summary>
        /// Required never fails on a non-nullable DateTime, so a missing Start stays
        /// DateTime.MinValue and passes validation. The same holds for End and Environment, and
        /// nothing here checks that End is on or after Start.
        /// </summary>
        [Required]
        [Description("First day of competition")]
        public DateTime Start { get; set; }

        [Required]
        [Description("Last day of competition")]
        public DateTime End { get; set; }

        /// <summary>
        /// MinLength(2) counts characters, so "Ko" passes and "K" fails; a null Town is caught by
        /// Required, not by MinLength.
        /// </summary>
        [Required, MinLength(2)]
        [Description("Name of town where competition takes place")]
        public string Town { get; set; }

        /// <summary>
        /// StringLength with equal maximum and minimum demands exactly three characters: "GER"
        /// passes, while "DE" and "GERM" fail. Letter case is not checked.
        /// </summary>
        [Required, StringLength(3, MinimumLength = 3)]
        [Description("3 Letter IOC/ISO Code for Nation. E.g. GER")]
        public string Nation { get; set; }

        /// <summary>
        /// StringEnumConverter writes the member's name instead of its number.
        /// </summary>
        [Required]
        [JsonConverter(typeof(StringEnumConverter))]
        [Description("Type of Environment where most of the competition takes place")]
        public SyvotoEnvironment Environment { get; set; }

        [Description("The venue where the competition takes place"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public SyvotoVenue Venue { get; set; }

        [Description("Main contact of this competition (e.g. Organizer)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public SyvotoPerson MainContact { get; set; }


        /// <summary>
        /// The national identifiers are independent of each other and of Id; null ones are dropped,
        /// so the JSON lists only the identifiers that are set.
        /// </summary>
        [Description("German Competition Identifier, should be unique inside germany"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _GER_Id { get; set; }

        [Description("Dutch Competition Identifier, should be unique inside netherlands"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _NED_Id { get; set; }

        [Description("Swiss Competition Identifier, should be unique inside Switzerland"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _SUI_Id { get; set; }

        [Description("Luxembourg Competition Identifier, should be unique inside Luxembourg"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _LUX_Id { get; set; }

        [Description("Dradetra Object Identifier, globally unique"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }

        [Description("Report of competition"), CanBeNull, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SyvotoReport Report { get; set; }

        /// <summary>
        /// Both entry dates are nullable and omitted when null; nothing in this class orders them
        /// against each other or against Start.
        /// </summary>
        [Description("Startdate for taking entries"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Entry_Start { get; set; }

        [Description("Deadline for taking entries"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Entry_Deadline { get; set; }

        [Description("The main website for this competition"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Website { get; set; }

        [Description("The results website for this competition"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Results_Website { get; set; }

        /// <summary>
        /// Clubs and Events have no null handling, so if set to null they are written as null
        /// rather than omitted; the constructor starts them as empty lists.
        /// </summary>
        [Description("List of competing clubs")]
        public ICollection<SyvotoClub> Clubs { set; get; }

        [Description("List of competition events")]
        public ICollection<SyvotoEvent> Events { set; get; }

        [Description("Name (and Version) of the origin system which generated this competition data")]
        public string OriginalSource { get; set; }

        /// <summary>
        /// CreatedAt is a plain DateTime and is written even when never set, then as
        /// DateTime.MinValue.
        /// </summary>
        [Description("DateTime when this competition was created")]
        public DateTime CreatedAt { get; set; }

        [Description("DateTime when this competition was last changed."), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ChangedAt { get; set; }

        [Description("DateTime when this competition was (soft) deleted."), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore compares against the DefaultValue attribute, so the key is
        /// left out both when the state is null and when it is Undefined.
        /// </summary>
        [Description("Current state of this competition")]
        [JsonConverter(typeof(StringEnumConverter)), DefaultValue(SyvotoCompetitionState.Undefined), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public SyvotoCompetitionState? CompetitionState { get; set; }

        /// <summary>
        /// The constructor fills this with an empty list, which does not equal the null default, so
        /// an untouched competition writes "AllowedNations": []; only an explicit null is omitted.
        /// </summary>
        [Description("List of IOC Codes of allowed Nations inside this competition")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public ICollection<string> AllowedNations { get; set; }

        [Description("List of Club IDs allowed to set entries inside this competition")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public ICollection<string> AllowedClubs { get; set; }

        [Description("German Level Code, According to LANVITOR / EventCategoryCode")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _GER_LevelCode { get; set; }

        [Description("Identifier of the Owner of this Competition (National or International Code)")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Owner_Code { get; set; }

        [Description("Dutch Competition Type")]
        [JsonConverter(typeof(StringEnumConverter))]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public NedCompetitionType? _NED_CompetitionType { get; set; }

        [Description("Dutch Poule Number for ClubCompetition")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _NED_Poule { get; set; }

        [Description("Playround for ClubCompetition")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _NED_Playround { get; set; }
        
        [Description("World Athletics ID of Competition")]
        [DefaultValue(null), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string _WA_Id { get; set; }

        /// <summary>
        /// IgnoreAndPopulate works both ways: true is not written, and JSON without Official reads
        /// back as true, not null. So a missing key and an explicit true mean the same, and only
        /// false appears in the output.
        /// </summary>
        [Description("Set to false, if this competition is not allowed to participate in bestlists. If omitted, true will be assumpted")]
        [DefaultValue(true), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public bool? Official { get; set; }

        /// <summary>
        /// Same scheme with false as the default: only true is written, and an absent key reads
        /// back as false.
        /// </summary>
        [Description("Set to true, if this competition is registered at WorldAthletics as a WRC")]
        [DefaultValue(false), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public bool? WorldRankingCompetition { get; set; }

        /// <summary>
        /// Pre-created lists let callers add items without null checks; when reading JSON,
        /// Newtonsoft.Json by default adds into these existing lists rather than replacing them.
        /// </summary>
        public SyvotoCompetition()
        {
            this.Clubs = new List<SyvotoClub>();
            this.Events = new List<SyvotoEvent>();
            this.AllowedNations = new List<string>();
            this.AllowedClubs = new List<string>();
        }


    }
}
