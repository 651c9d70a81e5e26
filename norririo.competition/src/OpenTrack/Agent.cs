/*
 * Plain data classes for competitors with agents, performances with wind and distance, field
 * trials and competition units. Performance and its subclasses preset their units in their
 * constructors, so a new instance carries a meters-per-second wind and a meter distance before any
 * value is set.
 */
#nullable enable
using System.Collections.Generic;

namespace norririo.competition.OpenTrack
{

    public class Agent
    {
        public string? Name { get; set; }
        public string? affiliation { get; set; }
    }
    public class Distance
    {
        public double value { get; set; }
        public string unitCode { get; set; }

        /// <summary>
        /// Unit codes written into unitCode; METER is also the unit a new Distance starts with.
        /// </summary>
        public static string METER = "MTR";
        public static string MILE = "SMI"; // Statute/Land Mile
        public static string METERPERSECOND = "MTS";

        public Distance()
        {
            unitCode = Distance.METER;
        }


    }
    public class Category
    {
        public string? name { get; set; }
    }

    public class Competitor
    {
        public Agent? agent { get; set; }

        public string? bibIdentifier { get; set; }
    }
    public class DistancePerformance: Performance
    {
        public Distance distance { get; set; }

        /// <summary>
        /// The base constructor runs first and sets the wind unit; this one then adds a distance in
        /// meters.
        /// </summary>
        public DistancePerformance()
        {
            distance = new Distance();
            distance.unitCode = Distance.METER;
        }
    }

    public class DistanceTrial : FieldTrial
    {
        public DistanceTrial()
        {

        }
    }

    public class FieldTrial
    {
        public string? competitionFeature { get; set; }

        public int attemptNumber { get; set; }

        /// <summary>
        /// Typed as the base Performance, so a trial can hold a distance or a time performance.
        /// </summary>
        public Performance performance { get; set; }
    }

    public class HeightTrial: FieldTrial
    {
        public HeightTrial()
        {

        }
    }

    public class Performance
    {
        public Competitor competitor { get; set; }

        public Distance windAssistance { get; set; }

        public string? record { get; set; }

        /// <summary>
        /// Wind is stored as a Distance whose unit is switched to meters per second, e.g. value 1.8
        /// with unit MTS.
        /// </summary>
        public Performance()
        {
            windAssistance = new Distance();
            windAssistance.unitCode = Distance.METERPERSECOND;
        }

    }
    public class Result
    {
        public string? name { get; set; }

        public string? tracklane { get; set; }

        public string? competitionFeature { get; set; }

        public string? rank { get; set; }

        public Performance performance { get; set; }
    }


    public class TimePerformance: Performance
    {
        public string? time { get; set; }
    }

    public class Trial
    {

    }
    public class UnitCompetitionEvent
    {
        public Category category { get; set; }

        /// <summary>
        /// Holds the competitors of the unit; the subclasses add no members and only mark the kind
        /// of unit.
        /// </summary>
        public List<Competitor> participation { get; set; }
    }

    public class UnitFieldCompetition: UnitCompetitionEvent
    {

    }

    public class UnitHeightCompetition : UnitFieldCompetition
    {

    }

    public class UnitRace: UnitCompetitionEvent
    {

    }
}
