/*
 * Describes one club for JSON exchange through Newtonsoft.Json: its name, nation and type,
 * optional national identifiers, a contact person, an address and the competitors entered under
 * it. Address and MainContact hold whole SyvotoAddress and SyvotoPerson objects, and Competitors
 * holds SyvotoCompetitor entries, so serializing a club writes that whole tree. The length and
 * required rules are DataAnnotations and only apply when a validator is run. Under them a
 * one-letter Name fails MinLength(2), and Nation must be exactly three characters, so "GE" fails
 * and "GER" passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SyvotoStructure.Enums;

namespace SyvotoStructure
{
    public class SyvotoClub
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        // Required
        [Required]
        [MinLength(2)]
        [Description("Name of Club (Name inside competition)")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Secondary Name (Official or local name)")]
        [CanBeNull]
        public string SecondaryName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Abbrevation (Short Name) of Club")]
        [CanBeNull]
        public string Abbrevation { get; set; }

        // Required
        [Required, StringLength(3, MinimumLength = 3)]
        [Description("3 Letter ISO/IOC Code for Nation. E.g. GER")]
        public string Nation { get; set; }

        // Required
        [Required, JsonConverter(typeof(StringEnumConverter))]
        [Description("Type of Club")]
        public SyvotoClubType Type { get; set; }

        /// <summary>
        /// Populate makes a _GER_Id that is missing from the JSON read as "" instead of null.
        /// Populate does not skip default values when writing, so that empty string is then written
        /// back out. The other string fields marked [DefaultValue("")] behave the same way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("German string ID of Club. Can be same as GUID, but for legacy reasons this can also be the old Club Code")]
        public string _GER_Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("German Region of Club (e.g. BA = Baden)")]
        public string _GER_Region { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("German Area of Club")]
        public string _GER_Area { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("German District of Club")]
        public string _GER_District { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("Netherlands string ID of Club.")]
        public string _NED_Id { get; set; }

        /// <summary>
        /// Unlike the string IDs above, this has no default value, so a club without it keeps null
        /// and the member is omitted.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("German GUID of Club.")]
        public Guid? _GER_Guid { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Main contact of this club (e.g. Administrator)")]
        [CanBeNull]
        public SyvotoPerson MainContact { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Administrative address of this club")]
        [CanBeNull]
        public SyvotoAddress Address { get; set; }

        /// <summary>
        /// A whole-number percentage: 20 applied to a 750-cent entry fee leaves 600 cents. No
        /// discount is computed in this class.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Percentage of Discount this club has to pay for entries. E.g: 20 = 20% less for every entry")]
        public int? Entry_DiscountPercentage { get; set; }

        /// <summary>
        /// This member has no NullValueHandling of its own, so a null collection follows the
        /// serializer's settings instead of being dropped like the members above. An empty
        /// collection is written as [].
        /// </summary>
        [Description("List of Competitors/Teams/Relays that start for this Club")]
        public ICollection<SyvotoCompetitor> Competitors { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Dradetra Object Identifier, globally unique")]
        [CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }
			
		/// <summary>
		/// Like the other national ID fields, this reads as "" when it is missing from the JSON.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("Luxembuorg string ID of Club")]
        public string _LUX_Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue("")]
        [Description("Swiss string ID of Club")]
        public string _SUI_Id { get; set; }
    }
}
