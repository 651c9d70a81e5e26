using System.Windows;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    public enum SchedulePrintSelection
    {
        Startlist,
        Executionlist,
        Results
    }
}

namespace norririo.Printing
{
    /// <summary>
    /// Print sort and value options chosen for lists.
    /// </summary>
    public enum CompetitorSorting
    {
        Bib,
        Name
    }

    public enum ClubSorting
    {
        City, RegionCity, Clubname, RegionClubname
    }

    public enum ListSorting
    {
        Bib,
        Nation,
        Club,
        EntryValue
    }

    public enum RoundSorting
    {
        Time,
        Eventtype,
        Squad
    }

    public enum ValueSelection
    {
        EntryValue,
        SBandPB
    }
}
