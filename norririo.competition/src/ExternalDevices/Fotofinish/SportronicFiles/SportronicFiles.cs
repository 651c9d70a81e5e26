/*
 * Exchanges heat data with a Sportronic timing system through tab-separated text files in one
 * exchange folder, read and written in code page 850. WriteFiles builds a start list and
 * overwrites com_zpl.txt with it. The list has one header line per run heat that is finished but
 * not yet official, followed by one line per competitor. ReadFiles parses com_zdt.txt back into
 * heat results and single results. It matches each heat to a heat group by the event ID, round
 * value and heat number that the export put into the header. Both methods store the passed
 * competition in Competition before doing any work.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources;
using norririo.resources.Helper;
using System.Text.RegularExpressions;
using norririo.competition.Converter;
using norririo.competition.Helper;
using System.Globalization;

namespace norririo.competition.ExternalDevices.Fotofinish.SportronicFiles
{
	[Serializable]
	[ExternalHardware(
		DisplayName = "Sportronic (Files)",
		Version = "1.0")]
	public class SportronicFiles : FotofinishDevice
	{
		#region init

		/// <summary>
		/// Status codes are semicolon-joined lists. ReadFiles tests them with string Contains, so a
		/// time text counts as DSQ when it appears anywhere in Code_DSQ, for example "DSF" or "d".
		/// The settings control gets this instance as DataContext.
		/// </summary>
		public SportronicFiles()
		{
			Name = "Sportronic (Files)";
			GivenName = "Sportronic";
			ExchangeFolder = @"C:\temp";
			fileEncoding = Encoding.GetEncoding(850);
			Code_DSQ = "DSQ;DSF;d";
			Code_DNF = "DNF;a";
			Code_DNS = "DNS;n";
			Code_CAN = "CAN;b";
			SettingsControl = new SportronicFilesSetting();
			SettingsControl.DataContext = this;
			genericNumberConverter = new GenericNumberConverter();
			ResetImportFile = true;
			UseIdInName = true;
			AutomaticWriteFilesAvailable = true;
		}

		#endregion

		#region const

		/// <summary>
		/// Tab separates every column in both files. Header lines start with HeaderID, and IdTag
		/// precedes the event's ShortID, which is appended to the heat name when UseIdInName is on.
		/// </summary>
		public const char Seperator = '\t';
		public const string HeaderID = "B01";
		public const string IdTag = ">>";

		#endregion

		#region props

		public string ExchangeFolder { get; set; }
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }
		public bool SendsReactionTimes { get; set; }
		public bool ResetImportFile { get; set; }        
        public bool UseIdInName { get; set; }

		#endregion

		private GenericNumberConverter genericNumberConverter;
		private Encoding fileEncoding;

		/// <summary>
		/// Returns false without writing when writing is disabled, or when an automatic call finds
		/// automatic writing unavailable or off. Throws when the folder is unset or missing or the
		/// competition is null. Heat groups of all run events are taken in order of round date,
		/// then heat time.
		/// </summary>
		public override bool WriteFiles(HeatGroup currenthHeatGroup, Competition competition, bool isAutomatic)
		{
			this.Competition = competition;
			if (!WriteFilesEnabled)
				return false;
			if (isAutomatic)
			{
				if (!AutomaticWriteFilesAvailable || !AutomaticWriteFilesEnabled)
					return false;
			}
			if (string.IsNullOrEmpty(ExchangeFolder))
				throw new ExchangeFolderNotSetException(this);
			if (!PathExistsHelper.DirectoryExists(ExchangeFolder))
				throw new ExchangeFolderNotFoundException(this, ExchangeFolder);
			if (this.Competition == null)
				throw new CompetitionNotSetException(this);

			var output = new StringBuilder();
			var heatGroups = Competition.Serie.Events.Where(e => e.Type.isRun()).SelectMany(r => r.Rounds).SelectMany(h => h.HeatGroups).OrderBy(h => h.Round.Date).ThenBy(h => h.Time).ToList();
			foreach (var hg in heatGroups)
			{
				#region v82

				// Only heats whose state is at least Finished and below ResultsOfficial are
				// exported. Heats with no entries or no real competing entries add no header line.
				if (hg.RoundSquadState < RoundState.Finished || hg.RoundSquadState >= RoundState.ResultsOfficial)
					continue;

				if (hg.Entries == null || hg.RealCompetingSingleEntries.Count == 0)
					continue;

				output.Append(HeaderID);
				output.Append(Seperator);
				output.Append("W ");
				output.Append(Seperator);			
				String smallest_age_class = "";
				var smallest_age_class_tmp = hg.Round.Event.Classes.FirstOrDefault();
				// Only the event's first class is written, in its legacy short form and padded to
				// three characters; an event without classes writes three blanks.
				if (smallest_age_class_tmp != null) smallest_age_class = AgeClassLegacyHelper.ToLegacyShort(smallest_age_class_tmp);
				output.Append(smallest_age_class.PadRight(3));
				output.Append(Seperator);
				output.Append(hg.Round.Event.Short.PadRight(4));
				output.Append(Seperator);
				string evName = hg.Round.Event.Name + " " + hg.Round.Event.getClassesString(false, true, true);
				if (!hg.Round.Event.HasNoParent) evName += hg.Round.Event.ParentsShortList;
				if (hg.Squad != null)
				{
					evName = evName + " " + hg.Squad.Name;
				}
				else
				{
					if (hg.Timeslot != null)
						evName = evName + " " + hg.Timeslot.Name;
				}
				evName = evName + " " + hg.Name;
				var idInName = "";
				if (UseIdInName)
				{
					idInName = IdTag + hg.Round.Event.ShortID;
				}
				// With ShortID 12, the tag ">>12" takes 4 characters, so the name gets 41. A
				// longer name is cut to 38 characters plus "...", then padded, and the tag is
				// appended at the end where ReadFiles looks for it. The column comes to 45
				// characters.
				var maxEventName = 45 - idInName.Length;
				if (evName.Length > maxEventName)
					evName = evName.Substring(0, maxEventName - 3) + "...";
				output.Append(evName.PadRight(maxEventName) + idInName);
				output.Append(Seperator);
				// The round value is the squad number, else the timeslot order, else the round
				// order. ReadFiles compares column 5 against the same choice when matching a heat.
				var roundOrder = hg.Round.Order.ToString();
				if (hg.Squad != null)
				{
					roundOrder = hg.Squad.Number.ToString();
				}
				else
				{
					if (hg.Timeslot != null)
						roundOrder = hg.Timeslot.Order.ToString();
				}
				output.Append(roundOrder.PadRight(2));
				output.Append(Seperator);
				output.Append("".PadRight(2));
				output.Append(Seperator);
				string round;
				// Any round type not listed throws, which ends the whole export before the file is
				// written.
				switch (hg.Round.Type)
				{
					case RoundType.Run_IntermediateHeats: round = "ZE"; break;
					case RoundType.Run_TimedHeats: round = "EL"; break;
					case RoundType.Final: round = "EL"; break;
					case RoundType.Run_PreliminaryHeats: round = "VL"; break;						
					case RoundType.Tech_Qualification: round = "HL"; break;
					default: throw new ArgumentOutOfRangeException();
				}
				output.Append(round.PadRight(2));
				output.Append(Seperator);
				// Counts the heats of this round that share this heat's squad and timeslot, so
				// each squad or timeslot gets its own count.
				output.Append(hg.Round.HeatGroups.Count(h => h.Squad == hg.Squad && h.Timeslot == hg.Timeslot).ToString().PadRight(2));
				output.Append(Seperator);
				output.Append(hg.HeatNr.ToString().PadRight(2));
				output.Append(Seperator);
				output.Append("".PadRight(4));
				output.Append(Seperator);
				output.Append(hg.Round.Date.ToString("ddMMyyyy"));
				output.Append(Seperator);
				output.Append(hg.Time.ToString("hh\\:mm"));
				output.Append(Seperator);
				output.Append(hg.RealCompetingSingleEntries.Count.ToString().PadRight(3));
				output.Append(Seperator);
				output.Append("".PadRight(12));
				output.Append(Seperator);
				output.Append(Environment.NewLine);
				// Competitors are listed by heat position, then sub-position; the first column is
				// the simplified position.
				foreach (var e in hg.RealCompetingSingleEntries
					.OrderBy(e => e.HeatPosition)
					.ThenBy(e => e.HeatSubPosition))
				{
					output.Append(e.SimplifiedPosition.ToString().PadRight(3));
					output.Append(Seperator);
					output.Append("".PadRight(12));
					output.Append(Seperator);
					output.Append("".PadRight(3));
					output.Append(Seperator);
					string bib = "";
					// Relays use the bib of the last member in the ordered competing relay
					// members. A missing bib writes five blanks.
					if (e.Competitor.Type == CompetitorType.Single)
					{
						bib = e.Competitor.Bib;
					}
					else if (e.Competitor.Type == CompetitorType.Relay)
					{
						var lastRelayMember = e.GetCompetingRelayMembersOrdered().LastOrDefault();
						if (lastRelayMember != null)
							bib = lastRelayMember.Competitor.Bib;
					}
					if (string.IsNullOrEmpty(bib))
						bib = "";
					output.Append(bib.PadRight(5));
					output.Append(Seperator);
					// Text fields are cut and padded to fixed widths (last name 28, first name 23,
					// club 30) so the columns line up. Relays get an empty first name and year of
					// birth.
					var lastname = e.Competitor.InfixLastname;
					if (lastname.Length > 28)
						lastname = lastname.Substring(0, 28);
					output.Append(lastname.PadRight(28));
					output.Append(Seperator);
					var firstname = (e.Competitor.Type == CompetitorType.Single ? e.Competitor.Firstname : "");
					if (firstname.Length > 23)
						firstname = firstname.Substring(0, 23);
					output.Append(firstname.PadRight(23));
					output.Append(Seperator);
					var club = "";
					if (e.Competitor.Club != null)
						club = e.Competitor.Club.Name;
					if (club.Length > 30)
						club = club.Substring(0, 30);
					output.Append(club.PadRight(30));
					output.Append(Seperator);
					var yob = "";
					if (e.Competitor.Type == CompetitorType.Single)
					{
						yob = e.Competitor.Yob.ToString();
					}
					output.Append(yob.PadLeft(8));
					output.Append(Seperator);
					output.Append(NationText.ToSelectedNationText(e.Competitor).PadRight(3));
					output.Append(Seperator);
					output.Append(Environment.NewLine);
				}

				#endregion
			}

			// The start list file is overwritten on each call, even when no heat qualified.
			using (StreamWriter sw = new StreamWriter(ExchangeFolder + "\\com_zpl.txt", false, fileEncoding))
			{
				sw.Write(output.ToString());
			}
			return true;
		}

		/// <summary>
		/// Clears Results, fills it from com_zdt.txt, then sorts it. If the file is absent, Results
		/// stays empty and true is still returned. Throws when the exchange folder is unset or
		/// missing.
		/// </summary>
		public override bool ReadFiles(Competition competition)
		{
			this.Competition = competition;
			if (string.IsNullOrEmpty(ExchangeFolder))
				throw new ExchangeFolderNotSetException(this);
			if (!PathExistsHelper.DirectoryExists(ExchangeFolder))
				throw new ExchangeFolderNotFoundException(this, ExchangeFolder);
			Results.Clear();
			#region v82
			string importFile = ExchangeFolder + "\\com_zdt.txt";
			if (File.Exists(importFile))
			{
				var sr = new StreamReader(importFile, fileEncoding);

				try
				{
					FotofinishHeatResult heatResult = null;
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						var sp = line.Split(SportronicFiles.Seperator);
						if (sp.Length == 0)
							continue;

						// A header line closes the heat being built and starts a new one. Columns
						// 4, 5, 9 and 12 match the export's name-with-ID, round value, heat number
						// and time, and column 10 is read as wind.
						if (sp[0].StartsWith(SportronicFiles.HeaderID)) //Record Type = HeaderID
						{
							if (heatResult != null)
							{
								this.Results.Add(heatResult);
							}
							heatResult = new FotofinishHeatResult() { ContainsReactionTimes = this.SendsReactionTimes, UseFilenameForOutput = true, UseTimeWhenFilenameOutput = true };
							if (sp.Length > 4)
								heatResult.Filename = sp[4];
							#region Time
							{
								TimeSpan time;
								if (sp.Length > 12 && !string.IsNullOrWhiteSpace(sp[12]))
								{
									if (TimeSpan.TryParse(sp[12], out time)) //format hh:mm
									{
										heatResult.Time = time;
									}
								}
							}
							#endregion
							#region Wind
							try
							{
								if (sp.Length > 10 && !string.IsNullOrEmpty(sp[10]))
								{ 
									// Only digits, signs, points and commas are kept, and commas
									// become points, so "+1,2 m/s" becomes "+1.2" and gives 1.2.
									// Text that cannot be parsed leaves Wind unset.
									var regex = new Regex(@"[^0-9.,+-]");									
									if(decimal.TryParse(regex.Replace(sp[10], "").Replace(',', '.'), NumberStyles.Any,
										CultureInfo.InvariantCulture, out decimal wind))		
											heatResult.Wind = wind;									
								}
							}
							catch (ArgumentException)
							{
							}
							#endregion

							#region Check UseIdInName text
							if (this.UseIdInName)
							{
								int useval;
								if(sp.Length > 4)
								{
									// The event number is the text after the first IdTag, with the
									// tag removed, so "... >>12" gives 12.
									if(sp[4].Contains(IdTag))
									{
										if (int.TryParse(sp[4].Substring(sp[4].IndexOf(IdTag, StringComparison.Ordinal)).Replace(IdTag, ""), out useval))
											heatResult.Eventnumber = useval;														
									}

								}														
								if (sp.Length > 5)
								{
									if (int.TryParse(sp[5], out useval))
										heatResult.Roundnumber = useval;
								}
								if (sp.Length > 9)
								{
									if (int.TryParse(sp[9], out useval))
										heatResult.Heatnumber = useval;
								}

								// HeatGroup stays null when no run event has that ShortID or no
								// heat matches. With UseIdInName off, no heat group is looked up
								// and the heat keeps using its filename for output.
								HeatGroup hg = null;
								var ev = this.Competition?.Serie?.Events?.FirstOrDefault(e => e.Type.isRun() && e.ShortID == heatResult.Eventnumber);
								if (ev != null)
								{
									hg = null;
									foreach (var r in ev.Rounds)
									{
										if (hg != null)
											break;
										foreach (var h in r.HeatGroups)
										{
											if (h.HeatNr == heatResult.Heatnumber)
											{
												// Only the value the export wrote is compared: squad
												// number, else timeslot order, else round order; the
												// first match ends the search in all rounds.
												if (h.Squad != null && h.Squad.Number == heatResult.Roundnumber)
												{
													hg = h;
													break;
												}
												if (h.Squad == null && h.Timeslot != null && h.Timeslot.Order == heatResult.Roundnumber)
												{
													hg = h;
													break;
												}
												if (h.Squad == null && h.Timeslot == null && h.Round.Order == heatResult.Roundnumber)
												{
													hg = h;
													break;
												}
											}
										}
									}
								}
								heatResult.HeatGroup = hg;
								heatResult.UseFilenameForOutput = false;
							}
							#endregion
						}
						else
						{
							// Result lines before the first header line are ignored.
							if (heatResult == null)
								continue;
							var singleResult = new FotofinishSingleResult();
							singleResult.HeatGroup = heatResult.HeatGroup;
							singleResult.Status = EntryState.Finished;
							#region Lane
							{
								int lane;
								if (sp.Length > 0 && !string.IsNullOrEmpty(sp[0]) && int.TryParse(sp[0], out lane))
								{
									singleResult.Lane = lane;
								}
							}
							#endregion
							#region Time
							{
								if (sp.Length > 1)
								{
									// Resolution starts at 2, and the converter may change it. A
									// positive time means Finished and an empty text means None.
									// Other text is matched against the DSQ, DNF, DNS and CAN
									// lists in that order. Text matching none keeps the Finished
									// status set above, with no time.
									var resolution = 2;
									var timeString = sp[1].Trim();
									var val = TextHelper.TimestringToMilliseconds(timeString, ref resolution);
									if (val > 0)
									{
										singleResult.Value = val;
										singleResult.Resolution = resolution;
										singleResult.Status = EntryState.Finished;
									}
									else
									{
										if (string.IsNullOrEmpty(timeString))
										{
											singleResult.Status = EntryState.None;
										}
										else
										{
											if (Code_DSQ.Contains(timeString))
											{
												singleResult.Status = EntryState.Dsq;
											}
											else if (Code_DNF.Contains(timeString))
											{
												singleResult.Status = EntryState.Dnf;
											}
											else if (Code_DNS.Contains(timeString))
											{
												singleResult.Status = EntryState.Dns;
											}
											else if (Code_CAN.Contains(timeString))
											{
												singleResult.Status = EntryState.Can;
											}
										}
									}
								}
							}
							#endregion
							#region Rank
							{
								int rank;
								if (sp.Length > 2 && !string.IsNullOrEmpty(sp[2]) && int.TryParse(sp[2], out rank))
								{
									singleResult.Rank = rank;
								}
							}
							#endregion
							#region Bib
							{
								if (sp.Length > 3 && !string.IsNullOrWhiteSpace(sp[3]))
								{
									singleResult.Bib = sp[3].Trim();
								}
							}
							#endregion
							heatResult.SingleResults.Add(singleResult);
						}
					}
					// The last heat has no following header, so it is added after the loop.
					if (heatResult != null)
					{
						this.Results.Add(heatResult);
					}
				}
				catch (Exception e)
				{
					throw new Exception("Error while reading exchange file", e);
				}
				finally
				{
					if (sr != null) sr.Close();
				}

				// The import file is emptied only after a read without error, so the next call
				// does not import the same results again.
				if (this.ResetImportFile)
				{
					File.WriteAllText(importFile, string.Empty, fileEncoding);
				}
			}
			FotofinishHelper.SortFotofinishHeatResultList(Results);
			#endregion
			return true;
		}
	}
}
