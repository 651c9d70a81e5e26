/*
 * Lays out a timetable as a grid with a time column and one 1.5 cm column per class. Each row is
 * one distinct start time, and every round starting then is written into the column of each of its
 * classes. The portrait block splits rounds into per-squad items grouped by item start time and
 * shows schedule names. The landscape block groups whole rounds by `Time` and shows short round
 * names. `lastindex` persists between calls, and each call renders every group from it to the end,
 * so a second call starts past the last group.
 */
namespace norririo.Printing.Timetable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.C1Preview;
    using norririo.competition;
    using norririo.Converter;
    using norririo.resources.Helper;
    using norririo.resources.Printing;
    using System.Windows.Media;
    using WPFLocalizeExtension.Extensions;

    public class PivotContentBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// When true, each cell entry also gets a 1 mm bar coloured by the round state.
        /// </summary>
        public bool colorBars = false;
        public List<Round> Rounds;
        public List<RoundItem> RoundItems;
        /// <summary>
        /// Fixes the column order: a class's index plus one is its table column.
        /// </summary>
        private readonly List<Class> classes;
        /// <summary>
        /// Start-time groups in ascending order, because `GroupBy` keeps the order of the already
        /// sorted items.
        /// </summary>
        private readonly List<IGrouping<TimeSpan, RoundItem>> timegroups;

        public PivotContentBlock(List<Round> Rounds, List<Class> classes, bool colorBars = false)
        {
            this.colorBars = colorBars;
            this.Rounds = Rounds.OrderBy(r => r.Time).ToList();
            var l = new List<RoundItem>();
            foreach (var r in Rounds)
            {
                // A round with squads yields one item per squad, each with that squad's start, so
                // one round can appear at several times; a round without squads yields one item.
                if (r.RoundSquads.Any())
                {
                    foreach (var squads in r.RoundSquads)
                    {
                        l.Add(new RoundItem() { Round = r, Squad = squads.SquadStart });
                    }
                }
                else
                {
                    l.Add(new RoundItem() { Round = r });
                }
            }

            // Sorting by start time decides row order; items with equal times keep their insertion
            // order.
            this.RoundItems = l.OrderBy(ri=>ri.StartTime).ToList();
            this.timegroups = RoundItems.GroupBy(ri => ri.StartTime).ToList();
            this.Type = PrintBlockType.Content;
            this.classes = classes;
            this.lastindex = 0;
        }

        public int lastindex { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea renderarea = new RenderArea();
            RenderTable table = new RenderTable();

            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);

            int j = 1;
            foreach (Class c in this.classes)
            {
                table.Cols[j].Width = new Unit(1.5, UnitTypeEnum.Cm);
                table.Cols[j].Style.Borders.All = new LineDef(Colors.Gray);
                j++;
            }

            table.BreakAfter = BreakEnum.None;

            int i = 0;
            var converter = new RoundStateColorConverter();
            // Resumes at the first group not yet rendered, and `lastindex` is advanced for every
            // row written.
            for (var index = this.lastindex; index < this.timegroups.Count; index++)
            {
                // The colon is escaped for the `TimeSpan` format string, giving for example
                // "09:30".
                table.Cells[i, 0].RenderObject = new RenderText(this.timegroups[index].Key.ToString("hh\\:mm"), defaultfont, AlignHorzEnum.Center);
                table.Rows[i].Style.Borders.All = new LineDef(Colors.Gray);
                foreach (RoundItem ri in this.timegroups[index])
                {
                    foreach (Class c in ri.Round.Classes)
                    {
                        // A class missing from `classes` gives `IndexOf` -1 and so column 0,
                        // putting its text in the time column.
                        int pos = this.classes.IndexOf(c) + 1;
                        RenderText reg = new RenderText(ri.GantScheduleName, defaultfont, AlignHorzEnum.Center);
                        // Several rounds for the same class and time are stacked as children in
                        // one cell.
                        table.Cells[i, pos].Area.Children.Add(reg);
                        if (colorBars)
                        {
                            // The bar is 1 mm wide, as tall as the text just added, aligned with
                            // its Y and inset 1 pt from the cell's left edge.
                            var colorb = (SolidColorBrush)converter.Convert(ri.State, typeof(SolidColorBrush), null, null);
                            var rec = new RenderRectangle(new Unit(1, UnitTypeEnum.Millimeter), new Unit("prev.Height"), new LineDef(colorb.Color), colorb);
                            rec.Y = "prev.Y";
                            rec.X = "parent.X+1pt";
                            table.Cells[i, pos].Area.Children.Add(rec);
                        }
                    }
                }

                i++;
                lastindex++;
            }

            renderarea.Children.Add(table);
            // A 3 mm gap follows the table.
            var empty = new RenderEmpty();
            empty.Height = new Unit(3, UnitTypeEnum.Millimeter);
            renderarea.Children.Add(empty);
            return renderarea;
        }
    }

    public class PivotContentBlockLandscape : BlockbasedPrintBlock
    {
        public bool colorBars = false;
        public List<Round> Rounds;
        private readonly List<Class> classes;
        /// <summary>
        /// Rounds are grouped directly by `Time` with no squad split, so each round appears in one
        /// row only.
        /// </summary>
        private readonly List<IGrouping<TimeSpan, Round>> timegroups;

        public PivotContentBlockLandscape(List<Round> Rounds, List<Class> classes, bool colorBars = false)
        {
            this.colorBars = colorBars;
            this.Rounds = Rounds.OrderBy(r => r.Time).ToList();
            this.timegroups = this.Rounds.GroupBy(r => r.Time).ToList();
            this.Type = PrintBlockType.Content;
            this.Landscape = true;
            this.classes = classes;
            this.lastindex = 0;
        }

        public int lastindex { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea renderarea = new RenderArea();
            RenderTable table = new RenderTable();

            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);

            int j = 1;
            foreach (Class c in this.classes)
            {
                table.Cols[j].Width = new Unit(1.5, UnitTypeEnum.Cm);
                table.Cols[j].Style.Borders.All = new LineDef(Colors.Gray);
                j++;
            }

            table.BreakAfter = BreakEnum.None;

            int i = 0;
            var converter = new RoundStateColorConverter();
            for (var index = this.lastindex; index < this.timegroups.Count; index++)
            {
                table.Cells[i, 0].RenderObject = new RenderText(this.timegroups[index].Key.ToString("hh\\:mm"), defaultfont, AlignHorzEnum.Center);
                table.Rows[i].Style.Borders.All = new LineDef(Colors.Gray);
                foreach (Round r in this.timegroups[index])
                {
                    foreach (Class c in r.Classes)
                    {
                        int pos = this.classes.IndexOf(c) + 1;
                        // Uses the short round name, whereas the portrait block shows the schedule
                        // name.
                        RenderText reg = new RenderText(r.RoundNameShort, defaultfont, AlignHorzEnum.Center);
                        table.Cells[i, pos].Area.Children.Add(reg);
                        if (colorBars)
                        {
                        var colorb = (SolidColorBrush)converter.Convert(r.State, typeof(SolidColorBrush), null, null);
                        var rec = new RenderRectangle(new Unit(1, UnitTypeEnum.Millimeter), new Unit("prev.Height"), new LineDef(colorb.Color), colorb);
                        rec.Y = "prev.Y";
                        rec.X = "parent.X+1pt";
                        table.Cells[i, pos].Area.Children.Add(rec);
                        }
                    }
                }

                i++;
                lastindex++;
            }

            renderarea.Children.Add(table);
            var empty = new RenderEmpty();
            empty.Height = new Unit(3, UnitTypeEnum.Millimeter);
            renderarea.Children.Add(empty);
            return renderarea;
        }
    }
}
