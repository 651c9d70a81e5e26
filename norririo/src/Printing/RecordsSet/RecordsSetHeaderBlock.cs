/*
 * Builds the column heading block above the records-set rows, with a line showing the weekday and
 * date when a day is given. Its column widths repeat the content block's two layouts, chosen by
 * the same showDateColumn and IsInternationalPrintout flags, so the headings line up with the data
 * cells. The result is a single render area kept in one piece across pages.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.RecordsSet
{
	public class RecordsSetHeaderBlock : BlockbasedPrintBlock
	{
		/// <summary>
		/// Gets or sets the last index.
		/// </summary>
		/// <value>
		/// The last index.
		/// </value>
		public int lastindex { get; set; }

		/// <summary>
		/// Gets or sets the competition.
		/// </summary>
		/// <value>
		/// The competition.
		/// </value>
		public Competition competition { get; set; }

		/// <summary>
		/// The records
		/// </summary>
		private Dictionary<string, List<Record>> records;
		/// <summary>
		/// When set, a line with the weekday and date is printed above the headings.
		/// </summary>
		private DateTime? day;
		private bool showDateColumn;


		/// <summary>
		/// Initializes a new instance of the <see cref="RecordsSetHeaderBlock"/> class.
		/// </summary>
		/// <param name="competition">The competition.</param>
		public RecordsSetHeaderBlock(Competition competition, DateTime? day = null, bool showDateColumn = false)
		{
			lastindex = 0;
			this.competition = competition;
			this.day = day;
			this.showDateColumn = showDateColumn;

			records = new Dictionary<string, List<Record>>();

			Type = PrintBlockType.Content;
		}


		/// <summary>
		/// Gets the content block.
		/// </summary>
		/// <returns></returns>
		public override RenderObject getContentBlock()
		{
			RenderArea retVal = new RenderArea();

			if (day != null)
			{
				// The dddd pattern gives the full localized weekday name, followed by the date in
				// dd.MM.yyyy form.
				retVal.Children.Add(HeaderFooterHelper.getSingleLineHeader($"{day.Value:dddd, dd.MM.yyyy}", ""));
			}

			RenderTable rttop = new RenderTable();
			rttop.Name = "rttop";
			// Fixed sizing with a 19 cm width, equal to the sum of the column widths in either
			// layout, keeps the headings aligned with the data rows.
			rttop.StretchColumns = StretchTableEnum.AllVectors;
			rttop.ColumnSizingMode = TableSizingModeEnum.Fixed;
			rttop.Width = new Unit(19, UnitTypeEnum.Cm);
			rttop.Clip = false;

			if (showDateColumn)
			{
				rttop.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
				rttop.Cols[1].Width = new Unit(2, UnitTypeEnum.Cm);
				rttop.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
				rttop.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
				rttop.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
				// Zero width hides the club heading on international printouts, while the result
				// heading stays at index 6.
				if (competition.IsInternationalPrintout)
				{
					rttop.Cols[5].Width = new Unit(0, UnitTypeEnum.Cm);
				}
				else
				{
					rttop.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);
				}
				rttop.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
				rttop.Cols[7].Width = new Unit(1, UnitTypeEnum.Cm);
				rttop.Cols[8].Width = new Unit(2, UnitTypeEnum.Cm);
			}
			else
			{
				rttop.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
				rttop.Cols[1].Width = new Unit(2, UnitTypeEnum.Cm);
				rttop.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
				rttop.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
				rttop.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
				if (competition.IsInternationalPrintout)
				{
					rttop.Cols[5].Width = new Unit(0, UnitTypeEnum.Cm);
				}
				else
				{
					rttop.Cols[5].Width = new Unit(4, UnitTypeEnum.Cm);
				}
				rttop.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
				rttop.Cols[7].Width = new Unit(1, UnitTypeEnum.Cm);
			}

			// Applies the border styling to the single heading row.
			PrintBlock.SetBorderLinings(rttop.Rows[0]);

			rttop.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:record".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
			// The record heading spans the code and area columns of the data rows.
			rttop.Cells[0, 0].SpanCols = 2;

			rttop.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:pevent".GetLocalizedValue<string>(), boldFont);
			rttop.Cells[0, 3].RenderObject = new RenderText("norririo.resources:printing:name".GetLocalizedValue<string>(), boldFont);
			rttop.Cells[0, 4].RenderObject = new RenderText("norririo.resources:printing:nation_short".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
			if (competition.IsInternationalPrintout)
			{
				rttop.Cells[0, 5].RenderObject = new RenderText("", boldFont);
			}
			else
			{
				rttop.Cells[0, 5].RenderObject = new RenderText("norririo.resources:printing:club".GetLocalizedValue<string>(), boldFont);
			}
			// Column 7, which holds the wind in data rows, has no heading.
			rttop.Cells[0, 6].RenderObject = new RenderText("norririo.resources:printing:result".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);

			// The date heading exists only in the nine-column layout.
			if (showDateColumn)
			{
				rttop.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:record_date".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Right);
			}

			retVal.Children.Add(rttop);
			// Keeps the day line and the heading table together on one page instead of splitting
			// them.
			retVal.SplitVertBehavior = SplitBehaviorEnum.Never;
			// A blank line in lineWithSpaceFont adds space below the headings.
			retVal.Children.Add(new RenderText(" ", lineWithSpaceFont));

			return retVal;
		}
	}
}
