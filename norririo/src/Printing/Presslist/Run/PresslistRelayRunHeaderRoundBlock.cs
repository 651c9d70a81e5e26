/*
 * Builds the page header for a relay run press list. The header is a round title with wind, squad
 * and timeslot, the round's qualification info and a 20-column caption table. The captions sit at
 * the same column positions as the relay content rows. Room for the optional reaction time and
 * class captions is made by shrinking the nation or club spans. getContentBlock reads only the
 * round and print container captured by the constructor.
 */
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using static norririo.Printing.HeaderFooterHelper;
using System.Windows;

namespace norririo.Printing.Presslist.Run
{
    public class PresslistRelayRunHeaderRoundBlock : BlockbasedPrintBlock
    {
        private readonly bool isChild;
        private readonly bool resolveCategories;
        public PresslistRelayRunHeaderRoundBlock(Round round, Printings.PrintContainer ptc, bool resolveCategories)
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
            RenderArea ra = new RenderArea();
            bool hasAlternateResults = PrintContainer.AlternativeEvaluation != null && PrintContainer.AlternativeEvaluationSingleEntries != null && PrintContainer.AlternativeEvaluationSingleEntries.Any();
            // With neither regular entries nor alternative evaluation entries, an empty area is
            // returned and no header is printed.
            if ((PrintContainer.Entries == null || !PrintContainer.Entries.Any()) && !hasAlternateResults) return ra;
            // When alternative results exist, the title also names the alternative evaluation.
            if (hasAlternateResults)
                ra.Children.Add(getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, $"{LocExtension.GetLocalizedValue<string>("norririo.resources:printing:alternative_evaluation")}: {PrintContainer.AlternativeEvaluation.Name}", isChild, resolveCategories, PrintContainer.Timeslot));
            else
                ra.Children.Add(getRoundHeaderRoundWind(round, PrintContainer.Squad, Continue, Class, null, isChild, resolveCategories, PrintContainer.Timeslot));

            ra.Children.Add(getRoundQualificationInfo(round));

            RenderTable rt_Top = new RenderTable();
            rt_Top.Name = "rttop";
            rt_Top.StretchColumns = StretchTableEnum.LastVectorOnPage;
            rt_Top.ColumnSizingMode = TableSizingModeEnum.Auto;
            rt_Top.Width = new Unit(19, UnitTypeEnum.Cm);
            rt_Top.Clip = false;
            for (int i = 0; i < 20; i++)
            {
                rt_Top.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
            }

            SetBorderLinings(rt_Top.Rows[0]);
            // The international layout flag is computed once because the reaction time and class
            // captions both depend on it.
            bool isInternationPrintout = round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout;
            SetAthleteEventFirstBaseLine(rt_Top, round?.Event?.Competition.ToSelectedNationTextHeader(), PrintHelper.GetClubOrTeamHeaderText(round?.Event), isInternationPrintout, true);

            // The reaction time caption goes at column 13 only when the event has UseFalseStart
            // set and the container asks for reaction times. The cell at 11 or 9 is shortened so
            // that it ends before 13.
            if (round?.Event != null && (round.Event.UseFalseStart && PrintContainer.PrintReactionTimes))
            {
                if (isInternationPrintout)
                {
                    rt_Top.Cells[0, 11].SpanCols = 2;
                }
                else
                {
                    rt_Top.Cells[0, 9].SpanCols = 4;
                }

                RenderText t = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:reaction_time_short"), boldFont, AlignHorzEnum.Right);
                rt_Top.Cells[0, 13].RenderObject = t;
            }

            // This runs after the reaction time step, so when both apply its spans (1 or 3) win.
            // That frees column 12 for the class, while 13 keeps the reaction caption.
            if (PrintContainer.PrintClassColumn)
            {
                if (isInternationPrintout)
                {

                    rt_Top.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rt_Top.Cells[0, 9].SpanCols = 3;
                }

                rt_Top.Cells[0, 12].RenderObject = new RenderText((LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass")), boldFont, AlignHorzEnum.Center);
                rt_Top.Cells[0, 12].RenderObject.Style.WordWrap = false;

            }

            rt_Top.Cells[0, 17].Area.Children.Add(new RenderText(" ", boldFont));

            // The right-hand caption is built as in the vertical jump header: qualification flag
            // before the last round, a slash only when points follow, and then the points caption.
            // In the last round without points it stays empty.
            string lbl = "";
            if (round.Event.LastRound != round)
            {
                lbl += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (PrintContainer.printPoints)
                    lbl += "/";
            }
            if (PrintContainer.printPoints)
            {
                lbl += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }
            rt_Top.Cells[0, 18].RenderObject = new RenderText(lbl, boldFont, AlignHorzEnum.Right);
            rt_Top.Cells[0, 18].RenderObject.Style.Spacing = lastColRightOffset;
            rt_Top.Cells[0, 18].SpanCols = 2;
            ra.Children.Add(rt_Top);

            // Forbidding a vertical split keeps the title, qualification info and captions on one
            // page; the blank line spaces them from the first relay line.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            ra.Children.Add(new RenderText(" ", lineWithSpaceFont));
            return ra;
        }
    }
}
