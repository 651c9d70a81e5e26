/*
 * Builds printable result lists for alternative evaluations, for multi and team events, and for
 * endurance events. It turns a list of round items into an ordered list of print blocks, usually a
 * header block followed by a content block, and passes them with a portrait header and footer to
 * the inherited print method. Print containers from the helper methods decide which round, class
 * and evaluation each pair of blocks shows. Before any block is built, ranks and points are
 * recalculated on the rounds, because the blocks read those values. PrintOptions switches control
 * details, team evaluations, record headers, page breaks and an appended competition report.
 */
using C1.C1Preview;
using System.Windows;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;
using norririo.competition;
using norririo.competition.Comparer;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.Helper;
using BrivaTo2.LinkObjects;
using norririo.jsondata;
using norririo.Printing.EnduranceResultlist;
using norririo.Printing.EnduranceTeamResultlist;
using Class = norririo.competition.Class;
using Entry = norririo.competition.Entry;

namespace norririo.Printing
{
    public partial class Printings : norririo.resources.Printing.Printmanager
    {
        /// <summary>
        /// Prints multi-event results, or team-event results for the chosen alternative
        /// evaluations, as one document. The first item decides the header title, so a list mixing
        /// multi and team rounds gets one title for all of them. An empty list still calls print,
        /// with empty header, footer and block list.
        /// </summary>
        public void printMultiAltEvalList(List<RoundItem> items, PrintOptions options, AlternativeEvaluationItem aeItem = null)
        {
            RenderObject header;
            RenderObject footer;
            // The header and footer take the competition from the first round, so items are
            // expected to come from one competition.
            if (items.FirstOrDefault() is RoundItem ri)
            {
                if (ri.Round.Event.Type == EventType.Multi)
                {
                    header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:multi_results").ToUpper(), true);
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
            List<PrintBlock> blocks = new List<PrintBlock>();
            foreach (RoundItem baseItem in items)
            {
                Round round = baseItem.Round;
                // Rounds with no multi entries add no blocks and no page break of their own.
                if (round.MultiEntries == null || round.MultiEntries.Count == 0) continue;
                // The subevent with the highest Order is used as the cut-off for every points and
                // ranking call below, so results cover all subevents of the event.
                Subevent subevent = round.Event.Children.OrderBy(c => c.Order).Last();
                if (round.Event.Type == EventType.Multi)
                {
                    // Each multi print container yields one header and content pair, using the
                    // container's class and its own WithoutDetails flag.
                    foreach (var printContainer in getAlternativeMultiPCs(round, aeItem, true))
                    {
                        blocks.Add(new norririo.Printing.Multieventlist.MultieventlistHeaderBlock(round, subevent, null, options, printContainer.Class, printContainer));
                        blocks.Add(new norririo.Printing.Multieventlist.MultieventlistContentBlock(round, subevent, null, options, printContainer.Class, false, printContainer, options.WithoutDetails));
                    }
                    // Team evaluations are listed after all the individual multi lists of this
                    // round.
                    if (options.PrintMultiEvals)
                    {

                        // Only evaluations of type Team_Event_Competition with a Team key are
                        // printed as team tables here.
                        foreach (var indoorAe in round.Event.AlternativeEvaluations.Where(ae => ae.Type == EvaluationType.Team_Event_Competition && ae.Key == EvaluationKeyType.Team))
                        {

                            foreach (var printContainer in getAlternativAeTeamPCs(indoorAe, aeItem, true))
                            {
                                // Containers with no evaluation teams are skipped, so no empty
                                // team table or spacer is added.
                                if (printContainer.AlternativeEvaluationAeTeams.Count() > 0)
                                {
                                    // The zero-height EmptyBlock spaces the team table from the
                                    // block before it without a page break.
                                    blocks.Add(new EmptyBlock(BreakEnum.None, 0));
                                    blocks.Add(new norririo.Printing.Startlist.MultiTeamResultlistHeaderBlock(indoorAe, printContainer));
                                    blocks.Add(new MultiTeamResultlistContentBlock(indoorAe, options.WithoutDetails, printContainer, options));
                                }
                            }

                        }
                    }
                }
                else if (EventTypeHelper.isTeamEvent(round.Event.Type))
                {
                    // Points and ranks are recalculated up to the last subevent before the ranking
                    // is read, so the ranking below reflects the current results.
                    options.SplashWindow.SetInfo(String.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), round));
                    round.CalculateMultiPointsAndRanks(subevent.Order);
                    var ranking = round.GetMultiRanking(true);
                    options.SplashWindow.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_teamparts"));
                    // Each ranked team rebuilds its joker events and recomputes its points, and
                    // the splash window shows which team is being worked on.
                    foreach (MultiEntry me in ranking)
                    {
                        options.SplashWindow.SetInfo(String.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), me.Competitor.Name));
                        me.RebuildJokerEvents();
                        var jokerEvents = new List<Entry>();
                        var jokers = new List<Entry>();
                        me.getMultiPoints(ref jokerEvents, ref jokers, subevent.Order);
                        var teamEntries = me.GetOrderedTeamEntries(subevent.Order).ToList();
                    }
                    // Team lists are printed only when an evaluation is selected. A null item, or
                    // one marked IsNothing, prints nothing for team events.
                    if (aeItem != null && !aeItem.IsNothing)
                    {
                        // Evaluations are visited in their Order, so the printed sections follow
                        // the configured sequence. IsAll takes every evaluation, and otherwise
                        // only the one equal to the selected item is taken.
                        foreach (AlternativeEvaluation ae in round.Event.AlternativeEvaluations.OrderBy(ae => ae.Order))
                        {
                            if (aeItem.IsAll || aeItem.AlternativeEvaluation == ae)
                            {
                                var aemultiEntries = ae.getMultiEntryList(round);
                                // An evaluation with no entries for this round gets no header
                                // block.
                                if (aemultiEntries.Count > 0)
                                {
                                    blocks.Add(new norririo.Printing.Teameventlist.TeameventlistHeaderBlock(round, subevent, options.WithoutDetails, ae));
                                    foreach (AlternativeEvaluationMultiEntry me in aemultiEntries)
                                    {
                                        MultiEntry multi = me.MultiEntry;
                                        options.SplashWindow.SetInfo(String.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), multi.Competitor.Name));
                                        // getMultiPoints fills these two lists by reference. They
                                        // must be filled before the content block is built,
                                        // because that block gets them.
                                        var jokerEvents = new List<Entry>();
                                        var jokers = new List<Entry>();
                                        var multiResult = multi.getMultiPoints(ref jokerEvents, ref jokers, subevent.Order);
                                        // The subheader shows the team's total from getMultiPoints
                                        // together with its evaluation entry.
                                        blocks.Add(new norririo.Printing.Teameventlist.TeameventlistSubheaderBlock(multi, multiResult, subevent, me));
                                        // In detail mode each team also gets a content block with
                                        // its ordered team entries, joker events and jokers.
                                        // Otherwise only the subheader lines are printed.
                                        if (!options.WithoutDetails)
                                        {
                                            var teamEntries = multi.GetOrderedTeamEntries(subevent.Order).ToList();
                                            blocks.Add(new norririo.Printing.Teameventlist.TeameventlistContentBlock(multi, teamEntries, jokerEvents, jokers, subevent, options.WithoutDetails, options.HideScratches));
                                        }
                                    }
                                    // In compact mode a spacer closes the evaluation section,
                                    // since no content blocks separate the sections.
                                    if (options.WithoutDetails)
                                    {
                                        blocks.Add(new EmptyBlock(BreakEnum.None, 0));
                                    }
                                }
                            }
                        }
                    }
                }
                // A page break is added only if something was printed and the last block is not
                // already an EmptyBlock. For example, a compact team list ending in its spacer
                // gets no page break, and neither does a round that added nothing.
                if (options.PageBreak && blocks.Count > 0 && !(blocks.Last() is EmptyBlock))
                {
                    blocks.Add(new norririo.resources.Printing.EmptyBlock(BreakEnum.Page, 0));
                }
            }
            // The splash window and previewer from the options are handed to the shared print
            // routine with the collected blocks.
            print(blocks, header, footer, options.SplashWindow, options.Previewer, null);
        }

        /// <summary>
        /// Prints alternative-evaluation results for single events, choosing a header and content
        /// block layout by event type. Ranks are shown as RankType.AlternativeRank.
        /// </summary>
        public void printAltEvalList(List<RoundItem> items, IEnumerable<Class> classes = null, AlternativeEvaluationItem aeItem = null, PrintOptions options = null)
        {
            // With no rounds the user gets a warning box and nothing is printed.
            if (items == null || items.Count == 0)
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
                return;
            }
            var header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:results").ToUpper(), true);
            var footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition, false, true);

            var blocks = new List<PrintBlock>();
            // Containers are sorted by class and then by the requested round sorting, and
            // restricted to the given classes and evaluation item.
            var printContainers = getPrintContainers(items, classes, options.Points, ListSorting.Class, options.RoundSorting, true, false, aeItem);
            foreach (PrintContainer printContainer in printContainers)
            {
                var round = printContainer.Round;
                var entries = printContainer.Entries?.ToList();
                var cls = printContainer.Class;
                var squad = printContainer.Squad;

                // Heat-group ranks and output values are recalculated for every container's round
                // before its blocks are created, so the blocks read current values.
                round.CalculateAllHeatgroupRanks();
                round.CalcForOutput(false);
                // Only containers that carry an alternative evaluation with at least one single
                // entry produce result blocks. Other containers contribute at most a page break.
                if (printContainer.AlternativeEvaluation != null && printContainer.AlternativeEvaluationSingleEntries != null && printContainer.AlternativeEvaluationSingleEntries.Any())
                {
                    // Run events split into relay and single layouts. Horizontal jump, throw and
                    // vertical jump each have their own layout. Any other event type produces no
                    // result blocks.
                    if (EventTypeHelper.isRun(round.Event.Type))
                    {
                        if (round.Event.IsRelayEvent)
                        {
                            blocks.Add(new norririo.Printing.Startlist.ResultlistRelayRunHeaderRoundBlock(round, printContainer, options.ResolveCategories));
                            blocks.Add(new norririo.Printing.Startlist.ResultlistRelayRunContentRoundBlock(round, entries, printContainer, options, RankType.AlternativeRank, true));
                        }
                        else
                        {
                            blocks.Add(new norririo.Printing.Startlist.ResultlistSingleRunHeaderRoundBlock(round, printContainer, options.ResolveCategories));
                            blocks.Add(new norririo.Printing.Startlist.ResultlistSingleRunContentRoundBlock(round, entries, printContainer, options, RankType.AlternativeRank, true));
                        }
                    }
                    else if (round.Event.Type == EventType.HorizontalJump)
                    {
                        // More than six tries switches to the high-try-count layout. A round with
                        // exactly six tries still uses the normal horizontal jump layout.
                        if (round.Tries > 6)
                        {
                            blocks.Add(new norririo.Printing.Startlist.ResultlistHorizontalJumpHighTryCountHeaderBlock(null, printContainer, options.ResolveCategories));
                            blocks.Add(new norririo.Printing.Startlist.ResultlistHorizontalJumpHighTryCountContentBlock(null, entries, printContainer, options, RankType.AlternativeRank, true));
                        }
                        else
                        {
                            blocks.Add(new norririo.Printing.Startlist.ResultlistHorizontalJumpHeaderBlock(null, printContainer, options.ResolveCategories));
                            blocks.Add(new norririo.Printing.Startlist.ResultlistHorizontalJumpContentBlock(null, entries, printContainer, options, RankType.AlternativeRank, true));
                        }
                    }
                    else if (round.Event.Type == EventType.Throw)
                    {
                        blocks.Add(new norririo.Printing.Startlist.ResultlistThrowHeaderBlock(null, printContainer, options.ResolveCategories));
                        blocks.Add(new norririo.Printing.Startlist.ResultlistThrowContentBlock(null, entries, printContainer, options, RankType.AlternativeRank, true));
                    }
                    else if (round.Event.Type == EventType.VerticalJump)
                    {
                        blocks.Add(new norririo.Printing.Startlist.ResultlistVerticalJumpHeaderBlock(null, printContainer, options.ResolveCategories));
                        blocks.Add(new norririo.Printing.Startlist.ResultlistVerticalJumpContentBlock(null, entries, printContainer, options, RankType.AlternativeRank, true));
                    }
                }


                // The page break is added after every container when enabled, even one that
                // produced no result blocks.
                if (options.PageBreak)
                {
                    blocks.Add(new norririo.resources.Printing.EmptyBlock(BreakEnum.Page, 0));
                }
            }
            print(blocks, header, footer, options.SplashWindow, options.Previewer, null);
        }

        /// <summary>
        /// Builds the endurance result blocks and returns, through the out parameter, the print
        /// containers used. Each container gets either an alternative-evaluation section or a
        /// normal result list, with optional record header, intermediate times, comments, team
        /// evaluations and page break.
        /// </summary>
        private List<PrintBlock> generateEnduranceResultListBlocks(out List<PrintContainer> printContainers, List<RoundItem> items, PrintOptions options, IEnumerable<Class> classes = null, AlternativeEvaluationItem aeItem = null)
        {
            var blocks = new List<PrintBlock>();
            printContainers = getEndurancePrintContainers(items, classes, options.ClassSplitPrintMethod, aeItem, options.RoundSorting);
            // The same list is also reached through this name inside lambdas below, where it finds
            // the other class containers of the same round.
            var allPrintContainers = printContainers;
            foreach(PrintContainer printContainer in printContainers)
            {
                var round = printContainer.Round;
                var entries = printContainer.Entries?.ToList();
                var cls = printContainer.Class;
                // Class column and class-rank options are copied onto each container before its
                // blocks are created, because the blocks read them from the container.
                printContainer.PrintClassColumn = options.ClassColumn;
                printContainer.AppendClassRank = options.AppendClassRank;

                // Ranks default to the round rank, and class containers switch to class rank
                // further down.
                RankType rankType = RankType.RoundRank;
                round.CalculateAllHeatgroupRanks();
                round.CalcForOutput(false);
                // The next container's round is looked up by position. The last container has no
                // successor, so nextRound stays null there.
                var index = printContainers.IndexOf(printContainer);
                Round nextRound = null;
                if(index < printContainers.Count - 1)
                {
                    nextRound = printContainers[index + 1].Round;
                }

                if (printContainer.AlternativeEvaluation != null && printContainer.AlternativeEvaluationSingleEntries != null && printContainer.AlternativeEvaluationSingleEntries.Any())
                {
                    // Relay rounds print their evaluation directly. Single rounds are checked
                    // first, so an evaluation that ranks nobody adds no header.
                    if (round.Event.IsRelayEvent)
                    {
                        blocks.Add(new EnduranceRelayResultHeaderBlock(round, printContainer, options.ResolveCategories));
                        blocks.Add(new EnduranceRelayResultContentBlock(round, entries, printContainer, RankType.AlternativeRank, true));
                    }
                    else
                    {
                        var aeList = printContainer.AlternativeEvaluation.getSingleEntryList(round, null);
                        var filteredAeList = new List<AlternativeEvaluationSingleEntry>();
                        if(cls != null)
                        {
                            // With a class set, only evaluation entries of that class count.
                            // Entries without a single entry are dropped by the null-conditional
                            // comparison.
                            filteredAeList = aeList.Where(a => a.SingleEntry?.Class == cls).ToList();
                        } else
                        {
                            filteredAeList = aeList.ToList();
                        }
                        // Only entries in state Set or Finished count. For example, an evaluation
                        // whose entries are all in other states gives an empty ranking and no
                        // blocks.
                        filteredAeList = filteredAeList.Where(e => e.SingleEntry.State == EntryState.Set || e.SingleEntry.State == EntryState.Finished).ToList();
                        // The ranking serves only to decide whether anything would be printed. The
                        // content block still gets the container's entries and ranks them by the
                        // alternative rank.
                        var rInfo = RankingAndOrdering.GetRanking(filteredAeList, round.Event, null, true).ToList();
                        if (rInfo.Count > 0)
                        {
                            blocks.Add(new EnduranceResultHeaderBlock(round, printContainer, options.ResolveCategories));
                            blocks.Add(new EnduranceResultContentBlock(round, entries, printContainer, RankType.AlternativeRank, true));
                        }
                    }

                    // Team evaluations of this evaluation's children follow its results when they
                    // generate at least one team for the round.
                    if (options.PrintMultiEvals)
                    {
                        foreach (var ae in printContainer.AlternativeEvaluation.AeChildren.Where(ae => ae.Type == EvaluationType.Team_Event_Competition && ae.Key == EvaluationKeyType.Team))
                        {
                            if (ae.GenerateAeTeams(round).Any())
                            {
                                // A spacer of height one separates each team table from the list
                                // above it.
                                blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                blocks.Add(new EnduranceTeamResultlistHeaderBlock(ae, round, null));
                                blocks.Add(new EnduranceTeamResultlistContentBlock(ae, round));
                            }
                        }
                    }
                }
                else
                {
                    // Containers without entries add no blocks in this branch apart from the page
                    // break below.
                    if (entries != null && entries.Any())
                    {
                        // For a single class the class rank becomes the main rank, so appending a
                        // class rank as well is turned off for this container.
                        if (cls != null)
                        {
                            rankType = RankType.ClassRank;
                            printContainer.AppendClassRank = false;
                        }
                        // The record block and its spacer come before the result table.
                        if (options.RecordHeader)
                        {
                            blocks.Add(new RecordContentBlock(round, false, printContainer));
                            blocks.Add(new norririo.resources.Printing.EmptyBlock(BreakEnum.None, 1));
                        }
                       
                        if (round.Event.IsRelayEvent)
                        {
                            blocks.Add(new EnduranceRelayResultHeaderBlock(round, printContainer, options.ResolveCategories));
                            blocks.Add(new EnduranceRelayResultContentBlock(round, entries, printContainer, rankType));
                        } 
                        else
                        {
                            blocks.Add(new EnduranceResultHeaderBlock(round, printContainer, options.ResolveCategories));
                            blocks.Add(new EnduranceResultContentBlock(round, entries, printContainer, rankType));
                        }
                        // Intermediate-time tables are added only after the last of consecutive
                        // containers for the same round. For example, with containers R1/class A,
                        // R1/class B and R2, they follow R1/class B and R2 only, so a round split
                        // by class prints them once.
                        if(nextRound != round)
                        {
                            foreach (var heatgroup in round.HeatGroups.OrderBy(h => h.HeatNr))
                            {
                                // Only run events get intermediate times. For other types the
                                // heat-group loop adds nothing.
                                if (EventTypeHelper.isRun(round.Event.Type))
                                {
                                    blocks.Add(new norririo.Printing.Resultlist.Run.ResultlistIntermediateTimeHeader(heatgroup, printContainer));
                                    blocks.Add(new norririo.Printing.Resultlist.Run.ResultlistIntermediateTimeBlock(heatgroup, printContainer));
                                }
                            }
                        }
                        // Every result list with entries ends with the round's comment block, for
                        // the container's squad and timeslot.
                        blocks.Add(new norririo.Printing.Resultlist.ResultlistCommentContentBlock(null, round, printContainer.Squad, printContainer.Timeslot));
                        if (options.PrintMultiEvals)
                        {
                            // A container without a class in a class-filtered print covers the
                            // round's classes together, so only a team evaluation whose classes
                            // are exactly the round's classes is printed here.
                            if (cls == null && classes != null)
                            {
                                // The class sets match when the evaluation contains all of the
                                // round's classes and both have the same count. The first match is
                                // taken.
                                AlternativeEvaluation inline_lastindoorae = round.Event.AlternativeEvaluations
                                    .Where(ae =>
                                        ae.Type == EvaluationType.Team_Event_Competition &&
                                        ae.Key == EvaluationKeyType.Team &&
                                        ae.Classes.ContainsAllItems(round.Classes) &&
                                        ae.Classes.Count == round.Classes.Count).FirstOrDefault();
                                if (inline_lastindoorae != null)
                                {
                                    // The overall team table comes first, followed by one table
                                    // for each team print container of that evaluation that has
                                    // teams.
                                    if (inline_lastindoorae.GenerateAeTeams(round).Any())
                                    {
                                        blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                        blocks.Add(new EnduranceTeamResultlistHeaderBlock(inline_lastindoorae, round, null));
                                        blocks.Add(new EnduranceTeamResultlistContentBlock(inline_lastindoorae, round));
                                        foreach (var printContainer2 in getAlternativAeTeamPCs(inline_lastindoorae, aeItem, true))
                                        {
                                            if (printContainer2.AlternativeEvaluationAeTeams.Count() > 0)
                                            {

                                                // An extra spacer, header and content block are
                                                // added per container, so each non-empty team
                                                // container gets its own table after the overall
                                                // one.
                                                if (printContainer2.AlternativeEvaluationAeTeams
                                                    .Select(a => a.AeTeam)
                                                    .ToList().Any())
                                                {
                                                    blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                                    blocks.Add(new EnduranceTeamResultlistHeaderBlock(inline_lastindoorae, null, printContainer2));
                                                    blocks.Add(new EnduranceTeamResultlistContentBlock(inline_lastindoorae, printContainer2));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every team evaluation of the event is checked against this
                                // container.
                                foreach (var ae in round.Event.AlternativeEvaluations.Where(ae => ae.Type == EvaluationType.Team_Event_Competition && ae.Key == EvaluationKeyType.Team))
                                {
                                    // With a class filter, an evaluation is printed only at the
                                    // container of its highest-Order class among this round's
                                    // class containers. For example, an evaluation over classes A
                                    // and B, printed as two containers, appears once after class
                                    // B. Without a filter this check is skipped.
                                    if (classes != null)
                                    {
                                        var relevantClassesOfAe = allPrintContainers.Where(l => l.Round == printContainer.Round && l.Class != null).Select(l => l.Class);
                                        var lastClassOnAe = ae.Classes.Intersect(relevantClassesOfAe).OrderBy(c => c.Order).LastOrDefault();
                                        if (lastClassOnAe != printContainer.Class)
                                        {
                                            continue;
                                        }
                                    }
                                    // Evaluations that generate no teams for the round add
                                    // nothing.
                                    if (ae.GenerateAeTeams(round).Any())
                                    {
                                        blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                        blocks.Add(new EnduranceTeamResultlistHeaderBlock(ae, round, null));
                                        blocks.Add(new EnduranceTeamResultlistContentBlock(ae, round));
                                        foreach (var printContainer2 in getAlternativAeTeamPCs(ae, aeItem, true))
                                        {
                                            if (printContainer2.AlternativeEvaluationAeTeams.Count() > 0)
                                            {

                                                if (printContainer2.AlternativeEvaluationAeTeams
                                                    .Select(a => a.AeTeam)
                                                    .ToList().Any())
                                                {
                                                    blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                                                    blocks.Add(new EnduranceTeamResultlistHeaderBlock(ae, null, printContainer2));
                                                    blocks.Add(new EnduranceTeamResultlistContentBlock(ae, printContainer2));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // In the normal branch the page break is added whenever enabled, including for
                    // containers without entries. The evaluation branch never adds one here.
                    if (options.PageBreak)
                    {
                        blocks.Add(new norririo.resources.Printing.EmptyBlock(BreakEnum.Page, 0));
                    }
                }
            }
            return blocks;
        }
        /// <summary>
        /// Prints the endurance result list and may append the competition report. The splash and
        /// previewer come from the parameters, not from the options.
        /// </summary>
        public void printEnduranceResultList(List<RoundItem> items, PrintOptions options, IEnumerable<Class> classes = null,
            AlternativeEvaluationItem aeItem = null, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // The same empty-input warning as the other list prints. Nothing is generated or
            // printed.
            if (items == null || items.Count == 0)
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
                return;
            }
            var header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:results").ToUpper(), true);
            var footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition, false, true);

            List<PrintContainer> printContainers = new List<PrintContainer>();
            List<PrintBlock> blocks = new List<PrintBlock>();
            // The containers returned through the out parameter are not used further here.
            blocks = generateEnduranceResultListBlocks(out printContainers, items, options, classes, aeItem);

            // The report starts on a new page after the results, and only when the first round
            // leads to a competition.
            if (options.AppendCompetitionReport)
            {
                var competition = items?.FirstOrDefault()?.Round?.Event?.Competition;
                if (competition != null)
                {
                    blocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                    blocks.Add(new norririo.Printing.CompetitionReport.CompetitionReportBlock(competition, 0));
                }
            }

            // Sends the blocks, including any report, to print with the header and footer built
            // from the first round's competition.
            print(blocks, header, footer, splash, previewer, null);
        }
    }
}
