/*
 * Describes one record-tracking setting of a competition. It covers codes and names, filter
 * strings for calculation and display, priority, record type and subtype, and output flags for
 * print, TV and view.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTrackingRecordItem : NetworkJsonEntity
    {
        /// <summary>
        /// Filter strings are kept as plain text; nothing here parses them.
        /// </summary>
        public string CalcFilterString { get; set; }
        public string Code { get; set; }
        public string DisplayFilterString { get; set; }
        public bool HasMultiSingle { get; set; }
        public string Longname { get; set; }
        /// <summary>
        /// All Output_ flags are plain bools, so each one reads as false when not set.
        /// </summary>
        public bool Output_PrintRecord { get; set; }
        public bool Output_TvRecord { get; set; }
        public bool Output_TvRecordTime { get; set; }
        public bool Output_ViewCis { get; set; }
        public string PrintCode { get; set; }
        public int Priority { get; set; }
        public RecordSubType RecordSubType { get; set; }
        public RecordType RecordType { get; set; }
        public string Shortname { get; set; }
        public Guid? CompetitionID { get; set; }
    }
}
