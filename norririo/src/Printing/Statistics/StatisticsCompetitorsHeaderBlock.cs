/*
 * Builds the header for a per-club competitor statistics printout: a one-line localized title with
 * an optional date, a 3 mm spacer, and a single-row table of bold localized column captions. The
 * constructor marks the block as a header and stores the date. getContentBlock builds a new
 * RenderArea on every call from that date and the shared boldFont and thinLine styles.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.resources.Internationalization;

namespace norririo.Printing.Statistics
{
	public class StatisticsCompetitorsHeaderBlock : norririo.resources.Printing.BlockbasedPrintBlock
	{
		public Competition competition { get; set; }
		/// <summary>
		/// Optional print date. When it is null, the title's date slot is left blank.
		/// </summary>
		private DateTime? _dt;

		/// <summary>
		/// Both arguments are optional. Setting Type to Header is what classes this block as a
		/// header.
		/// </summary>
		public StatisticsCompetitorsHeaderBlock(Competition competition=null, DateTime? dt=null)
		{
			this.competition = competition;
			this.Type = norririo.resources.Printing.PrintBlockType.Header;
			_dt = dt;
		}

		public override RenderObject getContentBlock()
		{
			RenderArea mainArea = new RenderArea();

			if (_dt != null)
			{
				// The date is shown as two-digit day and month and a four-digit year, separated by
				// dots.
				mainArea.Children.Add(HeaderFooterHelper.getSingleLineHeader("norririo.resources:printing:member".GetLocalizedValue<string>(), _dt.Value.ToString("dd.MM.yyyy")));
			}
			else
			{
				mainArea.Children.Add(HeaderFooterHelper.getSingleLineHeader("norririo.resources:printing:member".GetLocalizedValue<string>(), ""));
			}

			// The empty object draws nothing and only adds 3 mm of vertical space between the
			// title and the caption table.
			RenderEmpty dummy = new RenderEmpty();
			dummy.Height = new Unit(3, UnitTypeEnum.Mm);
			mainArea.Children.Add(dummy);

			RenderTable rttop = new RenderTable(1, 9);
			rttop.Name = "rttop";
			// The club column gets 4 cm. The following columns get 1 cm each.
			rttop.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);
			for (int i = 1; i < 10; i++)
			{
				rttop.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
			}
			rttop.Cols[10].Width = new Unit(0.5, UnitTypeEnum.Cm);

			rttop.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:club".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
			// The captions after the club caption are centered, while the club caption is
			// left-aligned.
			rttop.Cells[0, 1].RenderObject = new RenderText("norririo.resources:printing:female_athletes".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:male_athletes".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 3].RenderObject = new RenderText("norririo.resources:printing:sum_athletes".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 4].RenderObject = new RenderText("norririo.resources:printing:female_relays".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 5].RenderObject = new RenderText("norririo.resources:printing:male_relays".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 6].RenderObject = new RenderText("norririo.resources:printing:mixed_relay".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 7].RenderObject = new RenderText("norririo.resources:printing:sum_relays".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:sum_teams".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			rttop.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:sum".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
			// A thin line underlines the caption row.
			rttop.Rows[0].Style.Borders.Bottom = thinLine;
			mainArea.Children.Add(rttop);
			return mainArea;
		}
	}
}
