/*
 * Builds the printable payment receipts and result lists for a competition as flat lists of
 * PrintBlock objects and passes each list to print with a portrait header and footer.
 * printPaymentList groups payment items by club. printTotalResultList joins endurance, multi-round
 * and single-round sections, with one page break between sections. printTotalResultList and
 * printResultList both use generateResultListBlocks, which picks header and content blocks by
 * event type and heat-split option. It also returns the print containers through an out parameter
 * so a LegendBlock can be built from them. Before a page break or legend is appended, a trailing
 * EmptyBlock is removed so that only one break or spacer ends each section.
 */
using C1.C1PdfDocument;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.Printing.CompetitionReport;
using norririo.Printing.PaymentList;
using norririo.Printing.Resultlist;
using norririo.Printing.Startlist;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MoreLinq;
using norririo.Printing.Resultlist.Run;
using norririo.UI;

namespace norririo.Printing
{
    public partial class Printings : norririo.resources.Printing.Printmanager
    {
        /// <summary>
        /// Writes one receipt section per club: header, item list, then a summary with the
        /// signature line. Clubs appear in the order they first occur in allPaymentItems. For
        /// example, items A (club X), B (club Y) and C (club X) give two sections: X with {A, C},
        /// then Y with {B}. Items whose Competitor or Club is null all fall into one section whose
        /// club is null, because null matches null in both Distinct and the Where filter.
        /// </summary>
        public void printPaymentList(Competition competition,
            List<PaymentItem> allPaymentItems, bool printRegion, string signatureLine,
            wdSplash splash = null, ucPrintpreview previewer = null)
        {

            // The header title is the localized receipt text in upper case.
            C1.C1Preview.RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt").ToUpper());
            C1.C1Preview.RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);

            var printBlocks = new List<PrintBlock>();

            foreach (var club in allPaymentItems.Select(pi => pi.Competitor?.Club).Distinct().ToList())
            {
                // The whole list is rescanned for each club, so the work grows with clubs times
                // items.
                var items = allPaymentItems.Where(pi => pi.Competitor?.Club == club).ToList();

                printBlocks.Add(new PaymentListHeaderBlock(club, printRegion));
                printBlocks.Add(new PaymentListContentBlock(club, items));
                printBlocks.Add(new PaymentListClubSummaryBlock(club, items, signatureLine));

                // A page break follows every club, including the last one, so each club starts on
                // a new page.
                printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
            }

            print(printBlocks, header, footer, splash, previewer);
        }

