/*
 * Writes a competition as semicolon-separated text: a header, then lines for individual and relay
 * competitors ordered by type and numeric bib. Each line starts with the competitor's twelve
 * fields from buildAthleteLine. Depending on the FileExportMode, one line is written per multi
 * entry and per single entry with the ten entry fields appended, or one line per competitor with
 * no entry fields. Every field has semicolons removed before joining, so values cannot shift the
 * columns, and lines are joined with Environment.NewLine.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using MoreLinq;

namespace norririo.competition.FileExport
{
    public class FileExport
    {
        /// <summary>
        /// Edits the list in place, and null elements stay null; "a;b" becomes "ab".
        /// </summary>
        private void StripFromStringlist(List<string> inputlist, string stripchar = ";")
        {
            for(int i = 0; i < inputlist.Count;i++)
            {
                inputlist[i] = inputlist[i]?.Replace(stripchar, "");
            }
        }
        private string buildAthleteLine(Competitor c)
        {
            List<string> athletedata = new List<string>();
            athletedata.Add(c.Bib);
            athletedata.Add(c.Code);
            athletedata.Add(c.Firstname);
            athletedata.Add(c.Lastname);
            // A year of zero or below is written as an empty field.
            athletedata.Add(c.Yob>0?c.Yob.ToString():"");
            athletedata.Add(c.Nation);
            // Competitors without a club get null in all six club columns.
            athletedata.Add(c.Club?.Name);
            athletedata.Add(c.Club?.Code);
            athletedata.Add(c.Club?.Nation);
            athletedata.Add(c.Club?.Region);
            athletedata.Add(c.Club?.Area);
            athletedata.Add(c.Club?.District);
            this.StripFromStringlist(athletedata, ";");
            return athletedata.ToDelimitedString(";");
        }

        private string buildEntryLine(SingleEntry e)
        {
            List<string> entryData = new List<string>();
            entryData.Add(e.Round?.Event?.Short);
            entryData.Add(e.Class?.Short);
            entryData.Add(e.EntryValueDetail);
            // Dates are written as two-digit day, two-digit month and four-digit year separated by
            // dots, and no date gives an empty field.
            entryData.Add(e.EntryValueMoment?.ToString("dd.MM.yyyy") ?? "");
            entryData.Add(e.EntryValueLocation);
            entryData.Add(e.EntryValueEnvironment.ToString());
            entryData.Add(e.SeasonBestDetail);
            entryData.Add(e.PersonalBestDetail);
            entryData.Add(e.Comment);
            // Only relays get a member list in the last column, each member as name and year in
            // parentheses joined by commas, such as "A (2005),B (2006)". Other competitors get an
            // empty tenth field, so the column count stays the same.
            if (e.Competitor.Type == CompetitorType.RELAY)
            {
                
                IEnumerable<string> relayMembers = e.RelayMembers.Select(s => s.Competitor.Name + " (" + s.Competitor.Yob + ")");
            
                entryData.Add(relayMembers.ToDelimitedString(","));
            }
            else
                entryData.Add("");
            this.StripFromStringlist(entryData, ";");
            return entryData.ToDelimitedString(";");
        }
        private string buildMultiEntryLine(Entry e)
        {
            List<string> entryData = new List<string>();
            entryData.Add(e.Round?.Event?.Short);
            entryData.Add(e.Class?.Short);
            entryData.Add(e.EntryValueDetail);
            entryData.Add(e.EntryValueMoment?.ToString("dd.MM.yyyy") ?? "");
            entryData.Add(e.EntryValueLocation);
            entryData.Add(e.EntryValueEnvironment.ToString());
            entryData.Add(e.SeasonBestDetail);
            entryData.Add(e.PersonalBestDetail);
            // Multi entries put Info where single entries put Comment, and here the member list
            // appears only for TEAM competitors.
            entryData.Add(e.Info);
            if (e.Competitor.Type == CompetitorType.TEAM)
            {
                IEnumerable<string> relaymembers = e.RelayMembers.Select(s => s.Competitor?.Name + " (" + s.Competitor?.Yob + ")");
                entryData.Add(relaymembers.ToDelimitedString(","));
            }
            else
                entryData.Add("");
            this.StripFromStringlist(entryData, ";");
            return entryData.ToDelimitedString(";");
        }

        public string ExportCompetition(Competition comp, FileExportMode mode)
        {
            List<string> export = new List<string>();
            string header = "Bib;Code;FirstName;LastName;Yob;Nation;ClubName;ClubCode;ClubNation;ClubRegion;ClubArea;ClubDistrict;";
            if (mode != FileExportMode.NoEntries)
                header += "Event;Class;EntryValue;EntryValueDate;EntryValueLocation;EntryValueEnvironment;SB;PB;Comment;ExtraInfos";
            export.Add(header);
            // Only INDIVIDUAL and RELAY competitors are exported, sorted by the enum order of
            // Type, then by NumericBib.
            foreach (var c in comp.Competitors.Where(c=>(c.Type==CompetitorType.INDIVIDUAL || c.Type==CompetitorType.RELAY)).OrderBy(c=>c.Type).ThenBy(c=>c.NumericBib))
            {
                string atheleteLine = this.buildAthleteLine(c);
                // In the entry modes, a competitor with no matching entries produces no line at
                // all.
                if (mode != FileExportMode.NoEntries)
                {
                    // In SingleAndMultiEntries mode a competitor's multi entries come before the
                    // single ones, and each group is sorted by event short code.
                    if (mode == FileExportMode.MultiEntries || mode == FileExportMode.SingleAndMultiEntries)
                    {
                        foreach (var multientry in c.MultiEntries.OrderBy(m => m.Round.Event.Short))
                        {
                            string multiEntryLine = this.buildMultiEntryLine(multientry);
                            export.Add(atheleteLine + ";" + multiEntryLine);
                        }
                    }
                    if (mode == FileExportMode.SingleEntries || mode == FileExportMode.SingleAndMultiEntries)
                    {
                        foreach (var singleEntry in c.SingleEntries.OrderBy(m => m.Round.Event.Short))
                        {
                            string singleEntryLine = this.buildEntryLine(singleEntry);
                            export.Add(atheleteLine + ";" + singleEntryLine);
                        }
                    }
                }
                else
                    export.Add(atheleteLine);
            }
            return MoreLinq.MoreEnumerable.ToDelimitedString<string>(export, Environment.NewLine); 
        }
    }
}
