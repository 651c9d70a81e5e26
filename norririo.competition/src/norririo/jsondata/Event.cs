/*
 * Holds one stored event definition as a serializable plain object and transfers it onto a
 * competition event through Copy. The constructor gives every field a usable default, so a
 * definition with only some values set can still be copied. Copy always overwrites the basic
 * fields on the target. It writes the duration, the tries option lists and the execution info only
 * when the definition actually holds them, so in those cases the target keeps its own existing
 * values.
 */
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
        /// The defaults describe a plain individual sprint: one relay member, wind measured, values
        /// in metres, zero length and zero tries, and empty name strings instead of null.
        /// </summary>
        public Event()
        {
            Type = EventType.SprintRun;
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
        /// Writes this definition onto the given competition event field by field. BradaTroId and
        /// ParentId are not transferred. Both Discipline and Name receive Longname, and Official is
        /// always set to true.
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
            // Any child events the target already had are removed, so the copied event starts with
            // no children.
            ev.Children.Clear();
            ev.Wind = Wind;
            ev.ValueFormat = strTypeMeasure;

            ev.DefaultCountedTries = DefaultCountedTries;
            ev.DefaultTries = DefaultTries;
            if (Duration != null)
            {
                ev.Duration = Duration;
            }

            // Each option array is copied only when it has at least one entry, and the target gets
            // its own array from ToArray. An empty array therefore leaves the target's current
            // options in place.
            if (TriesOptions != null && TriesOptions.Any())
            {
                ev.TriesOptions = TriesOptions.ToArray();
            }

            if (CountedTriesOptions != null && CountedTriesOptions.Any())
            {
                ev.CountedTriesOptions = CountedTriesOptions.ToArray();
            }

            // A null, empty or whitespace-only ExecutionInfo leaves the target's existing text
            // unchanged.
            if (!String.IsNullOrWhiteSpace(ExecutionInfo))
            {
                ev.ExecutionInfo = ExecutionInfo;
            }


            // The stored definition and the event share one EventType, so the type is copied as it is.
            ev.Type = Type;

            // Each listed evaluation type is written across as the same value. An EvaluationType
            // not covered by a case falls through the switch, and the target keeps whatever
            // evaluation type it had before.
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

        public override string ToString()
        {
            return Longname;
        }
    }
}
