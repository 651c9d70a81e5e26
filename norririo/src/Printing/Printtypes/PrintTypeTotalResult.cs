/*
 * Prints the total result list of a competition. CollectRoundlists groups all rounds by event type
 * into single non-endurance, endurance, and team or multi lists, and sorts each list.
 * DefaultOptions builds a fixed option set that includes points, records, legend, class split as
 * summary and multi evaluations. Printpreview recalculates the records of every multi entry first,
 * then passes the three lists and the options to printTotalResultList.
 */
namespace norririo.Printing.Printtypes
{
    using System.Collections.Generic;
    using System.Linq;
    using MoreLinq;
    using norririo.competition;
    using norririo.resources;
    using norririo.resources.Helper;
    using norririo.resources.Printing;

    public class PrintTypeTotalResult : PrintType
    {
        public static (List<Round> rounds, List<Round> endurance, List<Round> multi) CollectRoundlists(Competition comp)
        {
            var rounds = comp.Events.Where(ev => EventTypeHelper.isSingleEvent(ev.Type) && !EventTypeHelper.isEndurance(ev.Type))
                .SelectMany(ev => ev.Rounds).ToList();

            var endurance = comp.Events.Where(ev => EventTypeHelper.isEndurance(ev.Type))
                .SelectMany(ev => ev.Rounds).ToList();

            var multi = comp.Events.Where(ev => EventTypeHelper.isTeamOrMultiEvent(ev.Type))
                .SelectMany(ev => ev.Rounds).ToList();

            // Rounds are sorted by the Order of their first class, then by event order. A round
            // without classes, or without an event, is given 1000000 and so goes after ordered
            // ones; e.g. class orders 2 and 1 put the order-1 round first.
            List<Round> Sort(List<Round> roundList)
                => roundList.OrderBy(r => r.Classes?.FirstOrDefault() == null ? (int?)1000000 : r.Classes?.FirstOrDefault()?.Order)
                    .ThenBy(r => r.Event?.Order ?? 1000000)
                    .ToList();
            return (Sort(rounds), Sort(endurance), Sort(multi));
        }

        /// <summary>
        /// splash and previewer are the only caller-supplied settings; all other options are fixed
        /// here.
        /// </summary>
        public static PrintOptions DefaultOptions(wdSplash splash = null, ucPrintpreview previewer = null)
        {
            return new PrintOptions
            {
                PageBreak = false,
                Points = true,
                RoundSorting = RoundSorting.Eventtype,
                ResolveCategories = true,
                HeatSplit = HeatSplit.NoSplit,
                AppendCompetitionReport = true,
                RecordHeader = true,
                ReactionTimes = true,
                ClassColumn = false,
                AppendLegend = true,
                WithoutDetails = false,
                AttachDropMergeInfo = true,
                PageBreakHeats = false,
                SplitClasses = true,
                SpeakerComment = false,
                Previewer = previewer,
                SplashWindow = splash,
                ClassSplitPrintMethod = resources.Enums.ClassSplitPrintMethod.SummaryOnly,
                AppendClassRank = true,
                PrintMultiEvals = true
            };
        }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var (rounds, endurance, multi) = CollectRoundlists(CurrentCompetition);

            PrintOptions options = DefaultOptions(splash, previewer);

            // Records of all multi entries are recalculated before printTotalResultList is called,
            // so the list is built from the recalculated values.
            multi.SelectMany(r => r.MultiEntries).ForEach(me => me.ReCalcRecords());

            print.printTotalResultList(CurrentCompetition, endurance, rounds, multi, options);
        }
    }
}
