/*
 * Builds the detailed fee list body for one club as two print blocks, one for relay teams and one
 * for single athletes, which differ only in the competitor type they select and their heading.
 * Each constructor selects the club's competitors of its type, orders them by bib or by name,
 * drops those without fees in the requested payment state, and sets LineCount to the number left.
 * GetCurrentLine renders the competitor at CurrentLineIndex into rt_Data as a summary row followed
 * by one row per payment item, with a section heading above the first competitor. The same payment
 * filter is applied to competitors and to items, so each printed total matches the item rows
 * listed under it.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Fee list section for the club's relay competitors, one line per relay team together with its
    /// payment items.
    /// </summary>
    public class FeelistDetailedContentRelayBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Competitors of this block after type selection, sorting and payment filtering; it is
        /// fixed in the constructor and read by GetCurrentLine through CurrentLineIndex.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;

        public FeelistDetailedContentRelayBlock(Club club, PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;

            // Every sorting value other than Bib orders by Name.
            if (CompetitorSorting == CompetitorSorting.Bib)
            {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Relay).OrderBy(c => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Relay).OrderBy(c => c.Name).ToList();
            }

            // Keeps only competitors that have fees in the requested payment state; any other
            // filter value keeps every competitor of the type. For example, with UnPayed a team
            // whose fees are all paid is dropped and gets no line.
            if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }

            // One line per remaining competitor, because GetCurrentLine uses CurrentLineIndex as
            // an index into orderedCompetitors; the count is zero when no competitor remains.
            LineCount = orderedCompetitors.Count;

            Type = PrintBlockType.Content;

            // Four columns: bib, name or item text, start counts, and amount. GetCurrentLine fills
            // the same column indexes in rt_Data.
            rt_Template = new RenderTable();
            rt_Template.Width = new Unit(15, UnitTypeEnum.Centimeter);
            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(10, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);
        }

        public Club Club { get; set; }

        public PrintOptions Options { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // starting row
            int r = 0;

            Competitor c = orderedCompetitors[CurrentLineIndex];

            // The first line also carries the section heading across three columns and a blank
            // spacer row, which moves this competitor's summary row down to row 2.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[r, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays"),
                    bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[r, 0].SpanCols = 3;
                r++;
                rt_Data.Cells[r, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);

                r++;
            }

            // Summary row: bib in column 0, name in column 1, start counts in column 2, total in
            // column 3.
            rt_Data.Cells[r, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[r, 1].RenderObject = new RenderText(c.Name, boldFont, AlignHorzEnum.Left);
            // Sorts by competitor type and name, then puts items with a CompetitorFeeItem before
            // those without one (false sorts before true). Next come event order and entry id,
            // where items without an entry come first because null keys sort first. Items without
            // an extra fee come before those with one.
            List<competition.Helper.PaymentItem> items = c.PaymentItems.OrderBy(pi => pi.Competitor.Type).
                ThenBy(pi => pi.Competitor.Name).
                ThenBy(pi => pi.CompetitorFeeItem == null).
                ThenBy(pi => pi.Entry?.Round.Event.Order).
                ThenBy(pi => pi.Entry?.ObjId).
                ThenBy(pi => pi.EntryExtraFee != null).ToList();
            // Filters each item by the same payment state as the competitors, so both the item
            // rows and the total show only paid or only unpaid amounts.
            if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                items = items.Where(p => p.IsPayed).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                items = items.Where(p => !p.IsPayed).ToList();
            }

            // The counts come from the competitor and use the same payment state. For example, 5
            // fee starts of which 2 are increased print as the starts label, then 5, then 2 and
            // the increased label in parentheses.
            var starts = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + c.GetFeeStartsCount(Options.FeePaymentState).ToString() +
                          " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState).ToString() + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")";
            rt_Data.Cells[r, 2].RenderObject = new RenderText(starts, boldFont, AlignHorzEnum.Left);
            // The total is summed over the filtered items only, so it equals the item rows below
            // it. For example, items of 12.50 and 3.00 print as 15.50 and the currency symbol,
            // using the current culture's decimal separator.
            rt_Data.Cells[r, 3].RenderObject = new RenderText(items.Sum(p => p.Fee).ToString("F2")  + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), boldFont, AlignHorzEnum.Right);
            
            // Each item gets its own row under the summary row. A first competitor with three
            // items fills rows 0 to 5, and a competitor with no remaining items prints only the
            // summary row.
            foreach (competition.Helper.PaymentItem ei in items)
            {
                r++;
                rt_Data.Cells[r, 1].RenderObject = new RenderText(ei.ItemText, defaultfont, AlignHorzEnum.Left);
                // The item text spans the name and starts columns, which leaves column 3 free for
                // the item's fee.
                rt_Data.Cells[r, 1].SpanCols = 2;
                rt_Data.Cells[r, 3].RenderObject = new RenderText(ei.Fee.ToString("F2")  + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[r, 1].RenderObject.Style.Spacing = normalLineOffset;
            }

            return rt_Data;
        }
    }


    /// <summary>
    /// Same filtering, ordering and layout as the relay block, but for single athletes and under
    /// the athletes heading.
    /// </summary>
    public class FeelistDetailedContentSingleBlock : TableLinebasedPrintBlock
    {
        private readonly List<Competitor> orderedCompetitors;

        public FeelistDetailedContentSingleBlock(Club club, PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;

            if (CompetitorSorting == CompetitorSorting.Bib)
            {
                // Selects CompetitorType.Single here, where the relay block selects Relay; the
                // later steps match that block.
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Single).OrderBy(c => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Single).OrderBy(c => c.Name).ToList();
            }


            if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }

            // One line per remaining athlete; the count is zero when the club has no athlete with
            // matching fees.
            LineCount = orderedCompetitors.Count;

            Type = PrintBlockType.Content;

            rt_Template = new RenderTable();
            rt_Template.Width = new Unit(15, UnitTypeEnum.Centimeter);
            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(10, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);

        }

        public Club Club { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        public PrintOptions Options { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // starting row
            int r = 0;

            Competitor c = orderedCompetitors[CurrentLineIndex];

            // The first athlete's line carries the athletes heading and a spacer, so its summary
            // row starts at row 2.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[r, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes"),
                    bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[r, 0].SpanCols = 3;
                r++;
                rt_Data.Cells[r, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);

                r++;
            }

            rt_Data.Cells[r, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[r, 1].RenderObject = new RenderText(c.Name, boldFont, AlignHorzEnum.Left);
            // Same item ordering as the relay block, so both sections list fees in a consistent
            // order.
            List<competition.Helper.PaymentItem> items = c.PaymentItems.OrderBy(pi => pi.Competitor.Type).
                ThenBy(pi => pi.Competitor.Name).
                ThenBy(pi => pi.CompetitorFeeItem == null).
                ThenBy(pi => pi.Entry?.Round.Event.Order).
                ThenBy(pi => pi.Entry?.ObjId).
                ThenBy(pi => pi.EntryExtraFee != null).ToList();
            if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                items = items.Where(p => p.IsPayed).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                items = items.Where(p => !p.IsPayed).ToList();
            }

            var starts = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + c.GetFeeStartsCount(Options.FeePaymentState).ToString() +
                          " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState).ToString() + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")";
            rt_Data.Cells[r, 2].RenderObject = new RenderText(starts, boldFont, AlignHorzEnum.Left);
            // The total uses only the payment-filtered items, matching the item rows printed below
            // it.
            rt_Data.Cells[r, 3].RenderObject = new RenderText(items.Sum(p => p.Fee).ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), boldFont, AlignHorzEnum.Right);

            foreach (competition.Helper.PaymentItem ei in items)
            {
                r++;
                rt_Data.Cells[r, 1].RenderObject = new RenderText(ei.ItemText, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[r, 1].SpanCols = 2;
                rt_Data.Cells[r, 3].RenderObject = new RenderText(ei.Fee.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[r, 1].RenderObject.Style.Spacing = normalLineOffset;
            }

            return rt_Data;
        }
    }
}
