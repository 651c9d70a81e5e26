/*
 * Builds the printed team section of a detailed fee list for one club. The constructor picks the
 * club's team competitors, orders them by bib or by name, drops those that don't match the payment
 * filter, and sets LineCount to the number left. GetCurrentLine turns the team at CurrentLineIndex
 * into table rows: a bold summary row with bib, name, start counts and summed fee, then one row
 * per payment item that passes the same filter. The first team also gets a section heading and a
 * blank row above it.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;


namespace norririo.Printing.Feelist
{
    public class FeelistDetailedContentTeamBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Teams in print order, already filtered by payment state. GetCurrentLine indexes this
        /// list by CurrentLineIndex, so that index must stay below LineCount.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;

        public FeelistDetailedContentTeamBlock( Club club , PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;

            // Any sorting value other than Bib falls back to ordering by name.
            if (CompetitorSorting == CompetitorSorting.Bib)
            {
                orderedCompetitors = Club.Competitors.Where((Competitor c) => c.Type == CompetitorType.Team).OrderBy((Competitor c) => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.Where((Competitor c) => c.Type == CompetitorType.Team).OrderBy((Competitor c) => c.Name).ToList();
            }

            // Filtering after sorting keeps the chosen order, because Where preserves sequence.
            // Any other filter value keeps every team.
            if(Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }

            // This counts one line per team, even though one team may fill several table rows with
            // its payment items.
            LineCount = orderedCompetitors.Count;
            Type = PrintBlockType.Content;


            // The four columns hold the bib, the name, the start counts and the right-aligned
            // amount.
            rt_Template = new RenderTable();
            rt_Template.Width = new Unit(15, UnitTypeEnum.Character);
            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Character);
            rt_Template.Cols[1].Width = new Unit(10, UnitTypeEnum.Character);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Character);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Character);
        }

        public Club Club { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        public PrintOptions Options { get; set; }


        public override RenderObject GetCurrentLine()
        {
            int targetline = 0;
            Competitor c = orderedCompetitors[CurrentLineIndex];

            // For the first team the rows shift down by two. With two payment items it fills row 0
            // (heading across three columns), row 1 (blank), row 2 (summary), and rows 3 and 4
            // (items).
            if (CurrentLineIndex == 0)
            {
                // Give empty line after page header
                rt_Data.Cells[targetline, 0].RenderObject =     // Header
                    new RenderText("norririo.resources:printing:teams".GetLocalizedValue<string>(), bigBoldFont);
                rt_Data.Cells[targetline, 0].SpanCols = 3;
                targetline++;

                rt_Data.Cells[targetline, 0].RenderObject = new RenderText(" ", spaceFont);
                targetline++;
            }
            // Booleans sort false first, so items with a CompetitorFeeItem come before those
            // without, and items with an EntryExtraFee come after those without. An item with no
            // Entry yields a null event order, which the default comparer places first.
            var paymentItems = c.PaymentItems.OrderBy(pi => pi.Competitor.Type).ThenBy(pi => pi.Competitor.Name).ThenBy(pi => pi.CompetitorFeeItem == null).ThenBy(pi => pi.Entry?.Round.Event.Order).ThenBy(pi => pi.Entry?.ObjId).ThenBy(pi => pi.EntryExtraFee != null).ToList();

            

            // This applies the constructor's payment filter again, per item, so the summary total
            // and the item rows cover only matching fees.
            if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                paymentItems = paymentItems.Where(p => p.IsPayed).ToList();
            }
            else if ( Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                paymentItems = paymentItems.Where(p => !p.IsPayed).ToList();
            }

            // With counts 3 and 1 this reads "<starts>: 3 (1 <increased>)", where the bracketed
            // words are localized. Both counts come from the competitor under the current payment
            // filter.
            string number = "norririo.resources:printing:starts".GetLocalizedValue<string>() + ": " + c.GetFeeStartsCount(Options.FeePaymentState) + " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState) + " " + "norririo.resources:printing:increased".GetLocalizedValue<string>() + ")";



            rt_Data.Cells[targetline, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[targetline, 1].RenderObject = new RenderText(c.Name, boldFont);
            rt_Data.Cells[targetline, 2].RenderObject = new RenderText(number, boldFont);
            // This sums the filtered items, and an empty list gives 0.00. F2 always shows two
            // decimals, so 12.5 prints as 12.50 before the currency symbol.
            rt_Data.Cells[targetline, 3].RenderObject = new RenderText(paymentItems.Sum(p => p.Fee).ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), boldFont, AlignHorzEnum.Right);

            foreach (PaymentItem item in paymentItems)
            {
                // Advancing before writing puts the first item directly below the summary row.
                targetline++;



                rt_Data.Cells[targetline, 1].RenderObject = new RenderText(item.ItemText, defaultfont);
                // The item text spans the name and start columns, leaving the amount column free.
                rt_Data.Cells[targetline, 1].SpanCols = 2;
                rt_Data.Cells[targetline, 3].RenderObject = new RenderText(item.Fee.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[targetline, 1].RenderObject.Style.Spacing = normalLineOffset;
            }
            return rt_Data;

        }
    }
}
