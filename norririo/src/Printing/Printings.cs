/*
 * Builds the printouts of a competition, such as the competitor list, flash quotes, timetables,
 * medal standing, records set and competition reports, as ordered lists of PrintBlock objects, and
 * hands each list to the inherited print method. Most methods first build a portrait header with
 * an upper-cased localized title and a footer, then add header and content block pairs, and use
 * EmptyBlock(BreakEnum.Page, 0) wherever a new page must start. The splash window, previewer and
 * optional PDF path are passed unchanged to print, either from PrintOptions or from separate
 * parameters. printPivot changes the competition by calling GenerateSingleRounds before it reads
 * the rounds.
 */
using C1.C1Preview;
using System.Collections.Generic;
using norririo.competition;
using norririo.OrisPrints.FlashQuotes;
using norririo.Printing.CompetitionReport;
using norririo.Printing.Competitorlist;
using norririo.Printing.Medalstanding;
using norririo.Printing.RecordsSet;
using norririo.Printing.Timetable;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

using System.ComponentModel;
using norririo.competition.Helper;
using norririo.resources.Helper;
using System.Windows;
using System;
using System.Linq;

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {

        #region Konstruktor
        /// <summary>
        /// Holds no state of its own; the synchronizer, document path and image path all go to the
        /// Printmanager base constructor.
        /// </summary>
        public Printings(ISynchronizeInvoke sync, string documentpath, string imagepath) : base(sync, documentpath, imagepath)
        {

        }



        #endregion

        #region Athletics
        #region Actual
        #region Competitorslist
        /// <summary>
        /// Filters the competitors, sorts them, splits them into groups, and prints each group as a
        /// header, a content block and a page break; pdfOut is passed to print unchanged and
        /// defaults to null.
        /// </summary>
        public void printCompetitorlist(Competition competition, PrintOptions options, string pdfOut = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:competitors").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            // Only competitors of type Single with a non-null Bib are kept, and the query is
            // copied into a new list so the reassignments below never touch
            // competition.Competitors.
            var competitors = new List<Competitor>(from e in competition.Competitors where e.Type == CompetitorType.Single && e.Bib != null select e);

            // A competitor stays if any of its single entries belongs to a round whose event
            // matches the filter; OnlySingle and Multi look at MultiEntries instead, and any
            // filter value not listed leaves the list unchanged.
            switch (options.EventtypeFilter)
            {
                case PrintEventType.Run:
                    competitors = (from c in competitors where c.SingleEntries.Any(se => EventTypeHelper.isRun(se.Round.Event.Type)) select c).ToList();
                    break;
                case PrintEventType.Technical:
                    competitors = (from c in competitors where c.SingleEntries.Any(se => EventTypeHelper.isTechnicalEvent(se.Round.Event.Type)) select c).ToList();
                    break;
                case PrintEventType.VerticalJump:
                    competitors = (from c in competitors where c.SingleEntries.Any(se => se.Round.Event.Type == EventType.VerticalJump) select c).ToList();
                    break;
                case PrintEventType.HorizontalJump:
                    competitors = (from c in competitors where c.SingleEntries.Any(se => se.Round.Event.Type == EventType.HorizontalJump) select c).ToList();
                    break;
                case PrintEventType.Throw:
                    competitors = (from c in competitors where c.SingleEntries.Any(se => se.Round.Event.Type == EventType.Throw) select c).ToList();
                    break;
                case PrintEventType.OnlySingle:
                    competitors = (from c in competitors where !c.MultiEntries.Any() select c).ToList();
                    break;
                case PrintEventType.Multi:
                    competitors = (from c in competitors where c.MultiEntries.Any() select c).ToList();
                    break;
            }

            // Each group in this list becomes its own header, content and page-break triple, so
            // the grouping key decides where pages break; a constant key such as "a" yields one
            // group holding everyone.
            List<IGrouping<string, Competitor>> pageBreakGroupSource = null;

            switch (options.ListSorting)
            {
                case ListSorting.Bib:
                    competitors = (from e in competitors orderby e.NumericBib select e).ToList();
                    // Every competitor gets the same key, so a bib-sorted list is never split
                    // across pages by group.
                    pageBreakGroupSource = (from e in competitors group e by "a").ToList();
                    break;
                case ListSorting.Nation:
                    competitors = (from e in competitors orderby e.Nation select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by e.Nation).ToList();
                    break;
                case ListSorting.Region:
                    // GroupBy keeps the order in which keys first appear and the order of elements
                    // within each group, so regions sorted as A then B give group A then group B,
                    // each still ordered by bib.
                    competitors = (from e in competitors orderby e.DynamicRegion, e.NumericBib select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by e.DynamicRegion).ToList();
                    break;
                case ListSorting.Club:
                    // Competitors without a club sort first, because the default string comparer
                    // puts null before any name, and they all fall into one group whose key is
                    // null.
                    competitors = (from e in competitors orderby e.Club?.Name select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by e.Club?.Name).ToList();
                    break;
                case ListSorting.Name:
                    competitors = (from e in competitors orderby e.Lastname, e.Firstname select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by "a").ToList();
                    break;
                case ListSorting.Gender:
                    competitors = (from e in competitors orderby e.Gender select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by e.Gender.ToString()).ToList();
                    break;
                case ListSorting.Class:
                    // The sort uses the class Order but the grouping uses the short class name, so
                    // competitors sharing a short name end up in one group placed where that name
                    // first appears, even if sorting separated them.
                    competitors = (from e in competitors orderby e.BestFittingClass?.Order select e).ToList();
                    pageBreakGroupSource = (from e in competitors group e by e.BestFittingClassShort).ToList();
                    break;
                // Any other sorting keeps the filtered source order and puts everyone in a single
                // group.
                default:
                    pageBreakGroupSource = (from e in competitors group e by "a").ToList();
                    break;
            }

            // With page breaks off, the grouping chosen above is replaced by one group of the
            // already sorted list, so the order stays but the per-group pages go away.
            if (!options.PageBreak)
            {
                pageBreakGroupSource = (from e in competitors group e by "a").ToList();
            }

            // If no competitor remains, GroupBy yields no groups and print receives an empty block
            // list; otherwise every group, the last included, ends with a page break.
            foreach (var pbgs in pageBreakGroupSource)
            {
                vBlocks.Add(new CompetitorlistHeaderBlock(competition, options));
                vBlocks.Add(new CompetitorlistContentBlock(competition, pbgs.ToList(), options));
                vBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
            }


            this.print(vBlocks, vHeader, vFooter, options.SplashWindow, options.Previewer, pdfOut);
        }
        #endregion


        #region FlashQuotes
        /// <summary>
        /// Adds one header, then one content block per interview in ascending CreatedOn order, then
        /// a closing page break; the result is never written to a PDF, because print gets null for
        /// the path.
        /// </summary>
        public void printFlashQuotes(Competition competition, PrintOptions options)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:flashquotes").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            vBlocks.Add(new FlashQuotesHeaderBlock(competition));

            foreach (Communication vFlashQuote in from comm in competition.GetInterviews() orderby comm.CreatedOn select comm)
            {
                vBlocks.Add(new FlashQuotesContentBlock(vFlashQuote));
            }

            vBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));


            this.print(vBlocks, vHeader, vFooter, options.SplashWindow, options.Previewer, null);
        }
        #endregion


        #region Timetable
        /// <summary>
        /// Prints one pivot table per day, choosing the portrait or landscape block pair; colorbars
        /// only reaches the content block.
        /// </summary>
        public void printPivot(Competition competition, bool colorbars = false, bool landscape = false, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:timetable").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            // Must run before the loop below, which reads competition.SingleRounds.
            competition.GenerateSingleRounds();

            // The rounds are sorted by date, but the group key is only the day of the month of
            // Round.Date, so rounds on the 3rd of two different months share one group.
            foreach (var vSingleRoundsGroup in from r in competition.SingleRounds orderby r.Date group r by r.Round.Date.Day into g select g)
            {
                List<Round> vRounds = (from r in vSingleRoundsGroup select r.Round).ToList();

                // Collects the distinct classes of all rounds of that day, ordered by their Order
                // value, so both blocks of the pair receive the same columns.
                List<Class> vClasses = (from c in vRounds.SelectMany(r => r.Classes).Distinct() orderby c.Order select c).ToList();

                if (landscape)
                {
                    vBlocks.Add(new PivotHeaderBlockLandscape(vRounds, vClasses));
                    vBlocks.Add(new PivotContentBlockLandscape(vRounds, vClasses, colorbars));
                }
                else
                {
                    vBlocks.Add(new PivotHeaderBlock(vRounds, vClasses));
                    vBlocks.Add(new PivotContentBlock(vRounds, vClasses, colorbars));
                }
                vBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
            }

            this.print(vBlocks, vHeader, vFooter, splash, previewer, null);
        }
        #endregion

        #region MedalStanding
        /// <summary>
        /// Adds one header block and one standing block with no page break; sortByNation reaches
        /// both blocks, while onlyRanked and useClassRank go to the standing block alone.
        /// </summary>
        public void printMedalstanding(Competition competition, bool sortByNation = false, bool onlyRanked = true, bool useClassRank = false, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:medal_standing").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> vBlocks = new List<PrintBlock>();
            vBlocks.Add(new MedalstandingHeaderBlock(competition, sortByNation));
            vBlocks.Add(new MedalstandingBlock(competition, sortByNation, onlyRanked, useClassRank));


            this.print(vBlocks, vHeader, vFooter, splash, previewer, null);
        }
        #endregion



        #region Records
        #region Records-Set
        public void printRecordsSet(Competition competition, bool splitDays = false, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:records_set").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            // Takes the calendar date of every record set, drops duplicates and sorts the dates
            // ascending, so two records on the same day, at different times, count as one date.
            List<DateTime> lstDates = (from d in (from r in competition.GetRecordsSetList() select r.Date.Date).Distinct()
                                       orderby d ascending
                                       select d).ToList();

            bool multiple = lstDates.Count > 1;

            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&; splitting only happens when the records cover at least two dates.
            if (splitDays & multiple)
            {
                bool first = true;

                foreach (DateTime vDate in lstDates)
                {
                    // The first flag puts page breaks only between days, so with two dates the
                    // blocks are day one, a break, then day two, with no break before the first
                    // day or after the last.
                    if (!first)
                    {
                        vBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                    }

                    vBlocks.Add(new RecordsSetHeaderBlock(competition, vDate, false));
                    vBlocks.Add(new RecordsSetContentBlock(competition, vDate, false));

                    first = false;
                }
            }
            else
            {
                // A null date passes all records in one header and content pair, along with
                // whether they span more than one date.
                vBlocks.Add(new RecordsSetHeaderBlock(competition, null, lstDates.Count > 1));
                vBlocks.Add(new RecordsSetContentBlock(competition, null, lstDates.Count > 1));
            }


            this.print(vBlocks, vHeader, vFooter, splash, previewer, null);

        }
        #endregion





        #endregion


        #region Reporting
        /// <summary>
        /// Uses the report footer instead of the standard portrait footer and prints the whole
        /// report as one block.
        /// </summary>
        public void printCompetitionReport(Competition competition, PrintOptions options, string pdfOut = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_report").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitReportFooter(competition);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            vBlocks.Add(new CompetitionReportBlock(competition, 0));


            this.print(vBlocks, vHeader, vFooter, options.SplashWindow, options.Previewer, pdfOut);
        }

        /// <summary>
        /// Uses the same localized title as the competition report but a different report block,
        /// and takes the splash window and previewer as parameters instead of through PrintOptions.
        /// </summary>
        public void printCompetitionEnduranceReport(Competition competition, wdSplash splash = null, ucPrintpreview previewer = null, string pdfOut = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_report").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitReportFooter(competition);

            List<PrintBlock> vBlocks = new List<PrintBlock>();

            vBlocks.Add(new CompetitionEnduranceReportBlock(competition, 0));

            this.print(vBlocks, vHeader, vFooter, splash, previewer, pdfOut);
        }
        #endregion

        #region Timetable
        /// <summary>
        /// TimetableBlockGenerator turns the chosen sessions into timetable elements, and each
        /// element is printed as a header and content pair wrapped in one PrintBlockGroup.
        /// </summary>
        public void printTimetable(Competition competition, List<Session> sessions, bool splitInHeats = false, bool printCrt = false, bool insertPageBreak = false, bool includeCeremony = false, bool hideStatus = false, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            RenderObject vHeader = HeaderFooterHelper.getPortraitHeader(competition, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:timetable").ToUpper(), true);
            RenderObject vFooter = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            var vBlocks = new List<PrintBlock>();

            List<TimetableBlock> vTimetableBlocks = TimetableBlockGenerator.GenerateBlocks(competition, sessions, splitInHeats, includeCeremony);

            foreach (TimetableBlock vTimetableBlock in vTimetableBlocks)
            {
                PrintBlockGroup vBlockGroup = new PrintBlockGroup();
                // The group is added to the list before it is filled; this works because the list
                // holds the same group object that receives the header and content below.
                vBlocks.Add(vBlockGroup);
                vBlockGroup.Add(new TimetableElementHeaderBlock(vTimetableBlock, splitInHeats, printCrt, hideStatus));
                vBlockGroup.Add(new TimetableElementContentBlock(vTimetableBlock, splitInHeats, printCrt, hideStatus));
                // When set, a page break follows every element, the last one included.
                if (insertPageBreak)
                {
                    vBlocks.Add(new EmptyBlock(BreakEnum.Page, 0));
                }
            }


            this.print(vBlocks, vHeader, vFooter, splash, previewer, null);
        }
        #endregion





        #endregion
        #endregion


    }
}
