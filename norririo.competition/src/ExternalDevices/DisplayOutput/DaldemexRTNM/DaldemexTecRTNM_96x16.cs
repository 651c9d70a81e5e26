/*
 * Two-line, 16-character variant. A result shows the name and nation on one line, then the rank
 * with the right-aligned value. The current attempt shows the name and nation, then the bib with
 * the try number or height, plus an optional concentration time. Event data shows the event name
 * and a class or category line, each centered. Every output goes through the base SendLines, and a
 * null input clears the board.
 */
using System;
using System.Collections.Generic;
using norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.SportTime;
using System.Xml.Serialization;
using System.Windows.Controls;
using norririo.competition.Helper;
using WPFLocalizeExtension.Extensions;

using RankOfInterestHelper = norririo.competition.Helper.RankOfInterestHelper;

namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM
{
	[Serializable]
	[ExternalHardwareAttribute(DisplayName = "Daldemex RTNM 96x16", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.TorrazoSingle)]
	public class DaldemexTecRTNM_96x16 : DaldemexRTNM
	{
		public DaldemexTecRTNM_96x16()
			: base()
		{
			// The base constructor already built the preview with default sizes, so the geometry
			// is set first and then applied to the preview.
			this.NumLines = 2;
			this.NumLineChars = 16;
			this.preview.SetNumLinesAndChars(this.NumLines, this.NumLineChars);

			Name = "Daldemex RTNM 96x16";
			GivenName = "Daldemex RTNM 96x16";
		}

		protected override void SendResult(Result result)
		{
			if (result == null)
			{
				Clear();
				return;
			}

			string nameNation = GetNameNationLine(result.Entry?.Competitor);
			int? entryRank = RankOfInterestHelper.GetRank(result.Entry, RankOfInterestHelper.GetRankOfInterest(result.Entry));
			// A dash stands in when the entry has no rank.
			string rank = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:rank_short_colon_x"), entryRank?.ToString() ?? "-");
			string value;
			if (result.Entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump)
				value = DisplayHelper.GetHeightAndTriesFormatted(result);
			else
				value = DisplayHelper.GetValueFormatted(result, false);
			// Rank text on the left, value right-aligned in the remaining width; for example, a
			// 4-character rank leaves 12 characters for the value.
			string rankValue = rank + TextDisplayHelper.LineToXChar(value, NumLineChars - rank.Length, TextDisplayHelper.LinePosition.Right);
			SendLines(new List<string>() { nameNation, rankValue });
		}

		protected override void SendCurrent(Result result, TimeSpan? ts)
		{
			if (result == null)
			{
				Clear();
				return;
			}
			string nameNation = GetNameNationLine(result.Entry?.Competitor);
			string bib = result.Entry?.Competitor?.Bib ?? "";
			bool heightAttempts = result.Entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump;
			string bibTimeTryHeight;
			// Without a time, the bib is followed by the try or height filling the rest. With a
			// time, the line is the bib padded to 6, the time, and the try or height in 6; this
			// totals 16 only when the time text is 4 characters.
			if (!ts.HasValue)
			{
				// The try is shown as Order + 1, so Order 0 appears as 1.
				string line = heightAttempts ? DisplayHelper.GetHeightAndTriesFormatted(result) : string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:try_short_colon_x"), result.Order + 1);
				bibTimeTryHeight = bib + TextDisplayHelper.LineToXChar(line, NumLineChars - bib.Length, TextDisplayHelper.LinePosition.Right);
			}
			else
			{
				string concTime = DisplayHelper.GetConrentrationTimeFormatted(ts);
				string line = heightAttempts ? DisplayHelper.GetHeightFormatted(result) : string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:try_short_colon_x"), result.Order + 1);
				bibTimeTryHeight = TextDisplayHelper.LineToXChar(bib, 6, TextDisplayHelper.LinePosition.Left) + concTime + TextDisplayHelper.LineToXChar(line, 6, TextDisplayHelper.LinePosition.Right);
			}
			SendLines(new List<string>() { nameNation, bibTimeTryHeight });
		}

		private string GetNameNationLine(Competitor comp)
		{
			if (comp == null)
				return "";
			string nation = comp.ToSelectedNationText();
			// When a nation is present, its length plus one space is reserved. For example, a
			// 3-character nation leaves 16 − 4 = 12 characters for the name; an empty nation
			// leaves all 16.
			int limit = nation.Length == 0 ? NumLineChars : NumLineChars - (nation.Length + 1);
			return TextDisplayHelper.LineToXChar(DisplayHelper.GetShortenedName(comp, limit, true), limit, TextDisplayHelper.LinePosition.Left) + (nation.Length == 0 ? "" : " " + nation);
		}

		protected override void SendEventData(HeatGroup hg)
		{
			if (hg == null)
			{
				Clear();
				return;
			}

			string kat = TextDisplayHelper.LineToXChar(hg.Round?.Event?.NameWithInfo, NumLineChars, TextDisplayHelper.LinePosition.Center);
			string runde = hg.Round?.Event?.getClassesString(false, false, true);
			// If the classes text does not fit on one line, the alternate form is requested. A
			// non-blank CategoryString overrides both forms.
			if (runde != null && runde.Length > NumLineChars)
			{
				runde = hg.Round?.Event?.getClassesString(false, true, true);
			}
			if (!string.IsNullOrWhiteSpace(hg?.Round?.Event?.CategoryString))
			{
				runde = hg?.Round.Event.CategoryString;
			}
			string rundenKat = TextDisplayHelper.LineToXChar(runde, NumLineChars, TextDisplayHelper.LinePosition.Center);

			SendLines(new List<string>() { kat, rundenKat });
		}
	}
}
