/*
 * Holds one team's place in the standings: its counted and scratched entries, points and rank. It
 * also holds a before-and-after delta for each team and the finished-event lists that frame that
 * delta. NumEvents picks the event count from those lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition
{
    public class TeamStandingEntry
    {
        public MultiEntry MultiEntry { get; set; }
        public List<Entry> CountedEntries;
        public List<Entry> ScratchedEntries;
        public double Points { get; set; }
        public int? Rank { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add to them without checking for null.
        /// </summary>
        public TeamStandingEntry(MultiEntry entry)
        {
            MultiEntry = entry;
            CountedEntries = new List<Entry>();
            ScratchedEntries = new List<Entry>();
        }
    }

    public class TeamStandingEntryDelta
    {
        public TeamStandingEntry TeamStanding { get; set; }
        public TeamStandingEntry TeamStandingBefore { get; set; }
        public int? RankMove { get; set; }
        public override string ToString()
        {
            // For example, Points 12.5 and RankMove 2 give "Name 12.50 (2)". A null RankMove
            // leaves out the bracket.
            return TeamStanding.MultiEntry.Competitor.Name + " " + TeamStanding.Points.ToString("0.00") + (RankMove.HasValue ? " (" + RankMove.Value + ")" : "");
        }
    }

    public class TeamStandingDelta
    {
        public List<TeamStandingEntryDelta> Entries { get; set; }
        public List<Event> AllFinishedEvents { get; set; }
        public List<Event> FinishedEventsIncludingDelta { get; set; }
        public List<Event> FinishedEventsBeforeDelta { get; set; }
        public int NumEvents
        {
            get
            {
                // The delta list takes priority. AllFinishedEvents is used only when the delta
                // list is null or empty, and 0 is returned when both are.
                if (FinishedEventsIncludingDelta != null && FinishedEventsIncludingDelta.Any())
                {
                    return FinishedEventsIncludingDelta.Count;
                }
                if (AllFinishedEvents != null && AllFinishedEvents.Any())
                {
                    return AllFinishedEvents.Count;
                }
                return 0;
            }
        }
    }
}
