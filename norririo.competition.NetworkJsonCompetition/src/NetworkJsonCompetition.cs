/*
 * Holds the settings of one competition as a flat JSON record: timing and device choices, printout
 * layout, contacts, location, dates and lane counts. Everything the competition owns, such as
 * events, classes, competitors, clubs, sessions and fees, is referenced only through Guid lists,
 * so rebuilding the full competition means looking those records up by ID. Plain int and bool
 * members read as 0 or false when missing from the JSON, while nullable ones stay null, so only
 * the nullable ones can show that a value was never set.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetition : NetworkJsonEntity
    {
        public bool Handtimed { get; set; }
        public bool HideRegCardState { get; set; }
        /// <summary>
        /// SerieID is the only link to a series; null means none is set.
        /// </summary>
        public Guid? SerieID { get; set; }
        public string Name { get; set; }
        public string UploaderEmail { get; set; }
        /// <summary>
        /// These nullable flags separate an unset value (null) from an explicit false, so each
        /// reader must pick its own default for null.
        /// </summary>
        public bool? DetailedExecution { get; set; }
        public bool? BibsOfficial { get; set; }
        public bool? ExportEntryInfos { get; set; }
        public bool? IsInternationalPrintout { get; set; }
        public string Apparatuscheckmanufacturer { get; set; }

        public string Scalemanufacturer { get; set; }

        public int Callroomtime_hurdle { get; set; } // obsolete since only one callroom time for all events exists
        public int Callroomtime_pole { get; set; } // obsolete since only one callroom time for all events exists
        /// <summary>
        /// The four registration times are separate ints per kind named in them; nothing here
        /// checks their unit or range.
        /// </summary>
        public int Registrationtime_run { get; set; }

        public int Registrationtime_pole { get; set; }

        public int Registrationtime_tech { get; set; }

        public int Registrationtime_multi { get; set; }

        // Printing layout

        public string Printing_text_left { get; set; }

        /// <summary>
        /// Each printing slot has an independent text and image string, so a slot may carry either,
        /// both or neither.
        /// </summary>
        public string Printing_image_left { get; set; }

        public string Printing_text_center { get; set; }

        public string Printing_image_center { get; set; }

        public string Printing_text_right { get; set; }

        public string Printing_image_right { get; set; }

        public string Printing_text_top { get; set; }

        public string Printing_image_top { get; set; }

        /// <summary>
        /// Unlike the left, center, right and top slots, the over-header and under-footer positions
        /// have only an image string.
        /// </summary>
        public string Printing_image_overHeader { get; set; }

        public string Printing_image_underFooter { get; set; }

        // Additional information

        public string Comments { get; set; }

        // Technical delegate

        public string TecDelegate_Firstname { get; set; }

        public string TecDelegate_Lastname { get; set; }

        public string TecDelegate_Street { get; set; }

        public string TecDelegate_Zip { get; set; }

        public string TecDelegate_Town { get; set; }

        public string TecDelegate_Country { get; set; }

        // Organisation

        public string Organisation_Firstname { get; set; }

        public string Organisation_Lastname { get; set; }

        public string Organisation_Street { get; set; }

        public string Organisation_Zip { get; set; }

        public string Organisation_Town { get; set; }

        public string Organisation_Country { get; set; }

        /// <summary>
        /// Staff counts are plain ints with no lower bound enforced here.
        /// </summary>
        public int Managementpersons { get; set; }

        public int Jurymembers { get; set; }

        public int Workers { get; set; }

        // Entry contact

        public string Entry_Firstname { get; set; }

        public string Entry_Lastname { get; set; }

        public string Entry_Street { get; set; }

        public string Entry_Zip { get; set; }

        public string Entry_Town { get; set; }

        public string Entry_Country { get; set; }

        public string Entry_Tel { get; set; }

        public string Entry_Mail { get; set; }

        // Competition Contact

        public string Contact_Fax { get; set; }

        public string Contact_Tel { get; set; }

        public string Contact_Mail { get; set; }

        public string Contact_Web { get; set; }

        /// <summary>
        /// Lane counts read as 0 when absent, so code that loops or divides by them has to cope
        /// with 0.
        /// </summary>
        public int Roundlanes { get; set; }

        public int Sprintlanes { get; set; }

        public string Contact_Lastname { get; set; }

        public string Contact_Firstname { get; set; }

        public string Contact_Street { get; set; }

        public string Contact_Zip { get; set; }

        public string Contact_Organisation { get; set; }

        public string Contact_Town { get; set; }

        public string Contact_Country { get; set; }

        // Location

        public string Zip { get; set; }
        public string Town { get; set; }
        public string Street { get; set; }
        public string Area { get; set; }
        public string District { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// Start, End and Entrydate are nullable and not checked against each other, so an End
        /// before Start is not rejected here.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public DateTime? Entrydate { get; set; }
        /// <summary>
        /// Environment and Regulation are nullable enums, unlike Timingdevice, so only these two
        /// can be left unset.
        /// </summary>
        public CompetitionEnvironment? Environment { get; set; }

        public Regulations? Regulation { get; set; }

        public List<CompetitionType> CompetitionTypes { set; get; }
        /// <summary>
        /// Free key-value strings; this class defines no fixed keys.
        /// </summary>
        public Dictionary<string, string> Reportdata { set; get; }
        public TimingDevice Timingdevice { set; get; }
        public string Timingdevicemanufacturer { set; get; }
        public string Winddevicemanufacturerjump { set; get; }
        public string Winddevicemanufacturerrun { set; get; }
        public bool PrintSbPb { get; set; }

        /// <summary>
        ///     List of Events per Competition
        /// </summary>
        public List<Guid> Events { set; get; }

        /// <summary>
        ///     Collection of all classes that can be used in Competition
        /// </summary>
        public List<Guid> Classes { set; get; }

        /// <summary>
        /// These lists hold IDs, not objects, so removing a record elsewhere leaves its ID here
        /// until the list is updated too.
        /// </summary>
        public List<Guid> EventsClasses { get; set; }

        public List<Guid> Competitors { get; set; }

        public List<Guid> Clubs { get; set; }

        /// <summary>
        ///     Squads where the competition is referenced in
        /// </summary>
        public List<Guid> SquadStarts { set; get; }

        public List<Guid> Communications { get; set; }

        public List<Guid> HardwareDevices { set; get; }

        public List<Guid> AlternativeEvaluations { get; set; }

        public List<Guid> FeeItems { set; get; }

        public List<Guid> ExtraFees { set; get; }

        public List<Guid> FeeReductions { set; get; }

        public List<Guid> Records { set; get; }

        public List<Guid> Sessions { set; get; }

        public List<Guid> ExternalIds { set; get; }

        public List<Guid> TrackingRecordItems { get; set; }
        /// <summary>
        /// DefaultStartlistMode and StateCode below are free strings with no allowed values checked
        /// here.
        /// </summary>
        public NationPrintout? NationPrintout { get; set; }
        public string DefaultStartlistMode { get; set; }
        public string StateCode { get; set; }
        public bool UseFalseStart { get; set; }
        public bool ContainsParaAthletics { get; set; }

        public string HeaderFirstline { get; set; }
        public string HeaderSecondline { get; set; }

        /// <summary>
        /// Not nullable, so a record without it takes the enum's default value.
        /// </summary>
        public EnduranceMeasurementDevice EnduranceMeasurementDevice { get; set; }
        public string EnduranceMeasurementDeviceManufacturer { get; set; }

        public string GoverningBody { get; set; }
    }
}
