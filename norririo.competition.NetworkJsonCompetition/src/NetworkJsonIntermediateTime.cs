using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Stores all IntermediateTimes (Sprint)
    /// </summary>
    public class NetworkJsonIntermediateTime : NetworkJsonEntity
    {
        /// <summary>
        /// Distance according to start in meters
        /// </summary>
        public int Distance { get; set; }

        /// <summary>
        /// Does the Time-interval represent a distance (500m, 999m)
        /// </summary>
        public bool IsKilometer { get; set; }

        /// <summary>
        /// Does the Time-interval represent lap - start/finish lap 1 / finish lap 2, 
        /// </summary>
        public bool IsLap { get; set; }

        /// <summary>
        /// Is this the last time to measure (Run)
        /// </summary>
        public bool IsFinish { get; set; }

        /// <summary>
        /// DecoderId for communication with Timing protocol
        /// </summary>
        public string DecoderChannel { get; set; }

        /// <summary>
        /// Non-nullable flag, false when absent.
        /// </summary>
        public bool IsOfficial { get; set; }

        /// <summary>
        /// ID of the event in which the Intermediate is used
        /// </summary>
        public Guid? EventID { get; set; }

        /// <summary>
        /// defines connections from and to IntermediateTimes (as int value => per event)
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// name of the Measurement (e.g. 100m Split, Intermediate1, etc) DEPRECATED - not used in application !
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Order in which the Intermediates appear in sheets and printouts (xml, excel, etc) DEPRECATED - not used in application !
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Nullable number, not an identifier reference.
        /// </summary>
        public int? Round { get; set; }

        /// <summary>
        /// Legacy code - replaced by EstimationType
        /// </summary>
        public bool PrintRaceAnalysis { get; set; }

        /// <summary>
        /// Nullable, so "not set" differs from false.
        /// </summary>
        public bool? TimeStops { get; set; }

        /// <summary>
        /// Non-nullable enum; a missing value reads as its zero member.
        /// </summary>
        public IntermediateType Type { get; set; }
    }
}
