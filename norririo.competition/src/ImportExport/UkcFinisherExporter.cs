/*
 * Builds a semicolon-separated finisher list for the 60M child events of competitions' kids-cup
 * events. Only entries that already have a heat group are included. Each entry becomes one line
 * whose ten fields follow the header order, every field is escaped with ToCsvColumn, and the lines
 * are joined with newlines and no trailing newline before the file is overwritten.
 */
using MoreLinq;
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRARETEC;

namespace norririo.competition.ImportExport {
	public static class UkcFinisherExporter {
		private const string Delimiter = ";";

		public static void ExportUkcFinisher(string filename, Competition comp) {
			// Takes events flagged IsUBSKidsCup, their child events whose Short is exactly "60M",
			// and those children's entries with a heat group assigned. Entries without a heat
			// group are dropped, because the category field below reads HeatGroup.HeatNr.
			List<SingleEntry> entries = comp.Events.Where(e => e.IsUBSKidsCup).SelectMany(e => e.Children).Select(c => c.Child).Where(ce => ce.Short == "60M")
				.SelectMany(sp => sp.SingleEntries).Where(se => se.HeatGroup != null)
				.ToList();
			List<string> lines = new List<string>();
			lines.Add("KidID;Vorname;Nachname;Jahrgang;Mail;Kategorie-Serie;Bahn;EventID;Bib;Leistung");
			foreach (SingleEntry entry in entries) {
				List<string> lineElements = new List<string>();
				if (!string.IsNullOrWhiteSpace(entry.Competitor.UKC_KidId)) {
					lineElements.Add(entry.Competitor.UKC_KidId);
				}
				else {
					lineElements.Add("");
				}
				lineElements.Add(entry.Competitor.Firstname);
				lineElements.Add(entry.Competitor.Lastname);
				lineElements.Add(entry.Competitor.Yob.ToString());
				lineElements.Add(entry.Competitor.Email);

				// The category-series field is the class short, a dash, and the heat number. For
				// example, class X in heat 3 gives "X-3".
				string kd = "";
				kd = entry.Class.Short;
				kd += "-";
				kd += entry.HeatGroup.HeatNr.ToString();

				lineElements.Add(kd);
				// The lane field is the entry's position within its heat.
				lineElements.Add(entry.HeatPosition.ToString());
				// The EventID field is the same competition-wide external id on every line.
				lineElements.Add(comp.GetExternalId(ExternalIdProvider.GARNEMEX_UKC));

				if (!string.IsNullOrWhiteSpace(entry.Competitor.Bib)) {
					lineElements.Add(entry.Competitor.Bib);
				}
				else {
					lineElements.Add("");
				}

				if (entry.Best != null) {
					lineElements.Add(entry.Best.PrintString(true, false, CultureInfo.InvariantCulture));
				}
				else {
					lineElements.Add("");
				}

				// Each field is escaped for the ";" delimiter before joining, so values that
				// contain the delimiter do not shift columns.
				for (int i = 0; i < lineElements.Count; i++) {
					lineElements[i] = lineElements[i].ToCsvColumn(Delimiter);
				}

				lines.Add(lineElements.ToDelimitedString(Delimiter));
			}

			string result = lines.ToDelimitedString(Environment.NewLine);

			File.WriteAllText(filename, result, Encoding.Default);
		}
	}
}
