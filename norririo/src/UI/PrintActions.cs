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

// CompetitorSorting, ClubSorting, ListSorting, RoundSorting and ValueSelection stood here as a smaller repeat of
// norririo.resources.Printing (PrintDispatching.cs), whose copies PrintOptions uses: one copy is built.
