/*
 * Prints a landscape statistics table with one row per multi event name and one column per class.
 * Each cell gives the number of distinct non-team competitors entered in the first round, plus a
 * row total. The constructor filters multi events, orders them by Order and collapses them by
 * name, so events sharing a name are counted together. Once CurrentLineIndex runs past the events,
 * a summary is emitted a single time, guarded by multiSummaryPrinted: a bordered spacer row, a
 * per-class sum row and a spacer. LineCount gets one extra line for that summary only when at
 * least one multi event exists.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.resources.Internationalization;

namespace norririo.Printing.Statistics.EventStatistics
{
    public class StatisticsMultiEventsContentBlock : TableLinebasedPrintBlock
    {
        public Competition competition { get; set; }
        private readonly List<Class> classes;
        private readonly List<Event> multiEvents;
        /// <summary>
        /// Set once the summary rows have been written, so any later call past the event rows adds
        /// only the spacer row.
        /// </summary>
        private bool multiSummaryPrinted;
        /// <summary>
        /// Running total for the row being built; it is reset before both event rows and the sum
        /// row.
        /// </summary>
        private int lineSum;

        public StatisticsMultiEventsContentBlock(Competition competition, List<Class> cls)
        {
            this.competition = competition;

            Landscape = true;
            Type = PrintBlockType.Content;

            // DistinctBy keeps the first event per name in Order sequence; its Name is then used
            // to gather every event with that name.
            multiEvents = competition.Events.Where(e => e.Type == EventType.Multi).OrderBy(e => e.Order).DistinctBy(e => e.Name).ToList();
            classes = cls;
            multiSummaryPrinted = false;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(4, UnitTypeEnum.Percent);
            // Columns 1 to classes.Count hold class counts, column classes.Count+1 gets no width
            // or content, and the total sits at classes.Count+2: with 3 classes, counts are in 1
            // to 3 and the total in 5.
            for (int i = 1; i <= classes.Count; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1.3, UnitTypeEnum.Percent);
            }
            rt_Template.Cols[classes.Count + 2].Width = new Unit(2, UnitTypeEnum.Percent);
            rt_Template.Cols[classes.Count + 3].Width = new Unit(0.5, UnitTypeEnum.Percent);
            LineCount = multiEvents.Count;

            // No summary line is added when there are no multi events, so that case yields a
            // zero-line block.
            if (LineCount > 0)
            {
                LineCount += 1;
            }
        }



        public override RenderObject GetCurrentLine()
        {
            int currentLine = 0;
            if (CurrentLineIndex < multiEvents.Count)
            {
                var evt = multiEvents[CurrentLineIndex];
                rt_Data.Cells[currentLine, 0].RenderObject = new RenderText(evt.Name, defaultfont);
                lineSum = 0;

                for (int c = 1; c <= classes.Count; c++)
                {
                    Class cls = classes[c - 1];
                    // Counts each competitor once across all same-named events, taking only
                    // entries of this class in their event's first round and skipping team
                    // competitors.
                    var multiCount = competition.Events.Where(e => e.Name == evt.Name)
                        .SelectMany(e => e.MultiEntries)
                        .Where(en => en.Round == en.Round.Event.FirstRound && en.Class == cls)
                        .Where(en => en.Competitor.Type != CompetitorType.Team).Select(en => en.Competitor).DistinctBy(e => e).Count();
                    lineSum = lineSum + multiCount;
                    rt_Data.Cells[currentLine, c].RenderObject = new RenderText(multiCount.ToString(), defaultfont, AlignHorzEnum.Right);
                }

                rt_Data.Cells[currentLine, classes.Count + 2].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[currentLine, 0].RenderObject.Style.Spacing = normalLineOffset;
                currentLine++;
            }
            else
            {
                if (!multiSummaryPrinted)
                {
                    multiSummaryPrinted = true;


                    // Spacer row whose bottom thin border separates the event rows from the sum
                    // row.
                    rt_Data.Cells[currentLine, 0].RenderObject = new RenderText("  ", lineWithSpaceFont, AlignHorzEnum.Right);
                    rt_Data.Cells[currentLine, 0].RenderObject.Style.Spacing = normalLineOffset;
                    rt_Data.Rows[currentLine].Style.Borders.Bottom = thinLine;
                    currentLine++;

                    rt_Data.Cells[currentLine, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), defaultfont);

                    lineSum = 0;
                    for (int c = 1; c <= classes.Count; c++)
                    {
                        Class cls = classes[c - 1];
                        // Unlike the event rows, this counts entries from the class's own events
                        // rather than distinct competitors, so a competitor entered in several
                        // multi events adds one per entry.
                        var multiCount = cls.Events.SelectMany(e => e.MultiEntries)
                            .Where(e => e.Round == e.Round.Event.FirstRound && e.Class == cls)
                            .Where(e => e.Competitor.Type != CompetitorType.Team).Count();
                        lineSum = lineSum + multiCount;
                        rt_Data.Cells[currentLine, c].RenderObject = new RenderText(multiCount.ToString(), defaultfont, AlignHorzEnum.Right);
                    }

                    rt_Data.Cells[currentLine, classes.Count + 2].RenderObject = new RenderText(lineSum.ToString(), defaultfont, AlignHorzEnum.Right);
                    currentLine++;
                }

                // Spacer row written on every call past the event rows, including the one that
                // also prints the summary.
                rt_Data.Cells[currentLine, 0].RenderObject = new RenderText("  ", defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[currentLine, 0].RenderObject.Style.Spacing = normalLineOffset;
                currentLine++;
                return rt_Data;
            }



            return rt_Data;
        }
    }
}
