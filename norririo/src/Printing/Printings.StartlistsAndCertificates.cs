/*
 * Builds the block lists for several competition printouts (entry overviews, start fees,
 * statistics, team entry lists, squad lists and start lists) and passes each list, with a portrait
 * header and footer, to the inherited print method along with an optional splash window and
 * previewer. Each printout adds headers, content and EmptyBlock separators in the order they
 * should appear, and the EmptyBlock break type decides whether a page break or only spacing
 * follows a section. Certificates and registration cards work differently: a print object is
 * configured, gets a watermark whose text is empty unless the application runs on a demo license,
 * and is previewed directly. Squad and start lists take the competition for their header from the
 * first round item, so they return early with a message when given no items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using C1.WPF.C1Report;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using norririo.resources;
using norririo.resources.Internationalization;
using System.Windows;
using norririo.Printing.Pdos;
using norririo.resources.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.Printing.Printtypes;
using MoreLinq;
using System.Windows.Forms;
using norririo.UI;


namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
        /// <summary>
        /// For each club, adds sections for single, relay and team competitors in that order, then
        /// a club summary block. When sorting by class with pageBreak set, every class gets its own
        /// club header, content block and page break. Otherwise one header opens the club and the
        /// relay and team content follow it without a header of their own.
        /// </summary>
        public void printEntryOverviewlist(List<Club> clubs, Competition competition, bool pageBreak, CompetitorSorting cs, bool printRegion, wdSplash splash = null, ucPrintpreview previewer = null)
        {          

            RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entry_overview").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);
            List<PrintBlock> blocks = new List<PrintBlock>();
            foreach (Club club in clubs)
            {
                List<Competitor> athletes = getEntryOverviewCompetitors(club, cs, CompetitorType.Single);
                // Both operands are plain bools, so the non-short-circuit & gives the same result
                // as &&.
                if (cs == CompetitorSorting.Class & pageBreak)
                {                    
                    // The list is already ordered by class Order here, and GroupBy keeps the order
                    // in which keys first appear. The groups therefore print in class order, e.g.
                    // keys arriving as A, A, B give group A first, then B.
                    foreach (var group in athletes.GroupBy(s => s.BestFittingClassShort))
                    {
                        blocks.Add(new EntryOverviewlistHeaderBlock(club, printRegion));
                        // The group key, the class short name, is passed as the block's caption.
                        // The unsplit branch passes an empty caption.
                        blocks.Add(new EntryOverviewlist.EntryOverviewlistContentSingleBlock(group.ToList(), group.Key));
                        blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0));                        
                    }
                }
                else
                {              
                    blocks.Add(new EntryOverviewlistHeaderBlock(club, printRegion));
                    blocks.Add(new EntryOverviewlist.EntryOverviewlistContentSingleBlock(athletes, ""));
                    blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0) { BreakType = BreakEnum.None, EmptyHeight = 1 }); // otherwise footer is not printed                  
                }
                
                // Relay competitors use the same sorting and splitting rules as singles.
                var runners = getEntryOverviewCompetitors(club, cs, CompetitorType.Relay);
                if (cs == CompetitorSorting.Class & pageBreak)
                {                    
                    foreach (var group in runners.GroupBy(s => s.BestFittingClassShort))
                    {
                        blocks.Add(new EntryOverviewlistHeaderBlock(club, printRegion));
                        blocks.Add(new EntryOverviewlist.EntryOverviewlistContentRelayBlock(group.ToList(), group.Key));
                        blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0));
                    }
                }
                else
                {                 
                    // Unlike the split branch, no club header is added here, because the one added
                    // for the singles above already opens this club's section.
                    blocks.Add(new EntryOverviewlist.EntryOverviewlistContentRelayBlock(runners, ""));
                    blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0) { BreakType = BreakEnum.None, EmptyHeight = 1 }); // otherwise footer is not printed
                }
                // Team-type competitors are printed with the relay content block, in both
                // branches.
                var umpires = getEntryOverviewCompetitors(club, cs, CompetitorType.Team);
                if (cs == CompetitorSorting.Class & pageBreak)
                {                    
                    foreach (var group in umpires.GroupBy(s => s.BestFittingClassShort))
                    {
                        blocks.Add(new EntryOverviewlistHeaderBlock(club, printRegion));
                        blocks.Add(new EntryOverviewlist.EntryOverviewlistContentRelayBlock(group.ToList(), group.Key));
                        blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0));
                    }
                }
                else
                {                   
                    blocks.Add(new EntryOverviewlist.EntryOverviewlistContentRelayBlock(umpires, ""));
                    blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0) { BreakType = BreakEnum.None, EmptyHeight = 1 }); // otherwise footer is not printed
                }
                
                // In split mode every class section ended with a page break, so the summary block
                // needs a fresh club header. In unsplit mode it continues under the existing one.
                if (cs == CompetitorSorting.Class & pageBreak)
                {
                    blocks.Add(new EntryOverviewlistHeaderBlock(club, printRegion));
                }
                blocks.Add(new EntryOverviewlistContentBlock(club, cs));
                // The parameterless EmptyBlock closes each club's section before the next club
                // starts.
                blocks.Add(new EmptyBlock());
            }

            print(blocks, header, footer, splash, previewer);
        }

        /// <summary>
        /// Filters the club's competitors to one type and orders them by the chosen sorting.
        /// Because the filter leaves a single Type, OrderBy(c =&gt; c.Type) ties every element and
        /// the ThenBy key alone decides the order. Any sorting value other than the three cases
        /// returns null, not an empty list.
        /// </summary>
        private List<Competitor> getEntryOverviewCompetitors(Club club, CompetitorSorting cs, CompetitorType type)
        {
            switch (cs)
            {
                case CompetitorSorting.Bib:
                    return club.Competitors.Where(t => t.Type == type).OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ToList();
                case CompetitorSorting.Name:
                    return club.Competitors.Where(t => t.Type == type).OrderBy(c => c.Type).ThenBy(c => c.Name).ToList();
                case CompetitorSorting.Class:
                    // Competitors without a best fitting class give a null key, and OrderBy's
                    // default comparer places null keys ahead of ordered classes.
                    return club.Competitors.Where(t => t.Type == type).OrderBy(c => c.Type).ThenBy(c => c.BestFittingClass?.Order).ToList();                    
            }
            return null;
        }

        /// <summary>
        /// Adds one header and one content block, both built from the whole competition.
        /// </summary>
        public void printSwissStartFee(Competition competition, wdSplash splash = null, ucPrintpreview previewer = null)
        {

            RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:startfees").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);
            List<PrintBlock> blocks = new List<PrintBlock>();
            blocks.Add(new SwissStartFee.SwissStartFeeHeaderBlock(competition));
            blocks.Add(new SwissStartFee.SwissStartFeeContentBlock(competition));

            print(blocks, header, footer, splash, previewer);
        }


        /// <summary>
        /// Chooses the block layout by statistics type. For Competitors and Starts, splitdays
        /// repeats a header/content pair per round date, each followed by a page-ending EmptyBlock.
        /// Without splitdays a single pair covers all days.
        /// </summary>
        public void printStatistics(StatisticsTypes stattype, bool splitdays, Competition competition, wdSplash splash = null, ucPrintpreview previewer = null)
        {

            RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:statistics").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);
            List<PrintBlock> blocks = new List<PrintBlock>();

            switch (stattype)
            {
                case StatisticsTypes.Competitors:
                    if (splitdays)
                    {
                        foreach (var item in competition.RoundDates)
                        {
                            blocks.Add(new Statistics.StatisticsCompetitorsHeaderBlock(competition, item));
                            blocks.Add(new Statistics.StatisticsCompetitorsContentBlock(competition, item));

                            blocks.Add(new EmptyBlock());

                        }
                    }
                    else
                    {
                        blocks.Add(new Statistics.StatisticsCompetitorsHeaderBlock(competition));
                        blocks.Add(new Statistics.StatisticsCompetitorsContentBlock(competition));
                    }
                    break;
                case StatisticsTypes.Events:
                    // Classes are sorted by Order first, so each chunk below holds consecutive
                    // classes.
                    List<Class> allClasses = competition.Classes.OrderBy(c => c.Order).ToList();
                    int eventsPerPage = 20;
                    // Splits the classes into pages of at most 20. With 45 classes, GetRange
                    // receives (0, 20), (20, 20) and (40, 5). Math.Min keeps the last count within
                    // the list.
                    for (int i = 0; i < allClasses.Count; i += eventsPerPage)
                    {
                        List<Class> classesSubset = allClasses.GetRange(i, Math.Min(eventsPerPage, allClasses.Count - i));
                        blocks.Add(new norririo.Printing.Statistics.EventStatistics.StatisticsEventsHeaderBlock(competition, classesSubset));
                        blocks.Add(new norririo.Printing.Statistics.EventStatistics.StatisticsEventsPreambleBlock(competition, classesSubset));
                        blocks.Add(new norririo.Printing.Statistics.EventStatistics.StatisticsMultiEventsContentBlock(competition, classesSubset));
                        blocks.Add(new norririo.Printing.Statistics.EventStatistics.StatisticsSingleEventsContentBlock(competition, classesSubset));
                        // Within the loop i is below allClasses.Count, so every chunk, the last
                        // one included, is followed by an EmptyBlock.
                        if (i < allClasses.Count)
                        {
                            blocks.Add(new EmptyBlock());
                        }
                    }
                    break;
                case StatisticsTypes.Starts:
                    if (splitdays)
                    {
                        foreach (var item in competition.RoundDates)
                        {
                            blocks.Add(new Statistics.StatisticsStartsHeaderBlock(competition, item));
                            blocks.Add(new Statistics.StatisticsStartsContentBlock(competition, item));

                            blocks.Add(new EmptyBlock());

                        }
                    }
                    else
                    {
                        blocks.Add(new Statistics.StatisticsStartsHeaderBlock(competition));
                        blocks.Add(new Statistics.StatisticsStartsContentBlock(competition));
                    }
                        break;
            }


            print(blocks, header, footer, splash, previewer);
        }

        /// <summary>
        /// Clubs without teams are skipped entirely. Without PageBreak, each club gets one
        /// header/content pair built from the club. With PageBreak, each multi entry of the club's
        /// teams, taken team by team in name order, gets its own header, content and page-ending
        /// EmptyBlock. The splash window and previewer come from the options object rather than
        /// from separate parameters.
        /// </summary>
        public void printTeamEntrylist(List<Club> clubs, Competition competition, PrintOptions op)
        {
            RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teamlist").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);
            List<PrintBlock> blocks = new List<PrintBlock>();
            foreach (Club club in clubs)
            {
                if (club.Teams.Count > 0)
                {
                    if (!op.PageBreak)
                    {                        
                        blocks.Add(new TeamEntrylist.TeamEntrylistSingleHeaderBlock(club));
                        blocks.Add(new TeamEntrylist.TeamEntrylistSingleContentBlock(club, op));
                        blocks.Add(new EmptyBlock());                        
                    }
                    else
                    {
                        foreach (MultiEntry entry in club.Teams.OrderBy(t => t.Name).SelectMany(t => t.MultiEntries))
                        {
                            blocks.Add(new TeamEntrylist.TeamEntrylistSingleHeaderBlock(entry));
                            blocks.Add(new TeamEntrylist.TeamEntrylistSingleContentBlock(entry, op));
                            blocks.Add(new EmptyBlock());                            
                        }
                    }
                }


            }           
            print(blocks, header, footer, op.SplashWindow, op.Previewer);
        }

        /// <summary>
        /// Header and footer use the competition reached through the first item's round and event,
        /// which is why an empty or null list stops here with a message.
        /// </summary>
        public void printSquadlist(List<RoundItem> items, IEnumerable<Class> classes = null, bool insertPageBreak = true, ListSorting ls = ListSorting.Club, RoundSorting rs = RoundSorting.Squad, bool showClassColumn = false, ValueSelection vs = ValueSelection.EntryValue, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // check items for any round
            if (items == null || !items.Any())
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_elements_warning"));
                return;
            }


            RenderObject header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:squadlist").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition);
            List<PrintBlock> blocks = new List<PrintBlock>();
            // Each print container gets a header and content block of the same kind, relay or
            // single, chosen by its event, followed by either a page break or plain spacing.
            foreach (PrintContainer printC in getPrintContainers(items, classes, false, ls, rs))
            {
                if (printC.Round.Event.IsRelayEvent)
                {
                    blocks.Add(new Squadlist.SquadlistRelayHeaderBlock(printC, showClassColumn,vs));
                }
                else
                {
                    blocks.Add(new Squadlist.SquadlistSingleHeaderBlock(printC, showClassColumn,vs));
                }
                if (printC.Round.Event.IsRelayEvent)
                {
                    blocks.Add(new Squadlist.SquadlistRelayContentBlock(printC, showClassColumn, vs));
                }
                else
                {
                    blocks.Add(new Squadlist.SquadlistSingleContentBlock(printC, showClassColumn, vs));
                }
                if (insertPageBreak)
                {
                    // BottomOnly with height 0 puts a page break after the container. The else
                    // branch adds only vertical space of EmptyBlockAfterContentHeight and no
                    // break.
                    blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0));
                }
                else
                {
                    blocks.Add(new EmptyBlock(BreakEnum.None, EmptyBlock.EmptyBlockAfterContentHeight));
                }                
            }

            print(blocks, header, footer, splash, previewer);
        }

        /// <summary>
        /// For each round item in the given order, adds a sponsor block, an optional record block,
        /// then one block group per heat. Separators depend on two options: PageBreakHeats breaks
        /// after every heat, and PageBreak breaks after each round only when PageBreakHeats is off.
        /// </summary>
        public void printStartlist(List<RoundItem> items, PrintOptions options)
        {
            if (items == null || items.Count == 0)
            {
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_no_rounds_warning"));
                return;
            }

            RenderObject header = HeaderFooterHelper.getPortraitHeader(items[0].Round.Event.Competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:startlist").ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(items[0].Round.Event.Competition);

            List<PrintBlock> blocks = new List<PrintBlock>();
            foreach (var item in items)
            {
                Round round = item.Round;

                // insert sponsor picture
                blocks.Add(new SponsorBlock(round.Event));

                // recordblock
                List<SingleEntry> entriesInRound = item.RealCompetingSingleEntries.ToList();
                // The record block is added only when the round has real competing single entries
                // and at least one of them is assigned to a heat group. A round whose entries have
                // no heat groups gets no record block.
                if (options.RecordHeader && entriesInRound.Any())                
                { 
                    if (!entriesInRound.All(e => e.HeatGroup == null))
                    {
                        blocks.Add(new RecordContentBlock(round, true));
                      
                        blocks.Add(new EmptyBlock(BreakEnum.None, 1));
                    }                    
                }


                // Heats are ordered by squad number, with 0 for heats without a squad so they come
                // first. Finals then order by heat Time, other rounds by HeatNr; e.g. two
                // squadless final heats at 14:00 and 13:30 print as 13:30 first.
                IOrderedEnumerable<HeatGroup> groupList;
                if(round.Type == RoundType.Final)
                {
                    groupList = item.HeatGroups.OrderBy(hg => hg.Squad != null ? hg.Squad.Number : 0).ThenBy(h => h.Time);
                }
                else
                {
                    groupList = item.HeatGroups.OrderBy(hg => hg.Squad != null ? hg.Squad.Number : 0).ThenBy(h => h.HeatNr);
                }

                foreach (HeatGroup group in groupList)
                {                
                    // Heats without real competing single entries produce no blocks at all, not
                    // even a separator.
                    if (group.RealCompetingSingleEntries.Count == 0) { continue; }

                    // The group is added to blocks before it is filled. The list holds the same
                    // instance, so the header, content and optional height progression added below
                    // still end up at this position.
                    PrintBlockGroup blockGroup = new PrintBlockGroup();
                    blocks.Add(blockGroup);

                    // The relay header needs the round to have competing entries and a relay
                    // event. Otherwise the single header is used.
                    if (entriesInRound.Count > 0 && round.Event.IsRelayEvent)
                    {
                        blockGroup.Add(new Startlist.StartlistRelayHeaderBlock(group, options));
                    }
                    else
                    {
                        blockGroup.Add(new Startlist.StartlistSingleHeaderBlock(group, options));
                    }

                    if (group.Entries != null && group.RealCompetingSingleEntries.Count > 0 && group.Round.Event.IsRelayEvent)
                    {                       
                        blockGroup.Add(new Startlist.StartlistRelayContentBlock(group, options));
                    }
                    else
                    {
                        blockGroup.Add(new Startlist.StartlistSingleContentBlock(group, options));
                    }
                    // Height progression is added only for vertical jump events, after a one-unit
                    // spacer, and only when the option is set.
                    if (round.Event.Type == EventType.VerticalJump && options.HeightProgression)
                    {                        
                        blockGroup.Add(new EmptyBlock(BreakEnum.None,1));
                        blockGroup.Add(new HeightProgressionBlock(group));
                    }

                    if (options.PageBreakHeats)
                    {
                        blocks.Add(new EmptyBlock(BreakEnum.BottomOnly, 0));
                    }
                    else
                    {
                        blocks.Add(new EmptyBlock(BreakEnum.None,1));
                    }                    
                }

                // insert pagebreak only if there is no pagebreak per heat
                if (!options.PageBreakHeats)
                {
                    // add page break option
                    if (options.PageBreak && entriesInRound.Any())
                    {
                        // A round with entries, none of which has a heat group, gets no page break
                        // and no spacer at all here.
                        if (!entriesInRound.All(e => e.HeatGroup == null))
                        {
                            blocks.Add(new EmptyBlock());
                        }
                    }
                    else
                    {
                        // Reached when PageBreak is off or the round has no competing entries.
                        // Rounds are then separated by spacing only.
                        blocks.Add(new EmptyBlock(BreakEnum.None, EmptyBlock.EmptyBlockAfterContentHeight));
                    }
                }
            }


            print(blocks, header, footer, options.SplashWindow, options.Previewer);
        }

        /// <summary>
        /// Configures a CertificatePrint with the options, draw objects and entries, attaches the
        /// watermark, builds it, then previews it in the given previewer or in a standalone
        /// preview.
        /// </summary>
        public void printCertificate(List<PrintDrawObject> pdos, List<EntrySelectionHelper> entries, norririo.UI.CertificationPrintOptions cpo=null, ucPrintpreview previewer =null)
        {
            CertificatePrint d = new CertificatePrint();
            d.CertificationPrintOptions = cpo;
            d.pdos = pdos;
            d.entries = entries;
            String text ="";
            // The watermark text stays empty unless the running application, cast to IPrintHost,
            // reports a demo license.
            if (((IPrintHost)System.Windows.Application.Current).IsDemoLicense)
            {
                text = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unlicensed_capsed");
            }

            dynamicAttachWatermark(text,d);
            // Reading FixedDocumentSequence sits inside the try with Build, so an exception from
            // either one logs an error, shows a localized message and returns without any preview.
            try
            {
                d.Build();
                var document = d.Document.FixedDocumentSequence;
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Render Certificate. Could be Font Error! Try using Arial!", GlobalLogLevel.Error);
                System.Windows.MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_certificate_render_error"));
                return;
            }
            
            if (previewer != null)
            {
                d.Preview(previewer);
            }
            else
            {
                d.Preview();
            }          
        }        

        /// <summary>
        /// Copies the print design's draw objects, size and padding onto a RegistrationcardPrint,
        /// together with the sorting, card type, team and club options and the bib filter, then
        /// previews it. No build step or error handling wraps the preview here, unlike
        /// certificates.
        /// </summary>
        public void printRegistrationcard(PrintDesign pd, List<EntrySelectionHelper> entries, Gender teamMemberGender = Gender.Mixed, bool printTeamRelays = false, RegCardSort sort = RegCardSort.Bib, RegCardType type = RegCardType.PerEntry, ucPrintpreview previewer = null, string searchbib = "", bool breakAfterClub =false, bool printBorders=false)
        {
            // ToList takes a separate list of the design's draw objects for the print object.
            List<PrintDrawObject> pdos = pd.Pdos.ToList();
            RegistrationcardPrint d = new RegistrationcardPrint();
            String text = "";
            if (((IPrintHost)System.Windows.Application.Current).IsDemoLicense)
            {
                text = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unlicensed_capsed");
            }

            // The watermark is attached before the properties are set, with the same demo-license
            // rule as certificates.
            dynamicAttachWatermark(text, d);
            d.Width = pd.Width;
            d.Height = pd.Heigth;
            d.LeftSpace = pd.Leftpadding;
            d.TopSpace = pd.Toppadding;
            d.TeamMemberGender = teamMemberGender;
            d.RegCardSortType = sort;
            d.RegCardType = type;
            d.pdos = pdos;
            d.entries = entries;
            d.printTeamRelays = printTeamRelays;
            d.SearchBib = searchbib;
            d.breakAfterClub = breakAfterClub;
            d.printBorders = printBorders;

            if (previewer != null)
            {
                d.Preview(previewer);
            }
            else
            {
                d.Preview();
            }
        }

        /// <summary>
        /// The receipt title is used uppercase in the header. The block list itself, including the
        /// optional receipt copy for canceled starts, comes from GetEntryLogBlockList.
        /// </summary>
        public void PrintEntryLog(Competition competition, List<EntryLogItem> elis, bool printReceiptCopyForCanceledStarts, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            string receipt = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");

            RenderObject header = HeaderFooterHelper.getPortraitHeader(competition, receipt.ToUpper(), true);
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition);

            List<PrintBlock> blocks = GetEntryLogBlockList(competition, elis, printReceiptCopyForCanceledStarts);

            print(blocks, header, footer, splash, previewer);
        }
    }
}
