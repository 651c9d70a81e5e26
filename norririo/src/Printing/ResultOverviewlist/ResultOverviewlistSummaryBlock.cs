/*
 * Builds the printed summary for one club: how many single athletes, relays and teams it has, how
 * many starts each group has, and the totals. The constructor sorts the club's competitors once,
 * by type and then by numeric bib or by name. It also recalculates output values for every single
 * round and multi-event ranks across the whole competition before anything is drawn.
 * getContentBlock then reads only the sorted list and lays the figures out in a seven-column
 * table, with a heading, one row per competitor type and a closing total row.
 */
using System;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.ResultOverviewlist
{
    public class ResultOverviewlistSummaryBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// This is a snapshot taken by ToList in the constructor, so competitors added to the club
        /// later are not counted by this block.
        /// </summary>
        private readonly System.Collections.Generic.List<Competitor> orderedCompetitors;
        private Competitor lastcomp;
        private Competitor curcomp;
        public ResultOverviewlistSummaryBlock(Club club, CompetitorSorting cs)
        {
            Club = club;
            CompetitorSorting = cs;

            // Both orderings group by Type first, so competitors of the same type stay together;
            // Bib sorts within a type by numeric bib, and any other sorting value falls back to
            // Name.
            if (cs == CompetitorSorting.Bib)
            {
                orderedCompetitors = Club.Competitors
                  .OrderBy(c => c.Type)
                  .ThenBy(c => c.NumericBib)
                  .ToList();
            }
            else
            {
                orderedCompetitors = Club.Competitors
                  .OrderBy(c => c.Type)
                  .ThenBy(c => c.Name)
                  .ToList();
            }

            // The recalculation covers every single round of the whole competition, not only
            // rounds with this club's competitors, and runs each time a block is constructed.
            foreach (var item in Club.Competition.SingleRounds)
            {
                item.Round.CalcForOutput(false);
            }

            // Only the first round of each multi-event is recalculated; a multi-event with no
            // rounds is skipped because FirstOrDefault yields null.
            foreach (var me in Club.Competition.MultiEvents)
            {
                var multiround = me.Rounds.FirstOrDefault();
                if (multiround != null)
                    multiround.CalculateMultiPointsAndRanks(100);
            }

            Type = PrintBlockType.Content;
        }

        public Club Club { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        /// <summary>
        /// Rows are filled in fixed order: 0 spacer, 1 localized "sum" heading across three
        /// columns, 2 spacer, 3 athletes, 4 relays, 5 teams, 6 total. Counts go in column 1 and
        /// starts in column 2. For example, 10 athletes with 14 starts, 2 relays with 2 starts and
        /// 1 team with 3 starts print a total of 13 and 19 starts.
        /// </summary>
        public override C1.C1Preview.RenderObject getContentBlock()
        {
            var content = new C1.C1Preview.RenderArea();

            var rt = new C1.C1Preview.RenderTable();
            content.Children.Add(rt);
            int rowindex = 0;




            rt.Cols[0].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[1].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[2].Width = new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[3].Width = new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[4].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[5].Width = new C1.C1Preview.Unit(2, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[5].Width = new C1.C1Preview.Unit(2, C1.C1Preview.UnitTypeEnum.Cm);
            rt.Cols[6].Width = new C1.C1Preview.Unit(2, C1.C1Preview.UnitTypeEnum.Cm);




            rt.Cells[rowindex, 0].RenderObject = new C1.C1Preview.RenderText(" ", spaceFont, C1.C1Preview.AlignHorzEnum.Left);
            rowindex++;
            rt.Cells[rowindex, 0].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), boldFont, C1.C1Preview.AlignHorzEnum.Left);
            rt.Cells[rowindex, 0].SpanCols = 3;

            rowindex++;

            rt.Cells[rowindex, 0].RenderObject = new C1.C1Preview.RenderText(" ", spaceFont, C1.C1Preview.AlignHorzEnum.Left);
            rowindex++;


            // Athletes are competitors of type Single, and their starts are the sum of
            // StartsCount(false) over those same competitors.
            var athCount = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Single);
            rt.Cells[rowindex, 1].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": " + athCount.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            var startsCount = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.StartsCount(false));
            rt.Cells[rowindex, 2].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + startsCount.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);


            rowindex++;



            var relaysCount = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Relay);
            rt.Cells[rowindex, 1].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": " + relaysCount.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            var startsCount2 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.StartsCount(false));
            rt.Cells[rowindex, 2].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + startsCount2.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);

            rowindex++;

            var teamsCount = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Team);
            rt.Cells[rowindex, 1].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams") + ": " + teamsCount.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            var startsCount3 = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.StartsCount(false));
            rt.Cells[rowindex, 2].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + startsCount3.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            // The thin bottom border on the teams row separates the three per-type rows from the
            // total row below it.
            rt.Rows[rowindex].Style.Borders.Bottom = thinLine;

            rowindex++;
            // The total adds only the three counted types, so it matches the rows printed above
            // it.
            var totalCount = athCount + relaysCount + teamsCount;
            rt.Cells[rowindex, 1].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum") + ": " + totalCount.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            rt.Cells[rowindex, 2].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + (startsCount + startsCount2 + startsCount3).ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Left);
            // A 2 mm black bottom line closes the summary under the total row.
            rt.Rows[rowindex].Style.Borders.Bottom = new C1.C1Preview.LineDef(new C1.C1Preview.Unit(2, C1.C1Preview.UnitTypeEnum.Mm), System.Windows.Media.Colors.Black);




            return content;
        }
    }
}
