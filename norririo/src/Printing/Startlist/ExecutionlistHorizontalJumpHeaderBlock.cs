/*
 * Builds the page header for a horizontal jump execution list of one heat group: the round header,
 * a 1-pixel spacer, then a two-row column heading table. The first row labels the athlete columns
 * and the second labels the attempt, best and rank cells, so both line up over the content rows
 * beneath. The heat group and its round are kept from construction, and the class column option is
 * read once from the print options. The Continue flag can change during layout and is passed into
 * the round header.
 */
#region

using C1.C1Preview;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

#endregion

namespace norririo.Printing.Startlist
{
    public class ExecutionlistHorizontalJumpHeaderBlock : PrintBlock
    {
        /// <summary>
        /// Copied from the print options at construction; it decides whether the name heading gives
        /// up column 4 to a class heading.
        /// </summary>
        private readonly bool printClassColumn;

        /// <summary>
        /// The round is read once from hg.Round here, so replacing hg later through its setter does
        /// not change round. Continue starts false, so the first layout prints a plain round
        /// header.
        /// </summary>
        public ExecutionlistHorizontalJumpHeaderBlock(HeatGroup hg, PrintOptions options)
        {
            this.hg = hg;
            round = hg.Round;
            Type = PrintBlockType.Header;
            Continue = false;
            printClassColumn = options.ClassColumn;
        }

        public HeatGroup hg { get; set; }
        public Round round { get; set; }

        /// <summary>
        /// Returns an empty area when the round has no single entries. Otherwise it stacks the
        /// round header, the spacer and the heading table in one area. The height argument matters
        /// only in the exact case of 1.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            var rac = new RenderArea();
            // With no entries there is nothing to head, so no round header is printed either.
            if (round.SingleEntries.Count == 0) return rac;

            // A height of 1 switches Continue on before the round header is built. Nothing here
            // sets it back to false, so every later call on this instance also gets the continued
            // header.
            if (height == 1)
                Continue = true;
            // add round header, continue flag available in case of  block cut.
            rac.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, true)); 
            // add protocol start
            var re = new RenderEmpty { Height = new Unit(1, UnitTypeEnum.Pixel) };
            rac.Children.Add(re);

            // Ten columns with widths of 2, 2, 2, 1.5, 1, 2, 2, 2, 2 and 1 cm, which add up to
            // 17.5 cm. Row 1 reuses the same columns, so each attempt cell sits under one of the
            // athlete headings.
            var rttop = new RenderTable(2, 10);
            rttop.Name = "rttop";

            rttop.Cols[0].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[1].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[2].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rttop.Cols[4].Width = new Unit(1, UnitTypeEnum.Centimeter);
            rttop.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[6].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[7].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[8].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rttop.Cols[9].Width = new Unit(1, UnitTypeEnum.Centimeter);
            SetBorderLinings(rttop.Rows[0]);
            SetBorderLinings(rttop.Rows[1]);
            rttop.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pos"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);
            // The name heading covers columns 2–3 and gives column 4 to the class heading. Without
            // the class column, it covers columns 2–4 and column 4 stays unlabelled.
            if (printClassColumn)
            {
                rttop.Cells[0, 2].SpanCols = 2;
                rttop.Cells[0, 4].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont,
                    AlignHorzEnum.Center);
            }
            else
            {
                rttop.Cells[0, 2].SpanCols = 3;
            }
            rttop.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), boldFont,
                AlignHorzEnum.Center);
            // Round and Event are null-checked, but Competition is then dereferenced directly.
            rttop.Cells[0, 6].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[0, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);
            rttop.Cells[0, 7].SpanCols = 2;
            // The weight heading in column 9 appears only when the event has more than one class
            // and is a horizontal jump. Otherwise the cell is left empty.
            if (round.Event.Classes.Count > 1 && round.Event.Type == EventType.HorizontalJump)
            {
                rttop.Cells[0, 9].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:weight_short"), boldFont, AlignHorzEnum.Center);
            }
            // Attempts 1–3, best and rank are always labelled, in columns 0–2, 8 and 9. Only these
            // headed cells in row 1 get a thin border, so unused columns stay unboxed.
            rttop.Cells[1, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_1"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[1, 0].Style.Borders.All = thinLine;
            rttop.Cells[1, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_2"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[1, 1].Style.Borders.All = thinLine;
            rttop.Cells[1, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_3"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[1, 2].Style.Borders.All = thinLine;
            rttop.Cells[1, 8].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_best"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[1, 8].Style.Borders.All = thinLine;

            rttop.Cells[1, 9].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_rank"), boldFont,
                AlignHorzEnum.Center);
            rttop.Cells[1, 9].Style.Borders.All = thinLine;

            // Four tries add attempt 4 in column 5. Six tries fill columns 3–7 with an
            // intermediate result, an intermediate rank and attempts 4–6. Any other count leaves
            // columns 3–7 of row 1 empty.
            if (round.Tries == 4)
            {
                rttop.Cells[1, 5].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_4"), boldFont, AlignHorzEnum.Center);
                rttop.Cells[1, 5].Style.Borders.All = thinLine;
            }
            else if (round.Tries == 6)
            {
                rttop.Cells[1, 3].RenderObject =
                    new RenderText(
                        LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_intermediate"), boldFont, AlignHorzEnum.Center);
                rttop.Cells[1, 4].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_rank"), boldFont, AlignHorzEnum.Center);
                rttop.Cells[1, 5].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_4"), boldFont, AlignHorzEnum.Center);
                rttop.Cells[1, 6].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_5"), boldFont, AlignHorzEnum.Center);
                rttop.Cells[1, 7].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_6"), boldFont, AlignHorzEnum.Center);

                rttop.Cells[1, 3].Style.Borders.All = thinLine;
                rttop.Cells[1, 4].Style.Borders.All = thinLine;
                rttop.Cells[1, 5].Style.Borders.All = thinLine;
                rttop.Cells[1, 6].Style.Borders.All = thinLine;
                rttop.Cells[1, 7].Style.Borders.All = thinLine;
            }

            rac.Children.Add(rttop);

            // The area may be split across pages when it does not fit.
            rac.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return rac;
        }

        /// <summary>
        /// Reports a fixed height of 12, whatever the try count or options.
        /// </summary>
        public override double Height()
        {
            return 12;
        }
    }
}
