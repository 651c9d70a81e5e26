using System.Collections.Generic;

namespace norririo.competition.StartlistModes
{
    /// <summary>
    /// Order of the heats after seeding: drawn, or by performance with the best heat first or
    /// last.
    /// </summary>
    public enum HeatOrder
    {
        Random,
        BestFirst,
        BestLast
    }

    /// <summary>
    /// A start-list mode (seeding rule): which rounds it serves and how it distributes the entries
    /// over the heat groups and lanes. The program finds the modes by the interface and stores the
    /// chosen one by InternalName.
    /// </summary>
    public interface IStartlistMode
    {
        string InternalName { get; }

        string Name { get; set; }

        bool isCompetitionApplicable(Competition competition);

        bool isRunApplicable { get; }

        bool isTechApplicable { get; }

        bool setsEntryOrder { get; }

        bool setsHeatOrder { get; }

        bool setsFreeInnerlane { get; }

        EntryValueSelection? forcedEntryValueSelection(Round rd);

        bool isRoundApplicable(Round destination);

        void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups);
    }
}
