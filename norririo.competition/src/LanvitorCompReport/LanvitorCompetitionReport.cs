/*
 * Data classes for a competition report, shaped for Newtonsoft.Json. The root holds event data,
 * organizer, location, athlete and staff figures, age-group blocks, software, device lists,
 * surveys, officials and weather. The enum list properties and the nullable enum are written by
 * name through StringEnumConverter. Only two members compute anything:
 * AthletesStatictics.SetFromCompetition counts a competition's single competitors per gender and
 * age band, and NamedHardwareDevice.FromReportHardwareDevice converts a ReportHardwareDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.LanvitorCompReport
{
    public class LanvitorCompetitionReport
    {
        public LanvitorCompetitionReport()
        {
        }

        public bool WorldRankingCompetition { get; set; }
        public string EventId { get; set; }
        public string EventName { get; set; }
        public string EventCategoryID { get; set; }
        /// <summary>
        /// Dates and the start time are plain strings, so the JSON carries whatever text the caller
        /// assigns.
        /// </summary>
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public string TimeStart { get; set; }
        public string Remarks { get; set; }
        public Organizer Organizer { get; set; }
        public Location Location { get; set; }
        /// <summary>
        /// ItemConverterType applies StringEnumConverter to every list element, so each event type
        /// is written by name instead of by number.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<StadiaEventTypes> StadiaEventTypes { get; set; }
        /// <summary>
        /// The converter on this nullable property writes a set value by its name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public NonStadiaEventType? NonStadiaEventType { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<NonStadiaCompetition> NonStadiaCompetition { get; set; }
        public string NonStadiaCompetitionOther { get; set; }
        public Athletes Athletes { get; set; }
        public Kila Kila { get; set; }
        public Staff Staff { get; set; }
        public Software Software { get; set; }
        /// <summary>
        /// Each device list holds NamedHardwareDevice items, which FromReportHardwareDevice can
        /// build from ReportHardwareDevice objects.
        /// </summary>
        public List<NamedHardwareDevice> TimingDevices { get; set; }
        public List<NamedHardwareDevice> StartInformationDevice { get; set; }
        public List<NamedHardwareDevice> WindDevices { get; set; }
        public List<Survey> Surveys { get; set; }
        public List<NamedHardwareDevice> CheckingDevices { get; set; }
        public List<NamedHardwareDevice> MeasurementDevices { get; set; }
        public MeetingDirector MeetingDirector { get; set; }
        public TechnicalDelegate TechnicalDelegate { get; set; }
        public Weather Weather { get; set; }
    }

	/// <summary>
	/// Groups the U8, U10 and U12 blocks, each with its disciplines, a team-combined flag and
	/// athlete and team counts.
	/// </summary>
	public class Agegroups
	{
		public Agegroups() { }
		public U8 U8 { get; set; }
		public U10 U10 { get; set; }
		public U12 U12 { get; set; }
	}

	public class Athletes
	{
		public Athletes() { }
		public AthletesStatictics Male { get; set; }
		public AthletesStatictics Female { get; set; }
		/// <summary>
		/// Maps state or nation text to a count of athletes for each key.
		/// </summary>
		public Dictionary<string, int> ByStates { get; set; }
		public Dictionary<string, int> ByNations { get; set; }
		public int Runners { get; set; }
		public int Walker { get; set; }
		public int Other { get; set; }
		/// <summary>
		/// This is not computed from Runners, Walker and Other here; whoever fills the report sets
		/// it.
		/// </summary>
		public int TotalSum { get; set; }
	}

	public class HardwareDevice
	{
		public HardwareDevice() { }
		public string Vendor { get; set; }
		public string Type { get; set; }
		public string Serial { get; set; }
		public bool LanvitorApproved { get; set; }
		public string Calibration { get; set; }
	}

	public class Evaluation
	{
		public Evaluation() { }
		public string U10_Combined { get; set; }
		public string U12_Combined { get; set; }
		public bool U12_Single { get; set; }
	}

	public class AthletesStatictics
	{
		public AthletesStatictics() { }
		public int Active { get; set; }
		public int U20U18 { get; set; }
		public int U16U14 { get; set; }
		public int U12 { get; set; }
		public int Masters { get; set; }
		public int Sum { get; set; }

        /// <summary>
        /// Counts only competitors of CompetitorType.Single with the given gender, scanning
        /// Competitors once per band. The bands split ClassAge at 12, 16, 20 and 30 with no gap or
        /// overlap. For example, ages 11, 15, 19, 25 and 40 put one competitor each into U12,
        /// U16U14, U20U18, Active and Masters.
        /// </summary>
        public void SetFromCompetition(Competition comp, Gender gender)
        {
            U12 = comp.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.Gender == gender && c.ClassAge < 12);
            U16U14 = comp.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.Gender == gender && c.ClassAge >= 12 && c.ClassAge < 16);
            U20U18 = comp.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.Gender == gender && c.ClassAge >= 16 && c.ClassAge < 20);
            Active = comp.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.Gender == gender && c.ClassAge >= 20 && c.ClassAge < 30);
            Masters = comp.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.Gender == gender && c.ClassAge >= 30);

            // Sum is the total of the five bands, not a separate count, so with the example above
            // it is 5.
            Sum = U12 + U16U14 + U20U18 + Active + Masters;
        }
    }
    

	/// <summary>
	/// Nests the age-group blocks and the evaluation choices with the team and single fees.
	/// </summary>
	public class Kila
	{
		public Kila() { }
		public Agegroups Agegroups { get; set; }
		public Evaluation Evaluation { get; set; }
		public int TeamFee { get; set; }
		public int SingleFee { get; set; }
	}

	public class Location
	{
		public Location() { }
		public string Name { get; set; }
		public string Street { get; set; }
		public string ZipCode { get; set; }
		public string CountryCode { get; set; }
		public string City { get; set; }
		public string StateID { get; set; }
		public string CountyID { get; set; }
		public string DistrictID { get; set; }
	}

	public class MeetingDirector
	{
		public MeetingDirector() { }
		public string Name { get; set; }
		public string Town { get; set; }
		public string Email { get; set; }
	}

	public class Organizer
	{
		public Organizer() { }
		public string Organization { get; set; }
		public string Firstname { get; set; }
		public string Lastname { get; set; }
		public string Street { get; set; }
		public string ZipCode { get; set; }
		public string CountryCode { get; set; }
		public string City { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Web { get; set; }
	}
	

	public class Software
	{
		public Software() { }
		public string Vendor { get; set; }
		public string Type { get; set; }
		public string Version { get; set; }
	}

	public class Staff
	{
		public Staff() { }
		public int Office { get; set; }
		public int Referee { get; set; }
		public int Helper { get; set; }
		public int TotalSum { get; set; }
	}

	public class Survey
	{
		public Survey() { }
		public string SurveyId { get; set; }
		public string Name { get; set; }
		public string Date { get; set; }
	}

	public class TechnicalDelegate
	{
		public TechnicalDelegate() { }
		public string Name { get; set; }
		public string Town { get; set; }
		public string Email { get; set; }
	}

	/// <summary>
	/// Unlike U8 and U12, this block also carries average team sizes: AverageMembers is a whole
	/// number, while the male and female averages are doubles.
	/// </summary>
	public class U10
	{
		public List<string> Disciplines { get; set; }
		public bool TeamCombined { get; set; }
		public int Athletes { get; set; }
		public int Teams { get; set; }
		public int AverageMembers { get; set; }
		public double AverageMaleMembers { get; set; }
		public double AverageFemaleMembers { get; set; }
	}

	public class U12
	{
		public List<string> Disciplines { get; set; }
		public bool TeamCombined { get; set; }
		public int Athletes { get; set; }
		public int Teams { get; set; }
	}

	public class U8
	{
		public List<string> Disciplines { get; set; }
		public bool TeamCombined { get; set; }
		public int Athletes { get; set; }
		public int Teams { get; set; }
	}

	public class Weather
	{
		public Weather() { }
		public int Temperature { get; set; }
		public string Description { get; set; }
	}

	public class NamedHardwareDevice
	{
		public NamedHardwareDevice() { }

		public string Name { get; set; }
		public HardwareDevice Device { get; set; }
		/// <summary>
		/// Copies Name, Type, Serial and Vendor directly, and Approved into LanvitorApproved. A
		/// null Calibration stays null; otherwise it is cast to DateTime and written as yyyy-MM-dd.
		/// </summary>
		public static NamedHardwareDevice FromReportHardwareDevice(ReportHardwareDevice dev)
		{
			return new NamedHardwareDevice()
			{
				Name = dev.Name,
				Device = new HardwareDevice()
				{
					Type = dev.Type,
					Calibration = dev.Calibration == null ? null : ((DateTime)dev.Calibration).ToString("yyyy-MM-dd"),
					LanvitorApproved = dev.Approved,
					Serial = dev.Serial,
					Vendor = dev.Vendor
				}
			};
		}
	}
}
