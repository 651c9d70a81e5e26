/*
 * Prints the team part of a club's fee list, one table line per team with bib, name, start counts
 * and fee. The constructor picks the club's Team competitors, sorts them, narrows them by the
 * payment filter and sets LineCount from the result. GetCurrentLine reads the team at
 * CurrentLineIndex, so that index must lie between 0 and LineCount - 1; the line at index 0 also
 * carries the section heading.
 */
using System.Collections.Generic;
using System.Linq;

using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

using C1.C1Preview;

namespace norririo.Printing.Feelist
{
    public class FeelistContentTeamBlock : TableLinebasedPrintBlock
    {
        public Club Club { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }
        public PrintOptions Options { get; set; }

        /// <summary>
        /// Team competitors only, sorted by NumericBib or by name and then narrowed by the payment
        /// filter.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;
        
        public FeelistContentTeamBlock(Club club, PrintOptions options)
        {
            Club = club;
            CompetitorSorting = options.CompetitorSorting;
            Options = options;

            if (CompetitorSorting == CompetitorSorting.Bib)
            {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Team).OrderBy(c => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Team).OrderBy(c => c.Name).ToList();
            }
            
            // Two filter values each keep teams by HasPayedFees or HasUnPayedFees; any other
            // filter value keeps all teams.
            if (Options.FeePaymentState == FeePaymentFilter.UnPayed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasPayedFees).ToList();
            }
            else if (Options.FeePaymentState == FeePaymentFilter.Payed)
            {
                orderedCompetitors = orderedCompetitors.Where(c => c.HasUnPayedFees).ToList();
            }

            // Set after filtering, so it is 0 when no team remains.
            LineCount = orderedCompetitors.Count;

            this.Type = PrintBlockType.Content;

            // Line table template with four columns for bib, name, starts and amount.
            this.rt_Template = new RenderTable();
            rt_Template.Width = 15.0.UnitCm();
            rt_Template.Cols[0].Width = 1.8.UnitCm();// 1
            rt_Template.Cols[1].Width = 10.0.UnitCm();// 2
            rt_Template.Cols[2].Width = 5.0.UnitCm();// 3
            rt_Template.Cols[3].Width = 3.0.UnitCm();// 4
        }

        public override RenderObject GetCurrentLine()
        {
            int row = 0;
            // Indexing throws if CurrentLineIndex is outside 0..LineCount-1.
            Competitor c = orderedCompetitors[CurrentLineIndex];

            // Only the first line adds the "teams" heading and a spacer row, which moves that
            // team's data down to row 2.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[row, 0].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams"), PrintBlock.bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[row, 0].SpanCols = 3;
                row += 1;

                rt_Data.Cells[row, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
                row += 1;
            }

            rt_Data.Cells[row, 0].RenderObject = PrintHelper.getCompetitorBib(c);
            rt_Data.Cells[row, 1].RenderObject = new RenderText(c.Name, PrintBlock.boldFont, AlignHorzEnum.Left);
            // Example: 4 starts with 1 increased gives "starts: 4 (1 increased)", using the
            // localized words.
            string startsInfo = norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + c.GetFeeStartsCount(Options.FeePaymentState) + " (" + c.GetIncreasedFeeStartsCount(Options.FeePaymentState) + " " + norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")";
            rt_Data.Cells[row, 2].RenderObject = new RenderText(startsInfo, PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Fee shown with two decimals and the localized currency symbol, right-aligned in the
            // last column.
            rt_Data.Cells[row, 3].RenderObject = new RenderText(c.getFee(Options.FeePaymentState).ToString("F2") + " " + WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.defaultfont, AlignHorzEnum.Right);

            // Spacing is applied to the bib cell of the data row only, not to the heading rows.
            rt_Data.Cells[row, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

            return rt_Data;
        }



    }
}
