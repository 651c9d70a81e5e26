/*
 * Builds ORIS-style competition reports (results, start lists, entry lists, schedules, records and
 * medal tables) as ordered lists of print blocks and hands each list to the inherited printing
 * pipeline. Each public method follows the same path: it creates a portrait header and footer for
 * the competition and collects PrintBlock objects into a list, wrapping related blocks in
 * PrintBlockGroup instances. It then calls the local print overload, which attaches print
 * dispatching to the previewer and forwards to the base class with an empty path.
 * GetScheduleLinesForDay is shared by the full and the daily schedule. The class keeps no state of
 * its own beyond what the base holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.OrisPrints.RecordsSet;
using norririo.Printing;
using norririo.Printing.OrisPrints;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using BRARETEC;
using EnduranceTeamResultsHeaderBlock = norririo.OrisPrints.EnduranceTeamResult.OrisEnduranceTeamResultHeaderBlock;
using EnduranceTeamResultsContentBlock = norririo.OrisPrints.EnduranceTeamResult.OrisEnduranceTeamResultContentBlock;

namespace norririo.OrisPrints
{
    /// <summary>
    /// Adds report builders on top of Printmanager; every builder ends by calling the four-argument
    /// print overload at the bottom of the class.
    /// </summary>
    public class OrisPrinting : Printmanager
    {
        /// <summary>
        /// Passes the synchronisation object and both paths straight to the base constructor; this
        /// class stores nothing itself.
        /// </summary>
        public OrisPrinting(System.ComponentModel.ISynchronizeInvoke sync, string documentpath, string imagepath) : base(sync, documentpath, imagepath)
        {
        }

        /// <summary>
        /// The title is "Team Result" for a single heat group and "Results" when the round has more
        /// than one. Blocks are produced only for endurance events; for any other event type the
        /// group stays empty and the output carries just the header and footer.
        /// </summary>
        public void PrintAltEvalResults(AlternativeEvaluation ae, Round round, OrisPrintingOptions options)
        {
            var title = "Team Result";

            if (round.HeatGroups.Count > 1)
            {
                title = "Results";
            }
            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(round.Event.Competition, title, round);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(round.Event.Competition);

            var blocks = new List<PrintBlock>();

            var group = new PrintBlockGroup();
            blocks.Add(group);

            if (EventTypeHelper.isEndurance(round.Event.Type))
            {
                // Teams are built from the round first, and the list returned by
                // CalcAePointsAndRanks replaces the original, so the printed order is the order
                // that call returns.
                var teams = ae.GenerateAeTeams(round);
                teams = ae.CalcAePointsAndRanks(teams);


                // The header block is added even when no team ends up with points, so a round
                // without scoring teams still prints the column header.
                group.Add(new EnduranceTeamResultsHeaderBlock(ae, round));

                foreach (var aeTeam in teams)
                {
                    // Only teams with strictly positive points get a row; teams with 0 or negative
                    // points are left off the list entirely.
                    if (aeTeam.Points > 0)
                    {
                        group.Add(new EnduranceTeamResultsContentBlock(aeTeam));

                    }
                }
            }
            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Prints one section per heat group; the optional weather is repeated inside every heat
        /// group's section when given.
        /// </summary>
        public void PrintResults(Round round, OrisPrintingOptions options, OrisWeather weather = null)
        {

            var title = "Result";

            if (round.HeatGroups.Count > 1)
            {
                title = "Results";
            }
            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(round.Event.Competition, title, round);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(round.Event.Competition);

            var blocks = new List<PrintBlock>();

            // Finals are ordered by scheduled time and other rounds by heat number. For example, a
            // final with heat 1 at 18:00 and heat 2 at 17:30 prints heat 2 first, while a
            // preliminary round prints heat 1 first regardless of time.
            var heatgroups = round.Type == RoundType.Final
                ? round.HeatGroups.OrderBy(h => h.Time)
                : round.HeatGroups.OrderBy(h => h.HeatNr);

            foreach (var heatgroup in heatgroups)
            {
                // The records block sits inside the heat loop and depends only on the round, so it
                // is repeated before every heat group's section when the round has competing
                // single entries.
                if (round.RealCompetingSingleEntries != null && round.RealCompetingSingleEntries.Any())
                {
                    blocks.Add(new OrisRecordContentBlock(round, true));
                    blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                }


                // The group is added to the list before it is filled; blocks added later still
                // land in the printed output because the group itself is what the list holds.
                var group = new PrintBlockGroup();
                blocks.Add(group);

                // Throws and horizontal jumps share the same throw result layout plus the drop
                // block; only vertical jumps and track events differ.
                if (round.Event.Type == EventType.Throw)
                {
                    group.Add(new Results.OrisThrowResultsHeaderBlock(heatgroup));
                    group.Add(new Results.OrisThrowResultsContentBlock(heatgroup));
                    group.Add(new OrisDropContentBlock(heatgroup));

                }
                else if (round.Event.Type == EventType.HorizontalJump)
                {
                    group.Add(new Results.OrisThrowResultsHeaderBlock(heatgroup));
                    group.Add(new Results.OrisThrowResultsContentBlock(heatgroup));
                    group.Add(new OrisDropContentBlock(heatgroup));
                }
                else if (round.Event.Type == EventType.VerticalJump)
                {
                    group.Add(new Results.OrisVerticalResultsHeaderBlock(heatgroup));
                    group.Add(new Results.OrisVerticalResultsContentBlock(heatgroup));
                }
                else if (EventTypeHelper.isEndurance(round.Event.Type))
                {
                    // Relay events use the relay variant of the endurance blocks; otherwise the
                    // individual variant is used.
                    if (round.Event.IsRelayEvent)
                    {
                        group.Add(new Results.OrisEnduranceRelayRunResultsHeaderBlock(heatgroup));
                        group.Add(new Results.OrisEnduranceRelayRunResultsContentBlock(heatgroup));
                    }
                    else
                    {
                        group.Add(new Results.OrisEnduranceRunResultsHeaderBlock(heatgroup));
                        group.Add(new Results.OrisEnduranceRunResultsContentBlock(heatgroup));
                    }
                       
                    // The intermediate times page is added only when at least one entry has a
                    // non-null, non-empty timeline; the EmptyBlock with a page break puts those
                    // times on a fresh page.
                    if (heatgroup.Entries.Any(e => e.Timelines != null && e.Timelines.Any()))
                    {
                        group.Add(new EmptyBlock(BreakEnum.Page, 2));
                        group.Add(new Results.OrisIntermediateTransponderTimesBlock(heatgroup));
                    }
                }
                else if (round.Event.Type.IsRun())
                {
                    group.Add(new Results.OrisRunResultsHeaderBlock(heatgroup));
                    group.Add(new Results.OrisRunResultsContentBlock(heatgroup));

                    // Transponder timelines take precedence; the check on
                    // IntermediateTimeValuesByOrder is made only when no entry has timelines. Both
                    // cases add the same page break and intermediate times block.
                    if (heatgroup.Entries.Any(e => e.Timelines != null && e.Timelines.Any()))
                    {
                        group.Add(new EmptyBlock(BreakEnum.Page, 2));
                        group.Add(new Results.OrisIntermediateTransponderTimesBlock(heatgroup));
                    }
                    else if (heatgroup.IntermediateTimeValuesByOrder.Any())
                    {
                        group.Add(new EmptyBlock(BreakEnum.Page, 2));
                        group.Add(new Results.OrisIntermediateTransponderTimesBlock(heatgroup));
                    }
                }

                // Weather sits inside the heat group, so it is printed with that heat's results
                // rather than once per round.
                if (weather != null)
                {
                    group.Add(new OrisWeatherBlock(weather));
                }


                // The legend is built by chaining tag additions on the round, including detail
                // result tags, which the summary and race analysis legends omit. It is appended
                // outside the group, after each heat group.
                OrisLegendBlock orisLegendBlock = new OrisLegendBlock(round).AddGeneralEntryTags(round).AddRecordsTags(round).AddResultsTags(round).AddDetailResultsTags(round);
                blocks.Add(orisLegendBlock);

                // Closes each heat group's section with a Line break block, so the next heat
                // starts its own section.
                blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            }

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Summarises the whole round in one section instead of one per heat group; the records
        /// block therefore appears at most once.
        /// </summary>
        public void PrintResultSummary(Round round, OrisPrintingOptions options)
        {

            var title = "Results Summary";

            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(round.Event.Competition, title, round);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(round.Event.Competition);

            var blocks = new List<PrintBlock>();

            if (round.RealCompetingSingleEntries != null && round.RealCompetingSingleEntries.Any())
            {
                blocks.Add(new OrisRecordContentBlock(round, true));
                blocks.Add(new EmptyBlock(BreakEnum.None, 1));
            }

            var group = new PrintBlockGroup();
            blocks.Add(group);

            // Unlike PrintResults, horizontal jumps get their own summary blocks here rather than
            // the throw layout. There is no endurance branch, so an event type that matches none
            // of the tests leaves the group empty.
            if (round.Event.Type == EventType.Throw)
            {
                group.Add(new ResultSummary.OrisThrowResultSummaryHeaderBlock(round));
                group.Add(new ResultSummary.OrisThrowResultSummaryContentBlock(round));
            }
            else if (round.Event.Type == EventType.HorizontalJump)
            {
                group.Add(new ResultSummary.OrisHorizontalResultSummaryHeaderBlock(round));
                group.Add(new ResultSummary.OrisHorizontalResultSummaryContentBlock(round));
            }
            else if (round.Event.Type == EventType.VerticalJump)
            {
                group.Add(new ResultSummary.OrisVerticalResultSummaryHeaderBlock(round));
                group.Add(new ResultSummary.OrisVerticalResultSummaryContentBlock(round));
            }
            else if (round.Event.Type.IsRun())
            {
                group.Add(new ResultSummary.OrisRunResultSummaryHeaderBlock(round));
                group.Add(new ResultSummary.OrisRunResultSummaryContentBlock(round));
            }

            // This legend has general, record and result tags but no detail result tags.
            OrisLegendBlock orisLegendBlock = new OrisLegendBlock(round).AddGeneralEntryTags(round).AddRecordsTags(round).AddResultsTags(round);
            blocks.Add(orisLegendBlock);

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Reports on a single heat group; the header overload takes the heat group rather than the
        /// round.
        /// </summary>
        public void PrintRaceAnalysis(HeatGroup hg, OrisPrintingOptions options)
        {
            string title = "Race Analysis";
            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(hg.Round.Event.Competition, title, hg);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(hg.Round.Event.Competition);

            List<PrintBlock> blocks = new List<PrintBlock>();

            // The records check and the records block use the heat group's round, so the same
            // round-level records show for any of its heats.
            if (hg.Round.RealCompetingSingleEntries != null && hg.Round.RealCompetingSingleEntries.Any())
            {
                blocks.Add(new OrisRecordContentBlock(hg.Round, true));
                blocks.Add(new EmptyBlock(BreakEnum.None, 1));
            }

            var group = new PrintBlockGroup();
            blocks.Add(group);

            group.Add(new RaceAnalysis.OrisRaceAnalysisHeaderBlock(hg));
            group.Add(new RaceAnalysis.OrisRaceAnalysisContentBlock(hg));

            OrisLegendBlock orisLegendBlock = new OrisLegendBlock(hg.Round).AddGeneralEntryTags(hg.Round).AddRecordsTags(hg.Round).AddResultsTags(hg.Round);
            blocks.Add(orisLegendBlock);

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }
        /// <summary>
        /// The outer loop is over gender (male, female, mixed) and the inner loop over clubs
        /// ordered by Nation, so a club appears once in each gender section where it has
        /// competitors.
        /// </summary>
        public void PrintEntryListByCountry(Competition comp, OrisPrintingOptions options)
        {
            string title = "Entry List By Country";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            // A gender header is added even when no club has competitors of that gender, leaving a
            // section with just the header.
            foreach (var gender in new List<Gender>() { Gender.Male, Gender.Female, Gender.Mixed })
            {
                blocks.Add(new EntryListByCountry.OrisEntryListByCountryHeaderBlock(gender));

                foreach (var club in comp.Clubs.OrderBy(c => c.Nation))
                {
                    // Relay competitors are excluded; only individual competitors of the current
                    // gender are listed.
                    var competitors = club.Competitors.Where(c => c.Type != CompetitorType.Relay && c.Gender == gender).ToList();

                    if (competitors.Any())
                    {
                        var group = new PrintBlockGroup();
                        blocks.Add(group);

                        group.Add(new EntryListByCountry.OrisEntryListByCountrySubHeaderBlock(club));
                        // The content block receives every entry of the selected competitors,
                        // while the count block receives the number of competitors. Three athletes
                        // entered in five events in total give five entry rows and a count of 3.
                        group.Add(new EntryListByCountry.OrisEntryListByCountryContentBlock(competitors.SelectMany(c => c.Entries).ToList()));
                        group.Add(new EntryListByCountry.OrisEntryListByCountryCountContentBlock(competitors.Count));
                        group.Add(new EmptyBlock(BreakEnum.None, 5));
                    }
                }

                // A Line break ends each gender section, and one more follows after the last
                // section.
                blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            }
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Club order comes first and gender second, the reverse of PrintEntryListByCountry. Only
        /// male and female are listed, so competitors with mixed gender do not appear.
        /// </summary>
        public void PrintEntryListByCountryTransponders(Competition comp, OrisPrintingOptions options)
        {
            string title = "Entry List By Country and Transponders";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            foreach (var club in comp.Clubs.OrderBy(c => c.Nation))
            {
                foreach (var gender in new List<Gender>() { Gender.Male, Gender.Female })
                {
                    var competitors = club.Competitors.Where(c => c.Gender == gender).Where(c => c.Type != CompetitorType.Relay).ToList();

                    if (competitors.Any())
                    {
                        var group = new PrintBlockGroup();
                        blocks.Add(group);


                        // The gender header is placed inside each club's group, so it is repeated
                        // for every club and gender pair that has competitors.
                        group.Add(new EntryListByCountry.OrisEntryListByCountryHeaderTransponderBlock(gender));
                        group.Add(new EntryListByCountry.OrisEntryListByCountrySubHeaderBlock(club));
                        group.Add(new EntryListByCountry.OrisEntryListByCountryContentTransponderBlock(competitors.SelectMany(c => c.Entries).ToList()));
                        group.Add(new EntryListByCountry.OrisEntryListByCountryCountContentBlock(competitors.Count));
                        group.Add(new EmptyBlock(BreakEnum.Line, 0));

                    }

                }
            }
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Lists, per club ordered by Nation, the single entries whose Start flag is false.
        /// </summary>
        public void PrintNonCompetingEntries(Competition comp, OrisPrintingOptions options)
        {

            string title = "Non competing entries";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            blocks.Add(new NonCompetingEntries.OrisNonCompetingEntriesHeaderBlock());

            foreach (var club in comp.Clubs.OrderBy(c => c.Nation))
            {

                // Only competitors of the Single type are considered; their single entries are
                // flattened and filtered on Start, so one athlete can contribute several entries.
                var nonCompetingEntries = club.Competitors
                    .Where(c => c.Type == CompetitorType.Single)
                    .SelectMany(c => c.SingleEntries)
                    .Where(e => !e.Start).ToList();

                if (nonCompetingEntries.Any())
                {
                    var group = new PrintBlockGroup();
                    blocks.Add(group);

                    group.Add(new NonCompetingEntries.OrisNonCompetingEntriesSubHeaderBlock(club));
                    group.Add(new NonCompetingEntries.OrisNonCompetingEntriesContentBlock(nonCompetingEntries));
                    // Unlike the entry lists by country, this count is the number of entries, not
                    // of competitors.
                    group.Add(new NonCompetingEntries.OrisNonCompetingEntriesCountContentBlock(nonCompetingEntries.Count));
                    group.Add(new EmptyBlock(BreakEnum.None, 5));

                }
            }
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Prints one standings table per Multi event, taking entries from the nations cup
        /// calculation or from the round's multi ranking.
        /// </summary>
        public void PrintTeamResults(Competition comp, OrisPrintingOptions options)
        {
            string title = "Team Standings";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            foreach (var mcevent in comp.Events.Where(e => e.Type == EventType.Multi))
            {
                List<MultiEntry> entries = new List<MultiEntry>();

                // In nations cup mode the entries come ready from the event, and their printed
                // rank is their position in that list.
                if (mcevent.NationsCupMode)
                {
                    entries = mcevent.GetNationsCupEntries();
                }
                else
                {
                    var round = mcevent.FirstRound;
                    // Points and ranks are calculated for the first round, then each ranked entry
                    // is processed, and the round is calculated again before the final sort. The
                    // order matters because the per-entry calls in between act on the entries that
                    // the second pass ranks.
                    round.CalculateMultiPointsAndRanks(100);
                    var standings = round.GetMultiRanking(true);

                    foreach (MultiEntry me in standings)
                    {
                        // Shows the competitor being processed on the splash window, if one is
                        // present.
                        options.SplashWindow?.SetInfo(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:calculating_x"), me.Competitor.Name));
                        me.RebuildJokerEvents();
                        List<Entry> pointEntries = new List<Entry>();
                        List<Entry> skippedEntries = new List<Entry>();
                        me.getMultiPoints(ref pointEntries, ref skippedEntries, 100);
                        var dontNeedIt = me.GetOrderedTeamEntries(100).ToList();
                    }

                    round.CalculateMultiPointsAndRanks(100);
                    // The printed order follows Roundrank as it stands after the second
                    // calculation.
                    entries = standings.OrderBy(n => n.Roundrank).ToList();
                }

                // A group is added for every Multi event even when it has no entries, but the
                // header, rows and trailing break are added only when entries exist.
                PrintBlockGroup group = new PrintBlockGroup();
                blocks.Add(group);

                if (entries.Any())
                {
                    group.Add(new TeamResult.OrisTeamResultHeaderBlock(mcevent));

                    // MoreLinq's Index pairs each entry with its zero-based position, so Key + 1
                    // is the printed place; the third nations cup entry is printed with place 3.
                    foreach (var indexedEntry in entries.Index())
                    {
                        if (mcevent.NationsCupMode)
                        {
                            group.Add(new TeamResult.OrisTeamResultContentBlock(indexedEntry.Value, indexedEntry.Key + 1));
                        }
                        else
                        {
                            // Outside nations cup mode no position is passed, so the content block
                            // works from the entry itself.
                            group.Add(new TeamResult.OrisTeamResultContentBlock(indexedEntry.Value));
                        }
                    }
                    blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
                }

            }

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Prints all interviews of the competition in order of their CreatedOn timestamp, after a
        /// single header block.
        /// </summary>
        public void PrintFlashQuotes(Competition comp, OrisPrintingOptions options)
        {
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, "Flash Quotes");
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);


            var blocks = new List<PrintBlock>() { new FlashQuotes.OrisFlashQuotesHeaderBlock(comp) };

            var commus = comp.GetInterviews().OrderBy(g => g.CreatedOn);

            foreach (var communication in commus)
            {

                blocks.Add(new FlashQuotes.OrisFlashQuotesContentBlock(communication));
            }

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Prints one communication with header and footer from its own competition. No trailing
        /// break block is added here, unlike most other reports.
        /// </summary>
        public void PrintOfficialCommunication(Communication offcom, OrisPrintingOptions options)
        {
            string title = "Official Communication";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(offcom.Competition, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(offcom.Competition);


            var blocks = new List<PrintBlock>();
            blocks.Add(new OfficialCommunication.OrisOfficialCommunicationContentBlock(offcom));



            print(blocks, header, footer, options);
        }

        /// <summary>
        /// All three blocks take the whole competition; the per-country figures come from within
        /// those blocks.
        /// </summary>
        public void PrintNumberEntriesByCountry(Competition comp, OrisPrintingOptions options)
        {
            string title = "Number of Entries by Country";

            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();
            blocks.Add(new NumberEntriesByCountry.OrisNumberEntriesByCountryHeaderBlock(comp));
            blocks.Add(new NumberEntriesByCountry.OrisNumberEntriesByCountryContentBlock(comp));
            blocks.Add(new NumberEntriesByCountry.OrisNumberEntriesByCountryCountContentBlock(comp));

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Medallists are printed in ascending Rank order after one header block.
        /// </summary>
        public void PrintMultiMedalists(Competition comp, OrisPrintingOptions options)
        {
            string title = "Multi Medalists";

            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            var medalists = comp.GetMultiMedalistStandings();

            blocks.Add(new MultiMedalists.OrisMultiMedalistsHeaderBlock());

            foreach (var medalist in medalists.OrderBy(r => r.Rank))
            {
                blocks.Add(new MultiMedalists.OrisMultiMedalistsContentBlock(medalist));
            }

            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Lists the first round of every single event in World Athletics order, breaking ties by
        /// the order of the event's first class. An event without classes gives a null tie-breaker,
        /// which the default comparer sorts before any class order.
        /// </summary>
        public void PrintEntrylistByEventAndSeasonbest(Competition comp, OrisPrintingOptions options)
        {
            string title = "Entry List by Event and Season Best";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            foreach (var event_ in comp.Events
                                        .Where(ev => ev.Type.isSingleEvent())
                                        .OrderBy(ev => ev.getWorldAthleticsOrder())
                                        .ThenBy(ev => ev.Classes.FirstOrDefault()?.Order))
            {
                var round = event_.FirstRound;

                // Events whose first round has no entries to show get no section at all, so no
                // empty header is printed.
                if (!round.Entries.IsNullOrEmtpy())
                {
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventHeaderBlock(round));
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventContentBlock(round, EntryListByEvent.EntryListSort.SeasonBest));

                    // The count is the number of entries in the first round.
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventCountContentBlock(round.Entries.Count()));
                    blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
                }
            }

            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Same selection and order as the season best list; only the sort passed to the content
        /// block differs.
        /// </summary>
        public void PrintEntrylistByEventAndBib(Competition comp, OrisPrintingOptions options)
        {
            string title = "Entry List by Event and Bib";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            foreach (var event_ in comp.Events
                            .Where(ev => ev.Type.isSingleEvent())
                            .OrderBy(ev => ev.getWorldAthleticsOrder())
                            .ThenBy(ev => ev.Classes.FirstOrDefault()?.Order))
            {
                var round = event_.FirstRound;

                if (!round.Entries.IsNullOrEmtpy())
                {
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventHeaderBlock(round));
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventContentBlock(round, EntryListByEvent.EntryListSort.Bib));

                    blocks.Add(new EntryListByEvent.OrisEntryListByEventCountContentBlock(round.Entries.Count()));
                    blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
                }
            }

            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Same selection and order as the other entry lists by event, sorted by EuroRank within
        /// each event.
        /// </summary>
        public void PrintEntrylistByEventAndRank(Competition comp, OrisPrintingOptions options)
        {
            string title = "Entry List by Event and Rank";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            foreach (var event_ in comp.Events
                        .Where(ev => ev.Type.isSingleEvent())
                        .OrderBy(ev => ev.getWorldAthleticsOrder())
                        .ThenBy(ev => ev.Classes.FirstOrDefault()?.Order))
            {
                var round = event_.FirstRound;

                if (!round.Entries.IsNullOrEmtpy())
                {
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventHeaderBlock(round));
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventContentBlock(round, EntryListByEvent.EntryListSort.EuroRank));
                    blocks.Add(new EntryListByEvent.OrisEntryListByEventCountContentBlock(round.Entries.Count()));
                    blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

                }
            }

            print(blocks, header, footer, options);
        }
        /// <summary>
        /// Prints a sponsor block once, then one section per heat group, with the same ordering
        /// rule as PrintResults: finals by time, other rounds by heat number.
        /// </summary>
        public void PrintStartlist(Round round, OrisPrintingOptions options)
        {
            var title = "Startlist";

            if (round.HeatGroups.Count > 1)
            {
                title = "Startlists";
            }

            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(round.Event.Competition, title, round);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(round.Event.Competition);

            var blocks = new List<PrintBlock>();
            blocks.Add(new SponsorBlock(round.Event));

            var heatgroups = round.Type == RoundType.Final
                ? round.HeatGroups.OrderBy(h => h.Time)
                : round.HeatGroups.OrderBy(h => h.HeatNr);

            foreach (var heatgroup in heatgroups)
            {
                // Here the records block goes inside the heat group's own group, whereas
                // PrintResults places it before the group.
                var group = new PrintBlockGroup();

                if (round.RealCompetingSingleEntries != null && round.RealCompetingSingleEntries.Any())
                {
                    group.Add(new OrisRecordContentBlock(round, true));
                    group.Add(new EmptyBlock(BreakEnum.None, 1));
                }


                blocks.Add(group);

                // Endurance start lists group the heat's competing single entries by club and
                // print a sub-header per club.
                if (EventTypeHelper.isEndurance(heatgroup.Round.Event.Type))
                {
                    group.Add(new Startlist.OrisEnduranceStartlistHeaderBlock(heatgroup));

                    // Clubs are sorted by name; entries whose competitor has no club form a group
                    // with a null key, and its null name sorts first.
                    foreach (var clubgroup in heatgroup.RealCompetingSingleEntries.GroupBy(r => r.Competitor.Club).OrderBy(g => g.Key?.Name))
                    {
                        group.Add(new Startlist.OrisEnduranceStartlistSubHeaderBlock(clubgroup.Key));
                        group.Add(new Startlist.OrisEnduranceStartlistContentBlock(clubgroup.ToList()));

                    }
                }
                else
                {
                    group.Add(new Startlist.OrisStartlistHeaderBlock(heatgroup));
                    group.Add(new Startlist.OrisStartlistContentBlock(heatgroup));



                    // The height progression is added only when the heat group has heights; for
                    // events without heights this block is skipped.
                    if (heatgroup.Heights.Any())
                    {
                        group.Add(new EmptyBlock(BreakEnum.None, 1));
                        group.Add(new Startlist.OrisHeightProgressionBlock(heatgroup));

                    }

                    // The spacer and the all-time performance block are added outside the group
                    // and per heat group, so multiple heats repeat the event's all-time
                    // performance block.
                    blocks.Add(new EmptyBlock(BreakEnum.None, 10));

                    blocks.Add(new Startlist.OrisStartlistAllTimePerformanceBlock(heatgroup.Round.Event));
                }

                // The start list legend carries only general entry tags, since there are no
                // results or records to explain yet.
                OrisLegendBlock orisLegendBlock = new OrisLegendBlock(round).AddGeneralEntryTags(round);
                blocks.Add(orisLegendBlock);

                blocks.Add(new EmptyBlock(BreakEnum.Line, 0));
            }

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Collects the schedule lines for one calendar day: heats and rounds of run, throw and
        /// jump events, plus medal ceremonies of events and alternative evaluations.
        /// </summary>
        private List<OrisScheduleLine> GetScheduleLinesForDay(Competition comp, DateTime day)
        {
            // Rounds are matched on the date part of both values, so any time of day on either
            // side is ignored.
            var rnds = comp.Events
                            .Where(e => e.Type.isRun() || e.Type == EventType.Throw || e.Type == EventType.VerticalJump || e.Type == EventType.HorizontalJump).SelectMany(e => e.Rounds)
                            .Where(r => r.Date.Date == day.Date).ToList();

            List<OrisScheduleLine> scheduleLines = new List<OrisScheduleLine>();

            foreach (Round rnd in rnds)
            {
                // A round with heat groups yields one line per heat at that heat's start time; a
                // round without heat groups yields a single line at the round's start time.
                if (rnd.HeatGroups.Any())
                {
                    foreach (HeatGroup hg in rnd.HeatGroups)
                    {
                        scheduleLines.Add(new OrisScheduleLine() { HeatGroup = hg, Round = rnd, Event = rnd.Event, DateTime = hg.StartDateTime, MedalCeremony = false });
                    }
                }
                else
                {
                    scheduleLines.Add(new OrisScheduleLine() { Round = rnd, Event = rnd.Event, DateTime = rnd.GetStartDateTime(), MedalCeremony = false });
                }
            }

            // Ceremony dates are compared with day itself, not day.Date, so ceremony lines match
            // only when day carries no time of day, as the dates from RoundDates are expected to.
            foreach (Event medalEvent in comp.Events.Where(e => e.IsMedalEvent && e.CeremonyDate.Date == day))
            {
                // The line time is the ceremony date plus the ceremony time; a date at midnight
                // plus 19:30 gives 19:30 on that day.
                scheduleLines.Add(new OrisScheduleLine() { Event = medalEvent, DateTime = medalEvent.CeremonyDate.Add(medalEvent.CeremonyTime), MedalCeremony = true });
            }

            foreach (Event evt in comp.Events)
            {
                // Alternative evaluations are checked for every event, not only medal events, so a
                // team medal ceremony is listed even when its event awards no medals itself.
                foreach (AlternativeEvaluation ae in evt.AlternativeEvaluations.Where(e => e.IsMedalEvent && e.CeremonyDate.Date == day))
                {
                    scheduleLines.Add(new OrisScheduleLine() { AlternativeEvaluation = ae, DateTime = ae.CeremonyDate.Add(ae.CeremonyTime), MedalCeremony = true });
                }
            }
            // OrderBy is stable, so lines with the same time keep their insertion order: round
            // lines first, then event ceremonies, then alternative evaluation ceremonies.
            return scheduleLines.OrderBy(l => l.DateTime).ToList();
        }

        /// <summary>
        /// Prints one schedule section per date in RoundDates, each built by GetScheduleLinesForDay
        /// and followed by a Line break.
        /// </summary>
        public void PrintCompetitionSchedule(Competition comp, OrisPrintingOptions options)
        {
            string title = "Competition Schedule";

            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            foreach (DateTime day in comp.RoundDates)
            {
                List<OrisScheduleLine> scheduleLines = GetScheduleLinesForDay(comp, day);

                PrintBlockGroup group = new PrintBlockGroup();
                blocks.Add(group);

                group.Add(new Schedule.OrisScheduleHeaderBlock(day));
                group.Add(new Schedule.OrisScheduleContentBlock(scheduleLines));
                blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            }

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Prints the schedule of one given day, using the same line collection as the full
        /// schedule.
        /// </summary>
        public void PrintDailyCompetitionSchedule(Competition comp, DateTime day, OrisPrintingOptions options)
        {
            string title = "Daily Competition Schedule";

            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            List<OrisScheduleLine> scheduleLines = GetScheduleLinesForDay(comp, day);

            PrintBlockGroup group = new PrintBlockGroup();
            blocks.Add(group);

            group.Add(new Schedule.OrisScheduleHeaderBlock(day));
            group.Add(new Schedule.OrisScheduleContentBlock(scheduleLines));
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Lists records that are linked to an entry, grouped by their resolver tracker and ordered
        /// by that tracker's Priority.
        /// </summary>
        public void PrintRecordsSet(Competition comp, OrisPrintingOptions options)
        {
            string title = "Records Set";

            RenderObject header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            RenderObject footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            List<PrintBlock> blocks = new List<PrintBlock>();

            blocks.Add(new OrisRecordsSetHeaderBlock(comp));

            // Records without an entry are dropped before grouping, so a tracker whose records all
            // lack entries gets no section.
            var records = comp.Records.Where(r => r.Entry != null).GroupBy(r => r.ResolverTracker).OrderBy(r => r.Key.Priority);

            foreach (var recordGroup in records)
            {
                // Each group is printed with its tracker's Code as the label.
                blocks.Add(new OrisRecordsSetContentBlock(recordGroup.ToList(), recordGroup.Key.Code));
            }
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Lists medal events in World Athletics order, using each event's last round and only once
        /// that round has reached at least the Finished state.
        /// </summary>
        public void PrintMedallistsByEvent(Competition comp, OrisPrintingOptions options)
        {
            var title = "Medallists By Event";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            blocks.Add(new MedallistsByEvent.OrisMedallistsByEventHeaderBlock());
            // The query is lazy and evaluated by the foreach below, so LastRound and its state are
            // read at print time.
            var rounds = from e in comp.Events.OrderBy(e => e.getWorldAthleticsOrder())
                         where e.IsMedalEvent
                         let l = e.LastRound
                         where l.State >= RoundState.Finished
                         select l;
            foreach (var round in rounds)
            {
                blocks.Add(new MedallistsByEvent.OrisMedallistsByEventContentBlock(round));

                // After each event, its medal alternative evaluations keyed by the competitor's
                // nation add their own medallist rows.
                foreach (var altEval in round.Event.AlternativeEvaluations.Where(a => a.IsMedalEvent && a.Key == EvaluationKeyType.NationOfCompetitor))
                {
                    blocks.Add(new MedallistsByEvent.OrisMedallistsByEventAltEvalContentBlock(altEval, round));
                }
            }
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        /// <summary>
        /// Takes the competition's medal standings and prints them as one header and one content
        /// block inside a single group.
        /// </summary>
        public void PrintMedalStandings(Competition comp, OrisPrintingOptions options)
        {
            string title = "Medal Standings";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();


            var standings = comp.GetMedalStandings(false, true);

            var group = new PrintBlockGroup();
            blocks.Add(group);

            group.Add(new MedalStandings.OrisMedalStandingsHeaderBlock(comp));
            group.Add(new MedalStandings.OrisMedalStandingsContentBlock(standings));
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }

        public void PrintPlacingTable(Competition comp, OrisPrintingOptions options)
        {
            string title = "Placing Table";
            var header = OrisHeaderFooterHelper.getPortraitListHeader(comp, title);
            var footer = OrisHeaderFooterHelper.getPortraitFooter(comp);

            var blocks = new List<PrintBlock>();

            // The placing table is created from the whole competition with fixed arguments and
            // then passed unchanged to the content block.
            var placingTable = norririo.competition.PlacingTable.CreatePlacingTable(comp, true, 8, false);

            var group = new PrintBlockGroup();
            blocks.Add(group);

            group.Add(new PlacingTable.OrisPlacingTableHeaderBlock(comp));
            group.Add(new PlacingTable.OrisPlacingTableContentBlock(placingTable));
            blocks.Add(new EmptyBlock(BreakEnum.Line, 0));

            print(blocks, header, footer, options);
        }


        /// <summary>
        /// Local entry point used by every report above: it prepares the previewer and forwards to
        /// the base print with an empty path, the splash window, the previewer and the PDF output
        /// from the options.
        /// </summary>
        public void print(List<PrintBlock> blocklist, RenderObject header, RenderObject footer, OrisPrintingOptions options)
        {
            var path = "";

            // assign print dispatching.
            if (options.Previewer != null)
            {
                // When the running application implements IPrintDispatchingHost, its dispatching
                // is handed to the previewer; otherwise the previewer receives null. Without a
                // previewer this step is skipped.
                options.Previewer.PrintDispatching = (Application.Current as IPrintDispatchingHost)?.PrintDispatching;
            }
            
            print(blocklist, header, footer, path, options.SplashWindow, options.Previewer, options.PdfOut);
        }

    }
}
