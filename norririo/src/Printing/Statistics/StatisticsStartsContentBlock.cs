/*
 * Builds the per-club starts table of a statistics printout. The constructor takes a copy of the
 * competition's clubs sorted by name and sets the column widths. GetCurrentLine is then called
 * once per line and fills the shared rt_Data table, either for the club at CurrentLineIndex or,
 * after the last club, for a sum line covering the whole competition. Each number counts entries
 * that are in the first round of their event and already have a heat group, split by gender and by
 * single or team competitor. When a date is given, only rounds held on that day are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using C1.WPF.C1Report;
using WPFLocalizeExtension.Extensions;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing.Statistics
{
    public class StatisticsStartsContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Read in the constructor to build the club list and read again in the sum line, which
        /// counts over competition.Competitors instead of adding up the club rows.
        /// </summary>
        public competition.Competition competition
        { get; set; }

        /// <summary>
        /// Copy of the clubs sorted by name, taken once in the constructor, so clubs added to the
        /// competition later get no line; indexed by CurrentLineIndex.
        /// </summary>
        private readonly List<competition.Club> clubs;
        /// <summary>
        /// Running total for the row being built; reset at the start of each row and written to
        /// column 8 after the other cells.
        /// </summary>
        private int lineSum = 0;
        /// <summary>
        /// Optional day filter; when set, only rounds whose Date equals its Date part are counted.
        /// </summary>
        private DateTime? _dt;

        public StatisticsStartsContentBlock(competition.Competition competition, DateTime? dt = null)
        {
            this.competition = competition;
            this._dt = dt;

            Type = PrintBlockType.Content;
            clubs = new List<competition.Club>(competition.Clubs.OrderBy(c => c.Name));
            // One line per club plus one closing line for the sums; with no clubs this is 1 and
            // only the sum line is printed.
            LineCount = clubs.Count + 1;
            rt_Template = new RenderTable();
            // Column 0 holds the name at 4 cm, columns 1 to 8 hold the eight numbers at 1 cm each,
            // and column 9 gets 0.5 cm but no content, giving 12.5 cm in all.
            rt_Template.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);
            for (int i = 1; i < 9; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
            }
            rt_Template.Cols[9].Width = new Unit(0.5, UnitTypeEnum.Cm);
        }

        /// <summary>
        /// Fills row 0 of rt_Data for the current line and returns it. The closing line instead
        /// fills rows 0 and 1, a spacer and the sums.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            int i = 0;
            int counted;
            // Indexes below the club count are club rows; the index equal to clubs.Count, the last
            // line given LineCount, is the sum line.
            if (CurrentLineIndex < clubs.Count)
            {
                var club = clubs[CurrentLineIndex];
                rt_Data.Cells[i, 0].RenderObject = new RenderText(club.Name, defaultfont, AlignHorzEnum.Left);
                lineSum = 0;

                // SelectMany flattens every entry of the matching competitors. An entry counts
                // only if it has a heat group and its round is the first round of its event, so
                // each entry adds at most one per event, whatever later rounds exist.
                counted = club.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                // With a date filter the count is computed again with the extra Round.Date check
                // and replaces the unfiltered value; every column below follows this same pattern.
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 1].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = club.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 2].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                // Column 3 counts single entries of any gender and, like column 7, is not added to
                // lineSum.
                counted = club.Competitors.Where(c => c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                rt_Data.Cells[i, 3].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                // Team competitors are filtered here, but the entries counted are still their
                // SingleEntries.
                counted = club.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 4].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = club.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 5].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = club.Competitors.Where(c => c.Gender == Gender.Mixed && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Gender == Gender.Mixed && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 6].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                // Column 7 covers team entries of any gender; like column 3 it is shown but kept
                // out of the row total.
                counted = club.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = club.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                rt_Data.Cells[i, 7].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                // The club row total is columns 1, 2, 4, 5 and 6. For example, 3 female single, 2
                // male single, 1 female team, 0 male team and 2 mixed team starts give 3+2+1+0+2 =
                // 8.
                rt_Data.Cells[i, 8].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
                // Only club rows get this spacing on the name cell; the sum line gets a border
                // instead.
                rt_Data.Cells[i, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            {
                // Row 0 of the closing line is a blank spacer whose bottom border draws a rule
                // above the sums.
                rt_Data.Cells[i, 0].RenderObject = new RenderText("  ", defaultfont, AlignHorzEnum.Center);
                rt_Data.Rows[i].Style.Borders.Bottom = PrintBlock.thinLine;
                // Moves to row 1 so the sum row follows the spacer within the same returned table.
                i++;
                // Label for the sum row, looked up from the localized resources.
                rt_Data.Cells[i, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), defaultfont, AlignHorzEnum.Left);
                lineSum = 0;

                // Counts over all competitors of the competition rather than adding the club rows,
                // with the same first-round, heat-group and date rules.
                counted = competition.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                // Unlike the club rows, the gender-specific single counts are not added to lineSum
                // here.
                rt_Data.Cells[i, 1].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                rt_Data.Cells[i, 2].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Type == CompetitorType.Single).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                // In the sum line the total is built from the two all-gender columns, 3 plus 7,
                // instead of the five gender-specific columns used in club rows.
                lineSum += counted;
                rt_Data.Cells[i, 3].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Gender == Gender.Female && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                // The gender-specific team columns 4, 5 and 6 are likewise shown without being
                // added to lineSum.
                rt_Data.Cells[i, 4].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Gender == Gender.Male && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                rt_Data.Cells[i, 5].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Gender == Gender.Mixed && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Gender == Gender.Mixed && c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                rt_Data.Cells[i, 6].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                counted = competition.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound);
                if (_dt != null)
                {
                    counted = competition.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(e => e.SingleEntries).Count(e => e.HeatGroup != null && e.Round == e.Round.Event.FirstRound && e.Round.Date == ((DateTime)_dt).Date);
                }
                lineSum += counted;
                rt_Data.Cells[i, 7].RenderObject = new RenderText(counted.ToString(), defaultfont, AlignHorzEnum.Right);

                // For example, 40 single and 12 team starts give 52 in column 8.
                rt_Data.Cells[i, 8].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
            }
            // The same rt_Data instance is filled and returned on every call, and the cells
            // written here replace those of the previous call.
            return rt_Data;
        }
    }
}
