/*
 * Prints one team's result block in a team ranking. The first row gives the rank, the club with
 * its nation, and the team's total points. In nations cup mode, each contributing individual entry
 * follows on its own row. The table uses the same seven column widths as
 * OrisTeamResultHeaderBlock, so values fall under their captions.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints.TeamResult
{
    public class OrisTeamResultContentBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// When set, this rank replaces the team's Roundrank, so the caller can print a rank other
        /// than the stored one.
        /// </summary>
        private int? rankOverride;
        /// <summary>
        /// Created once per block; getContentBlock writes into the same table each time it runs.
        /// </summary>
        RenderTable rt_Data = new RenderTable();
        MultiEntry me;
        public OrisTeamResultContentBlock(MultiEntry me, int? rankOverride = null)
        {
            Type = PrintBlockType.Content;
            this.me = me;
            this.rankOverride = rankOverride;
            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[1].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[2].Width = new Unit(8, UnitTypeEnum.Millimeter);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Millimeter);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[5].Width = new Unit(4, UnitTypeEnum.Millimeter);
            rt_Data.Cols[6].Width = new Unit(4, UnitTypeEnum.Millimeter);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        public override RenderObject getContentBlock()
        {
            string rank = me.Roundrank.ToString();
            // For example, an override of 3 prints "3" even if Roundrank holds another value.
            if (rankOverride.HasValue)
                rank = rankOverride.ToString();
            rt_Data.Cells[0, 0].RenderObject = new RenderText(rank, boldFont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(me.Competitor.Club.Name + " - " + me.Competitor.Club.Nation, boldFont, AlignHorzEnum.Left);

            var ingroup = new List<Entry>();
            var myGroup = new List<Entry>();
            // Both lists are passed by ref, so the call can fill them. Only ingroup is read
            // afterwards, to list the team members' entries. The value 100 is passed through as
            // given.
            double mp = me.getMultiPoints(ref ingroup, ref myGroup, 100);
            rt_Data.Cells[0, 6].RenderObject = new RenderText(mp.ToString(CultureInfo.InvariantCulture), boldFont, AlignHorzEnum.Right);

            // The event reference is checked through the null-conditional; without an event, or
            // outside nations cup mode, only the team row is printed.
            if (me.Round?.Event!=null && me.Round.Event.NationsCupMode)
            {
                int rowIndex = 1;
                // Member rows start at row 1, ordered by their own event's Order. Entries that are
                // not SingleEntry are skipped without using a row.
                foreach (var entry in ingroup.OrderBy(x => x.Round.Event.Order)) 
                {
                    if (entry is SingleEntry ens)
                    {
                        rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText(ens.Competitor.Bib, defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(ens.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                        rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(ens.Round.Event.NameWithInfo, defaultfont, AlignHorzEnum.Left);
                        rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(ens.Roundrank.ToString(), defaultfont, AlignHorzEnum.Right);
                        // A decimal comma becomes a dot, e.g. "10,52" prints "10.52"; a null
                        // result stays null.
                        rt_Data.Cells[rowIndex, 5].RenderObject = new RenderText(ens.BestResultString?.Replace(',','.'), defaultfont, AlignHorzEnum.Right);
                        // Each member's share of points is printed with the invariant culture, so
                        // decimals use a dot like the team total.
                        rt_Data.Cells[rowIndex, 6].RenderObject = new RenderText(ens.getMultiPoints(me, 100).ToString(CultureInfo.InvariantCulture), defaultfont, AlignHorzEnum.Right);
                        rowIndex++;
                    }
                }
            }

            return rt_Data;
        }
    }
}
