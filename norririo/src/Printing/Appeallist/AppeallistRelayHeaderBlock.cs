/*
 * Builds the heading part of a relay appeal list. For a round without real competing single
 * entries it returns an empty area. Otherwise it returns a round header with registration and call
 * room times, followed by a one-row table of column titles. The widths and the class offset repeat
 * those of AppeallistRelayContentBlock, and the titles follow the same ValueSelection branches, so
 * each heading sits above its data cell.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.competition.Helper;

namespace norririo.Printing.Appeallist
{
    public class AppeallistRelayHeaderBlock :
        BlockbasedPrintBlock
    {
        private readonly bool classColumn;
        private readonly ValueSelection vs;
        private readonly PrintOptions options;

        public AppeallistRelayHeaderBlock(
            Printings.PrintContainer printContainer,
            PrintOptions options)
        {
            this.options = options;

            vs = options.ValueSelection;
            classColumn = options.ClassColumn;
            lpc = printContainer;
            round = lpc.Round;

            this.Type = PrintBlockType.Content;

            // Continue is passed on to the round header helper in getContentBlock.
            Continue = false;
        }

        public Round round { get; set; }

        public Printings.PrintContainer lpc { get; set; }

        /// <summary>
        /// Ausgewählter Start wegen des Athletenfilters im Vorlauf
        /// </summary>
        public SquadStart squad { get; set; }


        public override RenderObject getContentBlock()
        {
            var complete = new RenderArea();

            // Returning an empty area here prints neither the round header nor the column titles.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return complete;
            }

            // The print options decide whether registration and call room times appear and whether
            // categories are resolved.
            complete.Children.Add(HeaderFooterHelper.getRoundHeaderCallRegistration(lpc.Round, lpc.Class, lpc.Squad, options.PrintRegistrationTimeHeader, options.PrintCallroomTimeHeader, options.ResolveCategories, Continue));

            // Headings
            var top = new RenderTable { Name = "rttop" };

            // These widths must stay equal to the relay content block's template, or headings and
            // data drift apart.
            top.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);   // Checkbox
            top.Cols[1].Width = new Unit(5, UnitTypeEnum.Centimeter);   // Name
            top.Cols[2].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Centimeter) : new Unit(1.5, UnitTypeEnum.Centimeter);
            var fix = 0;
            if (classColumn)
            {
                fix = 1;
                top.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            top.Cols[3 + fix].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            top.Cols[4 + fix].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Centimeter) : new Unit(5, UnitTypeEnum.Centimeter);
            top.Cols[5 + fix].Width = new Unit(2, UnitTypeEnum.Centimeter);
            top.Cols[6 + fix].Width = new Unit(4, UnitTypeEnum.Centimeter);

            // Row 0 gets border lines from the shared helper, which separate the titles from the
            // data below.
            PrintBlock.SetBorderLinings(top.Rows[0]);

            // Columns 0 and 2 get no title. Column 0 sits above the checkboxes, and column 2 is
            // covered by the name in the data rows.
            top.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);

            if (classColumn)
            {
                top.Cells[0, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
            }
            top.Cells[0, 3 + fix].RenderObject = new RenderText(round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null, boldFont, AlignHorzEnum.Center);
            // On international printouts the club or team title is blank, matching the empty cells
            // in the data rows.
            top.Cells[0, 4 + fix].RenderObject = round.Event.Competition.IsInternationalPrintout ? new RenderText("", boldFont) { } : new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
            // ValueSelection.None leaves columns 5 + fix and 6 + fix without titles. The other
            // branches mirror the content block: SBandPB titles both columns, while the
            // championship order uses only column 5 + fix.
            if (this.vs != ValueSelection.None)
            {
                if (this.vs == ValueSelection.SBandPB)
                {
                    top.Cells[0, 5 + fix].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), boldFont, AlignHorzEnum.Center);
                    top.Cells[0, 6 + fix].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), boldFont, AlignHorzEnum.Center);
                }
                else if (this.vs == ValueSelection.SwissAthleticsChampionshipOrder)
                {
                    top.Cells[0, 5 + fix].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:SwissAthleticsChampionshipOrderShort"), boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    top.Cells[0, 5 + fix].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), boldFont, AlignHorzEnum.Center);
                    if (vs != ValueSelection.EntryValueWithoutInfo)
                    {
                        top.Cells[0, 6 + fix].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), boldFont, AlignHorzEnum.Center);
                    }
                }
            }
            complete.Children.Add(top);

            // Lets the area be split across pages if it does not fit.
            complete.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return complete;
        }
    }
}
