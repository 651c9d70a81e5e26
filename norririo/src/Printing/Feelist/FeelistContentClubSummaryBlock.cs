/*
 * Builds the closing fee summary for one club in a printed fee list. It makes one table with a row
 * for each competitor type (single athletes, relays, teams), showing start counts, increased-fee
 * start counts and fee totals. After those come a row that counts the extra fee items by name, a
 * grand total row and a signature line. The constructor fixes the competitor order once from the
 * print options. getContentBlock then works out every figure from that list each time it runs,
 * passing Options.FeePaymentState into each competitor's count and fee methods so the same payment
 * filter applies to every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

using C1.C1Preview;

namespace norririo.Printing.Feelist
{
    /// <summary>
    /// Content block whose whole output comes from a single getContentBlock call rather than from
    /// separate lines.
    /// </summary>
    public class FeelistContentClubSummaryBlock : BlockbasedPrintBlock
    {
        public Club Club { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }
        public PrintOptions Options { get; set; }
        /// <summary>
        /// Text for the last row; a null or empty value is replaced by a single space so that row
        /// still gets a text object.
        /// </summary>
        public string SignatureLine { get; set; }

        /// <summary>
        /// All of the club's competitors, of every type, sorted in the constructor; each sum below
        /// picks its competitors from this list by Type, so the order changes no total.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;
        private bool printed = false;

        public FeelistContentClubSummaryBlock(Club club, PrintOptions options, string signatureLine)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;
            SignatureLine = signatureLine;

            // Bib sorting uses NumericBib; any other sorting value falls back to ordering by name.
            if (CompetitorSorting == CompetitorSorting.Bib)
            {
                orderedCompetitors = Club.Competitors.OrderBy(c => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.OrderBy(c => c.Name).ToList();
            }

            this.Type = PrintBlockType.Content;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea result = new RenderArea();

            // Columns: narrow first column for spacers and the heading, then row label, start
            // counts and right-aligned amount.
            RenderTable rt_Data = new RenderTable();
            rt_Data.Width = 12.0.UnitCm();
            rt_Data.Cols[0].Width = 1.8.UnitCm();// 1
            rt_Data.Cols[1].Width = 11.0.UnitCm();// 2
            rt_Data.Cols[2].Width = 6.0.UnitCm();// 3
            rt_Data.Cols[3].Width = 4.0.UnitCm();// 4
            rt_Data.BreakAfter = BreakEnum.None;

            // Running row index; each section fills its cells at this index and then advances it.
            int row = 0;

            // Blank text rows in column 0 act as vertical spacers between sections.
            rt_Data.Cells[row, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
            row += 1;

            // Heading spans the first three columns so it is not squeezed into the narrow first
            // column.
            rt_Data.Cells[row, 0].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rt_Data.Cells[row, 0].SpanCols = 3;
            row += 1;

            rt_Data.Cells[row, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
            row += 1;

            rt_Data.Cells[row, 1].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes"), PrintBlock.defaultfont, AlignHorzEnum.Left);

            // Single athletes only; each competitor's own method applies the payment filter, and
            // Sum over no matches gives 0, so a club without athletes still prints 0 starts and
            // 0.00.
            int count = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            int iCount = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.GetIncreasedFeeStartsCount(Options.FeePaymentState));
            // Example: 12 starts of which 3 were increased prints as "starts: 12 (3 increased)",
            // using the localized words.
            rt_Data.Cells[row, 2].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + count.ToString() + " (" + iCount.ToString() + " " + norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);

            decimal fees = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.getFee(Options.FeePaymentState));

            // "F2" always shows two decimals, so 45 becomes 45.00, followed by the localized
            // currency symbol.
            rt_Data.Cells[row, 3].RenderObject = new RenderText(fees.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);
            row += 1;

            rt_Data.Cells[row, 1].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays"), PrintBlock.defaultfont, AlignHorzEnum.Left);

            // Same counting and fee pattern as the athlete row, applied to Relay competitors.
            int count2 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            int iCount2 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.GetIncreasedFeeStartsCount(Options.FeePaymentState));
            rt_Data.Cells[row, 2].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + count2.ToString() + " (" + iCount2.ToString() + " " + norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);

            decimal fees2 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.getFee(Options.FeePaymentState));

            rt_Data.Cells[row, 3].RenderObject = new RenderText(fees2.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);
            row += 1;

            rt_Data.Cells[row, 1].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams"), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Same pattern again for Team competitors; this is the last per-type row.
            int count3 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            int iCount3 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.GetIncreasedFeeStartsCount(Options.FeePaymentState));
            rt_Data.Cells[row, 2].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + count3.ToString() + " (" + iCount3.ToString() + " " + norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);

            decimal fees3 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.getFee(Options.FeePaymentState));

            rt_Data.Cells[row, 3].RenderObject = new RenderText(fees3.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);

            // Thin line under the team row separates the per-type rows from the extras row.
            rt_Data.Rows[row].Style.Borders.Bottom = PrintBlock.thinLine;

            row += 1;


            // Extra fee items of all competitors flattened into one sequence; it is lazy, so
            // getExtraFeeList runs again each time it is enumerated by the grouping, Any and Sum
            // below.
            var feelistItem = orderedCompetitors.SelectMany(o => o.getExtraFeeList(Options.FeePaymentState));
            // Items are grouped by name only, so items sharing a name are counted together
            // whatever their values.
            var groups = feelistItem.GroupBy(e => e.Name);

            string feelistItemString = 
                norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:extras") + ": ";

            foreach (var fi in groups)
            {
                // Each group appends "countx name, "; e.g. two items named A and one named B give
                // "extras: 2x A, 1x B, ".
                feelistItemString = feelistItemString + fi.Count().ToString() + "x " + fi.Key + ", ";
            }

            // Trim removes the trailing space first so TrimEnd can then strip the final comma;
            // with no items the text stays "extras:".
            feelistItemString = feelistItemString.Trim();
            feelistItemString = feelistItemString.TrimEnd(',');

            rt_Data.Cells[row, 1].RenderObject = new RenderText(feelistItemString, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[row, 1].SpanCols = 2;

            decimal feesSum = 0;

            // With no extras the amount cell stays empty and feesSum stays 0, so the grand total
            // is unaffected.
            if (feelistItem.Any())
            {
                feesSum = feelistItem.Sum(e => e.Value);

                rt_Data.Cells[row, 3].RenderObject = new RenderText(feesSum.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);
            }

            rt_Data.Rows[row].Style.Borders.Bottom = PrintBlock.thinLine;

            row += 1;

            rt_Data.Cells[row, 1].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum") + ":", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Total starts add the three per-type counts only; increased starts are not shown
            // again here.
            rt_Data.Cells[row, 2].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + (count + count2 + count3).ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Grand total is the three per-type fees plus extras, e.g. 120.00 + 30.00 + 50.00 +
            // 10.00 = 210.00.
            rt_Data.Cells[row, 3].RenderObject = new RenderText((fees + fees2 + fees3 + feesSum).ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);
            // A 2 mm black line marks the grand total row more strongly than the thin separators
            // above.
            rt_Data.Rows[row].Style.Borders.Bottom = new LineDef(2.0.UnitMm(), System.Windows.Media.Colors.Black);

            row += 1;


            // Blank row in the larger bold font leaves a wider gap before the signature line.
            rt_Data.Cells[row, 0].RenderObject = new RenderText(" ", PrintBlock.bigBoldFont, AlignHorzEnum.Left);
            row += 1;

            string sigLine = " ";
            if (!String.IsNullOrEmpty(SignatureLine))
            {
                sigLine = SignatureLine;
            }

            rt_Data.Cells[row, 0].RenderObject = new RenderText(sigLine, PrintBlock.boldFont10, AlignHorzEnum.Left);
            // Signature spans all four columns.
            rt_Data.Cells[row, 0].SpanCols = 4;

            this.printed = true;


            result.Children.Add(rt_Data);

            // Three empty lines after the table keep space between this block and whatever is
            // printed next.
            RenderEmpty re = new RenderEmpty();
            re.Height = 3.0.UnitLines();
            result.Children.Add(re);

            return result;
        }
    }
}
