/*
 * Holds the timetable print options. When previewed, it gathers the sessions marked PrintSelected,
 * ordered by start date then start time, and hands them with the option flags to
 * Printings.printTimetable. Sessions is excluded from XML, JSON and data mapping, so it is
 * refilled on each preview.
 */
namespace norririo.Printing.Printtypes
{
    using Printing;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Xml.Serialization;
    using norririo.competition;
    using norririo.resources;

    public class PrintTypeTimetable : PrintType
    {
        public bool CallroomTime { get; set; }
        public bool SplitInHeats { get; set; }
        public bool PageBreak { get; set; }
        public bool IncludeCeremony { get; set; }

        [XmlIgnore]
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        public List<Session> Sessions { get; set; }
        public bool HideStatus { get; set; }

        /// <summary>
        /// Lists every session of the current competition in the same date-then-time order, without
        /// the PrintSelected filter.
        /// </summary>
        public virtual IEnumerable SessionsSource => CurrentCompetition.Sessions
                .OrderBy(s => s.StartDate)
                .ThenBy(s => s.StartTime)
                .ToList();

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            Sessions = CurrentCompetition.Sessions.Where(s => s.PrintSelected)
                     .OrderBy(s => s.StartDate)
                     .ThenBy(s => s.StartTime)
                     .ToList();
            // The heat split, callroom time, page break, ceremony and status flags are passed
            // through unchanged.
            print.printTimetable(CurrentCompetition, Sessions, SplitInHeats, this.CallroomTime, this.PageBreak, this.IncludeCeremony, this.HideStatus, splash, previewer);
        }
    }
}