        /// <summary>
        /// The sections are emitted in a fixed order: endurance, then multi-round, then
        /// single-round, with an optional legend at the end. The three round lists must not be
        /// null, because Any() is called on each of them. lpc is overwritten by every generator
        /// call that has an out parameter. The legend therefore describes the single-round
        /// containers when there are any, otherwise the endurance containers, and otherwise an
        /// empty list.
        /// </summary>
        public void printTotalResultList(Competition comp,
            List<Round> endurancerounds,
            List<Round> singlerounds,
            List<Round> multirounds,
            PrintOptions options,
            string pdfOut = null,
            AlternativeEvaluationItem enduranceAeItem = null)
        {
            C1.C1Preview.RenderObject header = HeaderFooterHelper.getPortraitHeader(comp, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:results").ToUpper());
            C1.C1Preview.RenderObject footer = HeaderFooterHelper.getPortraitFooter(comp);
            List<Printings.PrintContainer> lpc = new List<PrintContainer>();

            var printBlocks = new List<PrintBlock>();
            // Endurance rounds get a class list built from every class in those rounds,
            // deduplicated and ordered by Class.Order.
            if (endurancerounds.Any())
            {
                var items1 = endurancerounds.Select(r => new RoundItem() { Round = r }).ToList();
                List<PrintBlock> blocks1 = generateEnduranceResultListBlocks(out lpc, items1, options, endurancerounds.SelectMany(e => e.Classes).Distinct().OrderBy(c => c.Order), aeItem: enduranceAeItem);

                printBlocks.AddRange(blocks1);
                // Removing a trailing spacer before adding the page break leaves exactly one break
                // between sections. The Count check keeps an empty result from starting with a
                // blank page.
                if (printBlocks.LastOrDefault() is EmptyBlock)
                    printBlocks.RemoveAt(printBlocks.Count - 1);
                if (printBlocks.Count > 0)
                    printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
            }
            if (multirounds.Any())
            {
                var items1 = multirounds.Select(r => new RoundItem() { Round = r }).ToList();
                List<PrintBlock> blocks1 = generateMultiListBlocks(items1,
                    null,
                    options,
                    null);
                // A null result from the multi-list generator stops the whole print, and the
                // endurance blocks built so far are discarded.
                if (blocks1 == null)
                    return;

                printBlocks.AddRange(blocks1);
                if (printBlocks.LastOrDefault() is EmptyBlock)
                    printBlocks.RemoveAt(printBlocks.Count - 1);

                if (printBlocks.Count > 0)
                    printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
            }
            if (singlerounds.Any())
            {
                var items2 = singlerounds.Select(r => new RoundItem() { Round = r }).ToList();
                // Single rounds are filtered against all classes of the competition, and this call
                // replaces lpc for the legend.
                List<PrintBlock> blocks2 = generateResultListBlocks(out lpc, items2, comp.Classes, options: options);
                printBlocks.AddRange(blocks2);
            }

            // Any trailing page break or spacer is dropped so the legend follows the last content
            // directly.
            if (options.AppendLegend)
            {
                if (printBlocks.LastOrDefault() is EmptyBlock)
                    printBlocks.RemoveAt(printBlocks.Count - 1);

                printBlocks.Add(new LegendBlock(lpc, comp));
            }

            print(printBlocks, header, footer, options.SplashWindow, options.Previewer, pdfOut);
        }

        /// <summary>
        /// Turns print containers into blocks; options must not be null even though it defaults to
        /// null, because options.Points is read at once. Each container has its print flags copied
        /// from options and its round's ranks recalculated before any layout is chosen. Containers
        /// with alternative evaluation entries get a header and content pair ranked by
        /// AlternativeRank and nothing more. All other containers with entries get a
        /// ControlPrintBlock, a PrintBlockGroup with the sponsor, record and first header, then
        /// content blocks and a closing break or spacer. The lpc list is exposed so callers can
        /// build a legend.
        /// </summary>
        private List<PrintBlock> generateResultListBlocks(out List<PrintContainer> lpc, List<RoundItem> items, IEnumerable<Class> classes = null, AlternativeEvaluationItem aeItem = null, PrintOptions options = null)
        {
            var printBlocks = new List<PrintBlock>();
            // Containers are requested sorted by class, with round order taken from
            // options.RoundSorting.
            lpc = getPrintContainers(items, classes, options.Points, ListSorting.Class, options.RoundSorting, true, false, aeItem);
            var totalResults = lpc.Count;
            // Records which rounds already have a SponsorBlock, so a round that spans several
            // containers shows its sponsor only in the first one.
            List<Round> sponsors = new List<Round>();
            foreach (var indexedContainer in lpc.Index())
            {
                PrintContainer pc = indexedContainer.Value;
                // Progress is shown with a 1-based position; for example, the third of five
                // containers shows 3/5.
                options.SplashWindow?.SetInfo("Lade Druckelement " + (indexedContainer.Key + 1) + "/" + totalResults);
                pc.PrintReactionTimes = options.ReactionTimes;
                pc.PrintClassColumn = options.ClassColumn;
                pc.WithoutDetails = options.WithoutDetails;
                pc.AppendDropMergeOrder = options.AttachDropMergeInfo;

                Round r = pc.Round;
                List<SingleEntry> lse = pc.Entries?.ToList();
                RankType rt = RankType.RoundRank;
                // Ranks are recalculated for every container, so a round that spans several
                // containers is recalculated each time.
                r.CalculateAllHeatgroupRanks();
                r.CalcForOutput();
                // next is the round of the following container, or null for the last one. It lets
                // intermediate times print only after a round's last container. With containers
                // [R1 class A, R1 class B, R2], the first sees next == R1 and skips them, and the
                // second sees R2 and prints them.
                var current = lpc.IndexOf(pc);
                Round next = null;
                if (current < lpc.Count - 1)
                {
                    next = lpc[current + 1].Round;
                }

                // Alternative evaluation applies only when entries exist. It adds no sponsor,
                // record, comment or trailing break, and the continue skips the normal layout
                // below.
                if (pc.AlternativeEvaluation != null && pc.AlternativeEvaluationSingleEntries != null && pc.AlternativeEvaluationSingleEntries.Any())
                {
                    if (r.Event.Type.isRun())
                    {
                        if (r.Event.IsRelayEvent)
                        {
                            printBlocks.Add(new ResultlistRelayRunHeaderRoundBlock(r, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistRelayRunContentRoundBlock(r, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                        }
                        else
                        {
                            printBlocks.Add(new ResultlistSingleRunHeaderRoundBlock(r, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistSingleRunContentRoundBlock(r, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                        }
                    }
                    else if (r.Event.Type == EventType.HorizontalJump)
                    {
                        // Horizontal jumps with more than six tries use the wide layout; for
                        // example, eight tries selects the HighTryCount blocks.
                        if (r.Tries > 6)
                        {
                            printBlocks.Add(new ResultlistHorizontalJumpHighTryCountHeaderBlock(null, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistHorizontalJumpHighTryCountContentBlock(null, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                        }
                        else
                        {
                            printBlocks.Add(new ResultlistHorizontalJumpHeaderBlock(null, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistHorizontalJumpContentBlock(null, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                        }
                    }
                    else if (r.Event.Type == EventType.Throw)
                    {
                        printBlocks.Add(new ResultlistThrowHeaderBlock(null, pc, options.ResolveCategories));
                        printBlocks.Add(new ResultlistThrowContentBlock(null, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                    }
                    else if (r.Event.Type == EventType.VerticalJump)
                    {
                        printBlocks.Add(new ResultlistVerticalJumpHeaderBlock(null, pc, options.ResolveCategories));
                        printBlocks.Add(new ResultlistVerticalJumpContentBlock(null, lse, pc, options: options, rt: RankType.AlternativeRank, useAlternative: true));
                    }
                    continue;
                }

                // A container with no entries adds no blocks at all.
                if (lse != null && lse.Any())
                {
                    // The header and subheader are cleared before each container. The group is
                    // added to printBlocks before it is filled, so headers added to pbg later
                    // still come before the content blocks that follow in printBlocks.
                    printBlocks.Add(new ControlPrintBlock() { ClearHeader = true, ClearSubheader = true });

                    PrintBlockGroup pbg = new PrintBlockGroup();
                    printBlocks.Add(pbg);
                    // The sponsor is added only at the first container that holds this round.
                    if (!sponsors.Contains(r))
                    {
                        sponsors.Add(r);
                        pbg.Add(new SponsorBlock(r.Event));
                    }

                    // Whole-round run layout applies when the round is timed heats or an A/B final
                    // and the split is Automatic, or when the split is NoSplit. All other run
                    // rounds fall through to the per-heat layout.
                    if (r.Event.Type.isRun()
                        && (((r.Type == RoundType.Run_TimedHeats || r.Type == RoundType.Run_ABFinal) && options.HeatSplit == HeatSplit.Automatic)
                            || options.HeatSplit == HeatSplit.NoSplit))
                    {
                        // A container limited to one class ranks by class; single-run finals below
                        // override this with RoundRank.
                        if (pc.Class != null) { rt = RankType.ClassRank; }

                        if (options.RecordHeader)
                        {
                            pbg.Add(new RecordContentBlock(r, true, pc));
                            pbg.Add(new EmptyBlock(BreakEnum.None));
                        }

                        if (r.Event.IsRelayEvent)
                        {
                            pbg.Add(new ResultlistRelayRunHeaderRoundBlock(r, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistRelayRunContentRoundBlock(r, lse, pc, options: options, rt: rt));
                        }
                        else
                        {
                            pbg.Add(new ResultlistSingleRunHeaderRoundBlock(r, pc, options.ResolveCategories));
                            if (r.Type == RoundType.Final)
                            {
                                printBlocks.Add(new ResultlistSingleRunContentRoundBlock(r, lse, pc, options: options, rt: RankType.RoundRank));
                            }
                            else
                            {
                                printBlocks.Add(new ResultlistSingleRunContentRoundBlock(r, lse, pc, options: options, rt: rt));
                            }
                        }

                        // print the intermediate times at the end of each round                            
                        if (next != r && r.Event.Type.isRun())
                        {
                            // Heats are limited to the container's squad and timeslot, where a
                            // null squad or timeslot matches every heat, and are listed in HeatNr
                            // order.
                            foreach (var h in r.HeatGroups.OrderBy(h => h.HeatNr))
                            {
                                if ((pc.Squad == null || h.Squad == pc.Squad) && (pc.Timeslot == null || h.Timeslot == pc.Timeslot) )
                                {
                                    printBlocks.Add(new ResultlistIntermediateTimeHeader(h, pc));
                                    printBlocks.Add(new ResultlistIntermediateTimeBlock(h, pc));
                                }
                            }
                        }
                        // The round comment is filtered by the container's squad and timeslot,
                        // like the heats above.
                        printBlocks.Add(new ResultlistCommentContentBlock(null, r, pc.Squad, pc.Timeslot));
                    }
                    else if ((r.Event.Type == EventType.Throw || r.Event.Type == EventType.VerticalJump || r.Event.Type == EventType.HorizontalJump)
                        && options.HeatSplit != HeatSplit.Split)
                    {
                        // optionally append header for field event records
                        if (lse.Where(e => e.HeatGroup != null).ToList().Count == 0)
                        {
                            // A field container in which no entry has a heat group is skipped. The
                            // control block and group already added stay in the list, and no
                            // trailing break is added.
                            continue;
                        }

                        if (options.RecordHeader)
                        {
                            pbg.Add(new RecordContentBlock(r, true, pc));
                            pbg.Add(new EmptyBlock(BreakEnum.None));
                        }

                        if (r.Event.Type == EventType.HorizontalJump)
                        {
                            if (r.Tries > 6)
                            {
                                pbg.Add(new ResultlistHorizontalJumpHighTryCountHeaderBlock(null, pc, options.ResolveCategories));
                                printBlocks.Add(new ResultlistHorizontalJumpHighTryCountContentBlock(null, lse, pc, options: options, rt: RankType.RoundRank));
                            }
                            else
                            {
                                pbg.Add(new ResultlistHorizontalJumpHeaderBlock(null, pc, options.ResolveCategories));
                                printBlocks.Add(new ResultlistHorizontalJumpContentBlock(null, lse, pc, options: options, rt: RankType.RoundRank));
                            }

                            // Drop and merge order is appended only for horizontal jumps and
                            // throws, and only when AttachDropMergeInfo is set.
                            if (pc.AppendDropMergeOrder) printBlocks.Add(new PoolMergeDropContentBlock(r));
                        }
                        else if (r.Event.Type == EventType.Throw)
                        {
                            // Field events in whole-round layout always rank by RoundRank.
                            pbg.Add(new ResultlistThrowHeaderBlock(null, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistThrowContentBlock(null, lse, pc, options: options, rt: RankType.RoundRank));
                            if (pc.AppendDropMergeOrder) printBlocks.Add(new PoolMergeDropContentBlock(r));
                        }
                        else if (r.Event.Type == EventType.VerticalJump)
                        {
                            pbg.Add(new ResultlistVerticalJumpHeaderBlock(null, pc, options.ResolveCategories));
                            printBlocks.Add(new ResultlistVerticalJumpContentBlock(null, lse, pc, options: options, rt: RankType.RoundRank));
                        }
                        printBlocks.Add(new ResultlistCommentContentBlock(null, r, pc.Squad, pc.Timeslot));
                    }
                    else
                    {
                        // Per-heat layout covers split field events and run rounds not matched
                        // above. It gives each heat its own header, content, comment and break.
                        if (options.RecordHeader)
                        {
                            pbg.Add(new RecordContentBlock(r, true, pc));
                            pbg.Add(new EmptyBlock(BreakEnum.None));
                        }
                        // The index counts all heats in HeatNr order, before the squad and entry
                        // filters below. Unlike the run branch above, this loop filters by squad
                        // only, not by timeslot.
                        foreach (var indexedHeatGroup in r.HeatGroups.OrderBy(h => h.HeatNr).Index())
                        {
                            var hg = indexedHeatGroup.Value;
                            // Squad berücksichtigen
                            if (pc.Squad == null || hg.Squad == pc.Squad)
                            {
                                var les = lse.Where(e => e.HeatGroup == hg).ToList();
                                // Heats with no entries in this container are skipped.
                                if (les.Count == 0) continue;

                                PrintBlock header = null;
                                if (r.Event.Type.isRun())
                                {
                                    if (r.Event.IsRelayEvent)
                                    {
                                        header = new ResultlistRelayRunHeaderBlock(hg, pc, options.ResolveCategories);
                                    }
                                    else
                                    {
                                        header = new ResultlistSingleRunHeaderBlock(hg, pc, options.ResolveCategories);
                                    }
                                }
                                else if (r.Event.Type == EventType.HorizontalJump)
                                {
                                    if (r.Tries > 6)
                                    {
                                        header = new ResultlistHorizontalJumpHighTryCountHeaderBlock(hg, pc, options.ResolveCategories);
                                    }
                                    else
                                    {
                                        header = new ResultlistHorizontalJumpHeaderBlock(hg, pc, options.ResolveCategories);
                                    }
                                }
                                else if (r.Event.Type == EventType.Throw)
                                {
                                    header = new ResultlistThrowHeaderBlock(hg, pc, options.ResolveCategories);
                                }
                                else if (r.Event.Type == EventType.VerticalJump)
                                {
                                    header = new ResultlistVerticalJumpHeaderBlock(hg, pc, options.ResolveCategories);
                                }

                                // Only the heat at index 0 puts its header in the group; later
                                // headers go straight into printBlocks before their content.
                                if (indexedHeatGroup.Key == 0)
                                    pbg.Add(header);
                                else
                                    printBlocks.Add(header);


                                // Run content here uses its default rank type, while the field
                                // event types below rank by GroupRank.
                                if (r.Event.Type.isRun())
                                {
                                    if (r.Event.IsRelayEvent)
                                    {
                                        printBlocks.Add(new ResultlistRelayRunContentBlock(hg, les, pc, options: options));
                                    }
                                    else
                                    {
                                        printBlocks.Add(new ResultlistSingleRunContentBlock(hg, les, pc, options: options));
                                    }

                                    // print the intermediate times at the end of each heat
                                    printBlocks.Add(new ResultlistIntermediateTimeHeader(hg, pc));
                                    // Intermediate times follow every heat, not only the last heat
                                    // of the round.
                                    printBlocks.Add(new ResultlistIntermediateTimeBlock(hg, pc));
                                }
                                else if (r.Event.Type == EventType.HorizontalJump)
                                {
                                    if (r.Tries > 6)
                                    {
                                        printBlocks.Add(new ResultlistHorizontalJumpHighTryCountContentBlock(hg, les, pc, options: options, rt: RankType.GroupRank));
                                    }
                                    else
                                    {
                                        printBlocks.Add(new ResultlistHorizontalJumpContentBlock(hg, les, pc, options: options, rt: RankType.GroupRank));
                                    }
                                }
                                else if (r.Event.Type == EventType.Throw)
                                {
                                    printBlocks.Add(new ResultlistThrowContentBlock(hg, les, pc, options: options, rt: RankType.GroupRank));
                                }
                                else if (r.Event.Type == EventType.VerticalJump)
                                {
                                    printBlocks.Add(new ResultlistVerticalJumpContentBlock(hg, les, pc, options: options, rt: RankType.GroupRank));
                                }
                                // Each heat gets its own comment block, unfiltered by squad or
                                // timeslot.
                                printBlocks.Add(new ResultlistCommentContentBlock(hg, null, null, null));

                                // PageBreakHeats starts each heat on a new page; otherwise a
                                // spacer of EmptyBlockAfterContentHeight separates heats.
                                if (options.PageBreakHeats)
                                    printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                                else
                                    printBlocks.Add(new EmptyBlock(BreakEnum.None, EmptyBlock.EmptyBlockAfterContentHeight));
                            }
                        }
                    }

                    // After the container, PageBreak chooses between a new page and a spacer.
                    if (options.PageBreak)
                        printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                    else
                        printBlocks.Add(new EmptyBlock(BreakEnum.None, EmptyBlock.EmptyBlockAfterContentHeight));

                }
            }

            return printBlocks;
        }

        /// <summary>
        /// Prints results for the selected rounds. A null or empty list shows a localized warning
        /// and prints nothing. The header and footer use the competition of the first item's round.
        /// </summary>
        public void printResultList(List<RoundItem> items, PrintOptions options, 
            IEnumerable<Class> classes = null, 
            AlternativeEvaluationItem aeItem = null,
            string pdfOut = null)
        {
           
            if (items == null || items.Count == 0)
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
                return;
            }
            C1.C1Preview.RenderObject header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:results").ToUpper());
            C1.C1Preview.RenderObject footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition);
            List<PrintContainer> lpc = new List<PrintContainer>();
            // lpc receives the containers used, so the legend below can describe them.
            var printBlocks = generateResultListBlocks(out lpc, items, classes, aeItem, options);

            Competition comp = items?.FirstOrDefault()?.Round?.Event?.Competition;

            // The legend replaces any trailing break or spacer so it follows the results directly.
            if (options.AppendLegend)
            {
                if (printBlocks.LastOrDefault() is EmptyBlock)
                    printBlocks.RemoveAt(printBlocks.Count - 1);

                printBlocks.Add(new LegendBlock(lpc, comp, false));
            }

            // The competition report always starts on a new page and is added only when a
            // competition was found.
            if (options.AppendCompetitionReport && comp != null)
            {
                printBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                printBlocks.Add(new CompetitionReportBlock(comp));
            }

            print(printBlocks, header, footer, options.SplashWindow, options.Previewer, pdfOut);
        }
    }
}
