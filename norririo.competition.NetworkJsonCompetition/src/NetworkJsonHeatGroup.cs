using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// One heat or group within a round. It holds the planned and live state: entries, current and
    /// next athlete, try and height, wind and validity.
    /// </summary>
    public class NetworkJsonHeatGroup : NetworkJsonEntity
    {
        /// <summary>
        /// Nullable flag; absent stays null rather than false.
        /// </summary>
        public bool? IsPoolMerged { get; set; }
        /// <summary>
        /// Heat number and size are nullable, so an unnumbered or unsized heat stays null instead
        /// of 0.
        /// </summary>
        public int? HeatNr { get; set; }

        public int? Size { get; set; }

        /// <summary>
        /// Heatgroupname (#1 in the 100m heat)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ID of the Round in which the heat is used
        /// </summary>
        public Guid? RoundID { get; set; }

        /// <summary>
        /// ID of the Squad(Startgroup)
        /// </summary>
        public Guid? SquadID { get; set; }

        /// <summary>
        /// ID of the Timeslot(Heatgroup is superior to)
        /// </summary>
        public Guid? TimeslotID { get; set; }

        /// <summary>
        /// Entry identifiers in this heat; may be null as well as empty.
        /// </summary>
        public List<Guid> Entries { get; set; }

        /// <summary>
        /// Planned time for the entire heat
        /// </summary>
        public TimeSpan? Time { get; set; }

        /// <summary>
        /// Planned time for the heat's end of execution
        /// </summary>
        public TimeSpan? EndTime { get; set; }

        /// <summary>
        /// Actual time of the calling the heat
        /// </summary>
        public TimeSpan? RealStarttime { get; set; }

        /// <summary>
        /// Actual next athlete to compete
        /// </summary>
        public Guid? NextEntryID { get; set; }

        /// <summary>
        /// actual athlete to compete
        /// </summary>
        public Guid? CurrentEntryID { get; set; }

        /// <summary>
        /// Current try state of heat competition (race=1, field=2 .. etc)
        /// </summary>
        public int? CurrentTry { get; set; }

        /// <summary>
        /// Heats height at which the Scores are currently being compiled => not yet official (jumps and poles only)
        /// </summary>
        public Guid? CurrentHeightID { get; set; }

        /// <summary>
        /// Nullable counterpart of CurrentTry; both hold try numbers.
        /// </summary>
        public int? NextTry { get; set; }

        /// <summary>
        /// Height at which the next Scores are going to be compiled (jumps and poles only)
        /// </summary>
        public Guid? NextHeightID { get; set; }

        /// <summary>
        /// Result identifiers here and below point to separately sent result objects.
        /// </summary>
        public Guid? PreviousResultID { get; set; }

        /// <summary>
        /// Wind of the sprint heat (negative numbers means "too much wind" => heat invalid
        /// </summary>
        public decimal? Wind { get; set; }

        /// <summary>
        /// time of the first out of the heat(not necessarily official => result of Round a sprint heat
        /// </summary>
        public double? UnofficialWinnerTime { get; set; }

        /// <summary>
        /// Heat state and round/squad state are separate enums, both nullable.
        /// </summary>
        public HeatgroupState? State { get; set; }
        public RoundState? RoundSquadState { get; set; }

        /// <summary>
        /// only used for High Jump and Pole Vault to save attempts per height and athlete
        /// </summary>
        public List<Guid> Heights { set; get; }

        /// <summary>
        /// List<IntermediateTimeValues.ID>
        /// </summary>
        public List<Guid> IntermediateValues { set; get; }

        /// <summary>
        /// Plain text that will be incorporated in startlist, resultlist and other sheets
        /// </summary>
        public string ValidComment { set; get; }

        /// <summary>
        /// Should be replaced by an Enum of HeatgroupValidType (NOT-SET, EMPTY, ADDITIONAL, NEW-TIMING, TERMINATED, 3-OF-5, OTHER) => make AutoMapper spice with it
        /// </summary>
        public int? ValidType { get; set; }

        /// <summary>
        /// Used only on SwitfApp to display the next athlete taking part in the heat in detail
        /// </summary>
        public Guid? NextResultID { set; get; }

        /// <summary>
        /// Used only on SwitfApp to display the current athlete taking part in the heat in detail
        /// </summary>
        public Guid? CurrentResultID { set; get; }

        /// <summary>
        /// relation to the weather object capturing the wind velocity at at course end (field events only)
        /// </summary>
        public Guid? StartweatherID { set; get; }

        /// <summary>
        /// relation to the weather object capturing the wind velocity at at course middle (track events only)
        /// </summary>
        public Guid? EndweatherID { set; get; }
    }
}
