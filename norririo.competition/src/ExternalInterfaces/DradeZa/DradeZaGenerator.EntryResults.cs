/*
 * Builds DradeZa result and start-information objects from the athletics entry model.
 * GenerateThrowLongResult and GenerateHeightResult each create their result object, then call
 * FillBasicDradeZaResult to set the fields every result shares (bib, cards, ranks, medal, best
 * mark, start order, records), and then add attempt rows for their discipline. isUnitResult
 * chooses group-level ranks over round-level ranks with heat data. GenerateRaceInformation and
 * GenerateHeightInformation add heat-group data to the round-level information built by their
 * overloads. Marks are written with invariant culture, or have commas replaced by dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.competition;
using norririo.torrazo;
using norririo.competition.ExternalInterfaces.ODF;
using System.Globalization;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Helper;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.Converter;
using MoreLinq;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
	public partial class DradeZaGenerator
	{
		private ThrowLongResult GenerateThrowLongResult(SingleEntry singleEntry, bool isUnitResult)
		{
			var sr = new ThrowLongResult();
			// Shared fields are filled first so that the fail-state switch below can clear the
			// Result that FillBasicDradeZaResult set.
			FillBasicDradeZaResult(sr, singleEntry, isUnitResult);

			sr.ResultWind = singleEntry.Best?.GetWindString(CultureInfo.InvariantCulture);

			sr.Rounds = new List<ThrowLongRound>();

			foreach (var r in singleEntry.OrderedResults)
			{

				var round = new ThrowLongRound();

				// A result whose Value is -2 and whose Highjumptries equals "r" is exported as the
				// literal "r" instead of its formatted value.
				round.Attempt = r.GetResolutionValueString(CultureInfo.InvariantCulture);
				if (r.Value == -2 && r.Highjumptries == "r")
					round.Attempt = "r";

				// Order is zero-based and exported rounds are one-based, so Order 0 becomes round
				// 1.
				round.Round = r.Order + 1;
				if (r.Wind != null)
					round.WindSpeed = r.GetWindString(CultureInfo.InvariantCulture);

				sr.Rounds.Add(round);
			}

			if (singleEntry.Best != null)
				sr.BestRound = singleEntry.Best.Order + 1;

            var windBest = singleEntry.GetWindBestResult();

            // The legal-wind mark is set only when a wind-best result exists with a positive
            // value, and it uses the same "ogV" to "NM" replacement as the main result.
            if (windBest != null && windBest.Value > 0)
            {
				sr.BestRoundLegalWind = windBest.Order + 1;
				sr.ResultLegalWind = windBest.PrintString(CultureInfo.InvariantCulture).Replace("ogV", "NM");
			}

			sr.CurrentStartOrder = singleEntry.HeatPosition;

			// For Dsq, Dnf and Dns, Irm is set and both result strings are cleared. Only Dsq also
			// carries the rule code and description. Other fail states leave the fields as filled,
			// because the switch has no default.
			if (singleEntry.HasFailState())
			{
				switch (singleEntry.State)
				{
					case Dradetra.Athletics.Enums.EntryState.Dsq:
						sr.Irm = "DQ";
						sr.DqRule = singleEntry.AppliedRuleCode;
						sr.DqDescription = singleEntry.AppliedRuleDescription;
						sr.Result = "";
						sr.ResultLegalWind = "";
						break;
					case Dradetra.Athletics.Enums.EntryState.Dnf:
						sr.Irm = "DNF";
						sr.Result = "";
						sr.ResultLegalWind = "";
						break;
					case Dradetra.Athletics.Enums.EntryState.Dns:
						sr.Irm = "DNS";
						sr.Result = "";
						sr.ResultLegalWind = "";
						break;


				}
			}

			return sr;
		}

		private void FillBasicDradeZaResult(BasicDradeZaResult rr, SingleEntry singleEntry, bool isUnitResult)
		{
			rr.Bib = singleEntry.Competitor.Bib;

			// Warnings is compared for equality to one enum value, so at most one flag is true
			// here and PreviousCard can't be YellowRed. The current Card uses the entry's own two
			// flags.
			rr.PreviousCard = GetCard(singleEntry.Competitor.Warnings == CompetitorWarnings.YellowCard, singleEntry.Competitor.Warnings == CompetitorWarnings.RedCard);
			rr.Card = GetCard(singleEntry);
			rr.ParticipantId = singleEntry.Competitor.ObjId.ToString();
			rr.WorldRank = singleEntry.WorldRank;

			// Competitor types other than Single and Team leave ParticipantType unchanged.
			switch (singleEntry.Competitor.Type)
			{
				case Dradetra.Athletics.Enums.CompetitorType.Single:
					rr.ParticipantType = ParticipantType.Athlete;
					break;
				case Dradetra.Athletics.Enums.CompetitorType.Team:
					rr.ParticipantType = ParticipantType.Team;
					break;
			}

			var ppb = (string)_bestValueConverter.Convert(singleEntry.Personalbest, typeof(string), singleEntry, null);
			var psb = (string)_bestValueConverter.Convert(singleEntry.Seasonbest, typeof(string), singleEntry, null);

			if (!string.IsNullOrWhiteSpace(ppb))
				rr.PreviousPersonalBest = ppb.Replace(",", ".");

			if (!string.IsNullOrWhiteSpace(psb))
				rr.PreviousSeasonBest = psb.Replace(",", ".");

			if (!string.IsNullOrWhiteSpace(singleEntry.Qualification))
				rr.QualificationMark = singleEntry.Qualification;

			// QualificationPhase is the ODF code prefix of the round after this one.
			if (singleEntry.HasQualification)
			{
				rr.QualificationPhase = _odfMapper.GetCodePrefixForRound(singleEntry.Round.NextRound);
			}

			// Unit results rank within the group. Round results rank within the round and report
			// the group rank as UnitRank.
			if (isUnitResult)
			{
				rr.RankOrder = singleEntry.GetGroupRankOrder();
				if (singleEntry.Grouprank != null)
					rr.Rank = singleEntry.Grouprank.ToString();
			}
			else
			{
				rr.RankOrder = singleEntry.GetRoundRankOrder();
				if (singleEntry.Roundrank != null)
					rr.Rank = singleEntry.Roundrank.ToString();
				if (singleEntry.Grouprank != null)
					rr.UnitRank = singleEntry.Grouprank.ToString();

			}

			//Medal information is needed every result, because the dradeza page does not update the page with any information if the result is only in the json.
			if ((int)singleEntry.Round.State >= (int)Dradetra.Athletics.Enums.RoundState.Finished && singleEntry.Round.Event.IsMedalEvent && singleEntry.Round.IsLastRound)
			{
				if (singleEntry.Roundrank == 1)
					rr.Medal = MedalType.Gold;
				else if (singleEntry.Roundrank == 2)
					rr.Medal = MedalType.Silver;
				else if (singleEntry.Roundrank == 3)
					rr.Medal = MedalType.Bronze;
				else
					rr.Medal = MedalType.None;
			}

			// A Result is written only for a positive best. Events with ValueFormat "h" use the
			// hours time string; all others use the printed value.
			if (singleEntry.Best != null && singleEntry.Best.Value > 0)
			{
				if (singleEntry.Round.Event.ValueFormat == "h")
				{
					rr.Result = TextHelper.GetTimeHoursString(singleEntry.Best.Value, 2, 4, ".",false);
				}
				else
					rr.Result = singleEntry.Best?.PrintString(CultureInfo.InvariantCulture).Replace("ogV", "NM");
			}
				

			if (singleEntry.HeatGroup != null)
			{
				// StartOrder is the one-based place in the heat sorted by HeatPosition, then
				// HeatSubPosition. For example, with positions 3, 1, 2, the entry at position 2
				// gets StartOrder 2.
				var orderedEntries = singleEntry.HeatGroup.Entries.OrderBy(r => r.HeatPosition).ThenBy(r => r.HeatSubPosition).ToList();

				rr.StartOrder = orderedEntries.IndexOf(singleEntry) + 1;
				if (singleEntry.Round.EffectiveSetMode == Dradetra.Athletics.Enums.SetMode.Single)
					rr.StartPosition = singleEntry.SimplifiedPosition.ToString();
				else
					rr.StartPosition = singleEntry.PositionForDisplay;

				if (!isUnitResult)
				{
					// Run events use the plain heat number, while other events pass it through
					// Number2String.
					rr.StartUnit = EventTypeHelper.isRun(singleEntry.HeatGroup.Round.Event.Type) ? singleEntry.HeatGroup.HeatNr.ToString() : TextHelper.Number2String((double)singleEntry.HeatGroup.HeatNr);
				}
			}


			if (singleEntry.Parents.Any())
			{
				// Every parent in a team event overwrites CUP, so with several such parents the
				// last one's points remain.
				foreach (var p in singleEntry.Parents)
				{
					if (EventTypeHelper.isTeamEvent(p.MultiEntry.Round.Event.Type))
					{
						if (rr.RelatedRankings == null)
							rr.RelatedRankings = new CombinedResultRelatedRankings();

						rr.RelatedRankings.CUP = new RelatedPtsRank() { Points = p.Points.ToString(CultureInfo.InvariantCulture) };
					}
				}
			}

			// An exception while building records is logged and not rethrown, so the rest of the
			// result is still returned. RecordData may then hold only the records added before the
			// failure.
			try
			{
				rr.RecordData = new List<RecordData>();
				var breckenRecords = singleEntry.CalculateBrokenRecords();
				if (breckenRecords.Any())
				{
					// RecordFlags joins the first two codes in the order CalculateBrokenRecords
					// returns them. RecordData lists every record by ascending Priority.
					rr.RecordFlags = breckenRecords.Take(2).Select(s => s.Code).ToDelimitedString(",");
					foreach (var br in breckenRecords.OrderBy(r => r.Priority))
					{
						var rd = new RecordData
						{
							Type = br.Code,
							Equalled = br.Equalled
						};
						if (br.Record != null && br.Record.Entry != null)
						{
							rd.Code = _odfMapper.GetCodeForEvent(br.Record.Entry.Round.Event);

							// A region is recorded only for AR records that have a non-blank
							// TypeValue.
							if (!string.IsNullOrWhiteSpace(br.Record.TypeValue) && br.Record.ResolverTracker.RecordType == Dradetra.Athletics.Enums.RecordType.AR)
								rd.Region = br.Record.TypeValue;
						}

						rr.RecordData.Add(rd);
					}
				}
			}
			catch (Exception e)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "unable to generate Records", GlobalLogLevel.Error);

			}


		}

		private HeightResult GenerateHeightResult(SingleEntry singleEntry, bool isUnitResult)
		{
			var hr = new HeightResult();
			FillBasicDradeZaResult(hr, singleEntry, isUnitResult);

			// A positive group rank replaces the Rank set by FillBasicDradeZaResult, even for
			// round results, where that Rank came from Roundrank.
			if (singleEntry.Grouprank > 0)
				hr.Rank = singleEntry.Grouprank.ToString();

			hr.Rounds = new List<HeightRound>();

			if (isUnitResult)
			{
				// Attempt rows exist only for unit results. Round is the height's Order as stored,
				// with no +1, and heights get two decimals.
				foreach (var r in singleEntry.Results.OrderBy(r => r.Height.Order))
				{
					var round = new HeightRound();
					round.Attempts = r.Highjumptries;
					round.Height = r.Height.Value.ToString("0.00", CultureInfo.InvariantCulture);
					round.Round = r.Height.Order;

					hr.Rounds.Add(round);
				}
			}

			return hr;
		}

		private CardType GetCard(SingleEntry se)
		{
			return GetCard(se.Warning, se.RedCard);
		}

		private CardType GetCard(bool yc, bool rc)
		{
			// Both flags together give YellowRed.
			if (yc && rc)
				return CardType.YellowRed;
			else if (yc)
				return CardType.Yellow;
			else if (rc)
				return CardType.Red;
			else
				return CardType.None;
		}

		private RaceInformation GenerateRaceInformation(HeatGroup hg)
		{
			var ri = GenerateRaceInformation(hg.Round);

			ri.ScheduleStatus = GetScheduleStatus(hg);

			// Only in Mass set mode are the first and last lanes the lowest and highest
			// HeatPosition in the heat.
			if (hg.Round.EffectiveSetMode == Dradetra.Athletics.Enums.SetMode.Mass)
			{
				if (hg.Entries != null && hg.Entries.Any())
				{
					ri.FirstLane = hg.Entries.Min((g) => g.HeatPosition);
					ri.LastLane = hg.Entries.Max((g) => g.HeatPosition);
				}
			}
			if (hg.Wind != null)
			{
				// Wind has one decimal and gets a plus sign when positive: 1.2 becomes "+1.2",
				// -0.3 becomes "-0.3", and 0 becomes "0.0".
				ri.WindSpeed = hg.Wind.Value.ToString("0.0", CultureInfo.InvariantCulture);
				if (hg.Wind > 0)
					ri.WindSpeed = "+" + ri.WindSpeed;

				ri.WindSpeed = ri.WindSpeed.Replace(",",".");
			}

				return ri;
		}

		private HeightInformation GenerateHeightInformation(HeatGroup hg)
		{

			var hi = GenerateHeightInformation(hg.Round);
			SetBasisInformations(hg, hi);

			if (hg.CurrentEntry != null)
			{
				hi.CurrentCompetitor = new List<HeightAttemptIndex>();
				hi.CurrentCompetitor.Add(new HeightAttemptIndex()
				{
					ParticipantId = hg.CurrentResult.Entry.Competitor.ObjId.ToString(),
					Round = hg.Heights.OrderBy(h => h.Order).ToList().IndexOf(hg.CurrentResult.Height) + 1,
					Attempt = hg.CurrentResult.Highjumptries.Length + 1
				});
			}

			if (hg.NextEntry != null)
			{
				hi.NextCompetitor = new List<HeightAttemptIndex>();
				hi.NextCompetitor.Add(new HeightAttemptIndex()
				{
					ParticipantId = hg.NextResult.Entry.Competitor.ObjId.ToString(),
					Round = hg.Heights.OrderBy(h => h.Order).ToList().IndexOf(hg.NextResult.Height) + 1,
					Attempt = hg.NextResult.Highjumptries.Length + 1
				});
			}
			// NoRounds counts the heights, and HeightTable lists each height with two decimals in
			// Order sequence.
			hi.NoRounds = hg.Heights.Count;

			hi.HeightTable = new List<string>();
			foreach (var h in hg.Heights.OrderBy(h => h.Order))
			{
				hi.HeightTable.Add(h.Value.ToString("0.00", CultureInfo.InvariantCulture));
			}

			return hi;
		}
	}
}
