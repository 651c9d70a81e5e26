using SyvotoStructure.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace SyvotoStructure
{
    /// <summary>
    /// This is an official round (Run_Final, Tech_Final, Run_Qualification, etc.). Sub performance (e.g. heats in a round) will be realized via the <see cref="SyvotoPerformance" />. Usually, you should have an entry for each round. Disciplines without rounds or heats will not have a round.
    /// </summary>
    public class SyvotoRound
    {

        /// <summary>
        /// ID inside Document or Database
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }


        /// <summary>
        /// Dradetra Object Identifier, globally unique
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Dradetra Object Identifier, globally unique")]
        [CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }

        /// <summary>
        /// Type of this round
        /// </summary>
        [Required]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [Description("Type of this round")]
        public SyvotoRoundType RoundType { get; set; }
        


        /// <summary>
        /// Start of this Round (Practically in Sports this is called "Call", because you have to be at the shotput-field at the call-time)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Start of this round (Mostly correlates later with start of the first heat/race/group of this round)")]
        public DateTime? Start { get; set; }

        /// <summary>
        /// Number of Quota for Q (Qualification by right or place) 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Amount of Q (Qualification by right or place) this round will send to the next round")]
        public int? QualifiedByRight { get; set; }

        /// <summary>
        /// Number of Quota for q (Qualification by time or distance) 
        /// </summary>       
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Amount of q (Qualification by time or distance) this round will send to the next round")]
        public int? QualifiedByTime { get; set; }

        /// <summary>
        /// Use this list of timeslots for entries to start during this round. Use PreferredTimeslots to identify for which of the timeslots the competitor is wanting to start, to make effort for moving up.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("List of timeslots for entries to start in. This is mostly only used in the first round, and should not be used together with squads.")]
        public List<SyvotoTimeslot> Timeslots { get; set; }

        /// <summary>
        /// Left out of the JSON whenever null, because both the null and default-value handling
        /// skip it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("Code according to the Olympic Data Format")]
        [CanBeNull]
        [DefaultValue(null)]
        public string ODF_Code { get; set; }



        /// <summary>
        /// RoundType has no null handling, so it is always written, as its enum name, defaulting to
        /// Unknown (0).
        /// </summary>
        public SyvotoRound()
        {
            // Starts as an empty list so callers can add timeslots without a null check. Only null
            // is skipped, so a round without timeslots still serializes as an empty array. On
            // reading, Newtonsoft.Json by default fills this existing list, and a JSON null is
            // ignored, so the list stays non-null.
            this.Timeslots = new List<SyvotoTimeslot>();
        }

    }
}
