/*
 * Describes one hardware device by vendor, serial, category, type, calibration date and approval.
 * It is optionally tied to a competition and a serie by Guid.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonReportHardwareDevice : NetworkJsonEntity
    {
        public string Vendor { get; set; }
        public string Serial { get; set; }
        public ReportHardwareDeviceType Category { get; set; }
        public string Type { get; set; }
        public DateTime? Calibration { get; set; }
        /// <summary>
        /// Plain bool, so an unset approval reads as false.
        /// </summary>
        public bool Approved { get; set; }
        public string Name { get; set; }
        public Guid? CompetitionId { get; set; }
        public Guid? SerieId { get; set; }
    }
}
