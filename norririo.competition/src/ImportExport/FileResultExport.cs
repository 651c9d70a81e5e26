/*
 * Builds a semicolon-separated results export: a header line, then one row per competitor and
 * entry. ExportCompetition sorts all competitors and, for each entry, joins a 10-column competitor
 * part from buildAthleteLine, a 3-column club part from buildClubLine and a 14-column result part.
 * Multi entries are written before single entries. The isDradetraEventService flag renames five
 * header columns and makes both entry builders append 14 more cells, so the header and the
 * builders must change together. Competitors without entries produce no row.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRARETEC;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ImportExport
{
	public class FileResultExport
	{
		private const string Delimiter = ";";

		/// <summary>
		/// Replaces each cell in place with its ToCsvColumn form for the given separator, and
		/// ignores a null list.
		/// </summary>
		private void StripFromStringlist(IList<string> inputlist, string stripchar = Delimiter)
		{
			if (inputlist == null) return;
			for (int i = 0; i < inputlist.Count; i++)
			{
				inputlist[i] = inputlist[i].ToCsvColumn(stripchar, false);
			}
		}

		/// <summary>
		/// Gender codes for the result file: Male gives "M", Female "W", Mixed "X", and anything
		/// else an empty cell.
		/// </summary>
		private string GenderToCode(Gender g)
		{
			switch (g)
			{
				case Gender.Male:
					return "M";
				case Gender.Female:
					return "W";
				case Gender.Mixed:
					return "X";
				default:
					return "";
			}
		}

		private string EntryTypeToNotCompetitive(EntryType et)
		{
			switch (et)
			{
				case EntryType.NO:
				case EntryType.OC:
					return "False";
				case EntryType.WE:
					return "True";
				default:
					return "";
			}
		}
		/// <summary>
		/// Fills the 10 columns Type through Nation, and every branch adds exactly 10 cells. Teams
		/// put their team number and name into the RelayNumber and RelayName columns, because this
		/// layout has no team columns.
		/// </summary>
		private string buildAthleteLine(Competitor c)
		{
			var athline = new List<string>();
			if (c.Type == CompetitorType.Single)
			{
				athline.Add("Athlete");
				athline.Add(c.Bib);
				athline.Add(c.Code);
				athline.Add(c.Firstname);
				athline.Add(c.Lastname);
				athline.Add((c.Yob > 0) ? c.Yob.ToString() : "");
				athline.Add(GenderToCode(c.Gender));
				athline.Add("");
				athline.Add("");
				athline.Add(c.Nation);
			}
			else if (c.Type == CompetitorType.Relay)
			{
				athline.Add("Relay");
				athline.Add(c.Bib);
				athline.Add(c.Code);
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add(GenderToCode(c.Gender));
				athline.Add(c.RelayNumber.ToString());
				athline.Add(c.Name);
				athline.Add(c.Nation);
			}
			else if (c.Type == CompetitorType.Team)
			{
				athline.Add("Team");
				athline.Add("");
				athline.Add(c.Code);
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add(GenderToCode(c.Gender));
				athline.Add(c.TeamNumber.ToString());
				athline.Add(c.Name);
				athline.Add(c.Nation);
			}
			else
			{
				athline.Add("UNKNOWN");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
			}
			StripFromStringlist(athline);
			return athline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Uses the same 10-column layout for a member, taking relay number and name from the
		/// member's SingleEntry competitor. It throws when the member has no competitor.
		/// </summary>
		private string buildRelayMemberLine(RelayMember rm)
		{
			var relline = new List<string>();
			relline.Add("RelayMember");
			if (rm.Competitor == null)
			{
				throw new Exception("Staffel " + (rm.Entry?.ToString() ?? "") + " enthält beschädigten Athleten");
			}
			relline.Add(rm.Competitor.Bib);
			relline.Add(rm.Competitor.Code);
			relline.Add(rm.Competitor.Firstname);
			relline.Add(rm.Competitor.Lastname);
			relline.Add((rm.Competitor.Yob > 0) ? rm.Competitor.Yob.ToString() : "");
			relline.Add(GenderToCode(rm.Competitor.Gender));
			relline.Add(rm.SingleEntry?.Competitor?.RelayNumber.ToString());
			relline.Add(rm.SingleEntry?.Competitor?.Name);
			relline.Add(rm.Competitor.Nation);
			StripFromStringlist(relline);
			return relline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Three club columns; a null club still yields three cells.
		/// </summary>
		private string buildClubLine(Club c)
		{
			var clubline = new List<string>();
			clubline.Add(c?.Name);
			clubline.Add(c?.Code);
			clubline.Add(c?.Nation);
			StripFromStringlist(clubline);
			return clubline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Fills the 14 result columns Event through Round. When isDradetraEventService is set, it
		/// adds 14 more in the order of the extra header names.
		/// </summary>
		private string buildSingleEntryLine(SingleEntry e, bool isDradetraEventService)
		{
			var resultline = new List<string>();
			resultline.Add(e.Round?.Event?.Short);
			resultline.Add(e.Round?.Event?.EventInfo);
			resultline.Add(e.Class?.Short);
			resultline.Add(EntryTypeToNotCompetitive(e.Type));
			resultline.Add(e.GetPrintValue());
			resultline.Add(e.getPrintWind());
			resultline.Add(e.Grouprank?.ToString() ?? "");
			resultline.Add(e.Roundrank?.ToString() ?? "");
			resultline.Add(e.HeatGroup?.HeatNr.ToString() ?? "");
			resultline.Add(e.Position);
			// Joins the multi-event points of this single entry with "|" into the SinglePoints
			// cell.
			resultline.Add(e.getMultiPointsStringList(true).ToDelimitedString("|"));

			var detailsList = new List<string>();

			// For vertical jumps, Details lists each height that has tries; other events list
			// every result with its wind. Items are joined with "|", and heights with no tries
			// text are left out.
			if (e.Round.Event.Type == EventType.VerticalJump)
			{
				foreach (var r in e.OrderedResults)
				{
					if (r.Height != null && !string.IsNullOrWhiteSpace(r.Highjumptries))
					{
						// F2 with InvariantCulture always uses a point as decimal separator. For
						// example, a jump-off height of 1.8 becomes "1.80(J):" followed by its
						// tries text.
						detailsList.Add(r.Height.Value.ToString("F2", CultureInfo.InvariantCulture) + (r.Height.IsJumpOff ? "(J)" : "") + ":" + r.Highjumptries);
					}
				}
			}
			else
			{
				foreach (var r in e.OrderedResults)
				{
					var windStr = r.GetWindString(CultureInfo.InvariantCulture);
					// Wind is added in parentheses only when its string is not blank.
					detailsList.Add(r.PrintString(false, false, CultureInfo.InvariantCulture) + (!string.IsNullOrWhiteSpace(windStr) ? $"({windStr})" : ""));
				}
			}
			resultline.Add(detailsList.ToDelimitedString("|"));
			resultline.Add(e.Classrank?.ToString() ?? "");
			resultline.Add(e.Round.Order.ToString());

			if (isDradetraEventService)
			{
				resultline.Add(e.Class?.Name);
				resultline.Add(e.Round?.Event?.ClassesOrCategoryText);
				resultline.Add(e.Round?.Event?.InternationalShort);
				resultline.Add(e.Round?.Event?.NameWithInfo);
				resultline.Add(e.Round?.Event?.ObjId.ToString());
				resultline.Add(e.Round?.Name);
				resultline.Add(e.HeatGroup?.Name);
				resultline.Add(e.Timeslot?.Order.ToString());
				resultline.Add(e.Timeslot?.Name);
				resultline.Add(e.Squad?.Number.ToString());
				resultline.Add(e.Squad?.Name);
				// Date and start time come from the heat group; the escaped colon in hh\:mm gives
				// e.g. "09:05", and a missing heat group leaves both cells null.
				resultline.Add(e.HeatGroup?.StartDateTime.ToString("yyyy-MM-dd"));
				resultline.Add(e.HeatGroup?.Time.ToString(@"hh\:mm"));
				resultline.Add(e.Competitor?.WorldAthleticsId);
			}
			StripFromStringlist(resultline);
			return resultline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Uses the same 14-column layout as single entries. The Result column carries the total
		/// points, and Wind, HeatRank, HeatNr, Lane and SinglePoints stay empty.
		/// </summary>
		private string buildMultiEntryLine(MultiEntry e, bool isDradetraEventService)
		{
			var resultline = new List<string>();
			resultline.Add(e.Round?.Event?.Short);
			resultline.Add(e.Round?.Event?.EventInfo);
			resultline.Add(e.Class?.Short);
			resultline.Add(EntryTypeToNotCompetitive(e.Type));
			// Points use invariant culture with grouping and at most two decimals, so 6543.5
			// becomes "6,543.5" and 7000 becomes "7,000".
			resultline.Add(string.Format(CultureInfo.InvariantCulture, "{0:#,0.##}", e.getMultiPoints(100)));
			resultline.Add("");
			resultline.Add("");
			resultline.Add(e.Roundrank?.ToString() ?? "");
			resultline.Add("");
			resultline.Add("");
			resultline.Add("");

			var detailsList = new List<string>();
			// For multi events, Details lists each child as "Short:best(wind)", separated by "|".
			// Children without a SingleEntry are skipped, and a missing best result leaves only
			// "Short:".
			if (EventTypeHelper.isMultiEvent(e.Round.Event.Type))
			{
				foreach (MultiPoint mp in e.GetOrderedChildren())
				{
					if (mp.SingleEntry != null)
					{
						var windStr = mp.SingleEntry.Best?.GetWindString(CultureInfo.InvariantCulture);
						detailsList.Add(mp.SingleEntry.Round.Event.Short +
										":" +
										mp.SingleEntry.Best?.PrintString(true, false, CultureInfo.InvariantCulture) +
										(!string.IsNullOrWhiteSpace(windStr) ? $"({windStr})" : ""));
					}
				}
			}
			resultline.Add(detailsList.ToDelimitedString("|"));
			resultline.Add(e.Classrank?.ToString() ?? "");
			resultline.Add(e.Round.Order.ToString());

			if (isDradetraEventService)
			{
				resultline.Add(e.Class?.Name);
				resultline.Add(e.Round?.Event?.ClassesOrCategoryText);
				resultline.Add(e.Round?.Event?.InternationalShort);
				resultline.Add(e.Round?.Event?.NameWithInfo);
				resultline.Add(e.Round?.Event?.ObjId.ToString());
				resultline.Add(e.Round?.Name);
				// Unit and time-slot cells have no value for a multi entry, and Date and StartTime
				// are blank further on; these blanks keep the 14 extra columns aligned.
				resultline.Add("");
				resultline.Add("");
				resultline.Add("");

				resultline.Add(e.Squad?.Number.ToString());
				resultline.Add(e.Squad?.Name);
				resultline.Add("");
				resultline.Add("");
				resultline.Add(e.Competitor?.WorldAthleticsId);
			}
			StripFromStringlist(resultline);
			return resultline.ToDelimitedString(Delimiter);
		}
		public string ExportCompetition(Competition comp, bool isDradetraEventService)
		{
			var l = new List<string>();

			// Header
			string header = "Type;Bib;Code;FirstName;LastName;Yob;Gender;RelayNumber;RelayName;Nation;ClubName;ClubCode;ClubNation";
			// The 14 result columns here match the cells each entry builder adds before its
			// optional extra columns.
			header += ";Event;EventInfo;Class;NotCompetitive;Result;Wind;HeatRank;RoundRank;HeatNr;Lane;SinglePoints;Details;ClassRank;Round";
			if (isDradetraEventService)
			{
				header += ";SingleClassName;EventClasses;EventCodeInternational;EventName;EventID;PhaseName;UnitName;TimeSlotNr;TimeSlotName;SquadNr;SquadName;Date;StartTime;WA-ID";
				// The order of the renames matters: "RoundRank" must become "PhaseRank" before
				// "Round" is replaced, or it would turn into "PhaseNrRank".
				header = header.Replace("HeatRank", "UnitRank");
				header = header.Replace("RoundRank", "PhaseRank");
				header = header.Replace("HeatNr", "UnitNr");
				header = header.Replace("Lane", "StartPosition");
				header = header.Replace("Round", "PhaseNr");
			}
			l.Add(header);

			// Every competitor type is exported, sorted by type, numeric bib, club name and relay
			// number.
			var data = comp.Competitors.OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ThenBy(c => c.Club?.Name).ThenBy(c => c.RelayNumber).ToList();
			foreach (Competitor c in data)
			{
				var athline = buildAthleteLine(c);
				var clubline = buildClubLine(c.Club);
				var ln = athline + ";" + clubline;
				// Each group of entries is ordered by event short name, and a competitor with no
				// entries adds no line.
				foreach (MultiEntry e in c.MultiEntries.OrderBy(m => m.Round.Event.Short))
				{
					var entryline = buildMultiEntryLine(e, isDradetraEventService);
					l.Add(ln + ";" + entryline);
				}
				foreach (SingleEntry e in c.SingleEntries.OrderBy(m => m.Round.Event.Short))
				{
					var entryline = buildSingleEntryLine(e, isDradetraEventService);
					l.Add(ln + ";" + entryline);
				}
			}

			return l.ToDelimitedString(Environment.NewLine);
		}
	}
}
