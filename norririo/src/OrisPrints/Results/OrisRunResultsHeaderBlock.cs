/*
 * Builds the page header for one heat group of a run-style result list: one line with the heat
 * name, an optional wind reading and optional start and end times, then a bordered row of column
 * titles. The constructor captures the heat group and its round, and getContentBlock reads both to
 * choose which titles appear from the event settings. A title that does not apply leaves its cell
 * empty, so every column keeps its position above the rows printed beneath.
 */
using norririo.resources.Printing;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using System;
using norririo.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.Results
{
	public class OrisRunResultsHeaderBlock : BlockbasedPrintBlock
	{
		public HeatGroup hg { get; set; }
		public Round round { get; set; }

		/// <summary>
		/// round is copied from hg.Round once here, so assigning a new hg later does not update
		/// round.
		/// </summary>
		public OrisRunResultsHeaderBlock(HeatGroup hg)
		{
			this.hg = hg;
			this.round = hg.Round;
			this.Continue = false;
			this.Type = PrintBlockType.Header;
		}


		public override RenderObject getContentBlock()
		{
			// The emptiness test looks at the whole round, not this heat group: if the round has
			// no real competing single entries, the empty area is returned and no header prints.
			RenderArea ra = new RenderArea();

			// keine Ergebnisse vorhanden
			if (round.RealCompetingSingleEntries.Count == 0) return ra;

			ra.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Mm);

			// The heat name comes first; each later text sets Y = "prev.Y" so that it sits on the
			// same line rather than below.
			RenderText rtHeatName = new RenderText(this.hg.ExtraNames.Print.Name, boldFont10);
			ra.Children.Add(rtHeatName);
			if (this.hg.Wind != null)
			{
				// The format "+0.0;-0.0;0.0" always shows a sign and one decimal: 1.2 prints as
				// "+1.2", -0.4 as "-0.4" and zero as "0.0".
				RenderText rtWindspeed = new RenderText("Wind: " + hg.Wind.Value.ToString("+0.0;-0.0;0.0"), defaultfont9, AlignHorzEnum.Left)
				{
					Y = "prev.Y"
				};
				rtWindspeed.Style.Spacing.Left = new Unit(2, UnitTypeEnum.Millimeter);
				ra.Children.Add(rtWindspeed);
			}

			// The end time is only checked inside this branch, so it never prints when there is no
			// real start time.
			if (this.hg.RealStarttime != null)
			{
				// The backslash makes the colon literal in the custom format, giving text such as
				// "Start: 09:45".
				RenderText rtStarttime = new RenderText("Start: " + hg.RealStarttime.Value.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left)
				{
					Y = "prev.Y"
				};
				rtStarttime.Style.Spacing.Left = new Unit(6, UnitTypeEnum.Millimeter);
				ra.Children.Add(rtStarttime);

				// A value of zero ticks counts as no end time and is left off.
				if (this.hg.EndTime.Ticks > 0)
				{
					RenderText rtEndtime = new RenderText("End: " + hg.EndTime.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left)
					{
						Y = "prev.Y"
					};
					rtEndtime.Style.Spacing.Left = new Unit(8, UnitTypeEnum.Millimeter);
					ra.Children.Add(rtEndtime);
				}


			}


			// The ten columns are rank, bib, name, country, birth date, lane or position, reaction
			// time, result, points and a final blank column.
			RenderTable rtTop = new RenderTable();
			rtTop.Name = "rttop";
			rtTop.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Millimeter);
			rtTop.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[2].Width = new Unit(7.0, UnitTypeEnum.Millimeter);
			rtTop.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[4].Width = new Unit(4.0, UnitTypeEnum.Millimeter);
			rtTop.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[6].Width = new Unit(2.0, UnitTypeEnum.Millimeter);
			rtTop.Cols[7].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[8].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rtTop.Cols[9].Width = new Unit(3.5, UnitTypeEnum.Millimeter);

			rtTop.Rows[0].Style.Borders.All = thinLine;
			rtTop.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

			rtTop.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
			rtTop.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
			// Relay events get no birth-date title, and cell 4 stays empty.
			if (!hg.Round.Event.IsRelayEvent)
			{
				rtTop.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			// Mass set mode titles column 5 "Pos"; every other set mode titles it "Lane".
			if (hg.Round.EffectiveSetMode == SetMode.Mass) // chase
			{
				rtTop.Cells[0, 5].RenderObject = new RenderText("Pos", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			else
			{
				rtTop.Cells[0, 5].RenderObject = new RenderText("Lane", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			// The reaction-time title is written only when the event uses false starts, split over
			// two lines by the newline.
			if (hg.Round.Event.UseFalseStart)
			{
				rtTop.Cells[0, 6].RenderObject = new RenderText("Reaction" + Environment.NewLine + "time", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			rtTop.Cells[0, 7].RenderObject = new RenderText("Result",OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			// The Points title appears only when HasNoParent is false.
			if (!hg.Round.Event.HasNoParent)
			{
				rtTop.Cells[0, 8].RenderObject = new RenderText("Points", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			}
			rtTop.Cells[0, 9].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
			rtTop.CellStyle.Padding.Right = new Unit("2mm");
			ra.Children.Add(rtTop);
			// Never splitting keeps the heat line and the column titles together on one page.
			ra.SplitVertBehavior = SplitBehaviorEnum.Never;
			return ra;
		}
	}
}
