/*
 * Builds the header printed above the result rows of a whole round rather than one heat group. It
 * shows either a normal round heading with qualification info, or an alternative-evaluation
 * heading named after that evaluation. Below that comes one column-title row that uses the same
 * 20-column grid and optional reaction-time and class spans as
 * ResultlistSingleRunContentRoundBlock. It always prints in portrait. If there are no entries and
 * no alternative-evaluation entries, an empty area is returned.
 */
using C1.C1Preview;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.Printing.Resultlist;

namespace norririo.Printing.Startlist
{
    public class ResultlistSingleRunHeaderRoundBlock : BlockbasedPrintBlock
    {
        private readonly bool isChild;
        private readonly bool resolveCategories;

        public ResultlistSingleRunHeaderRoundBlock(Round round, Printings.PrintContainer ptc, bool resolveCategories)
        {
            this.round = round;
            this.resolveCategories = resolveCategories;
            this.PrintContainer = ptc;
            this.Class = ptc.Class;
            this.Type = PrintBlockType.Header;
            this.Landscape = false;
            this.Continue = false;
            this.isChild = ptc.IsChild;
        }

        public Round round { get; set; }

        public Class Class { get; set; }
        public Printings.PrintContainer PrintContainer { get; set; }
        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // Alternative mode needs both the evaluation and at least one of its entries; an
            // evaluation with an empty entry list falls back to the normal heading.
            bool useAlternativeEvaluation = PrintContainer.AlternativeEvaluation != null && PrintContainer.AlternativeEvaluationSingleEntries != null && PrintContainer.AlternativeEvaluationSingleEntries.Any();
            // Returns the empty area only when both sources are empty; either plain entries or
            // alternative entries are enough to draw the header.
            if (!(PrintContainer.Entries != null && PrintContainer.Entries.Any()) && !useAlternativeEvaluation)
            {
                return ra;
            }

            // The alternative heading passes the evaluation's name and leaves out qualification
            // info, since the content rows blank qualification in that mode.
            if (useAlternativeEvaluation)
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, PrintContainer.AlternativeEvaluation.Name, this.isChild, this.resolveCategories, PrintContainer.Timeslot));
            }
            else
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, null, this.isChild, this.resolveCategories, PrintContainer.Timeslot));
                ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            }

            //Header line
            RenderTable rt_top = new RenderTable();
            rt_top.Name = "rttop";
            rt_top.StretchColumns = StretchTableEnum.Columns;
            rt_top.ColumnSizingMode = TableSizingModeEnum.Ratio;
            rt_top.Width = new Unit(19, UnitTypeEnum.Document);
            rt_top.Clip = false;

            for (int i = 0; i < 20; i++)
            {
                rt_top.Cols[i].Width = new Unit(1, UnitTypeEnum.Document);
            }
            PrintBlock.SetBorderLinings(rt_top.Rows[0]);

            bool isInternational = round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout;
            base.SetAthleteEventFirstBaseLine(rt_top, round?.Event?.Competition.ToSelectedNationTextHeader(), PrintHelper.GetClubOrTeamHeaderText(round?.Event), isInternational);

            // Same narrowing as the content rows: column 11 in the international layout, otherwise
            // the club cell at 9, freeing column 13 for the reaction-time title.
            if (round?.Event != null && round.Event.UseFalseStart && PrintContainer.PrintReactionTimes)
            {
                if (isInternational)
                {
                    rt_top.Cells[0, 11].SpanCols = 2;
                }
                else
                {
                    rt_top.Cells[0, 9].SpanCols = 4;
                }

                RenderText rt = new RenderText("w".Localize("printing:reaction_time_short"), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_top.Cells[0, 13].RenderObject = rt;
            }

            // Runs after the reaction-time check, so its narrower span wins when both options are
            // on.
            if (PrintContainer.PrintClassColumn)
            {
                if (isInternational)
                {
                    rt_top.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rt_top.Cells[0, 9].SpanCols = 3;
                }
                rt_top.Cells[0, 12].RenderObject = new RenderText("t".Localize("printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Right);
                rt_top.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }

            //Result
            rt_top.Cells[0, 17].Area.Children.Add(new RenderText(" ", PrintBlock.boldFont));
            string resultField = "";
            // The qualification flag is left out both in the last round and in alternative mode,
            // so the title reads only the points text, or is empty, when neither applies.
            if (round.Event.LastRound != round && !useAlternativeEvaluation)
            {
                resultField += "t".Localize("printing:qualification_flag");
                if (PrintContainer.printPoints)
                {
                    resultField += "/";
                }
            }
            if (PrintContainer.printPoints)
            {
                resultField += "t".Localize("printing:points");
            }
            rt_top.Cells[0, 18].RenderObject = new RenderText(resultField + "", PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_top.Cells[0, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            rt_top.Cells[0, 18].SpanCols = 2;

            // Tries
            ResultListHelper.FillTriesHeaderIfApplicable(rt_top, this.round, PrintContainer);


            ra.Children.Add(rt_top);
            // Never splitting keeps the heading and column titles together on one page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
