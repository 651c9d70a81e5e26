/*
 * Describes one age group within an event as a data object for Newtonsoft.Json: who may start
 * (gender, age range, para class), equipment settings and entry fees. Json.NET does not act on the
 * DataAnnotations attributes; they only take effect when a validator is run over the object.
 * [Required] on the int ages cannot fail, because an int is never null and an age missing from the
 * JSON reads as 0. Optional members are nullable and are left out of written JSON while null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SyvotoStructure.Enums;

namespace SyvotoStructure
{
    public class SyvotoAgegroup
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// Written as the member name, not its number, so renaming an SyvotoGender member changes
        /// the JSON. It is always written, even at the enum's default.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [Description("Gender of this agegroup. If not determined, use mixed")]
        public SyvotoGender Gender { get; set; }

        //Required
        [Required]
        [Description("National shortcode")]
        public string Shortcode { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Longname { get; set; }

        //Required
        [Required]
        [Description("Minimum age this agegroup will allow competitors")]
        public int FromAge { get; set; }

        // Required
        [Required]
        [Description("Maximum age this agegroup will allow competitors")]
        public int ToAge { get; set; }

        /// <summary>
        /// Units differ between Height, Weight and Distance: Height is in centimetres, Weight in
        /// grams and Distance in millimetres, so a spacing of 8.5 m is stored as 8500.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Height of Hurdles in Centimeters (cm) for this agegroup inside this event")]
        public int? Height { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Weight of throwing equipment in grams (g) for this agegroup inside this event")]
        public int? Weight { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Distance between Hurdles in Millimeters (mm) for this agegroup inside this event")]
        public int? Distance { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Parasports Classification including T/F Prefix. E.g. T11 for Visual Impairment")]
        public string ParaClassification { get; set; }

        /// <summary>
        /// Fees are whole cents in an int, so 750 means 7.50 and the largest fee that fits is
        /// 2,147,483,647 cents, about 21.47 million currency units. Null is left out of the JSON
        /// and stays distinct from a fee of 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Entry Fee for one entry in this agegroup and event in full cents (e.g. 7,50€ would be 750)")]
        public int? EntryFee { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Entry Fee, for Online Payment, for one entry in this agegroup and event in full cents (e.g. 7,50€ would be 750)")]
        public int? EntryFee_Online { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Entry Fee, for Late Payment, for one entry in this agegroup and event in full cents (e.g. 7,50€ would be 750)")]
        public int? EntryFee_Increased { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of Variant for this Agegroup. Only used for historial results")]
        public string Variant { get; set; }

        /// <summary>
        /// Written as the usual hyphenated GUID string. [CanBeNull] only guides static analysis and
        /// changes nothing at run time.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Dradetra Object Identifier, globally unique")]
        [CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }
    }
}
