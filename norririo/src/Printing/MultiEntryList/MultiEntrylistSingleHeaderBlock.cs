/*
 * Builds the page header for a start or result list of a multi-entry round: a round heading
 * followed by a one-row bordered table of column captions. The constructor takes round, squad and
 * options from the print container, and getContentBlock later reads them to decide which optional
 * columns (class, squad, season/personal best or other values) appear. The column positions move
 * right by one when the class column is on, so the width and caption code share the same offset.
 * When the round has no multi entries, an empty area is returned and nothing is drawn.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.MultiEntryList
{
    /// <summary>
    /// Header block for Results or starting lists for multi events
    /// </summary>
    public class MultiEntrylistSingleHeaderBlock : BlockbasedPrintBlock
    {
        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }
        private PrintOptions _options;


        /// <summary>
        /// Takes Squad and Round from the container once at construction, so reassigning them on
        /// the container afterwards does not change this block. The block is also marked as a
        /// header.
        /// </summary>
        public MultiEntrylistSingleHeaderBlock(Printings.PrintContainer printContainer, PrintOptions options)
        {
            lpc = printContainer;
            _options = options;
            squad = lpc.Squad;
            round = lpc.Round;
            this.Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            // Only the squad-column branch below sets this; it later decides whether the squad
            // caption is written.
            bool showAwgTeam = false;
            var ro = new RenderArea();
            //if there are no multi entries, do not print a page

            if (round.MultiEntries.Count == 0)
            {
                return ro;
            }

            ro.Children.Add(HeaderFooterHelper.getRoundHeaderNoWind(lpc.Round, lpc.Class, lpc.Squad, _options.ResolveCategories, false));

            // One caption row with nine columns (0–8). The highest index written is 7 +
            // additionalCols, so column 8 is only used when the class column is on.
            var table = new RenderTable(1, 9);
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            table.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            table.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            // Shifts every column after the year column right by one when the class column is
            // shown. For example, with ClassColumn on, the nation caption moves from column 3 to
            // column 4.
            int additionalCols = 0;
            if (_options.ClassColumn)
            {
                additionalCols = 1;
                table.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }
            table.Cols[3 + additionalCols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            // The squad column appears only if the option is on, the container is not limited to
            // one squad, and the round actually has squads. Otherwise the club/team column takes
            // the wider 8 cm and the column after it gets no width or caption here.
            if (_options.SquadColumn && squad == null)
            {
                if (round?.RoundSquads != null && round.RoundSquads.Count > 0)
                {
                    table.Cols[4 + additionalCols].Width = new Unit(6, UnitTypeEnum.Cm);
                    table.Cols[5 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
                    showAwgTeam = true;
                }
                else
                {
                    table.Cols[4 + additionalCols].Width = new Unit(8, UnitTypeEnum.Cm);
                }
            }
            else
            {
                table.Cols[4 + additionalCols].Width = new Unit(8, UnitTypeEnum.Cm);
            }
            // The two value columns always get widths, even when ValueSelection is None and they
            // stay without captions. With the class column on and squads shown, the layout is
            // nation 4, club 5, squad 6, SB 7, PB 8.
            table.Cols[6 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
            table.Cols[7 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
            table.Rows[0].Style.Borders.All = PrintBlock.thinLine;


            // The bib caption is only printed when bibs are official; otherwise the column keeps a
            // single blank as its caption.
            if (round.Event.Competition.BibsOfficial)
            {
                table.Cells[0, 0].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else
            {
                table.Cells[0, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.boldFont);
            table.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), PrintBlock.boldFont, AlignHorzEnum.Center);
            if (_options.ClassColumn)
            {
                table.Cells[0, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 3 + additionalCols].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);

            table.Cells[0, 4 + additionalCols].RenderObject = new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), PrintBlock.boldFont);
            if (showAwgTeam)
            {
                table.Cells[0, 5 + additionalCols].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:squad"), PrintBlock.boldFont);
            }
            // None leaves both value captions empty. Both SB/PB variants label them season best
            // and personal best, and any other selection uses the "ev" and "info" captions.
            if (_options.ValueSelection != ValueSelection.None)
            {
                if (_options.ValueSelection == ValueSelection.SBandPB || _options.ValueSelection == ValueSelection.SBandPBWithRanking)
                {
                    table.Cells[0, 6 + additionalCols].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), PrintBlock.boldFont, AlignHorzEnum.Center);
                    table.Cells[0, 7 + additionalCols].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    table.Cells[0, 6 + additionalCols].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), PrintBlock.boldFont, AlignHorzEnum.Center);
                    table.Cells[0, 7 + additionalCols].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
            }
            ro.Children.Add(table);

            ro.SplitVertBehavior = SplitBehaviorEnum.DefaultWhilePrinting;
            return ro;
        }
    }
}
