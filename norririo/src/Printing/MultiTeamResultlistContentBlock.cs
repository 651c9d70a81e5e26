/*
 * Prints a team ranking for an alternative evaluation as a line-based table, one line per team.
 * The constructor fixes the team list, either generated from the evaluation or taken from the
 * print container, runs it through CalcAePointsAndRanks, and sets LineCount to its size.
 * GetCurrentLine is then called for each CurrentLineIndex. It fills rt_Data with that team's
 * header row, its member rows unless WithoutDetails is set, and a spacer row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static norririo.Printing.Printings;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing
{
    public class MultiTeamResultlistContentBlock : TableLinebasedPrintBlock
    {
        public AlternativeEvaluation ae { get; set; }
        public PrintContainer PrintContainer { get; set; }
        public bool WithoutDetails { get; set; }
        private readonly List<AeTeam> orderedEntries;
        private readonly PrintOptions _options;

        /// <summary>
        /// Initializes block
        /// </summary>
        /// <param name="ae">AlternativeEvaluation</param>
        /// <param name="withoutDetails">If true just the ranking will be printed, without athletes of every team</param>
        /// <param name="lpc">PrintContainer</param>
        public MultiTeamResultlistContentBlock(AlternativeEvaluation ae, bool withoutDetails = false, PrintContainer lpc = null, PrintOptions options = null)
        {
            this.ae = ae;
            PrintContainer = lpc;
            this.Type = PrintBlockType.Content;

            WithoutDetails = withoutDetails;

            // Missing options fall back to defaults, so _options is never null when GetCurrentLine
            // reads IgnoreGdpr.
            _options = options ?? new PrintOptions();

            // Without a container, teams are generated from the evaluation itself by passing null.
            // With a container, its already built teams are used. In both cases points and ranks
            // are recalculated.
            if (PrintContainer == null)
            {
                this.orderedEntries = ae.GenerateAeTeams(null);
                this.orderedEntries = ae.CalcAePointsAndRanks(this.orderedEntries);
            }
            else
            {
                orderedEntries = lpc.AlternativeEvaluationAeTeams.Select(a => a.AeTeam).ToList();
                orderedEntries = ae.CalcAePointsAndRanks(orderedEntries);
            }

            this.LineCount = orderedEntries.Count;

            rt_Template = new C1.C1Preview.RenderTable();

            rt_Template.Cols[0].Width = new C1.C1Preview.Unit(2.0, C1.C1Preview.UnitTypeEnum.Document);
            rt_Template.Cols[1].Width = new C1.C1Preview.Unit(6.0, C1.C1Preview.UnitTypeEnum.Document);
            rt_Template.Cols[2].Width = new C1.C1Preview.Unit(2.0, C1.C1Preview.UnitTypeEnum.Document);
            rt_Template.Cols[3].Width = new C1.C1Preview.Unit(5.0, C1.C1Preview.UnitTypeEnum.Document);
            rt_Template.Cols[4].Width = new C1.C1Preview.Unit(5.0, C1.C1Preview.UnitTypeEnum.Document);
        }

        /// <summary> gets the current teams line</summary>
        /// <returns>renderobject of the current teams line</returns>
        public override C1.C1Preview.RenderObject GetCurrentLine()
        {
            // The points suffix is dropped when any event's points table is performance-oriented;
            // a null Events list keeps it.
            string pt = " " + "norririo.resources:printing:points".GetLocalizedValue<string>();

            if (ae.Events != null)
            {
                if (ae.Events.Any(aev => aev.PointsTable.IsPerformanceOriented()))
                {
                    pt = "";
                }
            }

            // CurrentLineIndex must be a valid index into orderedEntries, that is, below
            // LineCount.
            var orderedEntriesTeam = orderedEntries[CurrentLineIndex];

            int rowIndexOffset = 0;

            rt_Data.Cells[rowIndexOffset, 0].RenderObject = new C1.C1Preview.RenderText(orderedEntriesTeam.Rank + ".", PrintBlock.boldFont, C1.C1Preview.AlignHorzEnum.Center);
            rt_Data.Cells[rowIndexOffset, 1].RenderObject = new C1.C1Preview.RenderText(orderedEntriesTeam.Club.Name + " (" + orderedEntriesTeam.ClubOrder + ")", PrintBlock.boldFont);
            // The team total goes in column 4 and member points in column 3. The #,0.## format
            // groups thousands and shows up to two decimals, so 1234.5 prints as 1,234.5 in an
            // English culture.
            rt_Data.Cells[rowIndexOffset, 4].RenderObject = new C1.C1Preview.RenderText($"{orderedEntriesTeam.Points:#,0.##}" + pt, PrintBlock.boldFont);
            rowIndexOffset++;

            // Each member row shows the name and birthdate, both filtered by the GDPR option, and
            // the member's multi points.
            if (!WithoutDetails)
            {
                foreach (MultiEntry orderedEntryTeam in orderedEntriesTeam.Entries)
                {
                    rt_Data.Cells[rowIndexOffset, 1].RenderObject = new C1.C1Preview.RenderText(
                        orderedEntryTeam.Competitor.GetGdprFilteredName(_options.IgnoreGdpr), PrintBlock.defaultfont);
                    rt_Data.Cells[rowIndexOffset, 2].RenderObject = 
                        new C1.C1Preview.RenderText(PrintHelper.PrintBirthdateWithGdpr(orderedEntryTeam.Competitor, _options.IgnoreGdpr), PrintBlock.defaultfont);
                    rt_Data.Cells[rowIndexOffset, 3].RenderObject = new C1.C1Preview.RenderText($"{orderedEntryTeam.getMultiPoints(100):#,0.##}" + pt,
                        PrintBlock.defaultfont);
                    rowIndexOffset++;
                }
            }

            // A one-space row in the spacer font separates this team from the next.
            rt_Data.Cells[rowIndexOffset, 0].RenderObject = new C1.C1Preview.RenderText(" ", PrintBlock.spaceFont, C1.C1Preview.AlignHorzEnum.Center);
            rowIndexOffset++;

            return rt_Data;
        }
    }
}
