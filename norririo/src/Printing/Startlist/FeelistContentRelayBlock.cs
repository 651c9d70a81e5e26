/*
 * Prints one club's relay teams in a fee list, with one competitor per GetCurrentLine call. The
 * constructor picks the club's relay competitors, orders them, narrows them by the fee payment
 * filter and sets LineCount to the number left. GetCurrentLine then reads orderedCompetitors at
 * CurrentLineIndex, so that index must stay below LineCount. It fills rows of the base class table
 * rt_Data.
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

    public class FeelistContentRelayBlock : TableLinebasedPrintBlock
    {
        public Club Club { get; set; }
        public PrintOptions Options { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }

        private readonly List<Competitor> orderedCompetitors;

        public FeelistContentRelayBlock(Club club, PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;
            // Any sorting other than Bib falls back to ordering by name.
            if (CompetitorSorting == CompetitorSorting.Bib) orderedCompetitors = Club.Competitors.Where(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Relay).OrderBy(c => c.NumericBib).ToList();
            else orderedCompetitors = Club.Competitors.Where(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Relay).OrderBy(c => c.Name).ToList();


            // A payment filter other than Payed or UnPayed keeps every relay competitor.
            if (Options.FeePaymentState == resources.Enums.FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == resources.Enums.FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }



            // With no matching relays LineCount is 0, and there is no valid index for
            // GetCurrentLine.
            LineCount = orderedCompetitors.Count;
            Type = PrintBlockType.Content;

            // set Table Template
            rt_Template = new RenderTable();
            // The template has four columns: bib, name, starts text and fee amount.
            rt_Template.Width = new Unit(15, UnitTypeEnum.Percent);

            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Percent);
            rt_Template.Cols[1].Width = new Unit(10, UnitTypeEnum.Percent);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Percent);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Percent);
        }

        public override RenderObject GetCurrentLine()
        {
            int relank = 0;
            Competitor c = orderedCompetitors[CurrentLineIndex];

            // The first line also carries the section title, spanning three columns, and a blank
            // spacer row. This puts that competitor in row 2, while every later line writes to row
            // 0.
            if (CurrentLineIndex == 0)
            {
                // Header:
                rt_Data.Cells[relank, 0].RenderObject = new RenderText(Resources.GetLocalizedValue<string>("norririo.resources:printing:relays"), bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[relank, 0].SpanCols = 3;
                relank++;

                // Leerzeile nach Überschrift:
                rt_Data.Cells[relank, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                relank++;

            }

            rt_Data.Cells[relank, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[relank, 1].RenderObject = new RenderText(c.Name, boldFont, AlignHorzEnum.Left);


            // wenn hier keine Fees vorhanden sind, soll 0 / 0 Starts stehen dürfen, weil deaktivierter Athletenstart trotzdem ausgewiesen wird.
            string starts = Resources.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + c.GetFeeStartsCount(Options.FeePaymentState) + " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState) + " " + Resources.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")";

            // Example: 3 fee starts, 1 of them increased, gives "<starts>: 3 (1 <increased>)",
            // where both labels are localized.
            rt_Data.Cells[relank, 2].RenderObject = new RenderText(starts, defaultfont, AlignHorzEnum.Left);
            // The fee is shown with two decimals, followed by the localized currency symbol and
            // right-aligned.
            rt_Data.Cells[relank, 3].RenderObject = new RenderText(c.getFee(Options.FeePaymentState).ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

            // Line spacing is applied only to the bib cell of the row just written.
            rt_Data.Cells[relank, 0].RenderObject.Style.Spacing = normalLineOffset;

            return rt_Data;
        }
    }
}
