/*
 * Builds the column header for a single-event confirmation list: a round header, then one caption
 * row whose columns line up with InternationalConfirmationlistSingleContentBlock. The column
 * widths and the one-column shift for the optional class column are the same as in that block's
 * template, so header and data layout must change together. Rendering happens in getContentBlock,
 * which reads the round, club and class from the print container given to the constructor. The
 * value selection picks the last two captions.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.InternationalConfirmationlist
{
    public class InternationalConfirmationlistSingleHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// When true, column 5 carries the class caption and every caption from nation onward moves
        /// one column to the right.
        /// </summary>
        private readonly bool classColumn;
        private readonly ValueSelection vs;


        public InternationalConfirmationlistSingleHeaderBlock(Printings.PrintContainer printContainer, bool showClassColumn,
            ValueSelection vs)
        {
            this.vs = vs;
            lpc = printContainer;
            classColumn = showClassColumn;
            squad = lpc.Squad;
            round = lpc.Round;
            Type = PrintBlockType.Header;
            Continue = false;
        }

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }


        public override RenderObject getContentBlock()
        {
            var rao = new RenderArea();
            // An empty area is returned when the round has no real competing single entries, so no
            // header is printed at all.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return rao;
            }

            // The club name stays empty when the container has no club, and that empty text goes
            // to the round header.
            var verein = "";
            if (lpc.Club != null)
            {
                verein = lpc.Club.Name;
            }

            rao.Children.Add(HeaderFooterHelper.getRoundHeaderNoWindNoCount(lpc.Round, verein, false, false, lpc.Class,
                Continue));
            // The table is created with one row and eight columns; widths are then set up to
            // column 9 + catToAdd.
            RenderTable rt_header = new RenderTable(1, 8);
            rt_header.Name = "rttop";
            rt_header.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[3].Width = new Unit(5, UnitTypeEnum.Centimeter);
            // Birth-date column: 3 cm on international printouts, 1.5 cm otherwise, as in the
            // content block.
            rt_header.Cols[4].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(3, UnitTypeEnum.Centimeter)
                : new Unit(1.5, UnitTypeEnum.Centimeter);

            // Example: with the class column on, nation is column 7, club/team 8 and the value
            // captions 9 and 10. With it off, they are 6, 7, 8 and 9.
            int catToAdd = 0;
            if (classColumn)
            {
                catToAdd = 1;
                rt_header.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }

            rt_header.Cols[6 + catToAdd].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[7 + catToAdd].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(1, UnitTypeEnum.Centimeter)
                : new Unit(5, UnitTypeEnum.Centimeter);
            rt_header.Cols[8 + catToAdd].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_header.Cols[9 + catToAdd].Width = new Unit(3, UnitTypeEnum.Centimeter);


            PrintBlock.SetBorderLinings(rt_header.Rows[0]);
            rt_header.Cells[0, 0].RenderObject = new RenderText(
                NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:confirm"), PrintBlock.boldFont,
                AlignHorzEnum.Center);
            rt_header.Cells[0, 1].RenderObject = new RenderText(
                NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_confirm"), PrintBlock.boldFont,
                AlignHorzEnum.Center);
            // The bib caption appears only for official bibs, just as the content block prints a
            // blank bib otherwise.
            if (round.Event.Competition.BibsOfficial)
            {
                rt_header.Cells[0, 2].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event),
                    PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else
            {
                rt_header.Cells[0, 2].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Center);
            }

            rt_header.Cells[0, 3].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"),
                    PrintBlock.boldFont);
            // The caption for birth date or year is chosen per event by PrintHelper.
            rt_header.Cells[0, 4].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event),
                PrintBlock.boldFont, AlignHorzEnum.Center);
            if (classColumn)
            {
                rt_header.Cells[0, 5].RenderObject = new RenderText(
                    NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont,
                    AlignHorzEnum.Center);
            }

            rt_header.Cells[0, 6 + catToAdd].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(),PrintBlock.boldFont,AlignHorzEnum.Center);
                    // International printouts get no club/team caption, matching the empty data
                    // cells and the 1 cm column.
                    rt_header.Cells[0, 7 + catToAdd].RenderObject = round.Event.Competition.IsInternationalPrintout
                ? new RenderText("", PrintBlock.boldFont)
                : new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event),
                    PrintBlock.boldFont);

            // None leaves the two value columns uncaptioned. SBandPB labels them season and
            // personal best, and any other selection labels them entry value and info.
            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    rt_header.Cells[0, 8 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                    rt_header.Cells[0, 9 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                }
                else
                {
                    rt_header.Cells[0, 8 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                    rt_header.Cells[0, 9 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                }
            }


            rao.Children.Add(rt_header);
            // Because the area never splits vertically, the round header and the caption row stay
            // on the same page.
            rao.SplitVertBehavior = SplitBehaviorEnum.Never;
            return rao;
        }
    }
}
