/*
 * Builds the heading of a result-list section for one round: the round header, then a single
 * header row whose columns line up with the competitor rows beneath it. The block returns an empty
 * area when the print container has neither regular entries nor entries for an alternative
 * evaluation. With an alternative evaluation, the round header carries that evaluation's name and
 * the qualification info is left out. Optional columns for reaction time, class, qualification
 * flag, points and attempts are switched on by the print container's flags.
 */
using System;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.Printing.Resultlist;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class ResultlistRelayRunHeaderRoundBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Copied from the print container at construction and passed to the round header helper.
        /// </summary>
        private readonly bool isChild;
        private readonly bool resolveCategories;

        /// <summary>
        /// Marks the block as a portrait header that is not a continuation; the false Continue
        /// value is also what the round header helper receives.
        /// </summary>
        public ResultlistRelayRunHeaderRoundBlock(Round round, Printings.PrintContainer ptc, bool resolveCategories) : base()
        {
            this.round = round;
            this.resolveCategories = resolveCategories;
            PrintContainer = ptc;

            Class = ptc.Class;

            Type = PrintBlockType.Header;
            Landscape = false;
            Continue = false;
            isChild = ptc.IsChild;
        }

        public Round round { get; set; }
        public Class Class { get; set; }
        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea area = new RenderArea();

            // An alternative evaluation only counts when the evaluation object is set and its
            // single-entry list is non-null and holds at least one entry.
            bool alternativeExist = PrintContainer.AlternativeEvaluation != null
                                    && PrintContainer.AlternativeEvaluationSingleEntries != null
                                    && PrintContainer.AlternativeEvaluationSingleEntries.Any();

            if (!((PrintContainer.Entries != null && PrintContainer.Entries.Any()) || alternativeExist))
            {
                // Without this early return, a heading would be printed for a squad or round that
                // has no rows under it.
                return area; // keine Entries in der aktuellen Squad/Round, also auch keine Blocks
            }

            if (alternativeExist)
            {
                // The alternative evaluation's name is passed to the round header, and no
                // qualification info is added in this branch.
                area.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue,
                                                                             Class,
                                                                             PrintContainer.AlternativeEvaluation.Name,
                                                                             isChild, resolveCategories,
                                                                             PrintContainer.Timeslot));
            }
            else
            {
                area.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue,
                                                                             Class,
                                                                             null, isChild, resolveCategories,
                                                                             PrintContainer.Timeslot));
                // Qualification info is added only for regular results, never for an alternative
                // evaluation.
                area.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            }

            // Twenty columns of one unit each share a 19-unit width, so cell indexes here work as
            // grid positions that the content rows reuse.
            RenderTable topTable = new RenderTable();
            topTable.Name = "rttop";
            topTable.StretchColumns = StretchTableEnum.LastVectorOnPage;
            topTable.ColumnSizingMode = TableSizingModeEnum.Auto;
            topTable.Width = new Unit(19, UnitTypeEnum.Document);
            topTable.Clip = false;

            for (int z = 0; z < 20; z++) // set relative widths
            {
                topTable.Cols[z].Width = new Unit(1, UnitTypeEnum.Document);
            }

            SetBorderLinings(topTable.Rows[0]);

            bool IsInternationalPrintout =
                round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout;

            SetAthleteEventFirstBaseLine(
                topTable,
                round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(round.Event.Competition),
                PrintHelper.GetClubOrTeamHeaderText(round?.Event),
                IsInternationalPrintout,
                true,
                false);
            
            // Widening the club header and then writing column 13 frees that cell for the reaction
            // time label. Nationally the club cell spans 9 to 12; internationally cell 11 spans 11
            // to 12.
            if (round?.Event != null && round.Event.UseFalseStart && PrintContainer.PrintReactionTimes)
            {
                if (IsInternationalPrintout)
                {
                    topTable.Cells[0, 11].SpanCols = 2;
                }
                else
                {
                    topTable.Cells[0, 9].SpanCols = 4;
                }

                RenderText rtreac = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:reaction_time_short"), boldFont, AlignHorzEnum.Right);
                topTable.Cells[0, 13].RenderObject = rtreac;
            }

            // Runs after the reaction time step and narrows the same span again to free column 12.
            // Nationally with both options, club covers 9 to 11, class is 12 and reaction time is
            // 13.
            if (PrintContainer.PrintClassColumn)
            {
                if (IsInternationalPrintout)
                {
                    topTable.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    topTable.Cells[0, 9].SpanCols = 3;
                }

                topTable.Cells[0, 12].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass", null, null),boldFont,AlignHorzEnum.Center);
                topTable.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }

            topTable.Cells[0, 17].Area.Children.Add(new RenderText(@" ", boldFont));
            // hd gets the qualification-flag text only before the last round and only without an
            // alternative evaluation. Points text follows after a "/" separator, for example flag
            // text + "/" + points text, or the points text alone in a final.
            string hd = "";
            if (round.Event.LastRound != round && !alternativeExist)
            {
                hd += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (PrintContainer.printPoints) { hd += "/"; }
            }
            if (PrintContainer.printPoints)
            {
                hd += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }

            // Cell 18 spans columns 18 and 19 and keeps the same right offset as the content rows,
            // so the heading sits over their values.
            topTable.Cells[0, 18].RenderObject = new RenderText(hd, boldFont, AlignHorzEnum.Right);
            topTable.Cells[0, 18].RenderObject.Style.Spacing = lastColRightOffset;
            topTable.Cells[0, 18].SpanCols = 2;

            // Called after the base cells are filled, so it can add the attempt headings to the
            // finished row.
            ResultListHelper.FillTriesHeaderIfApplicable(topTable, round, PrintContainer);

            area.Children.Add(topTable);
            // Never splitting vertically keeps the round header and its column row together on one
            // page.
            area.SplitVertBehavior = SplitBehaviorEnum.Never;
            return area;
        }
    }
}
