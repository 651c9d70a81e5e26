/*
 * Prints one row per club in a fee overview: start counts and fee sums for male singles, female
 * singles and teams, plus an optional region, an optional extra-fee column and a total. The
 * constructor sets LineCount to the number of clubs and lays out the column widths. Two conditions
 * decide that layout: PrintRegion decides whether column 1 gets a width, and any FeeItems in the
 * competition add an extra-fee column and move the total from column 8 to column 10.
 * GetCurrentLine checks the same two conditions, so its cell indices line up with the template.
 * Every count and fee is taken with the options' FeePaymentState.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;


namespace norririo.Printing.Feelist
{
    public class FeelistOverviewContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// The clubs keep the order the caller gave, and CurrentLineIndex indexes this list
        /// directly.
        /// </summary>
        private readonly List<Club> clubs;
        private readonly Competition competition;


        public FeelistOverviewContentBlock(List<Club> clubs , Competition comp, PrintOptions options)
        {
            this.clubs = clubs;
            Type = PrintBlockType.Content;
            PrintRegion = options.PrintRegion;
            Options = options;
            competition = comp;
            LineCount = clubs.Count;
            
            // Column 0 holds the club name. Columns 2, 4 and 6 (start counts) take the feesage
            // width, and columns 3, 5 and 7 (amounts) take the startage width.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(3, UnitTypeEnum.Character);
            double startage = 1.8;
            double feesage = 1.3;
            double totalwidth = 2;
            // Both branches keep the same count and amount widths. Only the total column narrows
            // from 2 to 1.7 characters, while the region column gets 0.9.
            if (PrintRegion) {
                startage = 1.8;
                feesage = 1.3;
                totalwidth = 1.7;
                rt_Template.Cols[1].Width = new Unit(0.9, UnitTypeEnum.Character);
            }
            rt_Template.Cols[2].Width = new Unit(feesage, UnitTypeEnum.Character);
            rt_Template.Cols[3].Width = new Unit(startage, UnitTypeEnum.Character);
            rt_Template.Cols[4].Width = new Unit(feesage, UnitTypeEnum.Character);
            rt_Template.Cols[5].Width = new Unit(startage, UnitTypeEnum.Character);
            rt_Template.Cols[6].Width = new Unit(feesage, UnitTypeEnum.Character);
            rt_Template.Cols[7].Width = new Unit(startage, UnitTypeEnum.Character);

            // With fee items the layout ends with a 0.1-wide gap at column 8, extra fees at 9, the
            // total at 10 and a 0.5 margin at 11. Without them the total sits at 8 and the margin
            // at 9.
            if (competition.FeeItems.Any())
            {
                rt_Template.Cols[8].Width = new Unit(0.1, UnitTypeEnum.Character);
                rt_Template.Cols[9].Width = new Unit(startage, UnitTypeEnum.Character);
                rt_Template.Cols[10].Width = new Unit(totalwidth, UnitTypeEnum.Character);
                rt_Template.Cols[11].Width = new Unit(0.5, UnitTypeEnum.Character);
            }
            else
            {
                rt_Template.Cols[8].Width = new Unit(totalwidth, UnitTypeEnum.Character);
                rt_Template.Cols[9].Width = new Unit(0.5, UnitTypeEnum.Character);
            }
        }

        public bool PrintRegion { get; set; }
        public PrintOptions Options { get; set; }

        public override RenderObject GetCurrentLine()
        {
            int targetline = 0;
            Club c = clubs[CurrentLineIndex];

            rt_Data.Cells[targetline, 0].RenderObject = new RenderText(c.Name, defaultfont, AlignHorzEnum.Left);

            // Only Single competitors with Gender Male count here. The female and team sums below
            // use their own filters, so a competitor matching none of the three adds nothing to
            // columns 2 to 7.
            int maleCount = c.Competitors.Where(oc=> oc.Type == CompetitorType.Single && oc.Gender == Gender.Male).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            decimal maleFees = c.Competitors.Where(oc=> oc.Type == CompetitorType.Single && oc.Gender == Gender.Male).Sum(oc => oc.getFee(Options.FeePaymentState));
            if (PrintRegion)
            {
                // The region cell is filled only when the constructor gave column 1 a width.
                rt_Data.Cells[targetline, 1].RenderObject = new RenderText(c.Region, defaultfont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[targetline, 2].RenderObject = new RenderText(maleCount.ToString() + " " + "norririo.resources:printing:starts".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[targetline, 3].RenderObject = new RenderText(maleFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

            int femaleCount = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Female).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            decimal femaleFees = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Female).Sum(oc => oc.getFee(Options.FeePaymentState));
            rt_Data.Cells[targetline, 4].RenderObject = new RenderText(femaleCount.ToString() + " " + "norririo.resources:printing:starts".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[targetline, 5].RenderObject = new RenderText(femaleFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

            int teamCount = c.Competitors.Where(oc=> oc.Type == CompetitorType.Team).Sum(oc => oc.GetFeeStartsCount(Options.FeePaymentState));
            decimal teamFees = c.Competitors.Where(oc=> oc.Type == CompetitorType.Team).Sum(oc => oc.getFee(Options.FeePaymentState));
            rt_Data.Cells[targetline, 6].RenderObject = new RenderText(teamCount.ToString() + " " + "norririo.resources:printing:starts".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[targetline, 7].RenderObject = new RenderText(teamFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);

            // Unlike the three groups above, extra fees are summed over all of the club's
            // competitors, whatever their type or gender.
            decimal competitorExtraFees = c.Competitors.Sum(oc => oc.getExtraFeeList(Options.FeePaymentState).Sum(f=>f.Value));
            // For example, 20.00 male, 15.00 female, 30.00 team and 5.00 extra fees give a total
            // of 70.00.
            decimal totalFees = maleFees + teamFees + femaleFees + competitorExtraFees;

            // This repeats the constructor's FeeItems check, so the total lands in column 10 or 8
            // to match the template. The extra-fee sum still counts toward the total when its
            // column is absent.
            if (competition.FeeItems.Any())
            {
                rt_Data.Cells[targetline, 9].RenderObject = new RenderText(competitorExtraFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[targetline, 10].RenderObject = new RenderText(totalFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
            }
            else
            {
                rt_Data.Cells[targetline, 8].RenderObject = new RenderText(totalFees.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), defaultfont, AlignHorzEnum.Right);
            }

            // Spacing
            rt_Data.Cells[targetline, 0].RenderObject.Style.Spacing = normalLineOffset;
            return rt_Data;
        }
    }
}
