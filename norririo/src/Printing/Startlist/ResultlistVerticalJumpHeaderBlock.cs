/*
 * Builds the header for a vertical-jump result list: a round or heat-group title block followed by
 * a table of column headings. The column headings use the same column indexes and spans as
 * ResultlistVerticalJumpContentBlock, so the headings line up with the entry rows. In detailed
 * mode, rows of height values are added below the headings, wrapped after thirteen per row as the
 * entry try rows are. Nothing is rendered when the container has neither entries nor
 * alternative-evaluation entries.
 */
using C1.C1Preview;
using System.Drawing;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using norririo.Printing;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class ResultlistVerticalJumpHeaderBlock : BlockbasedPrintBlock
    {
        private readonly bool isChild;
        private readonly bool resolveCategories;
        

        /// <summary>
        /// The round is taken from the heat group when one is given, otherwise from the print
        /// container.
        /// </summary>
        public ResultlistVerticalJumpHeaderBlock(HeatGroup heatgroup, Printings.PrintContainer ptc, bool resolveCategories)
        {
            this.resolveCategories = resolveCategories;
            this.heatgroup = heatgroup;
            if (heatgroup != null)
            {
                round = heatgroup.Round;
            }
            else
            {
                round = ptc.Round;
            }

            PrintContainer = ptc;
            Class = ptc.Class;
            Type = PrintBlockType.Header;
            Continue = false;
            isChild = ptc.IsChild;
        }

        public Round round { get; set; }

        public Class Class { get; set; }

        public HeatGroup heatgroup { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            var block = new RenderArea();

            // Alternative mode needs both an evaluation and at least one alternative entry; this
            // choice sets the title text, whether qualification info is shown and how the remarks
            // heading is built.
            var hasAlternative = PrintContainer.AlternativeEvaluation != null &&
                                 PrintContainer.AlternativeEvaluationSingleEntries != null &&
                                 PrintContainer.AlternativeEvaluationSingleEntries.Any();
            var hasEntries = PrintContainer.Entries != null && PrintContainer.Entries.Any();
            // An empty RenderArea is returned when there is nothing to list, so no orphan header
            // is printed.
            if (!hasEntries && !hasAlternative)
            {
                return block;
            }

            // A heat group gets the header with wind info. Otherwise the round header carries the
            // round name plus qualification info, or the alternative evaluation's name with no
            // qualification info.
            if (heatgroup != null)
            {
                block.Children.Add(HeaderFooterHelper.getRoundHeaderHeatgroupWind(heatgroup, Class, Continue, isChild,
                    resolveCategories));
            }
            else
            {
                if (!hasAlternative)
                {
                    block.Children.Add(
                        HeaderFooterHelper.getRoundHeaderNoWindNoCount(PrintContainer.Round, round.Name, resolveCategories, isChild, Class,
                            Continue));
                    block.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
                }
                else
                {
                    block.Children.Add(
                        HeaderFooterHelper.getRoundHeaderNoWindNoCount(PrintContainer.Round,
                            PrintContainer.AlternativeEvaluation.Name, resolveCategories, isChild, Class, Continue));
                }
            }

            // tabellenkopf
            var rt = new RenderTable();
            rt.Name = "rttop";
            rt.StretchColumns = StretchTableEnum.LastVectorOnPage;
            rt.ColumnSizingMode = TableSizingModeEnum.Fixed;
            rt.Width = new Unit(19, UnitTypeEnum.Document);
            rt.Clip = false;
            // Twenty fixed columns of one document unit each, indexed 0 to 19 like the content
            // rows.
            for (var c = 0; c < 20; c++)
            {
                rt.Cols[c].Width = new Unit(1, UnitTypeEnum.Document);
            }

            PrintBlock.SetBorderLinings(rt.Rows[0]);
            // Null checks pass null or false to the base-line helper when the round has no event
            // or competition.
            SetAthleteEventFirstBaseLine(rt, round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null,
                PrintHelper.GetClubOrTeamHeaderText(round?.Event),
                round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout);

            // Same span changes as the content block, freeing column 12 for the class heading.
            if (PrintContainer.PrintClassColumn)
            {
                if (round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout)
                {
                    rt.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rt.Cells[0, 9].SpanCols = 3;
                }

                rt.Cells[0, 12].RenderObject =
                    new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
                rt.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }

            if (round.Event.LastRound != round)
            {
                rt.Cells[0, 17].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag"), smallerBoldFont);
            }

            // The remarks heading mirrors the content cell. Before the last round and outside
            // alternative mode it reads "qualification/points" when points are printed, or only
            // the qualification flag otherwise.
            var erg = "";
            if (round.Event.LastRound != round && !hasAlternative)
            {
                erg += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (PrintContainer.printPoints)
                {
                    erg += "/";
                }
            }

            if (PrintContainer.printPoints)
            {
                erg += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }

            rt.Cells[0, 18].RenderObject = new RenderText(erg, boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 18].RenderObject.Style.Spacing = lastColRightOffset;
            rt.Cells[0, 18].SpanCols = 2;

            // zeile2
            if (round.Event.Competition.DetailedExecution && !PrintContainer.WithoutDetails)
            {
                // Height rows are added only in detailed mode, the same condition that adds try
                // rows to each entry.
                PrintBlock.SetBorderLinings(rt.Rows[1]);

                // höhenangaben
                var heights = heatgroup != null ? heatgroup.Heights.OrderBy(h => h.Order).ToList() : round.GetRoundHeights();
                
                // Heights start in row 1 at column 2; spalte counts the heights placed in the
                // current row.
                var zeile = 1;
                var spalte = 0;
                for (var i = 0; i < heights.Count; i++)
                {
                    PrintBlock.SetBorderLinings(rt.Rows[zeile]);
                    // Heights are printed with two decimals, for example 1.9 becomes "1.90".
                    var heightString = heights[i].Value.ToString("F2");
                    // Jump-off heights get a localized marker and an explicit 8-point bold
                    // sans-serif font instead of boldFont.
                    if (heights[i].IsJumpOff)
                    {
                        heightString += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:jumpOff_marker");
                        rt.Cells[zeile, spalte + 2].RenderObject =
                            new RenderText(heightString, new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold), AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt.Cells[zeile, spalte + 2].RenderObject = new RenderText(heightString, boldFont, AlignHorzEnum.Center);
                    }

                    spalte++;
                    // After thirteen heights the next ones go on a new row starting at column 2,
                    // matching the try cells in the content rows.
                    if (spalte > 12)
                    {
                        zeile++;
                        spalte = 0;
                    }
                }
            }

            block.Children.Add(rt);

            // The header is kept on one page rather than split across pages.
            block.SplitVertBehavior = SplitBehaviorEnum.Never;

            return block;
        }
    }
}
