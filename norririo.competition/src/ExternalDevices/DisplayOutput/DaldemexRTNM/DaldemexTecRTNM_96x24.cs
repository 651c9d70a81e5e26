/*
 * Three-line, 16-character variant. The first line is the bib with the try or value, the second is
 * the name, and the third is the nation with either the rank (after a result) or the concentration
 * time (before a try). Event data adds a third line with the round date and the right-aligned
 * start time. A null input clears the board.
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
	[ExternalHardwareAttribute(DisplayName = "Daldemex RTNM 96x24", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.TorrazoSingle)]
	public class DaldemexTecRTNM_96x24 : DaldemexRTNM
	{
		public DaldemexTecRTNM_96x24()
			: base()
		{
			// The base constructor already built the preview, so it is resized here after the
			// geometry is set.
			this.NumLines = 3;
			this.NumLineChars = 16;
			this.preview.SetNumLinesAndChars(this.NumLines, this.NumLineChars);

			Name = "Daldemex RTNM 96x24";
			GivenName = "Daldemex RTNM 96x24";
		}

		protected override void SendResult(Result result)
		{
			if (result == null)
			{
				Clear();
				return;
			}

			string bibTryHeight = GetBibTryHeightLine(result, false);
			string name = DisplayHelper.GetShortenedName(result?.Entry?.Competitor, this.NumLineChars, true);
			string nation = result.Entry?.Competitor?.ToSelectedNationText();
			int? entryRank = RankOfInterestHelper.GetRank(result.Entry, RankOfInterestHelper.GetRankOfInterest(result.Entry));
			string rank = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:rank_short_colon_x"), entryRank?.ToString() ?? "-");
			// Nation left-aligned in the width minus the rank length, with the rank at the end;
			// for example, a 5-character rank leaves 11 characters for the nation.
			string bweRank = TextDisplayHelper.LineToXChar(nation, NumLineChars - rank.Length, TextDisplayHelper.LinePosition.Left) + rank;

			SendLines(new List<string>() { bibTryHeight, name, bweRank });
		}

		protected override void SendCurrent(Result result, TimeSpan? ts)
		{
			if (result == null)
			{
				Clear();
				return;
			}
			string bibTryHeight = GetBibTryHeightLine(result, true);

			string name = DisplayHelper.GetShortenedName(result?.Entry?.Competitor, this.NumLineChars, true);
			string concTime = DisplayHelper.GetConrentrationTimeFormatted(ts);
			string nation = result.Entry?.Competitor?.ToSelectedNationText();
			// Same layout as the result, with the concentration time taking the rank's place at
			// the line end.
			string bweRank = TextDisplayHelper.LineToXChar(nation, NumLineChars - concTime.Length, TextDisplayHelper.LinePosition.Left) + concTime;

			SendLines(new List<string>() { bibTryHeight, name, bweRank });
		}

		/// <summary>
		/// Vertical jumps always show height and tries. Otherwise the localized try text is filled
		/// with the try number Order + 1 when current is true, or with the formatted result value
		/// when it is false. The text is right-aligned after the bib.
		/// </summary>
		private string GetBibTryHeightLine(Result result, bool current)
		{
			if (result == null)
				return "";
			string bib = result.Entry?.Competitor?.Bib ?? "";

			string line = "";
			if ((result.Entry?.HeatGroup?.Round?.Event?.Type == EventType.VerticalJump))
			{
				line = DisplayHelper.GetHeightAndTriesFormatted(result);
			}
			else
			{
				line = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:try_short_colon_x"), current ? (result.Order + 1).ToString() : DisplayHelper.GetValueFormatted(result, false));
			}
			return bib + TextDisplayHelper.LineToXChar(line, NumLineChars - bib.Length, TextDisplayHelper.LinePosition.Right);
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
			if (runde != null && runde.Length > NumLineChars)
			{
				runde = hg.Round?.Event?.getClassesString(false, true, true);
			}
			if (!string.IsNullOrWhiteSpace(hg?.Round?.Event?.CategoryString))
			{
				runde = hg?.Round.Event.CategoryString;
			}
			string rundenKat = TextDisplayHelper.LineToXChar(runde, NumLineChars, TextDisplayHelper.LinePosition.Center);
			// A "dd.MM.yyyy" date is 10 characters, which leaves 6 for the start time; with no
			// round the date is empty and the time spans the full line.
			string date = hg.Round?.Date.ToString("dd.MM.yyyy") ?? "";
			string startTime = hg.Time.ToString("hh\\:mm");
			string startTimeDate = date + TextDisplayHelper.LineToXChar(startTime, NumLineChars - date.Length, TextDisplayHelper.LinePosition.Right);

			SendLines(new List<string>() { kat, rundenKat, startTimeDate });
		}
	}
}
