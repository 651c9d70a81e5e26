/*
 * Builds the heading of an individual entry list: the round header, then a one-row table of
 * localized titles whose columns match EntrylistSingleContentBlock. Nothing is drawn when the
 * round has no single entries. A call with a height of exactly 1 switches this instance to the
 * continuation form of the round header, for that call and every later one. The whole heading is
 * kept on one page and reports a fixed height.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using Printings = norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class EntrylistSingleHeaderBlock : PrintBlock
    {
        private readonly bool classColumn;
        private readonly bool resolveCategories;
        private readonly ValueSelection vs;

        public EntrylistSingleHeaderBlock(Printings.PrintContainer printContainer, bool showClassColumn, ValueSelection vs, bool resolveCategories)
        {
            this.vs = vs;
            this.resolveCategories = resolveCategories;
            this.lpc = printContainer;
            this.classColumn = showClassColumn;
            this.squad = lpc.Squad;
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
            ar.Children.Add(HeaderFooterHelper.getRoundHeaderNoWind(lpc.Round,lpc.Class, lpc.Squad, resolveCategories, true, Continue));
            // Created with one row and eight columns, which covers indices 0 to 7 used when the
            // class column is shown.
            RenderTable t = new RenderTable(1, 8);
            t.Name = "rttop";
            // These widths mirror the single content table, so each title sits over its data
            // column.
            t.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[1].Width = new Unit(5, UnitTypeEnum.Cm);
            t.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            int cols = 0;
            if (classColumn)
            {
                cols = 1;
                t.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }

            t.Cols[3 + cols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[4 + cols].Width = new Unit(5, UnitTypeEnum.Cm);
            t.Cols[5 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            t.Cols[6 + cols].Width = new Unit(4, UnitTypeEnum.Cm);
            // Only the title row receives the border linings.
            SetBorderLinings(t.Rows[0]);
            // Unlike the relay heading, this heading titles the bib and year columns, matching the
            // bib and year cells in the single content rows.
            t.Cells[0, 0].RenderObject =
                new RenderText(
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:printing:bib"),
                    boldFont, AlignHorzEnum.Center);
            t.Cells[0, 1].RenderObject =
                new RenderText(
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:printing:name"),
                    boldFont);
            t.Cells[0, 2].RenderObject =
                new RenderText(
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:printing:year"),
                    boldFont, AlignHorzEnum.Center);
            // The class title uses the smaller bold font; all other titles use the regular bold
            // font.
            if (classColumn)
                t.Cells[0, 3].RenderObject =
                    new RenderText(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:pclass"),
                        smallerBoldFont, AlignHorzEnum.Center);
            // The nation title comes from the competition; if round or its event is null, the cell
            // gets null text.
            t.Cells[0, 3 + cols].RenderObject =
                new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(),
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
