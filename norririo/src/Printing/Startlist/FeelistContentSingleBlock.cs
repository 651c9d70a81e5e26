/*
 * Prints one club's single athletes in a fee list, with one athlete per GetCurrentLine call. The
 * constructor selects the club's single competitors, orders them by numeric bib or by name,
 * applies the paid or unpaid filter and sets LineCount to the result. GetCurrentLine writes the
 * athlete's bib, name, starts text and fee into rt_Data at CurrentLineIndex, so that index must
 * stay below LineCount. When the athlete has extra fees it adds a second row that groups them by
 * name and sums them.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using Resources = norririo.resources.Internationalization.NorririoLocExtension;

namespace norririo.Printing.Startlist
{

    public class FeelistContentSingleBlock : TableLinebasedPrintBlock
    {
        public Club Club { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }
        public PrintOptions Options { get; set; }

        private readonly List<Competitor> orderedCompetitors;

        public FeelistContentSingleBlock(Club club, PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;
            // Any sorting other than Bib falls back to ordering by name.
            if (CompetitorSorting == CompetitorSorting.Bib) orderedCompetitors = Club.Competitors.Where(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Single).OrderBy(c => c.NumericBib).ToList();
            else orderedCompetitors = Club.Competitors.Where(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Single).OrderBy(c => c.Name).ToList();

            // A payment filter other than Payed or UnPayed keeps every single competitor.
            if (Options.FeePaymentState == resources.Enums.FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == resources.Enums.FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }

            LineCount = orderedCompetitors.Count;

            Type = PrintBlockType.Content;

            rt_Template = new RenderTable();

            // The template has four columns: bib, name or extras text, starts text and amount.
            rt_Template.Width = new Unit(15, UnitTypeEnum.Percent);

            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Percent);
            rt_Template.Cols[1].Width = new Unit(10, UnitTypeEnum.Percent);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Percent);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Percent);
        }

        public override RenderObject GetCurrentLine()
        {
            // orderEntry is the row being filled. It moves past the title and spacer rows on the
            // first line and past the main row when extras follow.
            int orderEntry = 0;
            Competitor c = orderedCompetitors[CurrentLineIndex];

            // Only the first line gets the section title, spanning three columns, and a blank
            // spacer row, which moves its athlete to row 2.
            if (CurrentLineIndex == 0)
            {
                // Header:
                rt_Data.Cells[orderEntry, 0].RenderObject = new RenderText(Resources.GetLocalizedValue<string>("norririo.resources:printing:athletes"), bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[orderEntry, 0].SpanCols = 3;
                orderEntry++;

                // Leerzeile nach Überschrift:
                rt_Data.Cells[orderEntry, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                orderEntry++;
            }

            rt_Data.Cells[orderEntry, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[orderEntry, 1].RenderObject = new RenderText(c.Name, boldFont, AlignHorzEnum.Left);

            // wenn hier keine Fees vorhanden sind, soll 0 / 0 Starts stehen dürfen, weil deaktivierter Athletenstart trotzdem ausgewiesen wird.
            string starts = Resources.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + c.GetFeeStartsCount(Options.FeePaymentState) + " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState) + " " + Resources.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")";

            // Example: 4 fee starts, 2 of them increased, gives "<starts>: 4 (2 <increased>)".
            rt_Data.Cells[orderEntry, 2].RenderObject = new RenderText(starts, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[orderEntry, 3].RenderObject = new RenderText(c.getFee(Options.FeePaymentState).ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

            // The extra fees depend on the same payment filter as the starts and the fee, and any
            // extra fees move the writing down one row.
            var fees = c.getExtraFeeList(Options.FeePaymentState);

            if (fees.Any())
            {
                orderEntry++;
                string extras = Resources.GetLocalizedValue<string>("norririo.resources:printing:extras") + ": ";
                // Extras with the same name are counted together. Example: two fees named "Shirt"
                // and one named "Parking" build "<extras>: 2x Shirt, 1x Parking, ". Trim then
                // drops the trailing space and TrimEnd drops the trailing comma.
                foreach (var feeItem in fees.GroupBy(e => e.Name))
                {
                    extras += feeItem.Count() + "x " + feeItem.Key + ", ";
                }
                extras = extras.Trim();
                extras = extras.TrimEnd(',');
                rt_Data.Cells[orderEntry, 1].RenderObject = new RenderText(extras, defaultfont, AlignHorzEnum.Left);
                // The extras text spans columns 1–2, which leaves column 3 for their summed
                // amount.
                rt_Data.Cells[orderEntry, 1].SpanCols = 2;

                // This sum covers only the extras, while the main row above shows the fee from
                // getFee.
                var fee = fees.Sum(e => e.Value);
                rt_Data.Cells[orderEntry, 3].RenderObject = new RenderText(fee.ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

                // Line spacing goes on the last row written: the extras cell when there are
                // extras, and otherwise the bib cell of the main row.
                rt_Data.Cells[orderEntry, 1].RenderObject.Style.Spacing = normalLineOffset;
            }
            else
            {
                rt_Data.Cells[orderEntry, 0].RenderObject.Style.Spacing = normalLineOffset;
            }

            return rt_Data;
        }
    }
}
