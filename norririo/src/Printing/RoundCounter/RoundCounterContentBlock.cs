/*
 * Lays out a round-counting sheet for one or two athletes. It builds a seven-column table whose
 * first four rows hold labels plus athlete, class, date and time data. Below them come one row per
 * RoundCountHelper showing remaining rounds and a time, then a rank row, a 10 mm gap and a table
 * of signature lines. Columns 0 and 1 are the left athlete's label/value pair, 5 and 6 the right
 * athlete's, and 2 to 4 form the shared middle block. The constructor only stores its arguments;
 * all rendering happens in getContentBlock.
 */
using C1.C1Preview;
using System.Collections.Generic;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.RoundCounter
{
    public class RoundCounterContentBlock : BlockbasedPrintBlock
    {
        private readonly bool hipNumber;
        /// <summary>
        /// One entry per counted row, in list order. An empty list leaves only the four header rows
        /// and the rank row.
        /// </summary>
        private readonly List<RoundCountHelper> rch;
        private readonly SingleEntry se_left;
        /// <summary>
        /// Optional second athlete. When null, its value cells stay empty but its labels are still
        /// printed.
        /// </summary>
        private readonly SingleEntry se_right;

        public RoundCounterContentBlock(PrintOptions options, List<RoundCountHelper> rch, SingleEntry se_left, SingleEntry se_right = null)
        {
            Type = PrintBlockType.Content;
            this.rch = rch;
            this.se_left = se_left;
            this.se_right = se_right;
            this.hipNumber = options.HipNumber;
        }

        public override RenderObject getContentBlock()
        {
            // Height in millimetres of every counted row and of the closing rank row.
            double rowHeight = 7.5;
            RenderArea ra = new RenderArea();

            RenderTable rt = new RenderTable();

            // The widths add up to 18 cm: 6 cm for the left pair, 6 cm for the middle block and 6
            // cm for the right pair.
            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(4, UnitTypeEnum.Cm);

            // Rows 0 to 3 are the fixed header rows; the counted rows start at index 4.
            PrintBlock.SetBorderLinings(rt.Rows[0]);
            PrintBlock.SetBorderLinings(rt.Rows[1]);
            PrintBlock.SetBorderLinings(rt.Rows[2]);
            PrintBlock.SetBorderLinings(rt.Rows[3]);

            // Left-athlete labels sit in column 0. The time-at label in row 3, column 1 heads
            // column 1 of the counted rows, which is left framed but empty.
            rt.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib_medium"), PrintBlock.boldFont);
            rt.Cells[1, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), PrintBlock.boldFont);
            rt.Cells[2, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club_color"), PrintBlock.boldFont);
            rt.Cells[3, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:roundtime"), PrintBlock.boldFont);
            rt.Cells[3, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:time_at"), PrintBlock.boldFont);

            // The same labels repeat in columns 5 and 6 for the right athlete.
            rt.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib_medium"), PrintBlock.boldFont);
            rt.Cells[1, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), PrintBlock.boldFont);
            rt.Cells[2, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club_color"), PrintBlock.boldFont);
            rt.Cells[3, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:roundtime"), PrintBlock.boldFont);
            rt.Cells[3, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:time_at"), PrintBlock.boldFont);

            // Middle labels sit in column 2, with their values in column 3 spanning into column 4.
            // Row 3 is the exception: column 4 holds its own centered time-at label above the
            // counted times.
            rt.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont);
            rt.Cells[1, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:date"), PrintBlock.boldFont);
            rt.Cells[2, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:time"), PrintBlock.boldFont);
            rt.Cells[3, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:remaining_rounds"), PrintBlock.boldFont);
            rt.Cells[3, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:time_at"), PrintBlock.boldFont, AlignHorzEnum.Center);

            // linke Athletendaten
            string bib = se_left.Competitor.Bib;
            // With the option on, the position is appended in parentheses. For example, bib 12 at
            // position 3 becomes "12 (3)", and then " - " and the separated name follow.
            if (hipNumber)
            {
                bib += " (" + se_left.SimplifiedPosition + ")";
            }

            bib += " - " + se_left.Competitor.NameSeperated;
            rt.Cells[0, 1].RenderObject = new RenderText(bib, PrintBlock.defaultfont);
            rt.Cells[1, 1].RenderObject = new RenderText(se_left.Competitor.Club.Name, PrintBlock.defaultfont);

            // Starts with the left athlete's class. A slash and the right athlete's class are
            // added only when a right athlete exists and its class compares unequal.
            string classes = se_left.Class.Name;
            if (se_right != null && se_right.Class != se_left.Class)
            {
                classes += "/" + se_right.Class;
            }

            rt.Cells[0, 3].RenderObject = new RenderText(classes, PrintBlock.defaultfont);
            // Spanning two columns merges columns 3 and 4, so each middle value gets the full 4
            // cm.
            rt.Cells[0, 3].SpanCols = 2;
            rt.Cells[1, 3].RenderObject = new RenderText(se_left.Round.Date.ConvertInternationalDate(se_left.Round.Event.Competition.IsInternationalPrintout), PrintBlock.defaultfont);
            rt.Cells[1, 3].SpanCols = 2;
            // The colon is escaped so the format treats it as a literal separator between hours
            // and minutes.
            rt.Cells[2, 3].RenderObject = new RenderText(se_left.Round.Time.ToString("hh\\:mm"), PrintBlock.defaultfont);
            rt.Cells[2, 3].SpanCols = 2;

            // rechte Athletendaten
            if (se_right != null)
            {
                string bib2 = se_right.Competitor.Bib;
                if (hipNumber)
                {
                    bib2 += " (" + se_right.SimplifiedPosition + ")";
                }

                bib2 += " - " + se_right.Competitor.NameSeperated;
                rt.Cells[0, 6].RenderObject = new RenderText(bib2, PrintBlock.defaultfont);
                rt.Cells[1, 6].RenderObject = new RenderText(se_right.Competitor.Club.Name, PrintBlock.defaultfont);
            }

            // Thin borders for the header grid. Columns 1 and 5 of these rows are not in this list
            // and get no cell border here.
            rt.Cells[0, 0].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[0, 2].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[0, 3].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[0, 4].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[0, 6].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[1, 0].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[1, 2].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[1, 3].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[1, 4].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[1, 6].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[2, 0].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[2, 2].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[2, 3].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[2, 4].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[2, 6].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[3, 0].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[3, 2].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[3, 3].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[3, 4].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[3, 6].Style.Borders.All = PrintBlock.thinLine;

            // Index of the next free row. It starts right after the four header rows and ends on
            // the row that follows the last counted one.
            int initRow = 4;
            foreach (RoundCountHelper rc in rch)
            {
                string rounds = rc.RemainingRounds.ToString();
                // Zero remaining rounds prints a dash instead of 0, so counts 2, 1, 0 show as "2",
                // "1", "-".
                if (rc.RemainingRounds == 0)
                {
                    rounds = "-";
                }

                rt.Cells[initRow, 2].RenderObject = new RenderText(rounds, PrintBlock.bigBoldFont, AlignHorzEnum.Center);
                // The count spans columns 2 and 3, under the remaining-rounds label, while column
                // 4 holds the time under its time-at label.
                rt.Cells[initRow, 2].SpanCols = 2;
                rt.Rows[initRow].Height = new Unit(rowHeight, UnitTypeEnum.Mm);
                rt.Rows[initRow].Style.TextAlignVert = AlignVertEnum.Center;
                rt.Cells[initRow, 4].RenderObject = new RenderText(rc.TimeAt.ToString(), PrintBlock.bigBoldFont, AlignHorzEnum.Center);
                // All seven cells get a border, so columns 0, 1, 5 and 6 show as framed empty
                // boxes.
                rt.Cells[initRow, 0].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 1].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 2].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 3].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 4].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 5].Style.Borders.All = PrintBlock.thinLine;
                rt.Cells[initRow, 6].Style.Borders.All = PrintBlock.thinLine;

                initRow++;
            }

            // The rank row takes the index the loop ended on. With three helpers, the counted rows
            // are 4 to 6 and the rank row is 7; with none, it is row 4.
            rt.Rows[initRow].Height = new Unit(rowHeight, UnitTypeEnum.Mm);
            rt.Rows[initRow].Style.TextAlignVert = AlignVertEnum.Center;

            // Rank labels go into the left and right label columns, each beside a framed empty
            // value cell.
            rt.Cells[initRow, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), PrintBlock.boldFont10);
            rt.Cells[initRow, 0].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[initRow, 1].Style.Borders.All = PrintBlock.thinLine;

            rt.Cells[initRow, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), PrintBlock.boldFont10);
            rt.Cells[initRow, 5].Style.Borders.All = PrintBlock.thinLine;
            rt.Cells[initRow, 6].Style.Borders.All = PrintBlock.thinLine;

            ra.Children.Add(rt);

            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(10, UnitTypeEnum.Mm);
            ra.Children.Add(re);

            // Six columns, 19 cm in total: a label column, then two 6 cm lines, each followed by a
            // 1 cm spacer. The captions sit in the row below the label.
            RenderTable rt2 = new RenderTable();

            rt2.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);
            rt2.Cols[1].Width = new Unit(1, UnitTypeEnum.Cm);
            rt2.Cols[2].Width = new Unit(6, UnitTypeEnum.Cm);
            rt2.Cols[3].Width = new Unit(1, UnitTypeEnum.Cm);
            rt2.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);
            rt2.Cols[5].Width = new Unit(1, UnitTypeEnum.Cm);

            rt2.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:chief"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rt2.Cells[1, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name_block_letter"), PrintBlock.smallerFont, AlignHorzEnum.Center);
            // Only the top border is drawn, which forms the line above each caption.
            rt2.Cells[1, 2].Style.Borders.Top = PrintBlock.thinLine;
            rt2.Cells[1, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:signature"), PrintBlock.smallerFont, AlignHorzEnum.Center);
            rt2.Cells[1, 4].Style.Borders.Top = PrintBlock.thinLine;

            ra.Children.Add(rt2);

            return ra;
        }
    }
}
