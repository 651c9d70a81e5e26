/*
 * Prints a landscape table with one row per single event name and one column per class. Each cell
 * counts the distinct competitors really competing in the first round, plus a row total. The block
 * finishes with a bordered spacer and a per-class sum row. The constructor selects single events
 * through EventTypeHelper, orders them by Order and collapses them by name. LineCount is the event
 * count plus one, so the summary line is printed even when there are no single events.
 * GetCurrentLine writes an event row while CurrentLineIndex is inside the list, and writes the
 * summary on any index past it.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.resources.Helper;
using norririo.resources.Printing;
using norririo.resources.Internationalization;

namespace norririo.Printing.Statistics.EventStatistics
{
    public class StatisticsSingleEventsContentBlock : TableLinebasedPrintBlock
    {
        public Competition competition { get; set; }
        private readonly List<Class> classes;
        private readonly List<Event> singleEvents;
        /// <summary>
        /// Running total for the row being built, reset before each event row and before the sum
        /// row.
        /// </summary>
        private int lineSum;

        public StatisticsSingleEventsContentBlock(Competition competition, List<Class> cls)
        {
            this.competition = competition;

            Landscape = true;
            Type = PrintBlockType.Content;

            // DistinctBy keeps the first event per name in Order sequence; that event's Name later
            // gathers every event sharing it.
            singleEvents = competition.Events.Where(e => EventTypeHelper.isSingleEvent(e.Type)).OrderBy(e => e.Order).DistinctBy(e => e.Name).ToList();
            classes = cls;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(4, UnitTypeEnum.Percent);
            // Columns 1 to classes.Count hold the class counts, column classes.Count+1 is left
            // without width or content, and the total goes to classes.Count+2; for 4 classes that
            // is columns 1 to 4 and a total in 6.
            for (int i = 1; i <= classes.Count; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1.3, UnitTypeEnum.Percent);
            }
            rt_Template.Cols[classes.Count + 2].Width = new Unit(2, UnitTypeEnum.Percent);
            rt_Template.Cols[classes.Count + 3].Width = new Unit(0.5, UnitTypeEnum.Percent);
            LineCount = singleEvents.Count + 1;
        }


        public override RenderObject GetCurrentLine()
        {
            int currentLine = 0;
            if (CurrentLineIndex < singleEvents.Count)
            {
                var evt = singleEvents[CurrentLineIndex];
                rt_Data.Cells[currentLine, 0].RenderObject = new RenderText(evt.Name, defaultfont);
                lineSum = 0;

                for (int c = 1; c <= classes.Count; c++)
                {
                    Class cls = classes[c - 1];
                    // Counts each competitor once across all events with this name, only from
                    // RealCompetingSingleEntries of this class in their event's first round; team
                    // competitors are not filtered out here.
                    var singleCount = competition.Events.Where(e => e.Name == evt.Name)
                        .SelectMany(e => e.RealCompetingSingleEntries)
                        .Where(en => en.Round == en.Round.Event.FirstRound && en.Class == cls)
                        .Select(en => en.Competitor).DistinctBy(e => e).Count();
                    lineSum = lineSum + singleCount;
                    rt_Data.Cells[currentLine, c].RenderObject = new RenderText(singleCount.ToString(), defaultfont, AlignHorzEnum.Right);
                }

                rt_Data.Cells[currentLine, classes.Count + 2].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[currentLine, 0].RenderObject.Style.Spacing = normalLineOffset;
                currentLine++;
            }
            else
            {
                // Spacer row whose thin bottom border separates the event rows from the sum row
                // that follows.
                rt_Data.Cells[currentLine, 0].RenderObject = new RenderText("  ", lineWithSpaceFont, AlignHorzEnum.Right);
                rt_Data.Cells[currentLine, 0].RenderObject.Style.Spacing = normalLineOffset;
                rt_Data.Rows[currentLine].Style.Borders.Bottom = thinLine;
                currentLine++;

                rt_Data.Cells[currentLine, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), defaultfont);

                lineSum = 0;
                for (int c = 1; c <= classes.Count; c++)
                {
                    Class cls = classes[c - 1];
                    // Counts entries of the class's own events rather than distinct competitors,
                    // so a competitor with entries in several single events adds one per entry.
                    var singleCount = cls.Events.SelectMany(e => e.RealCompetingSingleEntries)
                        .Where(e => e.Round == e.Round.Event.FirstRound && e.Class == cls).Count();
                    lineSum = lineSum + singleCount;
                    rt_Data.Cells[currentLine, c].RenderObject = new RenderText(singleCount.ToString(), defaultfont, AlignHorzEnum.Right);
                }
                // The sum row's total uses the same column as the event rows' totals.
                rt_Data.Cells[currentLine, classes.Count + 2].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
            }



            return rt_Data;
        }
    }
}
