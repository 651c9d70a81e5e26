/*
 * Builds printable result documents (press lists, endurance and multi team result lists, and
 * multi-event and team-event lists) by turning rounds and alternative evaluations into an ordered
 * list of print blocks. That list is handed to print together with a portrait header and footer.
 * Each public method takes the header title and competition from its first item or event, adds
 * blocks in display order, and uses PrintOptions for optional record headers, page breaks and
 * detail levels. The splash window and previewer are passed through to print. printMultiList
 * delegates block building to generateMultiListBlocks, which returns null to abort printing.
 * Several paths call rank and point calculations on the rounds before the blocks that read them
 * are built.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.Printing.CompetitionReport;
using norririo.Printing.EnduranceTeamResultlist;
using norririo.Printing.KiLaTeamResults;
using norririo.Printing.Multieventlist;
using norririo.Printing.Presslist;
using norririo.Printing.Presslist.Run;
using norririo.Printing.Startlist;
using norririo.Printing.Teameventlist;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using System.Windows;
using System;
using C1.WPF.C1Report;
using norririo.UI;
using MoreLinq;

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
        /// <summary>
        /// Prints one press list section per round. An empty list shows a warning and prints
        /// nothing. Rounds are first reduced to entries that have a heat group, and rounds left
        /// with none are dropped before any block is built.
        /// </summary>
        public void printPressList(List<RoundItem> items, PrintOptions options)
        {
            if(!items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }
            // Header and footer come from the competition of the unsorted first item, so all items
            // are expected to belong to that competition.
            var header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:presslist").ToUpper(), true);
            var footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition, false, true);

            var printBlocks = new List<PrintBlock>();
            var blocks = new List<PrintContainer>();

            // Sort key is the lowest class Order of the item's event, or 1 if the event has no
            // classes. Then comes event Order, then round Order. Example: an event with classes of
            // Order 3 and 1 sorts under 1. An event with no classes also sorts under 1, so it ties
            // with those and falls back to event Order.
            foreach (var item in items.OrderBy(i => {
                var firstClass = i.Round.Event.Classes.OrderBy(c => c.Order).FirstOrDefault();
                if (firstClass != null)
                {
                    return firstClass.Order;
                }
                return 1;
            }).ThenBy(i => i.Round.Event.Order).ThenBy(i => i.Round.Order))  //sorting items here
            {
                var round = item.Round;
                var entries = item.RealCompetingSingleEntries.ToList(); // this is already the allround merge
                if (entries.Count == 0)
                {
                    continue;
                }
                // Only entries assigned to a heat group are printed. A round where no entry has
                // one gets no container and so no sponsor block, content or page break.
                var cleanEntries = entries.Where(e => e.HeatGroup != null).ToList();
                if (cleanEntries.Count != 0)
                {
                    // The container carries the filtered entries, the rank option and the
                    // class-column flag, and is passed into the record, header and content blocks
                    // below.
                    blocks.Add(new PrintContainer(round, cleanEntries, options.Ranks) { PrintClassColumn = options.ClassColumn});
                }
            }
            
            foreach (var block in blocks)
            {
                var round = block.Round;
                // Entries may be null here. The ranks are still calculated and a page break may
                // still be added, but no content block is.
                var entries = block.Entries?.ToList();

                // Every press list block in this method uses round ranks.
                RankType rankType = RankType.RoundRank;
                // Heat group ranks and the output calculation run before any block of this round
                // is built, because the blocks read the round's values.
                round.CalculateAllHeatgroupRanks();
                round.CalcForOutput(false);

                if (entries != null && entries.Any())
                {
                    // Each printed round starts with the sponsor block of its event, added before
                    // the event type is checked.
                    printBlocks.Add(new SponsorBlock(round.Event));
                    // Only finals, intermediate heats and preliminary heats of run events get run
                    // blocks. Other run round types get only the sponsor block.
                    if(EventTypeHelper.isRun(round.Event.Type) && (round.Type == RoundType.Final || round.Type == RoundType.Run_IntermediateHeats || round.Type == RoundType.Run_PreliminaryHeats))
                    {
                        //round with running times - header+records
                        if(options.RecordHeader)
                        {
                            printBlocks.Add(new RecordContentBlock(round, true, block));
                            printBlocks.Add(new EmptyBlock(BreakEnum.None, 1));
                        }
                        // Relay events use the relay header and content blocks; all other run
                        // events use the single-athlete blocks.
                        if(round.Event.IsRelayEvent)
                        {
                            printBlocks.Add(new PresslistRelayRunHeaderRoundBlock(round, block, options.ResolveCategories));
                            printBlocks.Add(new PresslistRelayRunContentRoundBlock(round, entries, block, rankType, false));
                        }
                        else
                        {
                            printBlocks.Add(new PresslistSingleRunHeaderRoundBlock(round, block, options.ResolveCategories));
                            printBlocks.Add(new PresslistSingleRunContentRoundBlock(round, entries, block, rankType, false));
                        }
                        // The comment block follows the run content and is built from the round
                        // alone.
                        printBlocks.Add(new PresslistCommentContentBlock(null, round));
                    }
                    else if (round.Event.Type == EventType.HorizontalJump || round.Event.Type == EventType.VerticalJump || round.Event.Type == EventType.Throw)
                    {
                        // The entries were already filtered by heat group when the container was
                        // built. The `continue` below also skips this round's page break, after
                        // its sponsor block was already added.
                        var horizontalEntries = entries.Where(e => e.HeatGroup != null).ToList();
                        if (horizontalEntries.Count == 0) continue;
                        if (options.RecordHeader)
                        {
                            printBlocks.Add(new RecordContentBlock(round, true, (block)));
                            printBlocks.Add(new EmptyBlock(BreakEnum.None, 1));
                        }
                        // Each field event type gets its own header and content block pair. Both
                        // receive the container, and the content block receives the full entry
                        // list.
                        if(round.Event.Type == EventType.HorizontalJump)
                        {
                            //round with horizontal jump - header+records
                            printBlocks.Add(new PresslistHorizontalJumpHeaderBlock(null, block, options.ResolveCategories));
                            printBlocks.Add(new PresslistHorizontalJumpContentBlock(null, entries, block, rankType, false));
                        }
                        else if(round.Event.Type == EventType.Throw)
                        {
                            //round with throwing - header+records
                            printBlocks.Add(new PresslistThrowHeaderBlock(null, block, options.ResolveCategories));
                            printBlocks.Add(new PresslistThrowContentBlock(null, entries, block, rankType, false));
                        }
                        else if(round.Event.Type == EventType.VerticalJump)
                        {
                            //round with vertical jump - header+records
                            printBlocks.Add(new PresslistVerticalJumpHeaderBlock(null, block, options.ResolveCategories));
                            printBlocks.Add(new PresslistVerticalJumpContentBlock(null, entries, block, rankType, false));
                        }

                    }
                }

                // With PageBreak set, a page break follows every container, including the last
                // one.
                if (options.PageBreak)
                {
                    printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                }
            }

            // All sections go out as one document with the shared header and footer.
            print(printBlocks, header, footer, options.SplashWindow, options.Previewer);

        }

        /// <summary>
        /// Prints the team result list of one alternative evaluation for one round. Header and
        /// footer come from the competition of the round's event, so rd must have an event. The
        /// options argument may be omitted.
        /// </summary>
        public void printEnduranceTeamResultlist(norririo.competition.AlternativeEvaluation ae, Round rd, PrintOptions options = null)
        {
            var header = HeaderFooterHelper.getPortraitHeader(rd.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:endurance_team_results").ToUpper(), true);
            var footer = HeaderFooterHelper.getPortraitFooter(rd.Event.Competition, false, true);
            List<PrintBlock> printBlocks = new List<PrintBlock>();
            
            // The single-entry list is generated first and must succeed before the teams are
            // generated. With no teams only an empty document is printed. Without options no page
            // break is added.
            if (ae.generateSingleEntryListForTeams(rd) && ae.GenerateAeTeams(rd).Any())
            {
                printBlocks.Add(new EnduranceTeamResultlistHeaderBlock(ae, rd, null));
                printBlocks.Add(new EnduranceTeamResultlistContentBlock(ae, rd));
                if (options?.PageBreak == true)
                {
                    printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                }
            }
            // With null options, a null splash window and a null previewer are passed on to print.
            print(printBlocks, header, footer, options?.SplashWindow, options?.Previewer);
        }

        /// <summary>
        /// Prints one team result section per alternative evaluation. The competition for header
        /// and footer is taken from the first event of the first evaluation only.
        /// </summary>
        public void printMultiTeamResultlist(List<AlternativeEvaluation> aes, bool insertPageBreak, wdSplash splash = null, ucPrintpreview previewer = null, bool withoutDetails = false)
        {
            RenderObject header, footer;
            // Without a first evaluation that has events, empty render objects stand in for the
            // header and footer.
            if (aes != null && aes.Count != 0 && aes[0].Events != null && aes[0].Events.Count != 0)
            {
                header = HeaderFooterHelper.getPortraitHeader(aes[0].Events[0].Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:multi_team_results").ToUpper(), true);
                footer = HeaderFooterHelper.getPortraitFooter(aes[0].Events[0].Competition, false, true);
            }
            else
            {
                header = new RenderEmpty();
                footer = new RenderEmpty();
            }

            List<norririo.resources.Printing.PrintBlock> printBlocks = new List<norririo.resources.Printing.PrintBlock>();
            // An evaluation is printed only when generateMultiEntryListForTeams returns true.
            // Others are skipped without a message.
            foreach(AlternativeEvaluation ae in aes)
            {
                if (ae.generateMultiEntryListForTeams())
                {
                    printBlocks.Add(new MultiTeamResultlistHeaderBlock(ae, null));
                    // The content block gets the withoutDetails flag, and no container or options.
                    printBlocks.Add(new MultiTeamResultlistContentBlock(ae, withoutDetails, null, null));
                    if (insertPageBreak)
                    {
                        printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                    }
                }
            }
            
            print(printBlocks, header, footer, splash, previewer);
        }

        /// <summary>
        /// Builds blocks for every round that has multi entries. It branches on event type into
        /// multi events, team events without KiLa, and KiLa team events. Each round is followed by
        /// a page break or a spacing block. Returns null, after a message, when a round's event has
        /// no child subevents.
        /// </summary>
        private List<PrintBlock> generateMultiListBlocks(List<RoundItem> items, norririo.competition.Subevent para_untilEvent, PrintOptions options, norririo.UI.AlternativeEvaluationItem aeItem = null)
        {
            var printBlocks = new List<PrintBlock>();

            // untilEvent is the last subevent counted for points. It starts as the argument and is
            // replaced per round when no argument is given or when more than one item is printed.
            // Example: with two items, each round uses its own event's child with the highest
            // Order. With one item and an argument, the argument is used unchanged.
            Subevent untilEvent = para_untilEvent;

            foreach (var item in items)
            {
                var round = item.Round;
                //alternative evalution blocks:
                if (round.MultiEntries != null && round.MultiEntries.Count != 0)
                {
                    // A round item without a squad is printed for all squads. Otherwise the item's
                    // squad is printed.
                    var squadItem = item.Squad != null ? new SquadItem() { IsAll = false, Squad = item.Squad } : new SquadItem() { IsAll = true };

                    if (para_untilEvent == null || items.Count > 1)
                    {
                        if (round.Event.Children.Any())
                        {
                            // OrderBy then Last picks the child subevent with the highest Order.
                            untilEvent = round.Event.Children.OrderBy(c => c.Order).Last();
                        }
                        else
                        {
                            MessageBox.Show($"{NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_error_no_children")}: {round.Event.DetailNameWithInfo}");
                            // Returning null here aborts the whole list, not just this round, and
                            // printMultiList then prints nothing. The error message names
                            // the event without child subevents.
                            return null;
                        }
                    }

                    if(EventTypeHelper.isMultiEvent(round.Event.Type))
                    {
                        // A single list is printed when classes are not split, or when the round
                        // has fewer than two classes or none.
                        if (!options.SplitClasses || round.Classes == null || round.Classes.Count() < 2)
                        {
                            if(options.RecordHeader)
                            {
                                printBlocks.Add(new RecordContentBlock(round, true));
                                printBlocks.Add(new EmptyBlock(BreakEnum.None, 1));
                            }
                            printBlocks.Add(new MultieventlistHeaderBlock(round, untilEvent, squadItem,options, null, null));
                            printBlocks.Add(new MultieventlistContentBlock(round, untilEvent, squadItem,options,null,options.IgnoreAutomaticStatus, null, options.WithoutDetails));
                        }
                        else
                        {
                            foreach (var cls in round.Classes)
                            {
                                // The content block is built first so that its ordered entries can
                                // be checked. A class without entries gets no record header, list
                                // or page break.
                                var cb = new MultieventlistContentBlock(round, untilEvent, squadItem, options, cls, options.IgnoreAutomaticStatus, null, options.WithoutDetails);
                                if (cb.orderedEntries.Any())
                                {
                                    if(options.RecordHeader)
                                    {
                                        printBlocks.Add(new RecordContentBlock(round, false, cls));
                                        printBlocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                    }
                                    printBlocks.Add(new MultieventlistHeaderBlock(round, untilEvent, squadItem, options, cls, null));
                                    printBlocks.Add(cb);
                                    if (options.PageBreak)
                                    {
                                        printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                                    }
                                }
                            }
                        }

                        //alternevals - must be output for every class!
                        var containers = getAlternativeMultiPCs(round, aeItem, options.Points);
                        // Each alternative container gets its own header and content pair for the
                        // container's class. Its content block is always built with the last
                        // argument false, whatever WithoutDetails is set to.
                        foreach (var con in containers)
                        {
                            printBlocks.Add(new MultieventlistHeaderBlock(round, untilEvent, squadItem, options, con.Class, con));
                            printBlocks.Add(new MultieventlistContentBlock(round, untilEvent, squadItem, options, con.Class, options.IgnoreAutomaticStatus, con, false));
                        }

                        //alternative evaluations aeTeam (not multitep-alternative) - empty lines...
                        if (options.PrintMultiEvals)
                        {
                            // Only team evaluations of type Team_Event_Competition with key Team
                            // are printed here. Each is preceded by two empty lines.
                            foreach (var ae in round.Event.AlternativeEvaluations.Where(ae => ae.Type == EvaluationType.Team_Event_Competition && ae.Key == EvaluationKeyType.Team))
                            {
                                printBlocks.Add(new EmptyBlock(BreakEnum.None, 2));
                                printBlocks.Add(new MultiTeamResultlistHeaderBlock(ae, null));
                                printBlocks.Add(new MultiTeamResultlistContentBlock(ae, options.WithoutDetails, null, options));

                                var aeTeamContainers = getAlternativAeTeamPCs(ae, aeItem, options.Points);
                                foreach (var con in aeTeamContainers)
                                {
                                    // Team containers without teams are skipped, so no empty table
                                    // is printed.
                                    if (con.AlternativeEvaluationAeTeams.Count() > 0)
                                    {
                                        printBlocks.Add(new EmptyBlock());
                                        printBlocks.Add(new MultiTeamResultlistHeaderBlock(ae, con));
                                        printBlocks.Add(new MultiTeamResultlistContentBlock(ae, options.WithoutDetails, con, options));
                                    }
                                }
                            }
                        }
                    }
                    else if (EventTypeHelper.isTeamEventWithoutKiLa(round.Event.Type))
                    {
                        //team event with results/team rankings (Schülermehrkampfcup etc.): generierung der teammitglieder...
                        options.SplashWindow?.SetInfo(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), round));
                        // Points and ranks are calculated up to untilEvent. Then each ranked team
                        // rebuilds its joker events and computes its points. The ranks are
                        // calculated a second time at 301 before the ranking is read for printing.
                        round.CalculateMultiPointsAndRanks(untilEvent.Order);
                        foreach (var me in round.GetMultiRanking(true))
                        {
                            options.SplashWindow?.SetInfo(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), me.Competitor.Name));
                            me.RebuildJokerEvents();
                            var counting = new List<Entry>();

                            var scratchs = new List<Entry>();
                            // getMultiPoints fills the counting and scratch lists through ref. New
                            // lists are created for each team so entries do not carry over.
                            me.getMultiPoints(ref counting, ref scratchs, untilEvent.Order);
                            var orderedEntries = me.GetOrderedTeamEntries(untilEvent.Order).ToList();
                        }

                        round.CalculateMultiPointsAndRanks(untilEvent.Order);
                        var orderedmultis = round.GetMultiRanking(true);

                        printBlocks.Add(new TeameventlistHeaderBlock(round, untilEvent, options.WithoutDetails, null));
                        
                        options.SplashWindow?.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_teamparts"));
                        // Teams are printed in ranking order. Each gets a subheader with the
                        // points computed just before it.
                        foreach (var indexedEntry in orderedmultis.Index())
                        {
                            var entry = indexedEntry.Value;
                            options.SplashWindow?.SetInfo(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), entry.Competitor.Name));
                            entry.RebuildJokerEvents();
                            var counting = new List<Entry>();
                            var scratchs = new List<Entry>();
                            var pnts = entry.getMultiPoints(ref counting, ref scratchs, untilEvent.Order);
                            printBlocks.Add(new TeameventlistSubheaderBlock(entry, pnts, untilEvent, null)); // team header
                            // Member entries, and the control block that clears the subheader, are
                            // only added when details are printed.
                            if (!options.WithoutDetails)
                            {
                                var orderedEntries = entry.GetOrderedTeamEntries(untilEvent.Order).ToList();
                                printBlocks.Add(new TeameventlistContentBlock(entry, orderedEntries, counting, scratchs, untilEvent,options.WithoutDetails, options.HideScratches)); //team entries
                                printBlocks.Add(new ControlPrintBlock() { ClearSubheader = true }); // clear subheader to ensure no header carry in
                            }
                        }
                        // Without details only subheaders were added, so one empty block closes
                        // the list.
                        if (options.WithoutDetails)
                        {
                            printBlocks.Add(new EmptyBlock(BreakEnum.None));
                        }
                        
                        // A null or nothing selection skips alternative evaluations. IsAll prints
                        // every evaluation of the event in Order. Otherwise only the selected one
                        // is printed.
                        if (aeItem != null && !aeItem.IsNothing) //teams ae evaluations...
                        {
                            foreach (var ae in round.Event.AlternativeEvaluations.OrderBy(ae => ae.Order))
                            {
                                if (!(aeItem.IsAll || (aeItem.AlternativeEvaluation == ae)))
                                {
                                    //wrong alternative evaluation
                                    continue;
                                }
                                // An evaluation without results gets no header, so nothing of it
                                // appears.
                                var evalResults = ae.getMultiEntryList(round);
                                if (evalResults.Count > 0)
                                {
                                    printBlocks.Add(new TeameventlistHeaderBlock(round, untilEvent, options.WithoutDetails, ae));
                                    foreach (var item_cae in evalResults)
                                    {
                                        var caeem = item_cae.MultiEntry;
                                        options.SplashWindow?.SetInfo(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), caeem.Competitor.Name));
                                        var counting = new List<Entry>();
                                        var scratchs = new List<Entry>();
                                        var pnts = caeem.getMultiPoints(ref counting, ref scratchs, untilEvent.Order);
                                        // The evaluation result item is passed to the subheader
                                        // along with the team's points. The main team list passes
                                        // null here instead.
                                        printBlocks.Add(new TeameventlistSubheaderBlock(caeem, pnts, untilEvent, item_cae));
                                        if (!options.WithoutDetails)
                                        {
                                            var orderedEntries = caeem.GetOrderedTeamEntries(untilEvent.Order).ToList();
                                            printBlocks.Add(new TeameventlistContentBlock(caeem, orderedEntries, counting, scratchs, untilEvent, options.WithoutDetails, options.HideScratches));
                                        }
                                    }
                                    if (options.WithoutDetails)
                                    {
                                        printBlocks.Add(new EmptyBlock(BreakEnum.None));
                                    }
                                } //evluationResults Count > 0
                            } //foreach (var ae in round.Event.AlternativeEvaluations)
                        } //if (aeItem != null && !aeItem.IsNothing) //teams ae evaluations...
                    }
                    else if (EventTypeHelper.isKilaTeamEvent(round.Event.Type))
                    {
                        // KiLa team events get an optional record header, then one header and one
                        // content block for the round's squad selection.
                        if (options.RecordHeader)
                        {
                            printBlocks.Add(new RecordContentBlock(round, true));
                            printBlocks.Add(new EmptyBlock(BreakEnum.None, 1));
                        }
                        printBlocks.Add(new KiLaTeamResultsHeaderBlock(round, untilEvent, squadItem, null, options.ResolveCategories, options.WithoutDetails));
                        printBlocks.Add(new KiLaTeamResultsContentBlock(round, untilEvent, squadItem, null, options.IgnoreAutomaticStatus, null, options.WithoutDetails));
                    }
                    if (options.PageBreak )
                    {
                        // A page break is not added when the last block is already an EmptyBlock,
                        // for example when a per-class page break was just added. This avoids a
                        // blank page. If no branch above added any block for this round, Last() is
                        // taken from the blocks of earlier rounds, and on an empty list no page
                        // break is added.
                        if (printBlocks.Count > 0 && !(printBlocks.Last() is EmptyBlock))
                        {
                            printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                        }
                    }
                    else
                    {
                        // Without page breaks, a fixed-height spacer separates this round from the
                        // next.
                        printBlocks.Add(new EmptyBlock(BreakEnum.None, PrintBlock.EmptyBlockAfterContentHeight)); //Space to next round block/pagebreak
                    }
                }
            } //foreach round
            return printBlocks;

        }

        /// <summary>
        /// Prints the multi-event or team-event lists for the given rounds. A null or empty list
        /// shows a warning and prints nothing. Only the first item decides the header title.
        /// </summary>
        public void printMultiList(List<RoundItem> items, norririo.competition.Subevent para_untilEvent, PrintOptions options, norririo.UI.AlternativeEvaluationItem aeItem = null)
        {
            if (items == null || !items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }

            RenderObject header;
            RenderObject footer;

            // The list is non-empty here, so this is null only when the first element itself is
            // null.
            var roundItem = items.FirstOrDefault();

            if (roundItem != null)
            {
                // Multi events get the multi results title. Every other event type gets the team
                // results title.
                if(roundItem.Round.Event.Type == EventType.Multi)
                {
                    string s = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:multi_results");
                    header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition,s.ToUpper(), true);
                }
                else
                {
                    header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:team_results").ToUpper(), true);
                }
                footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition, false, true);
            }
            else
            {
                header = new RenderEmpty();
                footer = new RenderEmpty();
            }

            var printBlocks = generateMultiListBlocks(items, para_untilEvent, options, aeItem);
            // Null means the block building was aborted and a message was already shown, so
            // nothing is printed.
            if (printBlocks == null)
            {
                return;
            }

            // The competition report is appended on a new page after all lists. It is only added
            // when the first item leads to a competition.
            if (options.AppendCompetitionReport)
            {
                var competition = items?.FirstOrDefault()?.Round?.Event?.Competition;
                if(competition != null)
                {
                    printBlocks.Add(new EmptyBlock(BreakEnum.Page));
                    printBlocks.Add(new CompetitionReportBlock(competition, 0));
                }
            }

            // The whole document, including the optional report, is printed with one header and
            // footer.
            print(printBlocks, header, footer, options.SplashWindow, options.Previewer);
        }
    }
}
