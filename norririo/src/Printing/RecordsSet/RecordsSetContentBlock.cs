/*
 * Prints one row per record set in the competition, or only those dated on a given day. The
 * constructor fetches and filters the records, sets LineCount to their number and sets column
 * widths on the template table. GetCurrentLine reads the record at CurrentLineIndex and fills the
 * shared rt_Data table with code, area, event, athlete, nation, club, result, wind and optionally
 * the date. The prevRecord field carries the record from the previous call, so a blank separator
 * row appears where the record code changes; this relies on lines being requested in order.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.jsondata;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using Record = norririo.competition.Record;
using RecordType = Dradetra.Athletics.Enums.RecordType;

namespace norririo.Printing.RecordsSet
{
	public class RecordsSetContentBlock : TableLinebasedPrintBlock
	{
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
		private List<Record> records;

		/// <summary>
		/// When true, a ninth column (index 8) holds the record date.
		/// </summary>
		private bool showDateColumn;

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordsSetContentBlock"/> class.
		/// </summary>
		/// <param name="competition">The competition.</param>
		public RecordsSetContentBlock(Competition competition, DateTime? dayFilter = null, bool showDateColumn = false)
		{
			this.competition = competition;
			this.showDateColumn = showDateColumn;
			records = new List<Record>();

			var calculate = this.competition.GetRecordsSetList();

			// Only calendar dates are compared, so a record at any time on the filter day is kept;
			// with no filter, the list is used as returned.
			records = dayFilter != null ? calculate.Where(r => r.Date.Date == dayFilter.Value.Date).ToList() : calculate;

			// Blockbased or rowbased.
			this.Type = PrintBlockType.Content;
			// One printed line per record; an empty list gives zero lines.
			base.LineCount = records.Count;

			rt_Template = new RenderTable();
			// Both layouts add up to 19 cm, matching the header table width: with dates
			// 1+2+3+4+1+3+2+1+2 = 19, without 1+2+4+4+1+4+2+1 = 19. The event and club columns
			// each give up 1 cm to make room for the 2 cm date column.
			if (showDateColumn)
			{
				rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
				rt_Template.Cols[1].Width = new Unit(2, UnitTypeEnum.Cm);
				rt_Template.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
				rt_Template.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
				rt_Template.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
				// International printouts hide the club column by giving it zero width instead of
				// removing it, so the later column indexes stay the same.
				if (competition.IsInternationalPrintout)
				{
					rt_Template.Cols[5].Width = new Unit(0, UnitTypeEnum.Cm);
				}
				else
				{
					rt_Template.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);
				}
				rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
				rt_Template.Cols[7].Width = new Unit(1, UnitTypeEnum.Cm);
				rt_Template.Cols[8].Width = new Unit(2, UnitTypeEnum.Cm);
			}
			else
			{
				rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
				rt_Template.Cols[1].Width = new Unit(2, UnitTypeEnum.Cm);
				rt_Template.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
				rt_Template.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
				rt_Template.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
				if (competition.IsInternationalPrintout)
				{
					rt_Template.Cols[5].Width = new Unit(0, UnitTypeEnum.Cm);
				}
				else
				{
					rt_Template.Cols[5].Width = new Unit(4, UnitTypeEnum.Cm);
				}
				rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
				rt_Template.Cols[7].Width = new Unit(1, UnitTypeEnum.Cm);
			}
		}

		/// <summary>
		/// The previous record
		/// </summary>
		private Record prevRecord = null;

		/// <summary>
		/// Gets the current line.
		/// </summary>
		/// <returns></returns>
		public override RenderObject GetCurrentLine()
		{
			// The record is written to row 1, or to row 2 when a separator row is placed above it.
			int rowIndexer = 1;
			Record rec = records[CurrentLineIndex];

			// The first line gets no separator because prevRecord is still null; after that, one
			// blank row marks each change of Code between consecutive lines.
			if (prevRecord != null && prevRecord.Code != rec.Code)
			{
				// füge eine Leerzeile ein
				rt_Data.Cells[rowIndexer, 0].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
				rowIndexer++;
			}

			string area = "";
			// Area and Club records share the AreaRecord_ resource key prefix; any other record
			// type, or an empty TypeValue, leaves area empty and column 1 unset.
			if (rec.ResolverTracker?.RecordType == RecordType.Area && !string.IsNullOrEmpty(rec.TypeValue))
			{
				area = ("norririo.resources:printing:AreaRecord_" + rec.TypeValue).GetLocalizedValue<string>();
			}
			else if (rec.ResolverTracker?.RecordType == RecordType.Club && !string.IsNullOrEmpty(rec.TypeValue))
			{
				area = ("norririo.resources:printing:AreaRecord_" + rec.TypeValue).GetLocalizedValue<string>();
			}
			else if (rec.ResolverTracker?.RecordType == RecordType.NR && !string.IsNullOrEmpty(rec.TypeValue))
			{
				// Country codes are matched case-insensitively. A non-empty localized resource
				// wins, then the stored country name, then the raw TypeValue, so an unmatched code
				// with no resource prints the code itself.
				Country country = StaticJsonStore.JCountries.Values.FirstOrDefault(c => c.strCode.ToLower() == rec.TypeValue.ToLower());
				string native = country?.strName ?? rec.TypeValue;
				string localized = ("norririo.resources:countries:" + rec.TypeValue.ToUpperInvariant()).GetLocalizedValue<string>();
				area = !string.IsNullOrEmpty(localized) ? localized : native;
			}

			rt_Data.Cells[rowIndexer, 0].RenderObject = new RenderText(rec.Code, boldFont, AlignHorzEnum.Center);
			if (!string.IsNullOrEmpty(area))
			{
				rt_Data.Cells[rowIndexer, 1].RenderObject = new RenderText(area, smallerFont, AlignHorzEnum.Left);
			}

			// Null parts from a missing Entry or Class join as empty strings, leaving only the
			// separating spaces.
			var eventInfo = rec.Entry?.Round.Event.Name + " " + rec.Entry?.Round.Name + " " + rec.Entry?.Class?.Short;
			rt_Data.Cells[rowIndexer, 2].RenderObject = new RenderText(eventInfo, defaultfont, AlignHorzEnum.Left);
			rt_Data.Cells[rowIndexer, 3].RenderObject = new RenderText(rec.Entry?.Competitor?.Name, boldFont, AlignHorzEnum.Left);
			rt_Data.Cells[rowIndexer, 4].RenderObject = new RenderText(rec.Entry?.Competitor?.Nation, defaultfont, AlignHorzEnum.Left);
			if (competition.IsInternationalPrintout)
			{
				rt_Data.Cells[rowIndexer, 5].RenderObject = new RenderText("", defaultfont, AlignHorzEnum.Left);
			}
			else
			{
				rt_Data.Cells[rowIndexer, 5].RenderObject = new RenderText(rec.Entry?.Competitor?.Club?.GetNameWithSuffix(), defaultfont, AlignHorzEnum.Left);
			}

			string result = "";
			// Single entries print their best wind result; multi entries print points instead.
			if (rec.SingleEntry != null)
			{
				result = rec.SingleEntry.GetWindBestResult().PrintString();
			}
			else if (rec.MultiEntry != null)
			{
				string resultFormat = "{0:#,0.###}";
				// Addition-type points tables always show two decimals, up to three. For example,
				// 1234.5 prints as 1,234.50 here but as 1,234.5 with the default format, in a
				// culture with comma grouping.
				if (rec.MultiEntry.Round.Event.PointsTable?.intType == (int)PointTableType.Addition || rec.MultiEntry.Round.Event.PointsTable?.intType == (int)PointTableType.ReversedAddition)
				{
					resultFormat = "{0:#,0.00#}";
				}
				double points = rec.MultiEntry.getMultiPoints(100);
				result = string.Format(resultFormat, points);
			}
			rt_Data.Cells[rowIndexer, 6].RenderObject = new RenderText(result, defaultfont, AlignHorzEnum.Right);

			// Only single entries carry wind. A non-blank value such as +1.2 prints as (+1.2),
			// while a null or blank one is left as it is.
			string wind = rec.SingleEntry?.GetWindBestResult().WindString;
			if (!string.IsNullOrWhiteSpace(wind))
			{
				wind = $"({wind})";
			}
			rt_Data.Cells[rowIndexer, 7].RenderObject = new RenderText(wind, smallerFont, AlignHorzEnum.Right);


			if (showDateColumn)
			{
				rt_Data.Cells[rowIndexer, 8].RenderObject = new RenderText(rec.Date.ToString("dd.MM.yyyy"), defaultfont, AlignHorzEnum.Right);
			}

			// Stored for the next call's separator check; the same rt_Data instance is returned on
			// every call.
			prevRecord = rec;
			return rt_Data;
		}
	}
}
