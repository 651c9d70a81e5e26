/*
 * Prints one table line per athlete for a field-throw heat group. The constructor ranks the heat's
 * entries by group rank, sets LineCount to their number and defines a 14-column template whose
 * widths are the same as those in OrisThrowResultsHeaderBlock. GetCurrentLine then fills the row
 * for the entry at CurrentLineIndex. Row 0 holds rank, bib, name, country, birth date, one cell
 * per attempt, result, points and records; row 1 holds attempt and best winds or the applied rule
 * text.
 */
using norririo.resources.Printing;
using C1.C1Preview;
using norririo.competition;
using System.Linq;
using System.Collections.Generic;
using norririo.Converter;
using System;
using norririo.resources;
using MoreLinq;
using ToDelimitedStringExtension = MoreLinq.Extensions.ToDelimitedStringExtension;
using norririo.resources.Internationalization;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.OrisPrints.Results
{
	public class OrisThrowResultsContentBlock : TableLinebasedPrintBlock
	{
		/// <summary>
		/// Ranked once in the constructor; GetCurrentLine indexes it by CurrentLineIndex, so
		/// entries changed after construction are not reflected.
		/// </summary>
		private readonly List<SingleEntry> orderedEntries;
		public HeatGroup heatgroup { get; set; }

		public OrisThrowResultsContentBlock(HeatGroup hg)
		{
			this.heatgroup = hg;
			this.Type = PrintBlockType.Content;

			orderedEntries = norririo.competition.Helper.RankingAndOrdering.GetRanking(RankType.GroupRank, hg.Entries, hg.Round?.Event).ToList();
			// One printed line per ranked entry, so CurrentLineIndex runs from 0 to Count - 1.
			this.LineCount = orderedEntries.Count;

			// Columns: 0 rank, 1 bib, 2 name, 3 country, 4 birth date, 5 to 10 attempts, 11
			// result, 12 points, 13 records.
			rt_Template = new RenderTable();
			rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Millimeter);
			rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[2].Width = new Unit(7.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[4].Width = new Unit(4.0, UnitTypeEnum.Millimeter);
			rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[11].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[12].Width = new Unit(2.5, UnitTypeEnum.Millimeter);
			rt_Template.Cols[13].Width = new Unit(3.5, UnitTypeEnum.Millimeter);
			rt_Template.CellStyle.Padding.Right = new Unit("2mm");
			rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");

		}

		public override RenderObject GetCurrentLine()
		{
			EntryValueConverter conv = new EntryValueConverter();
			norririo.competition.Converter.EntryBestsValueConverter bestsconv = new norririo.competition.Converter.EntryBestsValueConverter();

			SingleEntry se = orderedEntries[CurrentLineIndex];

			// Grouprank can be missing; the ?. operator avoids calling ToString on it.
			rt_Data.Cells[0, 0].RenderObject = new RenderText((se.Grouprank?.ToString()), OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
			rt_Data.Cells[0, 1].RenderObject = new RenderText(se.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
			string strName = se.Competitor.Name;
			// Competitor warnings and then a localized lane-infringement code are appended to the
			// name with spaces.
			if (se.Competitor.Warnings != CompetitorWarnings.None) strName += " " + se.Competitor.PrintWarningText;

			// if any lane infringement add warning text L
			if (se.PreviousLaneInfringements != null && se.PreviousLaneInfringements.Any())
			{
				strName += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
			}

			// Entries of type WE print in the larger bold font with a localized note in
			// parentheses; every other entry uses smallerBoldFont.
			if (se.Type == EntryType.WE)
			{
				rt_Data.Cells[0, 2].RenderObject = new RenderText(strName + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", boldFont10, AlignHorzEnum.Left);
			}
			else
			{
				rt_Data.Cells[0, 2].RenderObject = new RenderText(strName, smallerBoldFont, AlignHorzEnum.Left);
			}

			rt_Data.Cells[0, 3].RenderObject = new RenderText(se.Competitor.Nation, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);

			string dob = se.Competitor.Yob.ToString();
			// A full date is built only when year, month and day are all set: year 1998, month 3
			// and day 7 give "7 MAR 1998" in an English culture. Otherwise only the year prints.
			if (se.Competitor.Yob > 0 && se.Competitor.Mob != 0 && se.Competitor.Dob != 0)
			{
				DateTime tempdob = new DateTime(se.Competitor.Yob, se.Competitor.Mob, se.Competitor.Dob);
				dob = tempdob.ToString("d MMM yyyy").ToUpper();
			}

			rt_Data.Cells[0, 4].RenderObject = new RenderText(dob, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);

			// Attempt i goes to column 5 + i, and the header reserves columns 5 to 10 for six
			// attempts. A null result leaves an empty string.
			for (int i = 0; i < heatgroup.Round.Tries; i++)
			{
				string strtry = "";
				var res = se.OrderedResults[i];

				if (res != null)
				{
					strtry = res.PrintString(false);
				}

				rt_Data.Cells[0, 5 + i].RenderObject = new RenderText(strtry, smallerBoldFont, AlignHorzEnum.Center);

				// Wind goes under the attempt in row 1, but only when the result has wind and the
				// event records wind. Commas become points, so "1,2" prints as "1.2".
				if (res != null && res.Wind.HasValue && heatgroup.Round.Event.Wind == true)
				{
					rt_Data.Cells[1, 5 + i].RenderObject = new RenderText(res.WindString.Replace(",", "."), OrisPrintDefaults.TextFont, AlignHorzEnum.Center);


				}
			}

			string strResult = "";
			string strResultWind = "";
			// Entries without a fail state print their best mark with "ogV" replaced by "NM", plus
			// the best wind. Dsq, Dnf and Dns map to DQ, DNF and DNS; any other fail state leaves
			// the cell empty.
			if (!se.HasFailState())
			{
				strResult = se.Best.PrintString(true).Replace("ogV", "NM");
				if (se.Best.Wind.HasValue)
				{
					strResultWind = se.Best.WindString.Replace(",", ".");
				}
			}
			else if (se.State == EntryState.Dsq)
			{
				strResult = "DQ";
			}
			else if (se.State == EntryState.Dnf)
			{
				strResult = "DNF";
			}
			else if (se.State == EntryState.Dns)
			{
				strResult = "DNS";
			}
			rt_Data.Cells[0, 11].RenderObject = new RenderText(strResult, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Center);
			rt_Data.Cells[1, 11].RenderObject = new RenderText(strResultWind, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);

			List<string> multis = se.getMultiPointsStringList();
			rt_Data.Cells[0, 12].RenderObject = new RenderText(multis.ToDelimitedString(","), OrisPrintDefaults.TextFontBold, AlignHorzEnum.Center);

			// The comma-separated record codes are packed into lines of about 11 characters. For
			// "AA,BB,CC,DD,EE", the check for DD is ",AA,BB,CC" + "DD", which is 11 characters and
			// fits. The check for EE is 14 characters, so the first line "AA,BB,CC,DD" is emitted
			// and EE starts a second line.
			string records = se.GetRecordString(6);

			var linesToDisplay = new List<string>();

			if (!String.IsNullOrWhiteSpace(records))
			{
				var singleRecords = records.Split(',');

				String line = "";
				foreach(var singleRecord in singleRecords)
				{
					if((line + singleRecord).Length <= 11)
					{
						line = line + "," + singleRecord;
					}
					else
					{
						linesToDisplay.Add(line.TrimStart(',').TrimEnd(','));
						line = singleRecord;
					}
				}
				linesToDisplay.Add(line.TrimStart(',').TrimEnd(','));

				records = linesToDisplay.ToDelimitedString(Environment.NewLine);
			}

			// The rule code is appended directly to the record text, with no separator.
			if (!String.IsNullOrEmpty(se.AppliedRuleCode))
			{
				records += se.AppliedRuleCode;
			}

			rt_Data.Cells[0, 13].RenderObject = new RenderText(records, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);

			// This replaces the best-wind text written earlier in row 1, column 11 and spans
			// columns 11 to 13 to give the rule code and description room.
			if (!String.IsNullOrEmpty(se.AppliedRuleCode))
			{
				string ruleTextLine2 = se.AppliedRuleCode;
				if (!String.IsNullOrEmpty(se.AppliedRuleDescription))
				{
					ruleTextLine2 += " (" + se.AppliedRuleDescription + ")";
				}
				rt_Data.Cells[1, 11].RenderObject = new RenderText(ruleTextLine2, smallerFont, AlignHorzEnum.Left);
				rt_Data.Cells[1, 11].SpanCols = 3;
			}

			return rt_Data;
		}
	}
}
