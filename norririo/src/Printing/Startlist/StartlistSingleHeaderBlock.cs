/*
 * Builds the header printed above a single-athlete start list for one heat group. It shows a round
 * header with the athlete count, the qualification info, and a one-row table of bold, localized
 * column titles. Column widths and titles depend on the competition's international-printout flag,
 * on the print options and, for running events, on course length. The constructor stores the heat
 * group, its round and the options, and getContentBlock reads them when the block is rendered.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
	public class StartlistSingleHeaderBlock : BlockbasedPrintBlock {
		/// <summary>
		/// Print options from the constructor; they decide whether a class column appears and which
		/// value columns get titles.
		/// </summary>
		private PrintOptions _options;

		public HeatGroup hg { get; set; }
		
		public Round round { get; set; }

		/// <summary>
		/// Continue starts false and is passed to the round header helper, so this block renders as
		/// a first header unless a caller sets it.
		/// </summary>
		public StartlistSingleHeaderBlock(HeatGroup hg, PrintOptions options) {
			this.hg = hg;
			round = hg.Round;
			_options = options;
			Continue = false;
			Type = PrintBlockType.Header;
		}

		public override RenderObject getContentBlock() {
			RenderArea renderArea = new RenderArea();
			// With no real competing single entries the empty area is returned, so not even the
			// round header or qualification info is printed.
			if (round.RealCompetingSingleEntries.Count == 0) {
				return renderArea;
			}
			
			renderArea.Children.Add(HeaderFooterHelper.getRoundHeaderAthleteCount(hg, Continue));
			renderArea.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
			RenderTable table = new RenderTable(2, 8);
			table.Name = "rttop";
			table.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
			table.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
			table.Cols[2].Width = new Unit(6, UnitTypeEnum.Cm);
			// International printouts widen column 3 (date of birth or year) to 3 cm and shrink
			// column 5 to 1 cm, where the club or team title is left blank; otherwise they are 1.5
			// cm and 5 cm.
			table.Cols[3].Width = round.Event.Competition.IsInternationalPrintout ?
				new Unit(3, UnitTypeEnum.Cm) :
				new Unit(1.5, UnitTypeEnum.Cm);
			table.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
			table.Cols[5].Width = round.Event.Competition.IsInternationalPrintout ?
				new Unit(1, UnitTypeEnum.Cm) :
				new Unit(5, UnitTypeEnum.Cm);
			table.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
			table.Cols[7].Width = new Unit(0.5, UnitTypeEnum.Cm);
			table.Cols[8].Width = new Unit(2, UnitTypeEnum.Cm);
			table.Cols[9].Width = new Unit(2, UnitTypeEnum.Cm);
			// Column 10 is sized only for the two selections that add a pre-round value as a third
			// value column.
			if (_options.ValueSelection == ValueSelection.SBandPBAndPreRound || _options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound)
				table.Cols[10].Width = new Unit(2, UnitTypeEnum.Cm);
			PrintBlock.SetBorderLinings(table.Rows[0]);
			// Running events title the first column lane up to a course-length limit and pos above
			// it. For example, a 1600 relay gets lane and 1601 or more gets pos, while an
			// individual 800 gets lane and 1000 gets pos. Non-running events always get pos.
			if (EventTypeHelper.isRun(round.Event.Type)) {
				if (round.Event.IsRelayEvent) {
					if (round.Event.CourseLength > 1600)
						table.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(),
							norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					else
						table.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:lane".GetLocalizedValue<string>(),
							norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				} else {
					if (round.Event.CourseLength > 800)
						table.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(),
							norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					else
						table.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:lane".GetLocalizedValue<string>(),
							norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				}
			} else
				table.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(),
					norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
			table.Cells[0, 1].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
			table.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:name".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont);
			table.Cells[0, 3].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
			table.Cells[0, 4].RenderObject = new RenderText(round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(round.Event.Competition), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
			table.Cells[0, 5].RenderObject = round.Event.Competition.IsInternationalPrintout ?
				new RenderText("", norririo.resources.Printing.PrintBlock.boldFont) :
				new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), norririo.resources.Printing.PrintBlock.boldFont);
			// Without a class column, the club cell spans columns 5 and 6 so the club text can use
			// the class column's space.
			if (_options.ClassColumn)
				table.Cells[0, 6].RenderObject = new RenderText("norririo.resources:printing:pclass".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
			else
				table.Cells[0, 5].SpanCols = 2;
			// Value titles go in columns 8 to 10, and column 7 stays an untitled half-centimetre
			// gap. SBandPB variants get SB and PB, the pre-round variants add a pre-round title,
			// and PreRoundOnly gets pre-round and info. Any other non-None selection gets ev and
			// info, and None leaves these columns untitled.
			if (_options.ValueSelection != ValueSelection.None)
				if (_options.ValueSelection == ValueSelection.SBandPB || _options.ValueSelection == ValueSelection.SBandPBWithRanking) {
					table.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:sb".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					table.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:pb".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				} else if (_options.ValueSelection == ValueSelection.SBandPBAndPreRound || _options.ValueSelection == ValueSelection.SBandPBWithRankingAndPreRound) {
					table.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:sb".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					table.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:pb".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					table.Cells[0, 10].RenderObject = new RenderText("norririo.resources:printing:preround_short".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				} else if (_options.ValueSelection == ValueSelection.PreRoundOnly) {
					table.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:preround_short".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					table.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:info".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				} else {
					table.Cells[0, 8].RenderObject = new RenderText("norririo.resources:printing:ev".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
					table.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:info".GetLocalizedValue<string>(), norririo.resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
				}
			renderArea.Children.Add(table);
			// Marking the area as never split keeps the round header, qualification info and title
			// row together on one page.
			renderArea.SplitVertBehavior = SplitBehaviorEnum.Never;
			return renderArea;
		}
	}
}
