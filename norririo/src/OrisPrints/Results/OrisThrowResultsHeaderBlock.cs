/*
 * Builds the page header for one heat group of a field-throw result list: the heat name with
 * optional start and end times on one line, then a bordered row of column titles. Its 14 column
 * widths are the same as the row template in OrisThrowResultsContentBlock, so each title sits over
 * its data column. Changing one layout without the other breaks that alignment. The attempt titles
 * are numbered from the round's Tries.
 */
using norririo.resources.Printing;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using System;

namespace norririo.OrisPrints.Results
{
	public class OrisThrowResultsHeaderBlock : BlockbasedPrintBlock
	{
		public HeatGroup hg { get; set; }
		public Round round { get; set; }

		/// <summary>
		/// round is copied from hg.Round once here, and getContentBlock reads it for the emptiness
		/// test and the attempt count.
		/// </summary>
		public OrisThrowResultsHeaderBlock(HeatGroup hg)
		{
			this.hg = hg;
			this.round = hg.Round;
			this.Continue = false;
			this.Type = PrintBlockType.Header;
		}


		public override RenderObject getContentBlock()
		{
			// If the whole round, not only this heat group, has no real competing single entries,
			// the empty area is returned and no header prints.
			RenderArea ra = new RenderArea();

			// keine Ergebnisse vorhanden
			if (round.RealCompetingSingleEntries.Count == 0) return ra;

			ra.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Mm);

			RenderText rtHeatName = new RenderText(this.hg.ExtraNames.Print.Name, boldFont10);
			ra.Children.Add(rtHeatName);


			// Start and end sit on the heat-name line through Y = "prev.Y". There is no wind line,
			// unlike the run header, because each attempt carries its own wind.
			if (this.hg.RealStarttime != null)
			{
				RenderText rtStarttime = new RenderText("Start: " + hg.RealStarttime.Value.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left)
				{
					Y = "prev.Y"
				};
				rtStarttime.Style.Spacing.Left = new Unit(5, UnitTypeEnum.Millimeter);
				ra.Children.Add(rtStarttime);

				// An end time of zero ticks counts as unset and is skipped. It is only checked
				// when a start time exists.
				if (this.hg.EndTime.Ticks > 0)
				{
					RenderText rtEndtime = new RenderText("End: " + hg.EndTime.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left)
					{
						Y = "prev.Y"
					};
					rtEndtime.Style.Spacing.Left = new Unit(7, UnitTypeEnum.Millimeter);
					ra.Children.Add(rtEndtime);
				}


			}


			RenderTable rtTop = new RenderTable();
			rtTop.Name = "rttop";
			rtTop.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Millimeter);
			rtTop.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[2].Width = new Unit(7.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[4].Width = new Unit(4.0, UnitTypeEnum.Millimeter);
			rtTop.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[11].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[12].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[13].Width = new Unit(3.5, UnitTypeEnum.Millimeter);

			rtTop.Rows[0].Style.Borders.All = thinLine;
			rtTop.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

			rtTop.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
			rtTop.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
			// The birth-date title always appears here, while the run header drops it for relays.
			rtTop.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			// With Tries = 3 the titles "1", "2" and "3" go into columns 5 to 7, and columns 8 to
			// 10 stay blank. Columns 5 to 10 give room for six attempts, and column 11 is written
			// afterwards as Result.
			for (int i = 0; i < round.Tries; i++)
			{
				rtTop.Cells[0, 5 + i].RenderObject = new RenderText((i + 1).ToString(), OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			rtTop.Cells[0, 11].RenderObject = new RenderText("Result",OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			// Points is titled only when HasNoParent is false, which matches column 12 of the
			// content rows.
			if (!hg.Round.Event.HasNoParent)
			{
				rtTop.Cells[0, 12].RenderObject = new RenderText("Points", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			rtTop.Cells[0, 13].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.CellStyle.Padding.Right = new Unit("2mm");
			ra.Children.Add(rtTop);
			// Never splitting keeps the heat line and the titles on the same page.
			ra.SplitVertBehavior = SplitBehaviorEnum.Never;
			return ra;
		}
	}
}
