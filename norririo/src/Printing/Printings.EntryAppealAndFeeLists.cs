/*
 * Builds the printable competition lists: international confirmation, appeal, entry, multi-event
 * appeal and entry, fee and result overview. Each method turns rounds or clubs into an ordered
 * list of PrintBlock objects and passes it, with a portrait header and footer, to the inherited
 * print method. The round-based lists get their sections from getPrintContainers. For each section
 * they add an optional record header, then a header and content block chosen by the relay flag,
 * then a page break or spacer. The fee and result lists walk clubs instead, and the order of
 * blocks in the list is the printed order.
 */
using System;
using System.Collections.Generic;
using norririo.competition;
using norririo.Printing.Entrylist;
using norririo.Printing.Feelist;
using norririo.Printing.Startlist;
using norririo.Printing.ResultOverviewlist;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using System.Linq;
using System.Windows;
using norririo.Printing.MultiEntryList;
using norririo.Printing.MultiAppeallist;
using norririo.Printing.Appeallist;
using norririo.Printing.InternationalConfirmationlist;

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
        /// <summary>
        /// The options arrive as separate parameters rather than a PrintOptions, and the list
        /// sorting is fixed to name. With insertPageBreakAfterClub on, each round section is split
        /// into one section per club, so every club can start on its own page.
        /// </summary>
        public void printInternationalConfirmationlist(List<RoundItem> items, IEnumerable<Class> classes = null, bool insertPageBreak = true, bool insertPageBreakAfterClub = true, RoundSorting rs = RoundSorting.Time, bool showClassColumn = false, ValueSelection vs = ValueSelection.SBandPB, bool printRecordHeader = false, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // A null or empty list shows the localized warning and prints nothing. The check must
            // stay ahead of items.First(), which throws on an empty list.
            if (items == null || !items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }
            // The header and footer take their competition from the first item only, so any other
            // items are printed under that competition's header.
            var headerObject = HeaderFooterHelper.getPortraitHeader(items.First().Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:international_confirmationlist").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(items.First().Round.Event.Competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            // The third argument is false and the list sorting is always ListSorting.Name here;
            // only the round sorting rs comes from the caller. A null classes value is passed on
            // as is.
            var printContainers = getPrintContainers(items, classes, false, ListSorting.Name, rs);

            // Each container is replaced by one container per club. For example, a round section
            // with five entries, two from club A and three from club B, becomes two sections, A
            // then B, and each later gets its own page break.
            if (insertPageBreakAfterClub)
            {
                var containerByClub = new List<PrintContainer>();
                foreach (var c in printContainers)
                {
                    // Single entries take precedence: if a container has both Entries and
                    // MultiEntries, only Entries is split. A container with neither adds nothing
                    // to containerByClub, so empty sections vanish from the printout when
                    // splitting is on.
                    if (c.Entries.Any())
                    {
                        // Entries are grouped by club object and ordered by club name. Entries
                        // without a club share one group whose key is null, and the string
                        // comparer places that group ahead of all named clubs.
                        var entriesGroupedByClub = c.Entries
                            .GroupBy(e => e.Competitor.Club)
                            .OrderBy(g => g.Key?.Name);

                        foreach (var group in entriesGroupedByClub)
                        {
                            // Only the listed properties are copied from the source container, and
                            // Entries is replaced by the club's group. A property later added to
                            // PrintContainer must also be set here, or the split sections will
                            // lose it.
                            PrintContainer newC = new PrintContainer
                            {
                                Round = c.Round,
                                Entries = group,
                                Club = group.Key,
                                IsChild = c.IsChild,
                                Class = c.Class,
                                Squad = c.Squad,
                                AppendClassRank = c.AppendClassRank,
                                PrintClassColumn = c.PrintClassColumn
                            };
                            containerByClub.Add(newC);
                        }
                    }
                    else if (c.MultiEntries.Any())
                    {
                        // As in the single-entry grouping above, multi entries without a club
                        // form their own group with a null key, sorted first.
                        var entriesGroupedByClub = c.MultiEntries.GroupBy(e => e.Club).OrderBy(g => g.Key?.Name);

                        foreach (var group in entriesGroupedByClub)
                        {
                            // Built the same way as the single-entry split above, except that
                            // MultiEntries carries the club's group and Entries is left unset.
                            PrintContainer newC = new PrintContainer
                            {
                                Round = c.Round,
                                MultiEntries = group,
                                Club = group.Key,
                                IsChild = c.IsChild,
                                Class = c.Class,
                                Squad = c.Squad,
                                AppendClassRank = c.AppendClassRank,
                                PrintClassColumn = c.PrintClassColumn
                            };
                            containerByClub.Add(newC);
                        }
                    }
                }
                // From here on, printContainers holds the per-club sections, or the original
                // sections when splitting is off.
                printContainers = containerByClub;
            }

            foreach (var pc in printContainers)
            {
                // The record header is followed by a one-unit spacer without a break, which
                // separates it from the list header below.
                if (printRecordHeader)
                {
                    printBlocks.Add(new RecordContentBlock(pc.Round, true, pc));
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, 1));
                }

                // Header and content must match the event type, because relay and single events
                // print different columns. The same relay check is repeated for the content block
                // below.
                if (pc.Round.Event.IsRelayEvent)
                {
                    printBlocks.Add(new norririo.Printing.InternationalConfirmationlist.InternationalConfirmationlistRelayHeaderBlock(pc, showClassColumn, vs));
                }
                else
                {
                    printBlocks.Add(new norririo.Printing.InternationalConfirmationlist.InternationalConfirmationlistSingleHeaderBlock(pc, showClassColumn, vs));
                }

                if (pc.Round.Event.IsRelayEvent)
                {
                    printBlocks.Add(new norririo.Printing.InternationalConfirmationlist.InternationalConfirmationlistRelayContentBlock(pc, showClassColumn, vs));
                }
                else
                {
                    printBlocks.Add(new norririo.Printing.InternationalConfirmationlist.InternationalConfirmationlistSingleContentBlock(pc, showClassColumn, vs));
                }

                // A per-club section with a known club always ends with a page break. The no-club
                // group falls through to insertPageBreak. For example, with splitting on and
                // insertPageBreak off, the entries without a club share a page with the section
                // that follows. When splitting is off, whether Club is set depends on
                // getPrintContainers.
                if (insertPageBreakAfterClub && pc.Club != null)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
                else if (insertPageBreak)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
            }
     
            // Splash and previewer may be null; they are handed to print unchanged.
            print(printBlocks, headerObject, footerObject, splash, previewer);
        }

        /// <summary>
        /// All layout choices come from options, which is read without a null check, so callers
        /// must pass one. Unlike the entry list, no spacer is added when PageBreak is off, so the
        /// sections follow one another directly.
        /// </summary>
        public void printAppeallist(List<RoundItem> items, PrintOptions options, IEnumerable<Class> classes = null)
        {
            if (items == null || !items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }
            // The header uses the same competition-of-first-item rule as the other round lists,
            // with the appeal list title.
            var headerObject = HeaderFooterHelper.getPortraitHeader(items.First().Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:appeallist").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(items.First().Round.Event.Competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            // Both list and round sorting come from options, and the third argument is again
            // false.
            var printContainers = getPrintContainers(items, classes, false, options.ListSorting, options.RoundSorting);
            foreach (var pc in printContainers)
            {
                if (options.RecordHeader)
                {
                    printBlocks.Add(new RecordContentBlock(pc.Round, true, pc));
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, 1));
                }

                // The relay flag of the round's event selects the appeal header class; the content
                // block below uses the same choice.
                if (pc.Round.Event.IsRelayEvent)
                {
                    printBlocks.Add(new norririo.Printing.Appeallist.AppeallistRelayHeaderBlock(pc, options));
                }
                else
                {
                    printBlocks.Add(new norririo.Printing.Appeallist.AppeallistSingleHeaderBlock(pc, options));
                }

                if (pc.Round.Event.IsRelayEvent)
                {
                    printBlocks.Add(new norririo.Printing.Appeallist.AppeallistRelayContentBlock(pc, options));
                }
                else
                {
                    printBlocks.Add(new norririo.Printing.Appeallist.AppeallistSingleContentBlock(pc, options));
                }

                // With PageBreak off, the next section's blocks follow without any spacer.
                if (options.PageBreak)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
            }

            // The splash window and previewer are taken from options rather than from separate
            // parameters.
            print(printBlocks, headerObject, footerObject, options.SplashWindow, options.Previewer);
        }

        /// <summary>
        /// options defaults to null but is read at getPrintContainers without a check, so callers
        /// must supply it. pdfOut is passed through to print as its last argument.
        /// </summary>
        public void printEntrylist(List<RoundItem> items, IEnumerable<Class> classes = null, PrintOptions options = null, string pdfOut = null)
        {
            if (items == null || !items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }
            var headerObject = HeaderFooterHelper.getPortraitHeader(items.First().Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entrylist").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(items.First().Round.Event.Competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            var printContainers = getPrintContainers(items, classes, false, options.ListSorting, options.RoundSorting);
            foreach (var pc in printContainers)
            {
                // The group is added to printBlocks before it is filled. The list holds the
                // reference, so the later Add calls still appear at this position, holding the
                // record header, spacer and list header together as one block.
                PrintBlockGroup pbg = new PrintBlockGroup();
                printBlocks.Add(pbg);
                if (options.RecordHeader)
                {
                    pbg.Add(new RecordContentBlock(pc.Round, true, pc));
                    pbg.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, 1));
                }

                if (pc.Round.Event.IsRelayEvent)
                {
                    pbg.Add(new EntrylistRelayHeaderBlock(pc, options));
                }
                else
                {
                    pbg.Add(new EntrylistSingleHeaderBlock(pc, options));
                }

                if (pc.Round.Event.IsRelayEvent)
                {
                    // The content block goes into printBlocks itself, not into the group, so it
                    // follows the group as a separate block.
                    printBlocks.Add(new EntrylistRelayContentBlock(pc, options));
                }
                else
                {
                    printBlocks.Add(new EntrylistSingleContentBlock(pc, options));
                }

                // Unlike the appeal list, a section without a page break still ends with a spacer
                // of PrintBlock.EmptyBlockAfterContentHeight. This keeps consecutive sections
                // apart on the same page.
                if (options.PageBreak)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
                else
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, PrintBlock.EmptyBlockAfterContentHeight));
                }
            }

            print(printBlocks, headerObject, footerObject, options.SplashWindow, options.Previewer, pdfOut);
        }

        /// <summary>
        /// Only emptiness is checked here, so items must not be null. options is also read without
        /// a check and must be supplied.
        /// </summary>
        public void printMultiAppeallist(List<RoundItem> items, IEnumerable<Class> classes = null, PrintOptions options = null)
        {
            if (!items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }
            var headerObject = HeaderFooterHelper.getPortraitHeader(items.First().Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:appeallist").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(items.First().Round.Event.Competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            // Besides the sortings, this call passes false and options.SquadColumn as two further
            // arguments, the same as the multi entry list.
            var printContainers = getPrintContainers(items, classes, false, options.ListSorting, options.RoundSorting, false, options.SquadColumn);
            foreach (var pc in printContainers)
            {
                if (options.RecordHeader)
                {
                    printBlocks.Add(new RecordContentBlock(pc.Round, true, pc));
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, 1));
                }
                // There is no relay branch; each section gets the same multi appeal header and
                // content pair.
                printBlocks.Add(new MultiAppeallistHeaderBlock(pc, options));
                printBlocks.Add(new MultiAppeallistContentBlock(pc, options));

                if (options.PageBreak)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
            }

            print(printBlocks, headerObject, footerObject, options.SplashWindow, options.Previewer);
        }

        /// <summary>
        /// This follows the multi appeal list in its checks and container arguments, and the entry
        /// list in ending each section with either a page break or a spacer of
        /// EmptyBlockAfterContentHeight.
        /// </summary>
        public void printMultiEntrylist(List<RoundItem> items, IEnumerable<Class> classes = null, PrintOptions options = null)
        {
            if (!items.Any())
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }

            // The title reuses the entry list title, so single and multi entry lists carry the
            // same heading.
            var headerObject = HeaderFooterHelper.getPortraitHeader(items.First().Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entrylist").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(items.First().Round.Event.Competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            var printContainers = getPrintContainers(items, classes, false, options.ListSorting, options.RoundSorting, false, options.SquadColumn);
            foreach (var pc in printContainers)
            {
                if (options.RecordHeader)
                {
                    printBlocks.Add(new RecordContentBlock(pc.Round, true, pc));
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, 1));
                }
                printBlocks.Add(new MultiEntrylistSingleHeaderBlock(pc, options));
                printBlocks.Add(new MultiEntrylistSingleContentBlock(pc, options));

                if (options.PageBreak)
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
                else
                {
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.NoBreak, PrintBlock.EmptyBlockAfterContentHeight));
                }
            }

            print(printBlocks, headerObject, footerObject, options.SplashWindow, options.Previewer);
        }

        /// <summary>
        /// Prints an optional fee overview across clubs, then one page per detail club. allClubs
        /// only matters for the overview, and only when allClubsInOverview is true. There is no
        /// empty-list check, so an empty detailClubs still prints the overview if it is requested.
        /// </summary>
        public void printFeelist(List<Club> allClubs, List<Club> detailClubs, bool withOverview, bool allClubsInOverview, Competition competition, string signatureLine, PrintOptions options, wdSplash splash = null, ucPrintpreview previewer = null)
        {


            var title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:feelist");
            // The title gets a localized paid or unpaid suffix only for those two filters. For
            // example, Payed gives the fee list title plus " - " and the paid text, and the whole
            // string is then uppercased. Split and any other state keep the plain title.
            if (options.FeePaymentState == FeePaymentFilter.Payed)
                title += " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:payed");
            else if (options.FeePaymentState == FeePaymentFilter.UnPayed)
                title += " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unpayed");

            var headerObject = HeaderFooterHelper.getPortraitHeader(competition, title.ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();

            if (withOverview)
            {
                // Split prints the overview twice, first for paid and then for unpaid fees, each
                // under its own generic heading. The new PrintOptions set only FeePaymentState, so
                // every other option the caller chose is left at its default inside these blocks.
                if (options.FeePaymentState == FeePaymentFilter.Split)
                {
                    var payedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.Payed };
                    printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:payed"), payedPrintOptions));
                    printBlocks.Add(new FeelistOverviewHeaderBlock(competition, payedPrintOptions));
                    // The club list for the overview content and sum blocks follows
                    // allClubsInOverview: all clubs when true, otherwise only the detail clubs.
                    printBlocks.Add(new FeelistOverviewContentBlock(allClubsInOverview ? allClubs : detailClubs, competition, payedPrintOptions));
                    printBlocks.Add(new FeelistOverviewSumBlock(allClubsInOverview ? allClubs : detailClubs, competition, payedPrintOptions));

                    var notPayedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.UnPayed };
                    printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unpayed"), notPayedPrintOptions));
                    printBlocks.Add(new FeelistOverviewHeaderBlock(competition, notPayedPrintOptions));
                    printBlocks.Add(new FeelistOverviewContentBlock(allClubsInOverview ? allClubs : detailClubs, competition, notPayedPrintOptions));
                    printBlocks.Add(new FeelistOverviewSumBlock(allClubsInOverview ? allClubs : detailClubs, competition, notPayedPrintOptions));
                }
                else
                {
                    printBlocks.Add(new FeelistOverviewHeaderBlock(competition, options));
                    printBlocks.Add(new FeelistOverviewContentBlock(allClubsInOverview ? allClubs : detailClubs, competition, options));
                    printBlocks.Add(new FeelistOverviewSumBlock(allClubsInOverview ? allClubs : detailClubs, competition, options));
                }

                // After the overview, a page break makes the first club page start on a fresh
                // sheet.
                printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
            }

            foreach (var club in detailClubs)
            {
                // Clubs without competitors get no page at all, not even a header page.
                if (club.Competitors.Any())
                {
                    // && binds tighter than ||, so a club is skipped when the filter is Payed and
                    // no competitor has paid fees, or when it is UnPayed and no competitor has
                    // unpaid fees. For example, under UnPayed a club whose competitors have all
                    // paid is left out. Split and other states never skip here.
                    if (options.FeePaymentState == FeePaymentFilter.Payed && !club.Competitors.Any(c => c.HasPayedFees) || options.FeePaymentState == FeePaymentFilter.UnPayed && !club.Competitors.Any(c => c.HasUnPayedFees))
                    {
                        continue;
                    }

                    //Kopfblatt
                    printBlocks.Add(new norririo.Printing.Startlist.FeelistHeaderBlock(club, options));

                    //Einzelmeldung
                    if (options.DetailedFeelist)
                    {
                        // As in the overview, Split repeats the single, relay, team and summary
                        // blocks, once per payment state. Each pass uses new PrintOptions that
                        // carry only the filter, so options.DetailedFeelist and the other caller
                        // settings do not reach these blocks.
                        if (options.FeePaymentState == FeePaymentFilter.Split)
                        {
                            var payedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.Payed };
                            printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:payed"), payedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentSingleBlock(club, payedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentRelayBlock(club, payedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentTeamBlock(club, payedPrintOptions));
                            // The summary block receives the signature line along with the club
                            // and options; every summary block in this method gets the same
                            // signatureLine.
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, payedPrintOptions, signatureLine));

                            var notPayedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.UnPayed };
                            printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unpayed"), notPayedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentSingleBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentRelayBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new FeelistDetailedContentTeamBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, notPayedPrintOptions, signatureLine));
                        }
                        else
                        {
                            printBlocks.Add(new FeelistDetailedContentSingleBlock(club, options));
                            printBlocks.Add(new FeelistDetailedContentRelayBlock(club, options));
                            printBlocks.Add(new FeelistDetailedContentTeamBlock(club, options));
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, options, signatureLine));
                        }
                    }
                    //Gesamtsumme
                    else
                    {
                        // The total-only variant has the same paid and unpaid split, but uses the
                        // non-detailed content blocks.
                        if (options.FeePaymentState == FeePaymentFilter.Split)
                        {
                            var payedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.Payed };
                            printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:payed"), payedPrintOptions));
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentSingleBlock(club, payedPrintOptions));
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentRelayBlock(club, payedPrintOptions));
                            printBlocks.Add(new FeelistContentTeamBlock(club, payedPrintOptions));
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, payedPrintOptions, signatureLine));

                            var notPayedPrintOptions = new PrintOptions() { FeePaymentState = FeePaymentFilter.UnPayed };
                            printBlocks.Add(new GenericHeaderBlock(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unpayed"), notPayedPrintOptions));
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentSingleBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentRelayBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new FeelistContentTeamBlock(club, notPayedPrintOptions));
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, notPayedPrintOptions, signatureLine));
                        }
                        else
                        {
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentSingleBlock(club, options));
                            printBlocks.Add(new norririo.Printing.Startlist.FeelistContentRelayBlock(club, options));
                            printBlocks.Add(new FeelistContentTeamBlock(club, options));
                            printBlocks.Add(new FeelistContentClubSummaryBlock(club, options, signatureLine));
                        }
                    }

                    // Each printed club ends with a page break, so every club's fee sheet starts
                    // on a new page.
                    printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
                }
            }

            print(printBlocks, headerObject, footerObject, splash, previewer);
        }

        /// <summary>
        /// Prints four blocks per club, each club followed by a page break: header, content and
        /// summary. The latter two receive the competitor sorting cs. There is no empty check, so
        /// an empty clubs list sends an empty block list to print.
        /// </summary>
        public void printResultOverviewlist(List<Club> clubs, Competition competition, CompetitorSorting cs, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var headerObject = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result_overview").ToUpper(), true);
            var footerObject = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> printBlocks = new List<PrintBlock>();
            foreach (var club in clubs)
            {
                printBlocks.Add(new ResultOverviewlistHeaderBlock(club));
                printBlocks.Add(new ResultOverviewlistContentBlock(club, cs));
                printBlocks.Add(new ResultOverviewlistSummaryBlock(club, cs));
                printBlocks.Add(new EmptyBlock(C1.C1Preview.BreakEnum.PageAfter));
            }

            print(printBlocks, headerObject, footerObject, splash, previewer);
        }
    }
}
