/*
 * Builds the heading of a relay entry list: the round header from HeaderFooterHelper, then a
 * one-row table of localized column titles whose widths match EntrylistRelayContentBlock. Nothing
 * is drawn when the round has no single entries. Once a call arrives with a height of exactly 1,
 * this and later calls use the continuation form of the round header. Height is fixed, so the
 * layout reserves the same space whether or not anything is drawn.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using Printings = norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class EntrylistRelayHeaderBlock : PrintBlock
    {
        private readonly bool classColumn;
        /// <summary>
        /// Passed unchanged to the round header.
        /// </summary>
        private readonly bool resolveCategories;
        private readonly ValueSelection vs;

        public EntrylistRelayHeaderBlock(Printings.PrintContainer printContainer,
            bool showClassColumn, ValueSelection vs, bool resolveCategories)
        {
            this.vs = vs;
            this.resolveCategories = resolveCategories;
            this.classColumn = showClassColumn;
            this.lpc = printContainer;
            round = lpc.Round;
            this.Type = PrintBlockType.Content;
            // Continue starts false; getContentWithHeight only ever sets it to true, so once set
            // it stays set on this instance.
            this.Continue = false;
        }

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public norririo.competition.SquadStart squad { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ar = new RenderArea();
            // The check uses round.SingleEntries rather than the container's entries; when there
            // are none, an empty area is returned.
            if (round.SingleEntries.Count == 0)
                return ar;
            // A height of exactly 1, within double.Epsilon, selects the continuation form of the
            // round header.
            if (Math.Abs(height - 1D) < double.Epsilon)
            {
                Continue = true;
            }

            ar.Children.Add(HeaderFooterHelper.getRoundHeaderNoWind(lpc.Round, lpc.Class, lpc.Squad, resolveCategories, true, Continue));
            RenderTable t = new RenderTable();
            t.Name = "rttop";
            // These widths mirror the relay content table: a 6 cm name column, no bib or year
            // title, and an optional 1.5 cm class column at index 3.
            t.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            t.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            int cols = 0;
            if (classColumn)
            {
                cols = 1;
                t.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }

            t.Cols[3 + cols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[4 + cols].Width = new Unit(6, UnitTypeEnum.Cm);
            t.Cols[5 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            t.Cols[6 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            // Only the title row receives the border linings.
            SetBorderLinings(t.Rows[0]);
            t.Cells[0, 1].RenderObject =
                new RenderText(
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:printing:name"),
                    boldFont);
            if (classColumn)
                t.Cells[0, 3].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:pclass"),
                        boldFont, AlignHorzEnum.Center);
            // The nation title comes from the competition; if round or its event is null, the cell
            // gets null text.
            t.Cells[0, 3 + cols].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(),
                boldFont, AlignHorzEnum.Center);
            t.Cells[0, 4 + cols].RenderObject =
                new RenderText(
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:printing:club"),
                    boldFont);
            // Titles follow the same ValueSelection branch as the content block, so each value
            // column gets a matching heading.
            if (vs == ValueSelection.SBandPB)
            {
                t.Cells[0, 5 + cols].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:sb"),
                        boldFont, AlignHorzEnum.Center);
                t.Cells[0, 6 + cols].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:pb"),
                        boldFont, AlignHorzEnum.Center);
            }
            else
            {
                t.Cells[0, 5 + cols].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:ev"),
                        boldFont, AlignHorzEnum.Center);
                t.Cells[0, 6 + cols].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:info"),
                        boldFont, AlignHorzEnum.Center);
            }

            ar.Children.Add(t);
            // The round header and the title row are never split across pages.
            ar.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ar;
        }

        public override double Height()
        {
            // Constant, independent of entries, and also returned when the empty area is produced.
            return 15;
        }
    }
}
