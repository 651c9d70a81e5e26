/*
 * Builds the column-header blocks for three printed lists: a squad list of single entries, a team
 * event list and a multi-event list. Each class is a header-type PrintBlock whose
 * getContentWithHeight returns a C1 RenderArea. That area holds a round header from
 * HeaderFooterHelper, then a table of localized column titles drawn with the fonts and lines
 * imported from Printings. If the round has no entries of the kind the list shows, the area is
 * left empty. Height reports a fixed size for each block, whatever the content.
 */
using System;
using System.Linq;
using C1.C1Preview;
using norririo.resources.Printing;
using norririo.competition;
using static norririo.Printing.Printings;
using WPFLocalizeExtension.Extensions;
using norririo.UI;

namespace norririo.Printing
{
    /// <summary>
    /// Header for the single-entry squad list, with an optional class column and a choice between
    /// season-best/personal-best columns or event/info columns.
    /// </summary>
    public class SquadlistSingleHeaderBlock : PrintBlock
    {
        private readonly bool classColumn;
        private readonly ValueSelection vs;
        /// <summary>
        /// The round is taken from the container once, here, so later changes to lpc.Round do not
        /// reach this block unless round is set again.
        /// </summary>
        public SquadlistSingleHeaderBlock(PrintContainer lpc, bool showClassColumn, ValueSelection vs)
        {
            this.lpc = lpc;
            this.vs = vs;
            classColumn = showClassColumn;
            round = lpc.Round;
            this.Type = PrintBlockType.Header;
        }

        public Round round { get; set; }

        public competition.SquadStart squad { get; set; }

        public PrintContainer lpc { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();

            // Without single entries, not even the round header is added, so the caller gets an
            // empty area rather than a header with no rows under it.
            if (round.SingleEntries.Count == 0)
                return area;

            // The container's round, class and squad feed the header, and the inherited Continue
            // flag is passed along with them.
            area.Children.Add(HeaderFooterHelper.getRoundHeaderNoWind(lpc.Round, lpc.Class, lpc.Squad, true, true, base.Continue));

            RenderTable table = new RenderTable(1, 8);

            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            table.Cols[1].Width = new Unit(6, UnitTypeEnum.Inch);
            table.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Inch);
            // colIncrement shifts every column after the year one place to the right when the
            // class column is shown. For example, the nation title goes in column 3 without it and
            // column 4 with it, and the last column moves from 7 to 8.
            var colIncrement = 0;
            if (classColumn)
            {
                colIncrement = 1;
                table.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            }

            table.Cols[3 + colIncrement].Width = new Unit(1.5, UnitTypeEnum.Inch);
            table.Cols[4 + colIncrement].Width = new Unit(6, UnitTypeEnum.Inch);
            table.Cols[5 + colIncrement].Width = new Unit(2, UnitTypeEnum.Inch);
            table.Cols[6 + colIncrement].Width = new Unit(2, UnitTypeEnum.Inch);
            table.Cols[7 + colIncrement].Width = new Unit(2, UnitTypeEnum.Inch);

