using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.competition
{
    /// <summary>
    /// A schedule item as the start list, execution and print views use it: the heat groups and
    /// entries of the round that belong to the item's squad or timeslot.
    /// </summary>
    public class RoundItem : ScheduleItem
    {
        private bool Matches(HeatGroup hg) => (Squad == null || hg.Squad == Squad) && (Timeslot == null || hg.Timeslot == Timeslot);

        private bool Matches(SingleEntry se) => (Squad == null || se.Squad == Squad) && (Timeslot == null || se.Timeslot == Timeslot);

        public List<HeatGroup> HeatGroups => Round?.HeatGroups?.Where(Matches).OrderBy(h => h.HeatNr).ToList() ?? new List<HeatGroup>();

        public List<SingleEntry> SingleEntries => Round?.SingleEntries?.Where(Matches).ToList() ?? new List<SingleEntry>();

        public List<SingleEntry> RealCompetingSingleEntries => SingleEntries.Where(se => !se.IsTeamCalcHelper).ToList();

        public List<SingleEntry> TeamCalcHelperSingleEntries => SingleEntries.Where(se => se.IsTeamCalcHelper).ToList();

        /// <summary>
        /// Entries of the item whose start list check is done.
        /// </summary>
        public int StartlistCheckedEntriesCount => RealCompetingSingleEntries.Count(se => se.StartlistCheck);

        /// <summary>
        /// Short text of the block in the Gantt / pivot schedule: event short name and the round or
        /// squad name.
        /// </summary>
        public string GantScheduleName => (Round?.Event?.Short + " " + RoundOrSquadName).Trim();

        /// <summary>
        /// Items of the same round, squad and timeslot are the same block, so an item handed in by
        /// another view selects the print screen's own item (ucPrinting's From box).
        /// </summary>
        public override bool Equals(object obj) => obj is RoundItem ri && ri.Round == Round && ri.Squad == Squad && ri.Timeslot == Timeslot;

        public override int GetHashCode() => Round?.GetHashCode() ?? 0;

        /// <summary>
        /// The round with the item's squad/timeslot and the given heat group, for the network.
        /// </summary>
        public List<EntityBase> GetDataForNetwork(HeatGroup hg = null)
        {
            return Round?.GetRoundDataForNetwork(hg, Timeslot, Squad) ?? new List<EntityBase>();
        }

        /// <summary>
        /// The round data for each given heat group; with results, the results of their entries
        /// are added too.
        /// </summary>
        public List<EntityBase> GetDataForNetwork(IEnumerable<HeatGroup> heatGroups, bool withResults)
        {
            var list = new List<EntityBase>();
            var hgs = heatGroups?.ToList() ?? new List<HeatGroup>();
            if (!hgs.Any())
                list.AddRange(GetDataForNetwork());
            foreach (var hg in hgs)
            {
                foreach (var e in GetDataForNetwork(hg))
                    if (!list.Contains(e)) list.Add(e);
                if (withResults)
                    foreach (var r in hg.Entries.SelectMany(se => se.Results))
                        if (!list.Contains(r)) list.Add(r);
            }
            return list;
        }

        protected override void OnSourcePropertyChanged(string propertyName)
        {
            if (propertyName == nameof(Round.HeatGroups))
                Notify(nameof(HeatGroups));
            if (propertyName == nameof(Round.SingleEntries))
            {
                Notify(nameof(SingleEntries));
                Notify(nameof(RealCompetingSingleEntries));
                Notify(nameof(StartlistCheckedEntriesCount));
            }
        }
    }
}
