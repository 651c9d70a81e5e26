/*
 * Records one best or season performance of a competitor, with copies of the competition and event
 * details it came from. The measured values sit in a nested performance object; relay members,
 * rank, score and hurdle distance are optional extras. The optional numbers use a null
 * DefaultValue with IgnoreAndPopulate, so they are omitted when null and read back as null when
 * absent.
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
    public class SyvotoCompetitorPerformance
    {
        [Description("ID inside Document or Database"), JsonProperty(NullValueHandling = NullValueHandling.Ignore), CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// Required cannot fail on this non-nullable enum, so a missing type becomes the enum's
        /// zero value without any error.
        /// </summary>
        [Required, NotNull]
        [JsonConverter(typeof(StringEnumConverter))]
        [Description("Type classifier for this CompetitorPerformance")]
        public SyvotoCompetitorPerformanceType Type { get; set; }

        // denormalised List SCCompetition
        [Description("Name of Competition where the performance has taken place")]
        public string CompetitionName { get; set; }

        /// <summary>
        /// These competition fields have no null handling, so unset ones are written as null rather
        /// than omitted.
        /// </summary>
        [Description("Location of Competition where the performance has taken place")]
        public string CompetitionLocation { get; set; }

        [Description("Town of Competition where the performance has taken place")]
        public string CompetitionTown { get; set; }

        [Description("Nation of Competition where the performance has taken place")]
        public string CompetitionNation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SyvotoEnvironment Environment { get; set; }

        // Performance SCEvent

        [Description("Dradetra Shortcode of the Event")]
        public string EventShortcode { get; set; }
        #region Denormalized List of SCEvent
        /// <summary>
        /// SeasonYear is stored apart from PerformanceDateTime and not derived from it, so a season
        /// that crosses New Year can carry a year that differs from the date's year.
        /// </summary>
        [Description("DateTime of the performance")]
        public DateTime PerformanceDateTime { get; set; }

        [Description("Year of the Season of the performance (If the Season is not aligned with the calendar year this can differ from the PerformanceDateTime)")]
        public int SeasonYear { get; set; }
        #endregion


        [Description("Shortcode of Agegroup for this Performance")]
        public string AgegroupCode { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public decimal? HeightWeight { get; set; }

        [Required, NotNull]
        [Description("The performance values. For this field the *performance should be sufficient")]
        public SyvotoPerformance Performance { get; set; }

        /// <summary>
        /// Not initialised and without null handling, so a performance with no relay members writes
        /// "RelayMembers": null.
        /// </summary>
        [Description("List of Competitors that participated in this performance")]
        public ICollection<SyvotoRelayMember> RelayMembers { get; set; }

        // Entry 

        [Description("Rank")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), DefaultValue(null)]
        public int? Rank { get; set; }

        [Description("World Athletics Score Points, if available")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), DefaultValue(null)]
        public decimal? WorldAthletics_Score { get; set; }

        /// <summary>
        /// Only null is omitted: the compared default is null, not 0, so a stored zero is still
        /// written.
        /// </summary>
        [Description("Distance between Hurdles")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public decimal? Distance { get; set; }

        [Description("Variant Name of Discipline, if applicable from historical Data")]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate, NullValueHandling = NullValueHandling.Ignore), CanBeNull, DefaultValue(null)]
        public string Variant { get; set; }

    }
}
