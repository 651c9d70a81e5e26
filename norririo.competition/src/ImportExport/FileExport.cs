/*
 * Builds a semicolon-separated text export of a competition's competitors: a header line, then
 * rows joined with Environment.NewLine. ExportCompetition picks the competitors for the chosen
 * mode. For each one it joins a 15-column competitor part from buildAthleteLine with a 6-column
 * club part from buildClubLine. In modes ordered after Athletes, it then adds a 14-column entry
 * part for each entry, built by buildSingleEntryLine or buildMultiEntryLine. Relay and team
 * members get their own rows from buildRelayMemberLine, which reuse the owning competitor's club
 * and entry parts; every part runs its cells through StripFromStringlist before joining.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using BRARETEC;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ImportExport
{
	public class FileExport
	{
		/// <summary>
		/// Separator used for joining cells and for ToCsvColumn. It must match the semicolons
		/// hard-coded in ExportCompetition's header and row concatenation.
		/// </summary>
		private const string Delimiter = ";";

		/// <summary>
		/// Replaces each cell in place with its ToCsvColumn form against Delimiter, and leaves a
		/// null list alone. Callers depend on the change being in place, because they join the same
		/// list right afterwards.
		/// </summary>
		private void StripFromStringlist(IList<string> inputlist, string stripchar = Delimiter)
		{
			if (inputlist == null) return;
			for (int i = 0; i < inputlist.Count; i++)
				inputlist[i] = inputlist[i].ToCsvColumn(Delimiter, false);
		}

		/// <summary>
		/// Maps the entry type to the NotCompetitive column: NO and OC give "False", WE gives
		/// "True", and any other value gives an empty cell.
		/// </summary>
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
		/// Fills the first 15 header columns, CompetitorType through Infix. Each type branch adds
		/// exactly 12 cells before Nation and leaves blank the ones that don't apply, so any new
		/// branch must also add 12 or every later column shifts.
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
				// A year of birth of 0 or less is written as an empty cell rather than "0".
				athline.Add((c.Yob > 0) ? c.Yob.ToString() : "");
				athline.Add(GenderHelper.ToCode(c.Gender));
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add(c.Transpondercode);
			}
			else if (c.Type == CompetitorType.Relay)
			{
				athline.Add("Relay");
				athline.Add(c.Bib);
				athline.Add(c.Code);
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add(GenderHelper.ToCode(c.Gender));
				// A relay's number and name go into the RelayNumber and RelayName columns (8 and
				// 9), while a team uses TeamNumber and TeamName (10 and 11).
				athline.Add(c.RelayNumber.ToString());
				athline.Add(c.Name);
				athline.Add("");
				athline.Add("");
				athline.Add("");
			}
			else if (c.Type == CompetitorType.Team)
			{
				athline.Add("Team");
				athline.Add("");
				athline.Add(c.Code);
				athline.Add("");
				athline.Add("");
				athline.Add("");
				athline.Add(GenderHelper.ToCode(c.Gender));
				athline.Add("");
				athline.Add("");
				athline.Add(c.TeamNumber.ToString());
				athline.Add(c.Name);
				athline.Add("");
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
				athline.Add("");
				athline.Add("");
			}
			athline.Add(c.Nation);
			athline.Add(c.Email);
			// Infix is filled only for single athletes; relays, teams and unknown types get an
			// empty last column.
			if (c.Type == CompetitorType.Single)
			{
				athline.Add(c.Infix);
			}
			else
			{
				athline.Add("");
			}
			StripFromStringlist(athline);
			return athline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Builds a member row with the same 15 columns as buildAthleteLine, so it lines up under
		/// the header. Relay number and name come from the member's SingleEntry competitor, and
		/// team number, name and transponder from its MultiEntry competitor; a null link yields a
		/// null cell.
		/// </summary>
		private string buildRelayMemberLine(RelayMember rm)
		{
			var relline = new List<string>();
			relline.Add("RelayMember");
			// A member without a competitor throws an exception that names the entry.
			// ExportCompetition does not catch it, so the whole export fails.
			if (rm.Competitor == null)
			{
				throw new Exception("Staffel " + (rm.Entry?.ToString() ?? "") + " enthält beschädigten Athleten");
			}
			relline.Add(rm.Competitor.Bib);
			relline.Add(rm.Competitor.Code);
			relline.Add(rm.Competitor.Firstname);
			relline.Add(rm.Competitor.Lastname);
			relline.Add((rm.Competitor.Yob > 0) ? rm.Competitor.Yob.ToString() : "");
			relline.Add(GenderHelper.ToCode(rm.Competitor.Gender));
			relline.Add(rm.SingleEntry?.Competitor?.RelayNumber.ToString());
			relline.Add(rm.SingleEntry?.Competitor?.Name);
			relline.Add(rm.MultiEntry?.Competitor?.TeamNumber.ToString());
			relline.Add(rm.MultiEntry?.Competitor?.Name);
			relline.Add(rm.MultiEntry?.Competitor?.Transpondercode);
			relline.Add(rm.Competitor.Nation);
			relline.Add(rm.Competitor.Email);
			relline.Add(rm.Competitor.Infix);
			StripFromStringlist(relline);
			return relline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Six club columns, ClubName through ClubDistrict. A null club still yields six cells, so
		/// competitors without a club keep their column count.
		/// </summary>
		private string buildClubLine(Club c)
		{
			var clubline = new List<string>();
			clubline.Add(c?.Name);
			clubline.Add(c?.Code);
			clubline.Add(c?.Nation);
			clubline.Add(c?.Region);
			clubline.Add(c?.Area);
			clubline.Add(c?.District);
			StripFromStringlist(clubline);
			return clubline.ToDelimitedString(Delimiter);
		}

		/// <summary>
		/// Fills the 14 entry columns Event through WaId; the ExtraInfos cell is always empty for
		/// single entries.
		/// </summary>
		private string buildSingleEntryLine(SingleEntry e)
		{
			var entryline = new List<string>();
			entryline.Add(e.Round?.Event?.Short);
			entryline.Add(e.Class?.Short);
			entryline.Add(EntryTypeToNotCompetitive(e.Type));
			entryline.Add(e.Squad?.Number.ToString());
			entryline.Add(e.EntryValueDetail);
			// A missing entry value date gives an empty cell; otherwise it is written as
			// day.month.year with two-digit day and month.
			entryline.Add(e.EntryValueMoment?.ToString("dd.MM.yyyy") ?? "");
			entryline.Add(e.EntryValueLocation);
			entryline.Add(e.EntryValueEnvironment.ToString());
			entryline.Add(e.SeasonBestDetail);
			entryline.Add(e.PersonalBestDetail);
			entryline.Add(e.FeePayed ? "1" : "0");
			entryline.Add(e.Info);
			entryline.Add("");
			entryline.Add(e.Competitor.WorldAthleticsId);
			StripFromStringlist(entryline);
			return entryline.ToDelimitedString(Delimiter);
		}
		/// <summary>
		/// Uses the same 14-column layout as buildSingleEntryLine, but ExtraInfos lists team
		/// members and WaId stays empty.
		/// </summary>
		private string buildMultiEntryLine(Entry e)
		{
			var entryline = new List<string>();
			entryline.Add(e.Round?.Event?.Short);
			// For events flagged IsKiLaEvent, the Class column takes the event's first class
			// instead of the entry's own class.
			if (e.Round?.Event != null && e.Round.Event.IsKiLaEvent)
			{
				entryline.Add(e.Round.Event.Classes?.FirstOrDefault()?.Short);
			}
			else
			{
				entryline.Add(e.Class?.Short);
			}
			entryline.Add(EntryTypeToNotCompetitive(e.Type));
			entryline.Add(e.Squad?.Number.ToString());
			entryline.Add(e.EntryValueDetail);
			entryline.Add(e.EntryValueMoment?.ToString("dd.MM.yyyy") ?? "");
			entryline.Add(e.EntryValueLocation);
			entryline.Add(e.EntryValueEnvironment.ToString());
			entryline.Add(e.SeasonBestDetail);
			entryline.Add(e.PersonalBestDetail);
			entryline.Add(e.FeePayed ? "1" : "0");
			entryline.Add(e.Info);
			// Team entries list their members as "Name (Yob)" joined with commas, e.g. "A (2010),B
			// (2011)"; a member without a competitor shows as " ()".
			if (e.Competitor.Type == CompetitorType.Team)
			{
				entryline.Add(e.RelayMembers.Select(s => s.Competitor?.Name + " (" + s.Competitor?.Yob + ")").ToDelimitedString(","));
			}
			else
			{
				entryline.Add("");
			}
			entryline.Add("");
			StripFromStringlist(entryline);
			return entryline.ToDelimitedString(Delimiter);
		}
		public string ExportCompetition(Competition comp, FileExportMode mode)
		{
			var l = new List<string>();

			// Header
			string header = "CompetitorType;Bib;Code;FirstName;LastName;Yob;Gender;RelayNumber;RelayName;TeamNumber;TeamName;Transponder;Nation;Email;Infix;ClubName;ClubCode;ClubNation;ClubRegion;ClubArea;ClubDistrict";
			// Entry columns are added only when mode is ordered after FileExportMode.Athletes, so
			// this depends on the enum's declared order.
			if (mode > FileExportMode.Athletes)
			{
				header += ";" + "Event;Class;NotCompetitive;Squad;EntryValue;EntryValueDate;EntryValueLocation;EntryValueEnvironment;SB;PB;Paid;EntryInfo;ExtraInfos;WaId";
			}
			// Thirteen separators make 14 empty cells, one for each entry column.
			string emptyEntryColumns = ";;;;;;;;;;;;;";
			l.Add(header);

			// By default only singles and relays are selected, sorted by type, numeric bib, club
			// name and relay number. Teams mode replaces this list with team competitors only.
			var data = comp.Competitors.Where(c => c.Type == CompetitorType.Single || c.Type == CompetitorType.Relay).OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ThenBy(c => c.Club?.Name).ThenBy(c => c.RelayNumber).ToList();
			if (mode == FileExportMode.Teams)
			{
				data = comp.Competitors.Where(c => c.Type == CompetitorType.Team).OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ThenBy(c => c.Club?.Name).ThenBy(c => c.RelayNumber).ToList();
			}

			foreach (Competitor c in data)
			{
				var athline = buildAthleteLine(c);
				var clubline = buildClubLine(c.Club);
				var ln = athline + ";" + clubline;
				if (mode > FileExportMode.Athletes)
				{
					// Counts the rows written for this competitor, so that one with none still
					// gets a line.
					int cnt = 0;
					if (mode == FileExportMode.MultiEntries || mode == FileExportMode.SingleAndMultiEntries)
					{
						// Entries whose event is IsKiLaEvent are skipped here and in the
						// single-entry loop, but not in Teams mode.
						foreach (MultiEntry e in c.MultiEntries.Where(e => !e.Round.Event.IsKiLaEvent).OrderBy(m => m.Round.Event.Short))
						{
							var entryline = buildMultiEntryLine(e);
							l.Add(ln + ";" + entryline);
							cnt++;
						}
					}
					if (mode == FileExportMode.SingleEntries || mode == FileExportMode.SingleAndMultiEntries)
					{
						foreach (SingleEntry e in c.SingleEntries.Where(e => !e.Round.Event.IsKiLaEvent).OrderBy(m => m.Round.Event.Short))
						{
							var entryline = buildSingleEntryLine(e);
							l.Add(ln + ";" + entryline);
							cnt++;
							// Each relay member's row follows its relay's entry row and combines
							// the member's columns with the relay's club and the same entry
							// columns.
							if (c.Type == CompetitorType.Relay)
							{
								foreach (RelayMember rm in e.RelayMembers)
								{
									var relmemberline = buildRelayMemberLine(rm);
									l.Add(relmemberline + ";" + clubline + ";" + entryline);
									cnt++;
								}
							}
						}
					}
					if (mode == FileExportMode.Teams)
					{
						foreach (MultiEntry e in c.MultiEntries.OrderBy(m => m.Round.Event.Short))
						{
							var entryline = buildMultiEntryLine(e);
							l.Add(ln + ";" + entryline);
							cnt++;
							if (c.Type == CompetitorType.Team)
							{
								foreach (RelayMember rm in e.RelayMembers)
								{
									var relmemberline = buildRelayMemberLine(rm);
									l.Add(relmemberline + ";" + clubline + ";" + entryline);
									cnt++;
								}
							}
						}
					}

					// Without this, a competitor with no exported entries would vanish from the
					// file. For example, a single whose only entries are IsKiLaEvent ones gets one
					// row with empty entry columns.
					if (cnt == 0)
					{
						l.Add(ln + ";" + emptyEntryColumns);
					}
				}
				else
				{
					l.Add(ln);
				}
			}

			return l.ToDelimitedString(Environment.NewLine);
		}
	}
}
