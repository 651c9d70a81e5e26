using System;
using System.Linq;
using System.Timers;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;

namespace norririo.jsondata
{
    [Serializable]
    public class Event
    {
        /// <summary>
        /// Defaults apply to events built in code; wind is measured and the unit is "m" unless the
        /// stored definition says otherwise.
        /// </summary>
        public Event()
        {
            Type = EventType.Sprint;
            Order = 1;
            RelayMembers = 1;
            IsRelayEvent = false;
            ShortnameInternational = "";
            EvaluationType = EvaluationType.Single_Event_Competition;
            Shortname = "";
            Longname = "";
            Length = 0;
            Wind = true;
            strTypeMeasure = "m";
            DefaultTries = 0;
            DefaultCountedTries = 0;
        }

        public string BradaTroId { get; set; }
        private String _shortname;
        public String Shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                _shortname = value;
            }
        }

        public String ShortnameInternational { get; set; }

        public String Longname { get; set; }

        public EventType Type { get; set; }

        public int Order { get; set; }

        public int RelayMembers { get; set; }

        public bool IsRelayEvent { get; set; }
        public EvaluationType EvaluationType { get; set; }

        public double Length { get; set; }

        public string strTypeMeasure { get; set; }
        public string ParentId { get; set; }

        public int DefaultTries { get; set; }

        public int DefaultCountedTries { get; set; }
        public TimeSpan? Duration { get; set; }
        public int[] TriesOptions { get; set; }
        public int[] CountedTriesOptions { get; set; }

        public string ExecutionInfo { get; set; }

        public bool Wind { get; set; }

        /// <summary>
        /// Writes this definition onto an event of a meeting. Name and Discipline both receive
        /// Longname, the event is always marked official, and any existing children of the target
        /// are removed.
        /// </summary>
        public void Copy(norririo.competition.Event ev)
        {
            ev.MinRelayMembers = RelayMembers;
            ev.Discipline = Longname;
            ev.Short = Shortname;
            ev.Name = Longname;
            ev.InternationalShort = ShortnameInternational;
            ev.Order = Order;
            ev.Official = true;
            ev.IsRelayEvent = IsRelayEvent;
            ev.CourseLength = Length;
            ev.Children.Clear();
            ev.Wind = Wind;
            ev.ValueFormat = strTypeMeasure;

            ev.DefaultCountedTries = DefaultCountedTries;
            ev.DefaultTries = DefaultTries;
            // Duration, the tries options and ExecutionInfo are copied only when set or non-empty,
            // so the target keeps its own values otherwise. All other fields are always
            // overwritten.
            if (Duration != null)
            {
                ev.Duration = Duration;
            }

            if (TriesOptions != null && TriesOptions.Any())
            {
                // ToArray gives the event its own array, so later edits to this definition's
                // options do not reach it.
                ev.TriesOptions = TriesOptions.ToArray();
            }

            if (CountedTriesOptions != null && CountedTriesOptions.Any())
            {
                ev.CountedTriesOptions = CountedTriesOptions.ToArray();
            }

            if (!String.IsNullOrWhiteSpace(ExecutionInfo))
            {
                ev.ExecutionInfo = ExecutionInfo;
            }


            // A type not listed in the cases leaves the event's current Type unchanged.
            switch (Type)
            {
                case EventType.Sprint:
                    ev.Type = EventType.Sprint;
                    break;
                case EventType.Middledistance:
                    ev.Type = EventType.Middledistance;
                    break;
                case EventType.Longdistance:
                    ev.Type = EventType.Longdistance;
                    break;
                case EventType.Hurdles:
                    ev.Type = EventType.Hurdles;
                    break;
                case EventType.Relays:
                    ev.Type = EventType.Relays;
                    break;
                case EventType.Decathlon:
                    ev.Type = EventType.Decathlon;
                    break;
                case EventType.LongJump:
                    ev.Type = EventType.LongJump;
                    break;
                case EventType.BroadJump:
                    ev.Type = EventType.BroadJump;
                    break;
                case EventType.Putting:
                    ev.Type = EventType.Putting;
                    break;
                case EventType.Throwing:
                    ev.Type = EventType.Throwing;
                    break;
                case EventType.HighJump:
                    ev.Type = EventType.HighJump;
                    break;
                case EventType.Team_Long:
                    ev.Type = EventType.Team_Long;
                    break;
                case EventType.Team_Long_Kurz:
                    ev.Type = EventType.Team_Long_Kurz;
                    break;
                case EventType.Kurz_Lang:
                    ev.Type = EventType.Kurz_Lang;
                    break;
                case EventType.Kurz_Lang_Lang:
                    ev.Type = EventType.Kurz_Lang_Lang;
                    break;
                case EventType.Long_Kurz:
                    ev.Type = EventType.Long_Kurz;
                    break;
                case EventType.Pentahlon:
                    ev.Type = EventType.Pentahlon;
                    break;
                case EventType.Team_Multi:
                    ev.Type = EventType.Team_Multi;
                    break;
                case EventType.Endurance:
                    ev.Type = EventType.Endurance;
                    break;
            }

            // An evaluation type not listed in the cases leaves the event's current EvaluationType
            // unchanged.
            switch (EvaluationType)
            {
                    case EvaluationType.Multi_Event_Competition:
                    ev.EvaluationType = EvaluationType.Multi_Event_Competition;
                    break;
                case EvaluationType.Single_Event_Competition:
                    ev.EvaluationType = EvaluationType.Single_Event_Competition;
                    break;
                    case EvaluationType.Team_Event_Competition:
                    ev.EvaluationType = EvaluationType.Team_Event_Competition;
                    break;
                case EvaluationType.Endurance_Event_Competition:
                    ev.EvaluationType = EvaluationType.Endurance_Event_Competition;
                    break;
                case EvaluationType.Kila_Competition:
                    ev.EvaluationType = EvaluationType.Kila_Competition;
                    break;
                case EvaluationType.KiLa_SingleCompetitorEvent:
                    ev.EvaluationType = EvaluationType.KiLa_SingleCompetitorEvent;
                    break;
                case EvaluationType.KiLa_SingleTeamEvent:
                    ev.EvaluationType = EvaluationType.KiLa_SingleTeamEvent;
                    break;
                case EvaluationType.NedAthleticsChamps:
                    ev.EvaluationType = EvaluationType.NedAthleticsChamps;
                    break;
            }
        }

        /// <summary>
        /// Returns null when the definition was loaded without a Longname.
        /// </summary>
        public override string ToString()
        {
            return Longname;
        }
    }
}
