/*
 * Holds one competing entity (a single athlete, relay or team) as a JSON data object. It carries
 * name parts, bib, contact, birth-date pieces, nation, national identifiers and optional best
 * performances. Most null values are left out of the output, and several identifiers and the
 * licence flag receive a value when absent from the JSON. There is no constructor or initializer,
 * so every reference and nullable member starts null.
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
    public class SyvotoCompetitor
    {
        [Description("ID inside Document or Database"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// DefaultValue(Single) does not assign the property, and with no DefaultValueHandling on
        /// this member it does not change how it is written under default settings; Type starts at
        /// the enum's zero value until set.
        /// </summary>
        [DefaultValue(SyvotoCompetitorType.Single)]
        [Description("Type of competing entity")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SyvotoCompetitorType Type { get; set; }

        [Description("Firstname of competitor if normal (single) competitor"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Firstname { get; set; }

        [Description("Prefix of the Name, can be a legal title (E.g. Dr.)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Prefix { get; set; }

        [Description("Infix of the name (E.g. van)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Infix { get; set; }

        [Description("Postfix or Suffix of the Name, can be a legal title (E.g. MSc)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Postfix { get; set; }

        /// <summary>
        /// Name is the only required member here; for relays and teams it holds the team name, and
        /// MinLength(2) rejects one-letter values.
        /// </summary>
        [Required, MinLength(2), Description("Lastname of competitor or name of Relay or Team")]
        public string Name { get; set; }

        [Description("Secondary Firstname (Official or local name)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string SecondaryFirstname { get; set; }

        [Description("Secondary Name (Official or local name, or lastname)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string SecondaryName { get; set; }

        /// <summary>
        /// Bib is a string, so leading zeros or letters are kept as given; it is omitted when null.
        /// </summary>
        [Description("Bib (Startnumber) of competitor"), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public string Bib { get; set; }

        [Description("Transponder Code for competitor"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Transponder { get; set; }

        [Description("Freetext comment"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Comment { get; set; }

        [Description("EMail Adress"), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public string EMail { get; set; }

        [Description("Swiss Kid ID"), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public string _SUI_KidId { get; set; }
        
        /// <summary>
        /// Several classifications share one comma-separated string, as in "T11,F43"; nothing here
        /// splits or checks them.
        /// </summary>
        [Description("Para Classification of this Athlete. E.g. T11. If multiple send like T11,F43"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string ParaClassification { get; set; }

        /// <summary>
        /// Without Required, StringLength lets a null Nation pass validation, but a present value
        /// must be exactly three characters. GoverningBody below allows at most ten.
        /// </summary>
        [Description("3 Letter IOC/ISO Code for Nation. E.g. GER"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), StringLength(3, MinimumLength = 3)]
        public string Nation { get; set; }

        [Description("Official Code of the Governing Body (E.g. LANVITOR, SWA, OELV)"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), StringLength(10), CanBeNull]
        public string GoverningBody { get; set; }

        /// <summary>
        /// Birth date is split into three nullable parts so a known year can be stored with unknown
        /// month and day; no range or calendar check is made here.
        /// </summary>
        [Description("Year of birth"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? YoB { get; set; }

        [Description("Month of birth"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? MoB { get; set; }

        [Description("Day of birth"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? DoB { get; set; }

        /// <summary>
        /// Gender has neither null handling nor a default, so it is written in every case, as a
        /// name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [Description("Gender of competitor. If team or relay is mixed, please use mixed")]
        public SyvotoGender Gender { get; set; }


        /// <summary>
        /// With DefaultValue("") and IgnoreAndPopulate, an empty id is not written and a missing id
        /// reads back as an empty string instead of null. _NED_Id, _LUX_Id and _SUI_Id follow the
        /// same rule, so readers should test for empty, not only for null.
        /// </summary>
        [Description("German string ID of Athlete. Can be same as GUID, but for legacy reasons this can also be the old Startpassnummer"), DefaultValue(""), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public string _GER_Id { get; set; }

        [Description("Dutch string ID of Athlete"), DefaultValue(""), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public string _NED_Id { get; set; }

        [Description("German GUID of Athlete."), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? _GER_Guid { get; set; }

        [Description("Tilastopaja ID of Athlete."), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string _Tila_Id { get; set; }

        [Description("World Athletics ID of Athlete."), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string _WA_Id { get; set; }

        /// <summary>
        /// Left null unless set, and a null list is omitted from the JSON.
        /// </summary>
        [Description("List of SB/PB Values for this Competitor"), JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<SyvotoCompetitorPerformance> BestPerformances { get; set; }

        [Description("Dradetra Object Identifier, globally unique"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }

        /// <summary>
        /// A missing key reads back as true and true is not written, so only a competitor marked
        /// unlicensed carries this key.
        /// </summary>
        [Description("If set to false, the competitor has no official national license"), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), DefaultValue(true)]
        public bool? IsLicensed { get; set; }

        [Description("Luxembuorg string ID of Athlete"), DefaultValue(""), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public string _LUX_Id { get; set; }

        [Description("Swiss string ID of Athlete"), DefaultValue(""), JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore)]
        public string _SUI_Id { get; set; }

    }
}
