/*
 * Moves competition data between this program and the Alabus server in both directions. Imports
 * are handed off by event type to MeetDatasetAdapter or NachwuchsImportAdapter. Exports are built
 * here. The meeting result becomes an ISO-8859-1 XML file that is gzipped in the temporary folder
 * and posted by UploadMeeting. The three youth datasets (sprint, 1000 and UKC) are built as
 * KidResult objects, saved locally as JSON copies and posted as JSON by UploadNachwuchsResult. All
 * requests use the stored user and password, and the server field supplies the base URL for every
 * call except UploadNachwuchsResult, which takes a full URL. Errors are mostly logged through
 * GlobalListener and shown in message boxes rather than thrown.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.ExternalInterfaces.GARNEMEX;
using norririo.resources.ExternalInterfaces.GARNEMEX.AlabusBaseData;
using norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData;
using norririo.resources.Helper;

namespace norririo.competition.ExternalInterfaces.GARNEMEX
{
	public class AlabusMeetingAdapter
	{
		/// <summary>
		/// Credentials are sent as a Basic authorization header by UploadMeeting and as a
		/// NetworkCredential by the WebClient calls, and they are also passed on to the import
		/// adapters.
		/// </summary>
		string _user;
		string _pass;
		/// <summary>
		/// Turned into the base URL through AlabusServerHelper.ToBaseUrl at the start of each call,
		/// so a change via SetServer affects only calls made after it.
		/// </summary>
		AlabusServer _server;
		/// <summary>
		/// Handed unchanged to the import and export adapters; this class never calls it itself.
		/// </summary>
		resources.Helper.setStatusDelegate _statusDelegate;

		/// <summary>
		/// Stores the values as given without checking them.
		/// </summary>
		public AlabusMeetingAdapter(AlabusServer server, string user, string pass, resources.Helper.setStatusDelegate statusDelegate)
		{
			this._user = user;
			this._pass = pass;
			this._server = server;
			this._statusDelegate = statusDelegate;
		}

		/// <summary>
		/// Adapters are created per call in this class, so they pick up the new server on the next
		/// call.
		/// </summary>
		public void SetServer(AlabusServer server)
		{
			this._server = server;
		}

		/// <summary>
		/// A WebClient whose requests get a longer timeout. It is used only by
		/// UploadNachwuchsResult; DownloadCompetitionList uses a plain WebClient with the default
		/// timeout.
		/// </summary>
		class TimeoutWebClient : WebClient
		{
			protected override WebRequest GetWebRequest(Uri uri)
			{
				WebRequest w = base.GetWebRequest(uri);
				// 1800 seconds is 1,800,000 milliseconds, which fits in the int that
				// WebRequest.Timeout takes.
				w.Timeout = (int)TimeSpan.FromSeconds(1800).TotalMilliseconds;
				return w;
			}
		}

		/// <summary>
		/// Chooses the import adapter from the parsed event type. Normal and SVM go to
		/// MeetDatasetAdapter, and the three youth types go to NachwuchsImportAdapter. Any other
		/// type returns false without touching the competition. True means the chosen adapter's
		/// DownloadAndImport completed; exceptions from it propagate to the caller.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> ImportAlabusCompetition(AlabusCompetition ac, Competition comp)
		{
			if (ac.EventTypeParsed == AlabusEventType.Normal || ac.EventTypeParsed == AlabusEventType.SVM)
			{
				MeetDatasetAdapter md = new MeetDatasetAdapter(this._user, this._pass, this._server, this._statusDelegate);
				await md.DownloadAndImport(comp, ac);
				return true;
			}
			if (ac.EventTypeParsed == AlabusEventType.VisanaSprint || ac.EventTypeParsed == AlabusEventType.MilleGruyere || ac.EventTypeParsed == AlabusEventType.AthleticCup)
			{
				NachwuchsImportAdapter nc = new NachwuchsImportAdapter(this._user, this._pass, this._server, this._statusDelegate);
				await nc.DownloadAndImport(comp, ac);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Upload Meeting to Alabus
		/// </summary>
		/// <param name="compressedTempFile"></param>
		/// <returns>false if the credentials were rejected, otherwise true</returns>
		public bool UploadMeeting(string compressedTempFile)
		{
			// Every outcome except rejected credentials returns true, including server errors and
			// exceptions, which are only shown in message boxes. Callers can therefore use the
			// return value only to detect a 401.
			try
			{
				using (System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient())
				{
					var formData = new System.Net.Http.MultipartFormDataContent();
					// The whole gzip file is read into memory at once; a missing file throws and
					// ends in the generic catch with the alabus_error message.
					var fileContent = new System.Net.Http.ByteArrayContent(System.IO.File.ReadAllBytes(compressedTempFile));
					// The form field is named file, and the file name carries the current tick
					// count, for example file638000000000000000.gz, so each upload has a distinct
					// name.
					formData.Add(fileContent, "file", "file" + DateTime.Now.Ticks.ToString() + ".gz");

					// Basic authentication: user "a" with password "b" becomes the ASCII bytes of
					// "a:b", which Base64-encode to "YTpi". Non-ASCII characters are turned into
					// '?' by the ASCII encoding.
					var authToken = Encoding.ASCII.GetBytes(_user + ":" + _pass);
					httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(authToken));
					string url = AlabusServerHelper.ToBaseUrl(_server) + "/rest/Event/Athletica/ImportResultData?meetingtool=NORRIRIO3";

					// .Result blocks the calling thread until the response arrives. Exceptions
					// from the request come wrapped in an AggregateException and so reach the
					// generic catch.
					var resp = httpClient.PostAsync(url, formData).Result;

					// 401 is tested before the general success check, so the user sees the
					// credentials message and the method returns false instead of true.
					if (resp.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wrong_credentials"));
						return false;
					}

					if (!resp.IsSuccessStatusCode)
					{
						// The body is logged and passed to ShowAlabusReturnMessage. The generic
						// error is shown only when the body has no userFriendlyMessage.
						string returnString = resp.Content.ReadAsStringAsync().Result;

						GlobalListener.Instance.NotifyGlobalLog(this, "Alabus returned Message: "+returnString, GlobalLogLevel.Debug);

						if (!ShowAlabusReturnMessage(returnString))
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_error"));
						}
					} 
					else
					{
						// On success the body is only logged; its content does not change the
						// outcome.
						string returnString = resp.Content.ReadAsStringAsync().Result;

						GlobalListener.Instance.NotifyGlobalLog(this, "Alabus returned Message: " + returnString, GlobalLogLevel.Debug);

						System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_upload_success"));
					}
				}

			} catch (WebException webex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, webex.ToString(), GlobalLogLevel.Debug);
				// Connection failures and 401 responses each get their own message; any other
				// WebException is logged with no message box.
				if (webex.Status == WebExceptionStatus.ConnectFailure)
				{
					System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_connection_to_server"));
				} else if (((HttpWebResponse)webex.Response).StatusCode == HttpStatusCode.Unauthorized)
				{
					System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wrong_credentials"));
				}

			} catch (Exception ex)
			{
				// Any other failure, such as the AggregateException raised by .Result, is logged
				// and shown as the generic Alabus error.
				GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Debug);
				System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_error"));
			}
			return true;
		}

		


		/// <summary>
		/// Returns a path that can be used to write to
		/// </summary>
		/// <returns></returns>
		private string getTempFolder()
		{
			// An empty string is the failure signal, and every caller checks for it before
			// writing.
			string saveFolder = "";
			try
			{
				// Builds Personal special folder, then NORRIRIO, then Temporary. CreateDirectory
				// below also creates the missing parent levels.
				saveFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary");

				if (!System.IO.Directory.Exists(saveFolder))
				{
					System.IO.Directory.CreateDirectory(saveFolder);
				}

				// A failed write check is only logged; the folder is still returned and writes are
				// attempted.
				if (!FilesystemPermissionHelper.hasWriteAccessToFolder(saveFolder))
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Temporary Folder NOT Writeable, maybe Alabus Download will fail. Trying anyway...", GlobalLogLevel.Debug);
				}
			} catch (Exception ex)
			{
				// Any exception while creating or checking the folder yields an empty string, so
				// callers skip writing.
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find Temporary Folder to write to: " + ex, GlobalLogLevel.Debug);
				return "";
			}

			return saveFolder;
		}


		//
		// Generate Meeting Result Dataset
		//
		public string GenerateMeetingResult(Competition comp)
		{
			// Builds the WatDataset through MeetDatasetAdapter, serializes it to results.xml, and
			// gzips that into results.gz in the temporary folder. It returns the .gz path, which
			// is the input UploadMeeting expects.
			MeetDatasetAdapter mda = new MeetDatasetAdapter(this._user, this._pass, this._server, this._statusDelegate);
			WatDataset d = mda.ExportDatabaseToAlabus(comp);

			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(WatDataset));
			string saveFolder = getTempFolder();
			// An empty string here means getTempFolder failed; callers get the same empty string
			// back instead of a path.
			if (saveFolder == "")
			{
				return "";
			}


			string tempPath = System.IO.Path.Combine(saveFolder, "results.xml");
			// ISO-8859-1 is used for the writer and therefore for the XML declaration too.
			// Characters outside that set are written as '?'.
			Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
			// Append is false, so results.xml from an earlier call is overwritten.
			using (System.IO.StreamWriter fs = new System.IO.StreamWriter(tempPath, false, encoding))
			{
				serializer.Serialize(fs, d);
			}


			// results.gz is replaced on each call as well, since File.Create truncates an existing
			// file.
			string compressedTempFile = System.IO.Path.Combine(saveFolder, "results.gz");

			using (System.IO.FileStream sourceStream = new System.IO.FileInfo(tempPath).OpenRead())
			using (System.IO.FileStream destinationStream = System.IO.File.Create(compressedTempFile))
			using (System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(destinationStream, System.IO.Compression.CompressionMode.Compress))
			{
				try
				{
					// A copy error is logged and the method still goes on to return the path.
					sourceStream.CopyTo(gzipStream);
				}
				catch (Exception ex)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Debug);
				}
			}

			System.IO.FileStream fileStream = new System.IO.FileStream(compressedTempFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			byte[] byteArray = new byte[fileStream.Length];
			fileStream.Read(byteArray, 0, byteArray.Length);
			fileStream.Close();

			return compressedTempFile;
		}

		//
		// Generate Nachwuchs Dataset for Sprint
		//
		public NachwuchsProjekte.KidResult GenerateKidsResultSprint(Competition competition)
		{
			// Produces one athlete with one result for each sprint entry that has a heat group and
			// a group rank and no fail state. It returns null after a message box if a counted
			// athlete lacks a club or fails CheckData, or if a mapping or round type is unknown.
			// Otherwise it also saves the set as NachwuchsSprint.json.
			NachwuchsProjekte.KidResult result = new NachwuchsProjekte.KidResult();
			try
			{
				// UploadAllNachwuchs calls this only when this external id is not null.
				result.eventId = competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchssprint);
				result.athlete = new List<NachwuchsProjekte.KidResultAthlete>();

				foreach (Event ev in competition.SingleEvents.Where(mv => mv.IsVisanaSprint))
				{
					foreach (SingleEntry se in ev.SingleEntries.Where(se2 => se2.HeatGroup != null && !se2.HasFailState() && se2.Grouprank.HasValue))
					{
						NachwuchsProjekte.KidResultAthlete athlete = new NachwuchsProjekte.KidResultAthlete();

						// Entries whose class Start is 16 or more are skipped before any data
						// check, so their incomplete club data never aborts the export.
						if (se.Class.Start >= 16)
						{
							continue;
						}

						// A single incomplete athlete stops the whole export: the method returns
						// null and nothing is uploaded for the sprint.
						if (se.Competitor.Club == null)
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + se.Competitor.Bib + " " + se.Competitor.Name);
							return null;
						}

						athlete.SetData(se.Competitor);

						if (!athlete.CheckData())
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + se.Competitor.Bib + " " + se.Competitor.Name);
							return null;
						}

						athlete.result = new List<NachwuchsProjekte.AlabusKidResult>();

						NachwuchsProjekte.AlabusKidResult resultDiscipline = new NachwuchsProjekte.AlabusKidResult();
						athlete.result.Add(resultDiscipline);

						// The filter above guarantees Grouprank has a value, so this is just its
						// number as text, for example "3".
						resultDiscipline.position = se.Grouprank.ToString();


						// The event short name is matched case-insensitively. For example, "60m"
						// matches a table entry whose Norririo value is "60M". No match throws,
						// and the catch turns that into a null result.
						AlabusEventMapping mapping = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(c => c.Norririo.ToUpper() == ev.Short.ToUpper());

						if (mapping == null)
						{
							throw new Exception("Unable to find alabus code");
						}

						resultDiscipline.discipline = mapping.Alabus;


						// timeresult stays null, and is dropped from the JSON, when there is no
						// best or its value is zero or less.
						if (se.Best != null && se.BestValue > 0 && !se.HasFailState())
						{
							// RoundedValue divided by 1000 is written with invariant culture, so
							// any decimal separator is a point whatever the system locale.
							resultDiscipline.timeresult = (se.Best.RoundedValue / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture);
						}

						// Maps the round type to the server's qualification-round key. Any round
						// type not listed throws, which makes the whole dataset null.
						switch (se.Round.Type)
						{
							case RoundType.Run_PreliminaryHeats:
							case RoundType.Tech_PreEndRound:
							case RoundType.Tech_Qualification:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.ForeRun";
								break;
							case RoundType.Run_IntermediateHeats:
							case RoundType.Run_ABFinal:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.SemiFinal";
								break;
							case RoundType.Final:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.Final";
								break;
							case RoundType.Run_TimedHeats:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.TimeRun";
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						// lap is set only when the round has more than one heat group; with a
						// single group it stays null and is omitted from the JSON.
						if (se.Round.HeatGroups.Count > 1)
						{
							if (se.Round.Type == RoundType.Run_ABFinal)
							{
								// In A/B finals the heat number goes through
								// TextHelper.Number2String instead of being padded to two digits.
								resultDiscipline.lap = "Lov.Sat.NWPLap." + TextHelper.Number2String(se.HeatGroup.HeatNr, true);
							}
							else
							{
								// Other rounds pad to two digits: heat 3 gives "Lov.Sat.NWPLap.03"
								// and heat 12 gives "Lov.Sat.NWPLap.12".
								resultDiscipline.lap = "Lov.Sat.NWPLap." + se.HeatGroup.HeatNr.ToString("00");
							}
						}
						else
						{
							resultDiscipline.lap = null;
						}

						resultDiscipline.qualifiedNextStage = false;
						// Qualification is reported only for the event's last round; a qualified
						// entry in an earlier round still gets false.
						if (se.Round.Event.LastRound == se.Round && se.HasQualification)
						{
							resultDiscipline.qualifiedNextStage = true;
						}

						result.athlete.Add(athlete);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception, including a missing mapping or an unlisted round type, is logged
				// and reported. The method then returns null, so no upload follows.
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to create KID Dataset: " + ex, GlobalLogLevel.Debug);
				System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ukc_upload_error_log"));
				return null;
			}

			// Storing a local Temp file of this
			try
			{
				// The local copy is indented and leaves out null fields. Failure to write it is
				// only logged and does not change the returned result.
				string json = JsonConvert.SerializeObject(result, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
				string tempFolder = getTempFolder();
				if (tempFolder != "")
				{
					System.IO.File.WriteAllText(System.IO.Path.Combine(tempFolder, "NachwuchsSprint.json"), json);
				}
			}
			catch (Exception ex2)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "unable to write Kid to Json Temp File" + ex2, GlobalLogLevel.Debug);
			}


			return result;
		}
		//
		// Generate Nachwuchs Dataset for 1000
		//
		public NachwuchsProjekte.KidResult GenerateKidsResult1000(Competition competition)
		{
			// Builds the 1000 dataset with the same steps as the sprint version. It differs only
			// in the external id provider, the event filter and the copy file name
			// Nachwuchs1000.json, so a change to the shared steps has to be made in both methods.
			NachwuchsProjekte.KidResult result = new NachwuchsProjekte.KidResult();
			try
			{
				result.eventId = competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchs1000);
				result.athlete = new List<NachwuchsProjekte.KidResultAthlete>();

				foreach (Event ev in competition.SingleEvents.Where(mv => mv.IsMilleGruyere))
				{
					foreach (SingleEntry se in ev.SingleEntries.Where(se2 => se2.HeatGroup != null && !se2.HasFailState() && se2.Grouprank.HasValue))
					{
						NachwuchsProjekte.KidResultAthlete athlete = new NachwuchsProjekte.KidResultAthlete();

						// The same rule as the sprint applies: a class Start of 16 or more is
						// skipped before any data check.
						if (se.Class.Start >= 16)
						{
							continue;
						}

						if (se.Competitor.Club == null)
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + se.Competitor.Bib + " " + se.Competitor.Name);
							return null;
						}

						athlete.SetData(se.Competitor);

						if (!athlete.CheckData())
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + se.Competitor.Bib + " " + se.Competitor.Name);
							return null;
						}

						athlete.result = new List<NachwuchsProjekte.AlabusKidResult>();

						NachwuchsProjekte.AlabusKidResult resultDiscipline = new NachwuchsProjekte.AlabusKidResult();
						athlete.result.Add(resultDiscipline);

						resultDiscipline.position = se.Grouprank.ToString();

						// Case-insensitive match on the event short name. A missing entry throws,
						// and the method then returns null.
						AlabusEventMapping mapping = AlabusEventMappingTable.eventcodeMap.FirstOrDefault(c => c.Norririo.ToUpper() == ev.Short.ToUpper());

						if (mapping == null)
						{
							throw new Exception("Unable to find alabus code");
						}

						resultDiscipline.discipline = mapping.Alabus;

						if (se.Best != null && se.BestValue > 0 && !se.HasFailState())
						{
							resultDiscipline.timeresult = (se.Best.RoundedValue / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture);
						}


						// Round types outside this list throw and turn the whole dataset into
						// null, as in the sprint export.
						switch (se.Round.Type)
						{
							case RoundType.Run_PreliminaryHeats:
							case RoundType.Tech_PreEndRound:
							case RoundType.Tech_Qualification:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.ForeRun";
								break;
							case RoundType.Run_IntermediateHeats:
							case RoundType.Run_ABFinal:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.SemiFinal";
								break;
							case RoundType.Final:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.Final";
								break;
							case RoundType.Run_TimedHeats:
								resultDiscipline.qualificationround = "Lov.Sat.Qualificationsround.TimeRun";
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						// Two-digit lap numbers apply except in A/B finals, and a single heat
						// group leaves lap null.
						if (se.Round.HeatGroups.Count > 1)
						{
							if (se.Round.Type == RoundType.Run_ABFinal)
							{
								resultDiscipline.lap = "Lov.Sat.NWPLap." + TextHelper.Number2String(se.HeatGroup.HeatNr, true);
							}
							else
							{
								resultDiscipline.lap = "Lov.Sat.NWPLap." + se.HeatGroup.HeatNr.ToString("00");
							}
						}
						else
						{
							resultDiscipline.lap = null;
						}

						resultDiscipline.qualifiedNextStage = false;
						// true only for the event's last round when the entry holds a
						// qualification.
						if (se.Round.Event.LastRound == se.Round && se.HasQualification)
						{
							resultDiscipline.qualifiedNextStage = true;
						}

						result.athlete.Add(athlete);
					}
				}
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to create KID Dataset: " + ex, GlobalLogLevel.Debug);
				System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ukc_upload_error_log"));
				return null;
			}

			// Storing a local Temp file of this
			try
			{
				string json = JsonConvert.SerializeObject(result, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
				string tempFolder = getTempFolder();
				if (tempFolder != "")
				{
					// Saved under its own name, so it does not overwrite the sprint copy in the
					// same folder.
					System.IO.File.WriteAllText(System.IO.Path.Combine(tempFolder, "Nachwuchs1000.json"), json);
				}
			}
			catch (Exception ex2)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "unable to write Kid to Json Temp File" + ex2, GlobalLogLevel.Debug);
			}


			return result;
		}

		//
		// Generate Nachwuchs Dataset for UKC
		//
		public NachwuchsProjekte.KidResult GenerateUbsKidsCupResults(Competition competition)
		{
			// Builds the UKC dataset from the multi events, with one result per athlete holding
			// total points, class rank and the best marks of its first run, throw and
			// horizontal-jump children. It uses the AthleticCup external id and saves UKC.json.
			NachwuchsProjekte.KidResult result = new NachwuchsProjekte.KidResult();

			try
			{
				result.eventId = competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_AthleticCup);
				result.athlete = new List<NachwuchsProjekte.KidResultAthlete>();

				foreach (Event ev in competition.MultiEventsWithoutKiLa.Where(mv => mv.IsUBSKidsCup))
				{
					// CalcForOutput(true) runs on each event's first round before the entries'
					// points and ranks are read below. A null FirstRound skips the call.
					ev.FirstRound?.CalcForOutput(true);

					foreach (MultiEntry mp in ev.MultiEntries)
					{
						// Entries with zero or negative points are skipped before the class and
						// data checks, so they cannot abort the export.
						if (mp.MultiPoints <= 0)
						{
							continue;
						}

						NachwuchsProjekte.KidResultAthlete athlete = new NachwuchsProjekte.KidResultAthlete();

						if (mp.Class.Start >= 16)
						{
							continue;
						}

						if (mp.Competitor.Club == null)
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + mp.Competitor.Bib + " " + mp.Competitor.Name);
							return null;
						}

						athlete.SetData(mp.Competitor);

						if (!athlete.CheckData())
						{
							System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:kid_data_not_enough") + ": " + mp.Competitor.Bib + " " + mp.Competitor.Name);
							return null;
						}

						athlete.result = new List<NachwuchsProjekte.AlabusKidResult>();

						NachwuchsProjekte.AlabusKidResult resultUkc = new NachwuchsProjekte.AlabusKidResult();
						athlete.result.Add(resultUkc);

						// Total points and class rank are taken after the CalcForOutput call
						// above.
						resultUkc.totalpoints = mp.MultiPoints;
						resultUkc.position = mp.Classrank.ToString();

						// The first child whose event is a run is used. Without such a child,
						// distanceResult stays null and is omitted from the JSON.
						MultiPoint onPlacePoint = mp.Children.FirstOrDefault(c => c.SingleEntry.Round.Event.Type.isRun());

						if (onPlacePoint?.SingleEntry?.Best != null && onPlacePoint.SingleEntry.BestValue > 0 && !onPlacePoint.SingleEntry.HasFailState())
						{
							resultUkc.distanceResult = onPlacePoint.SingleEntry.Best.GetTimeSecondsString(2, ".");
						}

						MultiPoint throwPoint = mp.Children.FirstOrDefault(c => c.SingleEntry.Round.Event.Type == EventType.Throw);

						if (throwPoint?.SingleEntry?.Best != null && throwPoint.SingleEntry.BestValue > 0 && !throwPoint.SingleEntry.HasFailState())
						{
							// N2 with invariant culture gives two decimals and comma grouping: 4.5
							// becomes "4.50" and 1234.5 would become "1,234.50".
							resultUkc.throwResult = throwPoint.SingleEntry.BestValue.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
						}

						// Only HorizontalJump is searched; other jump types leave jumpResult null.
						MultiPoint jumpPoint = mp.Children.FirstOrDefault(c => c.SingleEntry.Round.Event.Type == EventType.HorizontalJump);

						if (jumpPoint?.SingleEntry?.Best != null && jumpPoint.SingleEntry.BestValue > 0 && !jumpPoint.SingleEntry.HasFailState())
						{
							resultUkc.jumpResult = jumpPoint.SingleEntry.BestValue.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
						}

						result.athlete.Add(athlete);
					}
				}
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to create KID Dataset: " + ex, GlobalLogLevel.Debug);
				System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ukc_upload_error_log"));
				return null;
			}

			// Storing a local Temp file of this
			try
			{
				string json = JsonConvert.SerializeObject(result, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
				string tempFolder = getTempFolder();
				if (tempFolder != "")
				{
					System.IO.File.WriteAllText(System.IO.Path.Combine(tempFolder, "UKC.json"), json);
				}
			} catch (Exception ex2)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "unable to write Kid to Json Temp File" + ex2, GlobalLogLevel.Debug);
			}


			return result;
		}

		//
		// Generate all Nachwuchs Datasets and push to Alabus
		//
		public void UploadAllNachwuchs(Competition competition)
		{
			// Each upload that runs overwrites this flag, so the success box at the end depends
			// only on the last upload performed. Failures of earlier uploads are already shown
			// inside UploadNachwuchsResult.
			bool success = false;
			// The trailing slash lets the endpoint names below be appended directly.
			string url = AlabusServerHelper.ToBaseUrl(_server) + "/rest/Event/NORRIRIO/";

			// Each dataset is generated only when the competition has the matching external id, in
			// the order UKC, sprint, 1000.
			if (competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_AthleticCup) != null)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Uploading UKC", GlobalLogLevel.Debug);
				NachwuchsProjekte.KidResult ukcKids = GenerateUbsKidsCupResults(competition);
				// A null dataset means the generator already showed its message, so no upload is
				// tried and success keeps its earlier value.
				if (ukcKids != null)
				{
					success = UploadNachwuchsResult(ukcKids, url + "ImportKidsCupKidEventResult");
				}
			}
			if (competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchssprint) != null)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Uploading Nachwuchs Sprint", GlobalLogLevel.Debug);
				NachwuchsProjekte.KidResult nwpSprint = GenerateKidsResultSprint(competition);
				if (nwpSprint != null)
				{
					// The sprint and 1000 datasets share the same ImportNwpKidEventResult
					// endpoint.
					success = UploadNachwuchsResult(nwpSprint, url + "ImportNwpKidEventResult");
				}
			}
			if (competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchs1000) != null)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Uploading Nachwuchs 1000", GlobalLogLevel.Debug);
				NachwuchsProjekte.KidResult nwp1000 = GenerateKidsResult1000(competition);
				if (nwp1000 != null)
				{
					success = UploadNachwuchsResult(nwp1000, url + "ImportNwpKidEventResult");
				}
			}

			if (success)
			{
				System.Windows.MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_upload_success"));
			}
		}

		//
		// Upload a Nachwuchs Dataset
		//
		public bool UploadNachwuchsResult(NachwuchsProjekte.KidResult resultset, string url)
		{
			// Serialized without indentation and without null fields, so an unset lap or
			// timeresult is absent rather than null. The method returns true only when
			// UploadString completes; every failure is logged, shown in a message box and returns
			// false.
			string json = JsonConvert.SerializeObject(resultset, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

			using (TimeoutWebClient client = new TimeoutWebClient())
			{
				try
				{
					// When present, the system default proxy is used with the current user's
					// default credentials, separate from the server credentials set below.
					var defaultProxy = System.Net.WebRequest.DefaultWebProxy;
					if (defaultProxy != null)
					{
						defaultProxy.Credentials = CredentialCache.DefaultCredentials;
						client.Proxy = defaultProxy;
					}

					client.Encoding = UTF8Encoding.UTF8;

					NetworkCredential credential = new NetworkCredential(_user, _pass);
					client.Credentials = credential;
					client.Headers[HttpRequestHeader.ContentType] = "application/json";

					// A non-success HTTP status makes UploadString throw a WebException, which is
					// handled below.
					var result = client.UploadString(new Uri(url), "POST", json);
					GlobalListener.Instance.NotifyGlobalLog(this, "Upload was accepted by Alabus", GlobalLogLevel.Debug);
					GlobalListener.Instance.NotifyGlobalLog(this, "Server return: " + result, GlobalLogLevel.Debug);
				}
				catch (WebException wex)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Problem Pushing to Alabus: " + wex, GlobalLogLevel.Debug);

					string responseString = null;
					try
					{
						// wex.Response is null when no response arrived, for example on a
						// connection failure. The resulting exception is caught and logged,
						// leaving responseString null.
						using (var stream = wex.Response.GetResponseStream())
						{
							responseString = new System.IO.StreamReader(stream, Encoding.UTF8).ReadToEnd();

							GlobalListener.Instance.NotifyGlobalLog(this, "Alabus return: " + responseString, GlobalLogLevel.Debug);
						}
					}
					catch (Exception)
					{
						GlobalListener.Instance.NotifyGlobalLog(this, "Unable to get Response Stream", GlobalLogLevel.Debug);
					}

					// A null or unparsable body makes ShowAlabusReturnMessage return false, and
					// the exception text is shown instead.
					if (!ShowAlabusReturnMessage(responseString))
					{
						System.Windows.MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_message_return_error"), wex));
					}
					return false;
				}
				catch (Exception ex)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Problem Pushing to Alabus: " + ex, GlobalLogLevel.Debug);
					System.Windows.MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_message_return_error"), ex));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Tries to parse Alabus Json Return message, and if it contains userfriendlymessage, show it in a messagebox and confirms with true
		/// </summary>
		/// <param name="responseString"></param>
		/// <returns></returns>
		private bool ShowAlabusReturnMessage(string responseString)
		{
			// Returns true only when a message box with the server's userFriendlyMessage was
			// shown. Empty input, JSON without that field or unparsable JSON return false, so
			// callers show their own fallback message.
			if (string.IsNullOrWhiteSpace(responseString))
			{
				return false;
			}

			try
			{
				// returnMessage is null when the body is the JSON literal null, and the ?. below
				// treats that like a missing message.
				var returnMessage = JsonConvert.DeserializeObject<AlabusReturnMessage>(responseString);
				if (string.IsNullOrWhiteSpace(returnMessage?.userFriendlyMessage))
				{
					return false;
				}

				System.Windows.MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:alabus_message_return_error"), returnMessage.userFriendlyMessage));
				return true;
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Alabus return message " + ex, GlobalLogLevel.Debug);
				return false;
			}
		}

		//
		// Debugging method to generate all DL Results
		//
		public void GenerateAllResults(Competition comp)
		{
			// Runs each generator in its own try so one failure does not stop the rest. The
			// returned results are discarded. What remains are the JSON copies plus results.xml
			// and results.gz in the temporary folder, and the generators still show their usual
			// message boxes.
			try
			{
				GenerateKidsResult1000(comp);
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to generate Kids1000" + ex, GlobalLogLevel.Debug);
			}
			try
			{
				GenerateKidsResultSprint(comp);
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to generate Kids Sprint" + ex, GlobalLogLevel.Debug);
			}
			try
			{
				GenerateUbsKidsCupResults(comp);
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to generate UKC" + ex, GlobalLogLevel.Debug);
			}
			try
			{
				GenerateMeetingResult(comp);
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to generate Meeting Result" + ex, GlobalLogLevel.Debug);
			}
		}



		/// <summary>
		/// Fetches the meeting list as JSON from ExportMeetingList with the stored credentials and
		/// the default proxy. Network errors from DownloadString go straight to the caller. A
		/// deserialization error is logged and rethrown, so the caller gets either the parsed list
		/// or an exception.
		/// </summary>
		public List<AlabusCompetition> DownloadCompetitionList()
		{

			using (WebClient client = new WebClient())
			{
				var defaultProxy = System.Net.WebRequest.DefaultWebProxy;
				if (defaultProxy != null)
				{
					defaultProxy.Credentials = CredentialCache.DefaultCredentials;
					client.Proxy = defaultProxy;
				}

				client.Encoding = UTF8Encoding.UTF8;

				NetworkCredential credential = new NetworkCredential(_user, _pass);
				client.Credentials = credential;
				// A plain WebClient is used here, so the default request timeout applies rather
				// than the TimeoutWebClient setting.
				var json = client.DownloadString(AlabusServerHelper.ToBaseUrl(_server) + "/rest/Event/NORRIRIO/ExportMeetingList");

				try
				{
					List<AlabusCompetition> result = JsonConvert.DeserializeObject<List<AlabusCompetition>>(json);
					return result;
				} catch (Exception ex)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Error Pulling Competition List from Alabus: " + ex, GlobalLogLevel.Debug);
					throw;
				}
			}

		}

	}
}
