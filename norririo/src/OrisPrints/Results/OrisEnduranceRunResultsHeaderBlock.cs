/*
 * Prints the heading above a heat group's results: the group's printed name, an optional line with
 * distance, start and end times, and a one-row table of column captions. getContentBlock reads hg
 * and round, which the constructor takes from the heat group it is given. When the round has no
 * real competing entries it returns an empty area, so nothing prints. The first five caption
 * widths match the first five columns of the run results content block's template.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;

namespace norririo.OrisPrints.Results
{
    public class OrisEnduranceRunResultsHeaderBlock : BlockbasedPrintBlock
    {
        public HeatGroup hg { get; set; }
        public Round round { get; set; }

        /// <summary>
        /// round is copied from hg.Round here, so assigning a different hg through the property
        /// later leaves round pointing at the old group's round.
        /// </summary>
        public OrisEnduranceRunResultsHeaderBlock(HeatGroup hg)
        {
            this.hg = hg;
            this.round = hg.Round;
            Continue = false;
            Type = PrintBlockType.Content;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea result = new RenderArea();

            // The empty area is returned before spacing, captions or table are added, so a round
            // with no competing entries takes no room on the page.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return result;
            }

            result.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Mm);

            RenderText classHeader = new RenderText(hg.ExtraNames.Print.Name, boldFont10);
            result.Children.Add(classHeader);

            //distance
            if (hg.Round.Event.CourseLength > 0)
            {
                // The "0" format rounds the course length to whole metres, so 10000 prints
                // "Distance: 10000m"; a zero or negative length prints no distance.
                RenderText print_distance = new RenderText("Distance: " + hg.Round.Event.CourseLength.ToString("0") + "m", PrintBlock.defaultfont9, AlignHorzEnum.Left);
                // "prev.Y" puts each text at the vertical position of the object added before it,
                // so the name, distance, start and end share one line and only their left spacing
                // of 2, 6 and 8 cm separates them.
                print_distance.Y = "prev.Y";
                print_distance.Style.Spacing.Left = new Unit(2, UnitTypeEnum.Cm);
                result.Children.Add(print_distance);
            }
            if (hg.RealStarttime != null)
            {
                RenderText print_starttime = new RenderText("Start: " + hg.RealStarttime.Value.ToString(@"hh\:mm"), PrintBlock.defaultfont9, AlignHorzEnum.Left);
                print_starttime.Y = "prev.Y";
                print_starttime.Style.Spacing.Left = new Unit(6, UnitTypeEnum.Cm);
                result.Children.Add(print_starttime);
                // The end time prints only alongside a start time, and an end time of zero ticks
                // counts as unset; the escaped colon format gives hours and minutes, e.g. 14:05.
                if (hg.EndTime.Ticks > 0)
                {
                    RenderText print_endtime = new RenderText("End: " + hg.EndTime.ToString(@"hh\:mm"), PrintBlock.defaultfont9, AlignHorzEnum.Left);
                    print_endtime.Y = "prev.Y";
                    print_endtime.Style.Spacing.Left = new Unit(8, UnitTypeEnum.Cm);
                    result.Children.Add(print_endtime);
                }
            }

            RenderTable table = new RenderTable();
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.8d, UnitTypeEnum.Cm); //rank
            table.Cols[1].Width = new Unit(1.5d, UnitTypeEnum.Cm); //bib
            table.Cols[2].Width = new Unit(7d, UnitTypeEnum.Cm); //name
            table.Cols[3].Width = new Unit(1.5d, UnitTypeEnum.Cm); //ctry
            table.Cols[4].Width = new Unit(4d, UnitTypeEnum.Cm); //date of birth
            table.Cols[5].Width = new Unit(2.5d, UnitTypeEnum.Cm); //result
            table.Cols[6].Width = new Unit(3.5d, UnitTypeEnum.Cm); //time behind
            table.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            table.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            table.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            table.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            // For relay events the date-of-birth caption cell stays empty, but its 4 cm column
            // keeps its width, so the captions after it stay in place.
            if (!hg.Round.Event.IsRelayEvent)
            {
                table.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 5].RenderObject = new RenderText("Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 6].RenderObject = new RenderText("Time behind", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);

            table.CellStyle.Padding.Right = new Unit("2mm");

            result.Children.Add(table);
            // Never splitting keeps the group name, the time line and the caption row together on
            // one page.
            result.SplitVertBehavior = SplitBehaviorEnum.Never;

            return result;
        }
    }
}
