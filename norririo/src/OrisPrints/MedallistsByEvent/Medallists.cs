/*
 * Prints medallists by event as a five-column table of event name, date, medal, name and country.
 * Each content block fills its table in two passes. The constructor writes the event name and date
 * in row 0 and one medal label per entry ranked 1, 2 or 3. getContentBlock then writes names and
 * country into those same rows in the same rank order, so both passes must see the same entries in
 * the same order. One block ranks teams through an alternative evaluation; the other reads
 * final-round ranks and lists relay members. The header block prints matching column titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

using norririo.competition;
using norririo.resources.Printing;
using norririo.resources;
using System.Windows.Controls;

using C1.C1Preview;
using MoreLinq;

namespace norririo.OrisPrints.MedallistsByEvent
{
    /// <summary>
    /// Prints the medallists of one round under an alternative evaluation. Each medal row is a team
    /// made of single entries and tied to a club.
    /// </summary>
    public class OrisMedallistsByEventAltEvalContentBlock : BlockbasedPrintBlock
    {
        readonly Round round;
        /// <summary>
        /// These are the teams with points and ranks already computed. The constructor and
        /// getContentBlock both walk this list by rank, so it must not change between them.
        /// </summary>
        private readonly List<AeTeam> orderedEntries;

        /// <summary>
        /// One table is shared by both passes: the constructor writes columns 0 to 2, and
        /// getContentBlock writes columns 3 and 4. getContentBlock returns this same instance on
        /// each call.
        /// </summary>
        C1.C1Preview.RenderTable rt_Data = new C1.C1Preview.RenderTable();

        public OrisMedallistsByEventAltEvalContentBlock(AlternativeEvaluation ae, Round rd)
        {
            // Teams are generated for the round first and then ranked, and the ranked result
            // replaces the list.
            orderedEntries = ae.GenerateAeTeams(rd);
            orderedEntries = ae.CalcAePointsAndRanks(orderedEntries);

            // Widths 6, 3, 3, 6 and 2 sum to 20, giving 30, 15, 15, 30 and 10 percent. These are
            // the same proportions as the header block, so the columns line up under its titles.
            rt_Data.Cols[0].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Data.Cols[1].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Data.Cols[2].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Relative);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");

            round = rd;

            rt_Data.Cells[0, 0].RenderObject = new RenderText(ae.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(rd.Date.ToString("ddd %d MMM").ToUpper(), defaultfont, AlignHorzEnum.Right);
            // i counts medal rows in rank order, so tied entries each get their own row. For
            // example, two golds, one silver and one bronze give GOLD in rows 0 and 1, SILVER in
            // row 2 and BRONZE in row 3.
            var i = 0;
            foreach (var e in orderedEntries.Where(r => r.Rank == 1))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("GOLD", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            // A line under the last row written so far closes each medal group. If a rank has no
            // entries, the line falls again on the previous group's last row. With no medallists
            // at all, no line is drawn.
            if (i > 0)
            {
                rt_Data.Cells[i - 1, 2].Style.Borders.Bottom = thinLine;
            }
            foreach (var e in orderedEntries.Where(r => r.Rank == 2))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("SILVER", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            if (i > 0)
            {
                rt_Data.Cells[i - 1, 2].Style.Borders.Bottom = thinLine;
            }
            foreach (var e in orderedEntries.Where(r => r.Rank == 3))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("BRONZE", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            if (i > 0)
            {
                // After bronze, the whole last row gets the bottom line, not just the medal cell.
                rt_Data.Rows[i - 1].Style.Borders.Bottom = thinLine;
            }
            rt_Data.Style.Spacing.Bottom = new Unit("2mm");
        }
        public override RenderObject getContentBlock()
        {
            var entriesPerMedal = 0;
            // The i captured by the Where lambda is read while the query runs in the same
            // iteration, so each pass selects only entries of that rank. Ranks run 1 to 3 in the
            // constructor's order, so names land on the rows of their medal labels.
            for (var i = 1; i <= 3; i++)
            {
                foreach (var e in orderedEntries.Where(r => r.Rank == i))
                {
                    var rtClubs = new C1.C1Preview.RenderTable();
                    // Index pairs each member with its zero-based position. That position is the
                    // row in a nested table of member names sorted by last name.
                    foreach (var member in e.SingleEntries.OrderBy(r => r.Competitor.Lastname).Index())
                    {
                        rtClubs.Cells[member.Key, 0].RenderObject = new RenderText(member.Value.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                    }
                    // The nested table fills the name cell of the team's medal row, and the
                    // country is the club's nation.
                    rt_Data.Cells[entriesPerMedal, 3].RenderObject = rtClubs;
                    rt_Data.Cells[entriesPerMedal, 4].RenderObject = new RenderText(e.Club.Nation, defaultfont, AlignHorzEnum.Left);
                    entriesPerMedal++;
                }
                // Lines go under the name and country cells of each group's last row, matching the
                // constructor's lines under the medal cells.
                if (entriesPerMedal > 0)
                {
                    rt_Data.Cells[entriesPerMedal - 1, 3].Style.Borders.Bottom = thinLine;
                    rt_Data.Cells[entriesPerMedal - 1, 4].Style.Borders.Bottom = thinLine;
                }
            }

            return rt_Data;
        }
    }

    /// <summary>
    /// Prints the medallists of one event from the final round's entries, with medals taken from
    /// Roundrank.
    /// </summary>
    public class OrisMedallistsByEventContentBlock : BlockbasedPrintBlock
    {
        readonly Round finalRound;

        C1.C1Preview.RenderTable rt_Data = new C1.C1Preview.RenderTable();

        public OrisMedallistsByEventContentBlock(Round rd)
        {
            rt_Data.Cols[0].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Data.Cols[1].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Data.Cols[2].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Relative);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");

            finalRound = rd;

            // Row 0 carries the event's print name and the round date, formatted in the invariant
            // culture and upper-cased.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(rd.Event.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(rd.Date.ToString("ddd %d MMM", System.Globalization.CultureInfo.InvariantCulture).ToUpper(), defaultfont, AlignHorzEnum.Right);
            var i = 0;
            foreach (var e in finalRound.Entries.Where(r => r.Roundrank == 1))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("GOLD", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            if (i > 0)
            {
                rt_Data.Cells[i - 1, 2].Style.Borders.Bottom = thinLine;
            }
            foreach (var e in finalRound.Entries.Where(r => r.Roundrank == 2))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("SILVER", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            if (i > 0)
            {
                rt_Data.Cells[i - 1, 2].Style.Borders.Bottom = thinLine;
            }
            foreach (var e in finalRound.Entries.Where(r => r.Roundrank == 3))
            {
                rt_Data.Cells[i, 2].RenderObject = new RenderText("BRONZE", defaultfont, AlignHorzEnum.Left);
                i++;
            }
            if (i > 0)
            {
                rt_Data.Rows[i - 1].Style.Borders.Bottom = thinLine;
            }
            rt_Data.Style.Spacing.Bottom = new Unit("2mm");
        }
        public override RenderObject getContentBlock()
        {
            var entriesPerMedal = 0;
            for (var i = 1; i <= 3; i++)
            {
                foreach (var e in finalRound.Entries.Where(r => r.Roundrank == i))
                {
                    // For a relay event, the name cell holds a nested table of relay members
                    // sorted by Order. Otherwise it holds the competitor's print name.
                    if (e.Round.Event.IsRelayEvent)
                    {
                        var rt_Clubs = new C1.C1Preview.RenderTable();
                        foreach (var member in e.RelayMembers.OrderBy(r => r.Order).Index())
                        {
                            rt_Clubs.Cells[member.Key, 0].RenderObject = new RenderText(member.Value.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                        }
                        rt_Data.Cells[entriesPerMedal, 3].RenderObject = rt_Clubs;
                    }
                    else
                    {
                        rt_Data.Cells[entriesPerMedal, 3].RenderObject = new RenderText(e.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                    }
                    // The country comes from the entry's Competitor in both cases, including relay
                    // entries.
                    rt_Data.Cells[entriesPerMedal, 4].RenderObject = new RenderText(e.Competitor.Nation, defaultfont, AlignHorzEnum.Left);
                    entriesPerMedal++;
                }
                if (entriesPerMedal > 0)
                {
                    rt_Data.Cells[entriesPerMedal - 1, 3].Style.Borders.Bottom = thinLine;
                    rt_Data.Cells[entriesPerMedal - 1, 4].Style.Borders.Bottom = thinLine;
                }
            }
            return rt_Data;
        }
    }

    /// <summary>
    /// Column titles for the medallists tables, with a single bordered and vertically centred row.
    /// </summary>
    public class OrisMedallistsByEventHeaderBlock : BlockbasedPrintBlock
    {
        public OrisMedallistsByEventHeaderBlock()
        {
            Continue = false;
            Type = PrintBlockType.Header;
        }
        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();
            var rt_Top = new RenderTable() { Name = "rttop" };

            // These widths match those of both content blocks, so each title sits over its data
            // column.
            rt_Top.Cols[0].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Top.Cols[1].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Top.Cols[2].Width = new Unit(3, UnitTypeEnum.Relative);
            rt_Top.Cols[3].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Top.Cols[4].Width = new Unit(2, UnitTypeEnum.Relative);

            rt_Top.Rows[0].Style.Borders.All = thinLine;
            rt_Top.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt_Top.Cells[0, 0].RenderObject = new RenderText("Event Name", boldFont, AlignHorzEnum.Left);
            rt_Top.Cells[0, 1].RenderObject = new RenderText("Date", boldFont, AlignHorzEnum.Right);
            rt_Top.Cells[0, 2].RenderObject = new RenderText("Medal", boldFont, AlignHorzEnum.Left);
            rt_Top.Cells[0, 3].RenderObject = new RenderText("Name", boldFont, AlignHorzEnum.Left);
            rt_Top.Cells[0, 4].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt_Top.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rt_Top);
            // Never splitting vertically keeps the title row whole on one page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
