/*
 * Builds the header printed above each heat group's start list: the heat name, the start time on
 * the same line shifted 5 cm right, and a bordered row of column labels. The label widths match
 * the eight columns of the start-list content rows. The first label depends on event type and set
 * mode, and relays leave the birth-date label out. If the round has no competing entries, an empty
 * area is returned and nothing prints.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Printing;

namespace norririo.OrisPrints.Startlist
{
    public class OrisStartlistHeaderBlock : BlockbasedPrintBlock
    {
        public OrisStartlistHeaderBlock(HeatGroup hg)
        {
            this.hg = hg;
            // The round is read once from the heat group here. Reassigning hg later does not
            // update it.
            this.round = hg.Round;

            this.Continue = false;

            this.Type = PrintBlockType.Header;
        }

        public HeatGroup hg { get; set; }
        public Round round { get; set; }

        public override RenderObject getContentBlock()
        {
            var ret = new RenderArea();

            // The check counts entries across the whole round, not just this heat group. A heat
            // without entries still gets a header as long as its round has some.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ret;
            }

            ret.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Milimeter);

            var head = new RenderText(hg.ExtraNames.Print.Name,
                PrintBlock.boldFont10);

            ret.Children.Add(head);

            // Only the time of day of the heat start is shown, as two-digit hours and minutes.
            var heatinfo = new RenderText("Start: " + hg.StartDateTime.TimeOfDay.ToString(@"hh\:mm"),
                PrintBlock.defaultfont9, AlignHorzEnum.Left);

            // "prev.Y" places the start time at the same height as the heat name, and the 5 cm
            // left spacing moves it to the right of the name.
            heatinfo.Y = "prev.Y";
            heatinfo.Style.Spacing.Left = new Unit(5, UnitTypeEnum.Centimeter);

            ret.Children.Add(heatinfo);

            var rt = new RenderTable();
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[2].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt.Cols[3].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt.Cols[4].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rt.Cols[5].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt.Cols[6].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt.Cols[7].Width = new Unit(3, UnitTypeEnum.Centimeter);

            //draw a border around all the headers
            rt.Rows[0].Style.Borders.All = thinLine;
            // Bottom alignment keeps single-line labels level with the last line of the wrapped
            // ranking label.
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Bottom;

            // Run events in single set mode label the first column "Lane". Other run set modes and
            // all non-run events use "Order".
            if (EventTypeHelper.isRun(round.Event.Type))
            {
                if (round.EffectiveSetMode == SetMode.Single)
                {
                    rt.Cells[0, 0].RenderObject = new RenderText("Lane", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
                }
                else
                {
                    rt.Cells[0, 0].RenderObject = new RenderText("Order", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
                }
            }
            else
            {
                rt.Cells[0, 0].RenderObject = new RenderText("Order", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            }

            rt.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            // For relay events the date-of-birth label cell is left empty.
            if (!hg.Round.Event.IsRelayEvent)
            {
                rt.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            }
            rt.Cells[0, 5].RenderObject = new RenderText("PB", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 6].RenderObject = new RenderText("SB", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);

            rt.CellStyle.Padding.Right = new Unit("2mm");

            // Word wrap lets this long label break over several lines inside its 3 cm column.
            var youart = new RenderText("European Ranking", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            youart.Style.WordWrap = true;
            youart.Style.WordWrapMode = WordWrapMode.WordWrap;

            rt.Cells[0, 7].RenderObject = youart;

            ret.Children.Add(rt);
            // Never splitting keeps the heat name, start time and column labels together on one
            // page.
            ret.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ret;
        }
    }
}
