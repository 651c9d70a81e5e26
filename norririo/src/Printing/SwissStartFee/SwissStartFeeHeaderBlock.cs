/*
 * Builds the column-title header for the Swiss start-fee print: a 3 mm gap, then a one-row table
 * with bold localized titles for the club column and the eight start-count categories, underlined
 * with a thin line. Its widths and category order match SwissStartFeeContentBlock so each title
 * sits above its counts.
 */
using C1.C1Preview;

using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.SwissStartFee
{
	public class SwissStartFeeHeaderBlock : BlockbasedPrintBlock
	{
		public Competition competition { get; set; }

		public SwissStartFeeHeaderBlock( Competition competition = null)
        {
			this.competition = competition;
			Type = PrintBlockType.Header;
		}

		public override RenderObject getContentBlock()
		{
			RenderArea ra = new RenderArea();

			RenderEmpty ra_rownames_gap = new RenderEmpty();
			ra_rownames_gap.Height = new Unit(3.0, UnitTypeEnum.Mm);
			ra.Children.Add(ra_rownames_gap);

			// Column 0 is 4 inches and columns 1 to 8 are 1.5 inches, the same widths as the
			// content block's template.
			RenderTable rt = new RenderTable(1, 6);
			rt.Name = "rttop";
			rt.Cols[0].Width = new Unit(4.0, UnitTypeEnum.Inch);
			for (int i = 1; i < 9; i++)
				rt.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Inch);

			rt.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:club".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
			// Count titles are right-aligned like the numbers beneath them, while the club title
			// is left-aligned like the club names.
			rt.Cells[0, 1].RenderObject = new RenderText("norririo.resources:printing:single_u14_younger".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:single_u16".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 3].RenderObject = new RenderText("norririo.resources:printing:single_u18_over".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 4].RenderObject = new RenderText("norririo.resources:printing:multi_u14_younger".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 5].RenderObject = new RenderText("norririo.resources:printing:multi_u16".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 6].RenderObject = new RenderText("norririo.resources:printing:multi_u18_over".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 7].RenderObject = new RenderText("norririo.resources:printing:relay_u16_younger".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			rt.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:relay_u18_older".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			// This thin bottom border separates the titles from the first club line.
			rt.Rows[0].Style.Borders.Bottom = thinLine;
			ra.Children.Add(rt);
			return ra;
		}
	}
}
