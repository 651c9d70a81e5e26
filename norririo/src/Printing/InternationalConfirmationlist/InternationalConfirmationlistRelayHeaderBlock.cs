/*
 * Builds the column header for a relay confirmation list: a round header from HeaderFooterHelper,
 * then a one-row table of column captions. The constructor only stores the print container, the
 * class-column flag and the value selection. All rendering happens when getContentBlock is called,
 * which reads the round, club and class from that container. Columns after the optional class
 * column move one place right, and the value selection decides the last two captions.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.InternationalConfirmationlist
{
    public class InternationalConfirmationlistRelayHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// When true, column 4 carries the class caption and every later caption moves one column
        /// to the right.
        /// </summary>
        private readonly bool classColumn;
        /// <summary>
        /// Picks the last two captions: None leaves them empty, SBandPB labels them season and
        /// personal best, and any other value labels them entry value and info.
        /// </summary>
        private readonly ValueSelection vs;


        public InternationalConfirmationlistRelayHeaderBlock(Printings.PrintContainer printContainer, bool showClassColumn,
            ValueSelection vs)
        {
            this.vs = vs;
            classColumn = showClassColumn;
            lpc = printContainer;
            // The round is read from the container once here. getContentBlock uses this copy for
            // the empty check and the widths, but passes lpc.Round to the round header.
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
            // With no real competing single entries, an empty area is returned, so neither the
            // round header nor the caption row is printed.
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
            RenderTable rt_header = new RenderTable();
            rt_header.Name = "rttop";
            rt_header.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[2].Width = new Unit(5, UnitTypeEnum.Centimeter);
            // Column 3 is 3 cm on international printouts and 1.5 cm otherwise.
            rt_header.Cols[3].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(3, UnitTypeEnum.Centimeter)
                : new Unit(1.5, UnitTypeEnum.Centimeter);

            // catToAdd is 0 or 1 and shifts every column after the optional class column. Example:
            // with the class column on, the nation caption lands in column 5, club/team in 6 and
            // the value captions in 7 and 8. With it off, they are 4, 5, 6 and 7.
            int catToAdd = 0;
            if (classColumn)
            {
                catToAdd = 1;
                rt_header.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }

            rt_header.Cols[4 + catToAdd].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            // The club/team column narrows to 1 cm on international printouts, where its caption
            // below is left empty.
            rt_header.Cols[5 + catToAdd].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(1, UnitTypeEnum.Centimeter)
                : new Unit(5, UnitTypeEnum.Centimeter);
            rt_header.Cols[6 + catToAdd].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_header.Cols[7 + catToAdd].Width = new Unit(4, UnitTypeEnum.Centimeter);


            // Border linings are applied to the caption row only.
            PrintBlock.SetBorderLinings(rt_header.Rows[0]);
            rt_header.Cells[0, 0].RenderObject = new RenderText(
                NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:confirm"), PrintBlock.boldFont,
                AlignHorzEnum.Center);
            rt_header.Cells[0, 1].RenderObject = new RenderText(
                NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_confirm"), PrintBlock.boldFont,
                AlignHorzEnum.Center);
            rt_header.Cells[0, 2].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"),
                    PrintBlock.boldFont);
            if (classColumn)
            {
                rt_header.Cells[0, 4].RenderObject = new RenderText(
                    NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont,
                    AlignHorzEnum.Center);
            }

            // The nation caption comes from the competition's selected nation display.
            rt_header.Cells[0, 4 + catToAdd].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(),PrintBlock.boldFont,AlignHorzEnum.Center);
            rt_header.Cells[0, 5 + catToAdd].RenderObject = new RenderText(
                                round.Event.Competition.IsInternationalPrintout == true
                    ? ""
                    : PrintHelper.GetClubOrTeamHeaderText(round?.Event), PrintBlock.boldFont);

            // With ValueSelection.None the last two columns keep their widths but get no caption.
            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    rt_header.Cells[0, 6 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                    rt_header.Cells[0, 7 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                }
                else
                {
                    rt_header.Cells[0, 6 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                    rt_header.Cells[0, 7 + catToAdd].RenderObject = new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), PrintBlock.boldFont,
                        AlignHorzEnum.Center);
                }
            }


            rao.Children.Add(rt_header);
            // Because the area never splits vertically, the round header and the caption row stay
            // together on one page.
            rao.SplitVertBehavior = SplitBehaviorEnum.Never;
            return rao;
        }
    }
}
