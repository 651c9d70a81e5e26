/*
 * Moves palmares text between a competition's competitors and semicolon-separated files, with the
 * competitor's SpeakerComment holding that text. Export writes one record per competitor that has
 * a Code. Import collects the text per license and then sets SpeakerComment on every competitor of
 * the serie whose Code matches. Competitors that were changed are collected and passed to the
 * global listener in a single call.
 */
using System;
using BRARETEC;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using norririo.resources;
using System.Globalization;
using CsvHelper.Configuration;
using CsvHelper;
using norririo.resources.Helper;

namespace norririo.competition.ImportExport {
	/// <summary>
	/// Record shape written by ExportToFile through CsvHelper, using ";" as the delimiter and the
	/// invariant culture.
	/// </summary>
	public class PalmaresCsvLine {
		public string License { get; set; }
		public string PalmaresInternational { get; set; }
		public string PalmaresNational { get; set; }
		public string Name { get; set; }	
		public string Club { get; set; }

	}

	public static class PalmaresImporter {
		/// <summary>
		/// Competitors without a Code are skipped. A null competition returns without creating a
		/// file.
		/// </summary>
		public static async Task ExportToFile(Competition comp, string filename) {
			if (comp == null) {
				return;
			}

			List<PalmaresCsvLine> lines = new List<PalmaresCsvLine>();
			foreach (Competitor c in comp.Serie.Competitors) {
				if (!string.IsNullOrEmpty(c.Code)) {
					PalmaresCsvLine l = new PalmaresCsvLine {
						License = c.Code.Trim(),
						Name = c.Name.Trim(),					
						Club = c.Club.Name.Trim()
					};

					// The whole comment becomes the national text. Only when it splits on newlines
					// into exactly two parts are these read as international (first part) and
					// national (second part). Three or more lines stay entirely in the national
					// column.
					if (!string.IsNullOrWhiteSpace(c.SpeakerComment)) {
						l.PalmaresNational = c.SpeakerComment;
						if (c.SpeakerComment.Contains(Environment.NewLine)) {
							string[] s = c.SpeakerComment.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
							if (s.Length == 2) {
								l.PalmaresInternational = s[0];
								l.PalmaresNational = s[1];
							}
						}
					}

					lines.Add(l);
				}
			}

			using (var writer = new StreamWriter(filename, false, Encoding.UTF8))
			using (var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" })) {
				await csv.WriteRecordsAsync(lines);
			}
		}

		/// <summary>
		/// Lines with fewer than two fields are ignored. Field 0 is the license and field 1 the
		/// text. When a line has exactly five fields, field 2 is appended after " | ".
		/// </summary>
		public static void ImportPalmares(string filename, Serie serie) {
			Dictionary<string, string> palmaresDict = new Dictionary<string, string>();
			using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
			using (StreamReader sr = new StreamReader(fs, Encoding.Default)) {
				while (!sr.EndOfStream) {
					string line = sr.ReadLine();
					if (line != null) {
						List<string> lineparts = StringFieldParser.ParseFields(line, ';', '"').ToList();
						if (lineparts.Count >= 2) {
							string lic = lineparts[0];
							string exPali = lineparts[1];
							if (lineparts.Count == 5) {
								if (exPali.Length > 0) {
									exPali += " | ";
								}

								exPali += lineparts[2];
							}
							if (!string.IsNullOrWhiteSpace(lic)) {
								// Repeated licenses are concatenated with "|". For example, lines
								// "L;A" and "L;B" give "A|B".
								if (palmaresDict.ContainsKey(lic)) {
									palmaresDict[lic] += "|" + exPali;
								}
								else {
									palmaresDict.Add(lic, exPali);
								}
							}
						}
					}
				}
			}

			var list = new List<EntityBase>();
			foreach (Competitor c in serie.Competitors) {
				if (!string.IsNullOrEmpty(c.Code) && palmaresDict.ContainsKey(c.Code)) {
					// Every "|" becomes a newline. A five-field line's " | " therefore leaves a
					// trailing and a leading space around the line break.
					c.SpeakerComment = palmaresDict[c.Code].Replace("|", Environment.NewLine);
					list.Add(c);
				}
			}

			GlobalListener.Instance.NotifyNetwork("this", list, null);
		}
	}
}