            // Only the single title row is bordered, so thinLine frames each header cell.
            table.Rows[0].Style.Borders.All = thinLine;

            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), smallerBoldFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), smallerBoldFont);
            table.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), smallerBoldFont, AlignHorzEnum.Center);
            if (classColumn)
                table.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), smallerBoldFont, AlignHorzEnum.Center);
            // round has already been dereferenced above, so only a missing Event yields a null
            // nation title. Otherwise the competition decides the nation header text.
            table.Cells[0, 3 + colIncrement].RenderObject = new RenderText(round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(round.Event.Competition), smallerBoldFont, AlignHorzEnum.Center);
            table.Cells[0, 4 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), smallerBoldFont);
            table.Cells[0, 5 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:squad"), smallerBoldFont);
            // Any ValueSelection other than SBandPB falls into the event/info pair, so new enum
            // values silently get those titles.
            if (vs == ValueSelection.SBandPB)
            {
                table.Cells[0, 6 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb"), smallerBoldFont, AlignHorzEnum.Center);
                table.Cells[0, 7 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb"), smallerBoldFont, AlignHorzEnum.Center);
            }
            else
            {
                table.Cells[0, 6 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), smallerBoldFont, AlignHorzEnum.Center);
                table.Cells[0, 7 + colIncrement].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), smallerBoldFont, AlignHorzEnum.Center);
            }

            area.Children.Add(table);

            // Lets the preview split the header across pages when it does not fit vertically.
            area.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;


            return area;
        }

        public override double Height()
        {
            return 15;
        }
    }

    /// <summary>
    /// Header for the team event list, which has two title rows: one for the team line (rank, name,
    /// points) and one for each member line.
    /// </summary>
    public class TeameventlistHeaderBlock : PrintBlock
    {
        public TeameventlistHeaderBlock(Round round, Subevent untilEvent, AlternativeEvaluation altEval = null)
        {
            this.round = round;
            this.untilEvent = untilEvent;
            this.Type = PrintBlockType.Header;
            AlternativeEvaluation = altEval;
            // Continue starts false and is only ever turned on in getContentWithHeight, never back
            // off.
            this.Continue = false;
        }

        public Round round { get; set; }

        public Subevent untilEvent { get; set; }

        public AlternativeEvaluation AlternativeEvaluation { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();

            // A round without multi entries produces an empty area and leaves Continue unchanged.
            if (round.MultiEntries.Count == 0)
                return area;
            // An exact height of 1 switches the block to its continued state before the header is
            // built, so the header helper receives Continue as true.
            if (height == 1)
                base.Continue = true;
            // The subevent with the highest Order counts as the last one. Last throws if the event
            // has no children, so the round must have at least one subevent.
            Subevent lastEvent = round.Event.Children.OrderBy(e => e.Order).Last();
            // Reference comparison: when the list stops before the final subevent, both orders are
            // passed so the header can show the range. When the list runs to the last subevent,
            // -1, -1 is passed instead.
            if (untilEvent != lastEvent)
            {
                // An alternative evaluation only adds its name as the event name; the order
                // arguments are the same as without it.
                if (AlternativeEvaluation != null)
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, null, null, untilEvent.Order, lastEvent.Order, base.Continue, eventname: AlternativeEvaluation.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, null, null, untilEvent.Order, lastEvent.Order, base.Continue));
                }
            }

            else
            {
                if (AlternativeEvaluation != null)
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, null, null, -1, -1, base.Continue, eventname: AlternativeEvaluation.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, null, null, -1, -1, base.Continue));
                }
            }

            RenderTable table = new RenderTable();

            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            table.Cols[1].Width = new Unit(3, UnitTypeEnum.Inch);
            table.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Inch);
            table.Cols[3].Width = new Unit(3, UnitTypeEnum.Inch);

            table.Cols[4].Width = new Unit(1, UnitTypeEnum.Inch);
            table.Cols[5].Width = new Unit(1, UnitTypeEnum.Inch);

            table.Cols[6].Width = new Unit(2, UnitTypeEnum.Inch);

            table.Cols[7].Width = new Unit(3, UnitTypeEnum.Inch);

            // Both title rows get the same border lining, so the team row and the member row look
            // like one header band.
            SetBorderLinings(table.Rows[0]);
            SetBorderLinings(table.Rows[1]);

            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont, AlignHorzEnum.Center);

            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont, AlignHorzEnum.Left);

            table.Cells[0, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:points"), boldFont, AlignHorzEnum.Center);

            // Second row labels the member lines: subevent, bib, name, year, nation, result and
            // points, in columns 1 to 7; column 0 stays blank under rank.
            table.Cells[1, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent"), defaultfont);
            table.Cells[1, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), defaultfont, AlignHorzEnum.Center);
            table.Cells[1, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), defaultfont, AlignHorzEnum.Left);
            table.Cells[1, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), defaultfont, AlignHorzEnum.Center);
            table.Cells[1, 5].RenderObject = new RenderText(round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(round.Event.Competition), defaultfont, AlignHorzEnum.Center);
            table.Cells[1, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:result"), defaultfont, AlignHorzEnum.Right);
            table.Cells[1, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:points"), defaultfont, AlignHorzEnum.Center);

            area.Children.Add(table);

            // A one-unit empty element after the table leaves a gap before the list rows.
            RenderEmpty empty = new RenderEmpty(1);

            area.Children.Add(empty);
            area.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return area;
        }

        public override double Height()
        {
            return 20;
        }
    }

    /// <summary>
    /// Header for the multi-event list: a rank/bib/name/year/nation/club/points row, then a row of
    /// subevent short names under the result columns.
    /// </summary>
    public class MultieventlistHeaderBlock : PrintBlock
    {
        /// <summary>
        /// Passed through to the header helper; this block does nothing else with it.
        /// </summary>
        private readonly bool resolveCategories;

        public MultieventlistHeaderBlock(Round round, Subevent untilEvent, SquadItem squad, Class cls = null, bool resolveCategories = true, PrintContainer lpc = null)
        {
            this.resolveCategories = resolveCategories;
            this.Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;
            this.squad = squad;
            this.Type = PrintBlockType.Header;
            this.Continue = false;
            this.Lpc = lpc;
        }

        public PrintContainer Lpc { get; set; }

        public Round round { get; set; }

        public Subevent untilEvent { get; set; }

        public SquadItem squad { get; set; }

        public Class Class { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();

            if (round.MultiEntries.Count == 0)
                return area;

            // With a container present, the block also stays empty when the container's
            // alternative evaluation has no multi entries, even if the round itself has some.
            if (Lpc != null && Lpc.AlternativeEvaluationMultiEntries.Count() == 0)
                return area;

            // Compared with a tolerance of double.Epsilon, which in effect means only a height of
            // exactly 1 sets Continue.
            if (Math.Abs(height - 1) < double.Epsilon)
            {
                this.Continue = true;
            }

            // The class column is shown exactly when a class was supplied.
            bool showClassColumn = this.Class != null;

            Subevent lastEvent = round.Event.Children.OrderBy(e => e.Order).Last();
            // Unlike the team header, untilEvent may be null here, and that case is treated like
            // stopping at the last subevent, with -1, -1 passed.
            if (untilEvent != null && untilEvent != lastEvent)
            {
                if (Lpc != null)
                {
                    // The container's alternative evaluation name is passed as the event name; it
                    // is null when the container has no alternative evaluation.
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, this.squad, this.Class, untilEvent.Order, lastEvent.Order, base.Continue, showClassColumn, resolveCategories, eventname: this.Lpc.AlternativeEvaluation?.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, this.squad, this.Class, untilEvent.Order, lastEvent.Order, base.Continue, showClassColumn, resolveCategories));
                }
            }
            else
            {
                if (Lpc != null)
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, this.squad, this.Class, -1, -1, base.Continue, showClassColumn, resolveCategories, eventname: this.Lpc.AlternativeEvaluation?.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(this.round, this.squad, this.Class, -1, -1, base.Continue, showClassColumn, resolveCategories));
                }
            }

            RenderTable table = new RenderTable();

            table.Name = "rttop";
            // Twelve columns: rank, ten narrow columns shared by the title cells and the subevent
            // names, and a wider points column at 11.
            table.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
            table.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[2].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[3].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[4].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[5].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[6].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[7].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[8].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[9].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[10].Width = new Unit(1.3, UnitTypeEnum.Inch);
            table.Cols[11].Width = new Unit(2, UnitTypeEnum.Inch);

            SetBorderLinings(table.Rows[0]);
            SetBorderLinings(table.Rows[1]);

            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);
            // The name spans columns 2 to 4 and the club, set below, spans 7 to 9, so the title
            // row reads rank, bib, name, year, nation, club, points.
            table.Cells[0, 2].SpanCols = 3;
            table.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), boldFont, AlignHorzEnum.Center);
            table.Cells[0, 6].RenderObject = new RenderText(round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(round.Event.Competition), boldFont, AlignHorzEnum.Center);
            table.Cells[0, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);
            table.Cells[0, 7].SpanCols = 3;

            table.Cells[0, 11].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:points"), boldFont, AlignHorzEnum.Center);

            // Subevent names start in column 1, under bib, and fill rightwards in Order sequence.
            int i = 1;
            int ef = round.Event.Children.Count;

            // ef is the last column to fill. Take ten subevents and an untilEvent with Order 3: ef
            // is 4, so columns 1 to 4 receive the first four subevents by Order and the loop
            // breaks. Without untilEvent, ef is 10 and columns 1 to 10 are filled.
            if (untilEvent != null)
            {
                ef = untilEvent.Order + 1;
            }
            foreach (Subevent e in round.Event.Children.OrderBy(e => e.Order))
            {

                // The short name comes from each subevent's Child.
                table.Cells[1, i].RenderObject = new RenderText((e.Child).Short, defaultfont, AlignHorzEnum.Center);
                // The check runs after the cell is written, so the column equal to ef is still
                // filled before the loop stops.
                if (i == ef) break;
                i++;
            }
            area.Children.Add(table);

            RenderEmpty empty = new RenderEmpty(1);

            area.Children.Add(empty);
            area.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return area;
        }

        public override double Height()
        {
            return 20;
        }
    }
}
