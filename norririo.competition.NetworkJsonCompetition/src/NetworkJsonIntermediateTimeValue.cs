using System;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Stores all Values of IntermediateTimes
    /// </summary>
    public class NetworkJsonIntermediateTimeValue : NetworkJsonEntity
    {
        /// <summary>
        /// Reference to the entry so all intermediate time values are known attached to the athlete ranging in one competition
        /// </summary>
        public Guid? EntryID { set; get; }

        /// <summary>
        /// Reference to the heatgroup so all intermediate time values are searchable by the heatgroup
        /// </summary>
        public Guid? HeatgroupID { set; get; }

        /// <summary>
        /// Reference to the intermediatetime the value is subordinated to (distance/lap etc)
        /// </summary>
        public Guid? IntermediateTimeID { set; get; }

        /// <summary>
        /// Speicherung des im jeweiligen Checkpoint protokollierten Zeitwert für den Athleten
        /// (Alle Zeitpunkte werden in C# über die 'internationale' Uhrzeit abgewickelt)
        /// Früher std::string, welches jetzt per App in double konvertiert wird
        /// </summary>
        public double? TimeValue { get; set; }
    }
}
