/*
 * Three content blocks for printed output: a records header for a round, a per-club overview of
 * competitors with their results, and a sponsor header for an event. The records and sponsor
 * blocks each build one RenderArea on request. The result overview does its work in two stages.
 * Its constructor fixes the competitor order and recalculates results for the club's competition.
 * GetCurrentLine is then called once per line index, and the lastcomp field carries state between
 * calls so that a heading is inserted where the competitor type changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.jsondata;
using norririo.resources.Printing;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows;
using norririo.resources.Internationalization;
using norririo.competition.Helper;
using C1.WPF.C1Report;
using norririo.torrazo;
using C1.C1Preview;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;
using Event = norririo.competition.Event;

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
    }

    #region Record Printing

    /// <summary>
    /// Builds the records header for a round, optionally limited to one class, and prints nothing
    /// when the round has no records.
    /// </summary>
    public class RecordContentBlock : BlockbasedPrintBlock
    {
        public RecordContentBlock(Round rd, bool before, Class cls)
        {
            this.rd = rd;
            this.before = before;
            this.cls = cls;
            this.Type = PrintBlockType.Content;
        }

        /// <summary>
        /// A null container leaves cls unset, so the records header is built without a class.
        /// </summary>
        /// <summary>
        /// Records of the whole round, without a class filter.
        /// </summary>
        public RecordContentBlock(Round rd, bool before) : this(rd, before, (Printings.PrintContainer)null)
        {
        }

        /// <summary>
        /// Only the container's Class is taken; when ptc is null, cls keeps its default of null.
        /// </summary>
        public RecordContentBlock(Round rd, bool before, Printings.PrintContainer ptc)
        {
            this.Type = PrintBlockType.Content;
            this.rd = rd;
            this.before = before;
            if (ptc != null)
            {
                this.cls = ptc.Class;
            }
        }

        public Round rd { get; set; }
        public bool before { get; set; }
        public Class cls { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            int recordcnt;
            // The record count comes back through the out parameter. When it is zero, the empty
            // outer area is returned, so no header without records is printed.
            RenderArea rarea = PrintHelper.getRecordsHeaderBlock(rd, before, out recordcnt, cls);
            if (recordcnt == 0)
            {
                return ra;
            }
            ra.Children.Add(rarea);
            return ra;
        }
    }
    #endregion

    #region Resultoverview
    public class ResultOverviewlistContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Fixed at construction. LineCount is set to its Count, so CurrentLineIndex always indexes
        /// inside it.
        /// </summary>
        readonly List<Competitor> orderedCompetitors;
        /// <summary>
        /// Kept across GetCurrentLine calls. The list is sorted by Type first, so asking for lines
        /// in index order gives one heading per competitor type.
        /// </summary>
        Competitor lastcomp;
        Competitor curcomp;
        public Club Club { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }

        public ResultOverviewlistContentBlock(Club club, CompetitorSorting cs)
        {
            Club = club;
            CompetitorSorting = cs;
            if (cs == CompetitorSorting.Bib)
            {
                // Only competitors with at least one entry placed in a heat group are kept. They
                // are grouped by Type and then ordered by NumericBib here, or by Name in the other
                // branch.
                orderedCompetitors = Club.Competitors.Where(c => c.SingleEntries.Any(se => se.HeatGroup != null)).OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors.Where(c => c.SingleEntries.Any(se => se.HeatGroup != null)).OrderBy(c => c.Type).ThenBy(c => c.Name).ToList();
            }
            //Recalculate all results
            foreach (RoundItem ri in Club.Competition.SingleRounds)
            {
                ri.Round.CalcForOutput(false);
            }
            foreach (Event ev in Club.Competition.MultiEvents)
            {
                Round rd = ev.Rounds.FirstOrDefault();
                if (rd != null)
                {
                    rd.CalculateMultiPointsAndRanks(100);
                }
            }
            this.Type = PrintBlockType.Content;
            this.LineCount = orderedCompetitors.Count;
            rt_Template = new RenderTable();
            // Seven columns (0 to 6), 23.5 cm in total: bib, name, year/gender, starts, event,
            // rank, and result or state.
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[4].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Centimeter);
        }

        public override RenderObject GetCurrentLine()
        {
            // Rows are counted from zero for each competitor, so each call fills rt_Data from its
            // first row.
            int currow = 0;
            this.curcomp = orderedCompetitors[CurrentLineIndex];

            // A heading is added for the first competitor and at each type change. For example,
            // going from the last single athlete to the first relay writes a spacer at row 0, the
            // heading at row 1 and a spacer at row 2, and the competitor's data starts at row 3.
            if (lastcomp == null || lastcomp.Type != curcomp.Type)
            {
                if (lastcomp != null)
                {
                    rt_Data.Cells[currow, 0].RenderObject = new RenderText(" ", spaceFont);
                    currow++;
                }
                // A type outside the three cases leaves the heading text empty.
                string typeText = "";
                switch (curcomp.Type)
                {
                    case CompetitorType.Single: typeText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes"); break;
                    case CompetitorType.Relay: typeText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays"); break;
                    case CompetitorType.Team: typeText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams"); break;
                }
                rt_Data.Cells[currow, 0].RenderObject = new RenderText(typeText, bigBoldFont);
                rt_Data.Cells[currow, 0].SpanCols = 3;
                currow++;
                rt_Data.Cells[currow, 0].RenderObject = new RenderText(" ", spaceFont);
                currow++;
            }
            rt_Data.Cells[currow, 0].RenderObject = PrintHelper.getCompetitorBib(curcomp);
            rt_Data.Cells[currow, 1].RenderObject = new RenderText(curcomp.Name, defaultfont);
            // A Yob of zero or less is left out, giving "(GenderShort)" instead of "(Yob,
            // GenderShort)".
            if (curcomp.Yob > 0)
            {
                rt_Data.Cells[currow, 2].RenderObject = new RenderText("(" + curcomp.Yob + ", " + curcomp.GenderShort + ")", defaultfont);
            }
            else
            {
                rt_Data.Cells[currow, 2].RenderObject = new RenderText("(" + curcomp.GenderShort + ")", defaultfont);
            }

            string startsText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + curcomp.StartsCount(false).ToString();
            rt_Data.Cells[currow, 3].RenderObject = new RenderText(startsText, defaultfont);

            // Each heat-group entry gets its own row. The first entry shares its row with the
            // name, bib and starts.
            foreach (SingleEntry se in curcomp.SingleEntries.Where(se => se.HeatGroup != null))
            {
                string name = se.Round.Event.DetailName;
                // The round name is appended only when the event has more than one round, so
                // single-round events show just the event name.
                if (se.Round.Event.Rounds.Count > 1)
                {
                    name += (" " + se.Round.Name);
                }
                rt_Data.Cells[currow, 4].RenderObject = new RenderText(name, defaultfont);
                // A failed entry shows its state in the result column and leaves the rank column
                // empty.
                if (se.HasFailState())
                {
                    rt_Data.Cells[currow, 6].RenderObject = new RenderText(se.State.ToString(), defaultfont);
                }
                else
                {
                    if (se.Roundrank.HasValue)
                    {
                        rt_Data.Cells[currow, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank") + ": " + se.Roundrank.ToString(), defaultfont);
                    }
                    string best;
                    if (se.Best == null)
                    {
                        best = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                    }
                    else
                    {
                        best = se.Best.PrintString(true, false);
                    }
                    // A non-empty wind value is appended in parentheses after the best mark.
                    string wind = se.getPrintWind();
                    if (wind != "")
                    {
                        best += " (" + wind + ")";
                    }
                    rt_Data.Cells[currow, 6].RenderObject = new RenderText(best, defaultfont);
                }
                // Relays take an extra row for the relay area, which spans columns 1 to 4, and the
                // line spacing goes on that area. Other competitors put the spacing on the event
                // cell.
                if (curcomp.Type == CompetitorType.Relay)
                {
                    currow++;
                    rt_Data.Cells[currow, 1].RenderObject = PrintHelper.getRelayArea(se, false, false);
                    rt_Data.Cells[currow, 1].SpanCols = 4;
                    rt_Data.Cells[currow, 1].RenderObject.Style.Spacing = normalLineOffset;
                }
                else
                {
                    rt_Data.Cells[currow, 4].RenderObject.Style.Spacing = normalLineOffset;
                }
                currow++;
            }
            // The loop leaves currow one past the last written row. The filter guarantees at least
            // one entry, so stepping back lands on the competitor's last row, which gets the
            // bottom border.
            currow--;
            rt_Data.Rows[currow].Style.Borders.Bottom = thinLine;
            lastcomp = curcomp;
            return rt_Data;
        }
    }
    #endregion

    /// <summary>
    /// Wraps the sponsor header of one event in a RenderArea as a content block.
    /// </summary>
    public class SponsorBlock : BlockbasedPrintBlock
    {
        private Event _event;

        public SponsorBlock(Event ev)
        {
            Type = PrintBlockType.Content;
            _event = ev;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            var cr = HeaderFooterHelper.getSponsorHeader(_event);
            ra.Children.Add(cr);
            return ra;
        }
    }
}
