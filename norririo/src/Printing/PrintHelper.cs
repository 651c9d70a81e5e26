/*
 * Static helpers for printing start lists and results with the C1 preview library. They build
 * localized column header texts, decide which columns to show, estimate how many printed rows
 * remain from a start index, and lay out table blocks. Each header-text method asks a matching
 * Show or UseTeam predicate first, so the header and the predicate cannot disagree. The layout
 * builders (starting-order and drop tables, records header, relay and endurance member lists) each
 * fill a RenderTable cell by cell, wrapping to a new row at a fixed column count, and return it
 * inside a RenderArea. All labels come from NorririoLocExtension keys.
 */
using C1;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using BRARETEC;

namespace norririo.Printing
{
    public static class PrintHelper
    {
        /// <summary>
        /// Checks run in a fixed order: points format wins over meter format, and meter wins over
        /// the run-type test, so an event flagged both ways is labelled as points. A null event, or
        /// one matching none of the three tests, gets the generic result label.
        /// </summary>
        public static string GetResultValueHeaderText(Event ev)
        {
            if (ev != null)
            {
                if (ev.ValueFormatIsPoints) return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
                if (ev.ValueFormatIsMeter) return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result");
                if (EventTypeHelper.isRun(ev.Type)) return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:time");
            }
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result");
        }

        /// <summary>
        /// When ShowBib says no, the method returns a single space rather than the bib label.
        /// </summary>
        public static string GetBibHeaderText(Event ev)
        {
            if (PrintHelper.ShowBib(ev))
            {
                return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib");
            }
            return " ";
        }

        /// <summary>
        /// Builds one text line for all para guides. Guides with a blank last name are skipped, and
        /// the rest are printed in Order sequence, each followed by " / ". The trailing separator
        /// is trimmed at the end. With two named guides of order 1 and 2, each part reads as the
        /// short label plus its order number and ": ", then bib, full name, year and nation. A
        /// single named guide gets the full label and no number. An empty list, or one with no
        /// named guides, yields "".
        /// </summary>
        public static string GetParaGuidesLine(List<norririo.competition.ParaGuide> guides)
        {
            string sLn = "";
            foreach (ParaGuide guide in guides.Where((g) => !string.IsNullOrWhiteSpace(g.Lastname)).OrderBy((g) => g.Order))
            {
                // The named-guide count is the same on every pass. It decides between numbered
                // short labels and the single full label.
                if (guides.Where((g) => !string.IsNullOrWhiteSpace(g.Lastname)).Count()>1)
                {
                    sLn += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:guide_short");
                    sLn += guide.Order + ": ";
                }
                else
                {
                    sLn += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:guide");
                    sLn += ": ";
                }
                
                if (!string.IsNullOrWhiteSpace(guide.Bib))
                    sLn += guide.Bib + " ";
                sLn += guide.Fullname;
                // The year is appended only when it is set and positive, so a zero or missing year
                // leaves no "; " fragment.
                if (guide.Yob != null && guide.Yob>0)
                {
                    sLn += "; " + guide.Yob;
                }
                if (!string.IsNullOrWhiteSpace(guide.Nation))
                    sLn += " (" + guide.Nation + ")";
                sLn += " / ";
            }
            //remove last seperator
            sLn = sLn.TrimEnd(' ').TrimEnd('/').TrimEnd(' ');
            return sLn;
        }

        /// <summary>
        /// A null event shows bibs by default. Otherwise bibs are hidden when the competition does
        /// not have official bibs, and for KiLa single-team events and team events. ev.Competition
        /// is read without a null check, so a non-null event must have its competition set.
        /// </summary>
        public static bool ShowBib(Event ev)
        {
            if (ev == null)
            {
                return true;
            }
            if (ev.Competition.BibsOfficial == false)
            {
                return false;
            }
            if (ev.IsKiLaSingleTeamEvent)
            {
                return false;
            }
            if (ev.IsTeamEvent)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The date-of-birth label is used only for international printouts. This matches
        /// PrintBirthdate, which prints a full date only in that case; other printouts get the year
        /// label. A hidden column returns a single space.
        /// </summary>
        public static string GetDateOfBirthOrYearHeaderText(Event ev)
        {
            if (PrintHelper.ShowDateOfBirthOrYear(ev))
            {
                if (ev != null && ev.Competition.IsInternationalPrintout)
                    return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:dateOfBirth");
                return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year");
            }
            return " ";
        }

        /// <summary>
        /// Same rules as ShowBib except for the official-bib check. A null event shows the column,
        /// and KiLa single-team and team events hide it.
        /// </summary>
        public static bool ShowDateOfBirthOrYear(Event ev)
        {
            if (ev == null)
            {
                return true;
            }
            if (ev.IsKiLaSingleTeamEvent)
            {
                return false;
            }
            if (ev.IsTeamEvent)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The team label is chosen when UseTeamIfAvailable is true, which happens only for a
        /// non-null event that is part of a team event. Otherwise the club label is used.
        /// </summary>
        public static string GetClubOrTeamHeaderText(this Event ev)
        {
            if (PrintHelper.UseTeamIfAvailable(ev))
            {
                return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:team");
            }
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club");
        }

        public static bool UseTeamIfAvailable(this Event singleEvent)
        {
            if (singleEvent != null && singleEvent.IsPartOfTeamEvent)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null entry, round or event are all tolerated through the null-conditional chain. The bib
        /// itself always comes from the Competitor overload.
        /// </summary>
        public static RenderText getCompetitorBib(this Entry ent)
        {
            Event ev = ent?.Round?.Event;
            if(ev!=null)
                ShowBib(ev);
            return getCompetitorBib(ent?.Competitor);
        }

        /// <summary>
        /// A null competitor produces a RenderText with null text, still bold and centered.
        /// </summary>
        public static RenderText getCompetitorBib(Competitor comp)
        {
            
            return new RenderText(comp?.Bib, PrintBlock.boldFont, AlignHorzEnum.Center);
        }

        /// <summary>
        /// Casts the MultiEntry list to Entry and reuses the generic counter.
        /// </summary>
        public static int EntryCount(int lastindex, List<norririo.competition.MultiEntry> orderedEntries, bool exportComments)
        {
            return EntryCount(lastindex, orderedEntries.Cast<norririo.competition.Entry>(), exportComments);
        }

        /// <summary>
        /// Estimates the printed rows from lastindex to the end: one row per entry, plus one per
        /// entry with non-empty Info when comments are exported. Example: 10 entries, lastindex 7,
        /// two of the last three with Info gives 3 + 2 = 5, or 3 without comments. A lastindex at
        /// or past the end gives 0.
        /// </summary>
        public static int EntryCount(int lastindex, IEnumerable<norririo.competition.Entry> orderedEntries, bool exportComments)
        {
            int cTotal = orderedEntries.Count();
            if (lastindex >= cTotal)
                return 0;
            int commentCnt = orderedEntries.Skip(lastindex).Count((c) => !string.IsNullOrEmpty(c.Info));
            if (!exportComments)
            {
                commentCnt = 0;
            }

            return orderedEntries.Skip(lastindex).Count() + commentCnt;
        }

        /// <summary>
        /// Same cast-and-delegate path as the MultiEntry overload.
        /// </summary>
        public static int EntryCount(int lastindex, List<norririo.competition.SingleEntry> orderedEntries, bool exportComments)
        {
            return EntryCount(lastindex, orderedEntries.Cast<norririo.competition.Entry>(), exportComments);
        }

        /// <summary>
        /// The result count uses Comment rather than Info and always includes comment rows. It also
        /// adds team-member rows: the summed Parents counts minus the number of entries. Example:
        /// three entries with 1, 1 and 4 parents give 6 - 3 = 3 extra rows, so 3 + 3 plus comments.
        /// The clamp to zero applies to the total, not per entry.
        /// </summary>
        public static int ResultEntryCount(int lastindex, List<norririo.competition.SingleEntry> orderedEntries)
        {
            int cTotal = orderedEntries.Count();
            if (lastindex >= cTotal)
                return 0;
            int commentCnt = orderedEntries.Skip(lastindex).Count((c) => !string.IsNullOrEmpty(c.Comment));
            int SEcount = orderedEntries.Skip(lastindex).Count();
            int TeammemberCnt = orderedEntries.Skip(lastindex).Sum((c) => c.Parents.Count) - SEcount;
            if (TeammemberCnt<0)
            {
                TeammemberCnt = 0;
            }
            return SEcount + TeammemberCnt + commentCnt;
        }

        /// <summary>
        /// Works like ResultEntryCount but only over the first ranks entries, and lastindex is
        /// compared with ranks instead of the list length. Example: ranks 8, lastindex 5 and 20
        /// entries gives entries 5 to 7. A ranks value larger than the list simply uses the whole
        /// list.
        /// </summary>
        public static int PressEntryCount(int lastindex, List<norririo.competition.SingleEntry> orderedEntries, int ranks)
        {
            int cTotal = ranks;
            if (lastindex >= cTotal)
                return 0;
            int commentCnt = orderedEntries.Take(ranks).Skip(lastindex).Count((c) => !string.IsNullOrEmpty(c.Comment));
            int SEcount = orderedEntries.Take(ranks).Skip(lastindex).Count();
            int TeammemberCnt = orderedEntries.Take(ranks).Skip(lastindex).Sum((c) => c.Parents.Count) - SEcount;
            if (TeammemberCnt < 0)
            {
                TeammemberCnt = 0;
            }
            return SEcount + TeammemberCnt + commentCnt;
        }

        /// <summary>
        /// Builds the starting-order table for a round: one row per heat group with bibs by
        /// position, then one row per drop start list. Column 0 holds the row label and columns 1
        /// to 15 hold positions; longer rows wrap onto the next table row. If any competing entry
        /// has a positive OriginalHeatgroupPosition, original heat groups and positions replace the
        /// current ones throughout.
        /// </summary>
        public static RenderArea getPoolMergeOrDropInfo(norririo.competition.Round rd)
        {
            RenderArea actArea = new RenderArea();
            bool original = false;
            if (rd.RealCompetingSingleEntries.Any((e) => e.OriginalHeatgroupPosition > 0))
            {
                original = true;
            }

            int ln = 0;
            RenderTable rTbl = new RenderTable();
            int maxcols = 15;
            rTbl.Cols[0].Width = new C1.C1Preview.Unit(4);
            for (int i = 1; i <= maxcols; i++)
            {
                rTbl.Cols[i].Width = new C1.C1Preview.Unit(1);
            }
            rTbl.Cells[ln, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starting_order"), PrintBlock.boldFont);

            // Gathers every DropStartlist key over all competing entries, keeping first-seen
            // order. Key 0 is then removed, so it never gets a drop row.
            List<int> dropPositionList = new List<int>();
            foreach (var entry in rd.RealCompetingSingleEntries)
            {
                foreach (var item in entry.DropStartlist)
                {
                    dropPositionList.AddIfNotExists(item.Key);
                }
            }
            dropPositionList.Remove(0);

            // The round needs at least one competing entry, because Max on an empty sequence
            // throws.
            int maxPositionPerHeat = rd.RealCompetingSingleEntries.Max((se) => se.HeatPosition);

            if (original)
                maxPositionPerHeat = rd.RealCompetingSingleEntries.Max((se) => se.OriginalHeatgroupPosition);

            // Widens the position count to the highest position in any drop start list. Example:
            // heats with 8 positions and a drop list assigning position 10 give header numbers 1
            // to 10.
            foreach (var dropPosition in dropPositionList)
            {
                int maxDropPosition = rd.RealCompetingSingleEntries.Where((se) => se.DropStartlist.ContainsKey(dropPosition)).Max((se) => se.DropStartlist[dropPosition]);
                if (maxDropPosition > maxPositionPerHeat)
                {
                    maxPositionPerHeat = maxDropPosition;
                }
            }

            rTbl.Rows[ln].Style.Borders.Top = PrintBlock.thinLine;

            //Header
            int col = 1;
            // Header numbers run from 1 to maxPositionPerHeat, 15 per row. With a maximum of 18,
            // numbers 1 to 15 fill the first row and 16 to 18 start the next.
            for (int i = 1; i <= maxPositionPerHeat; i++)
            {
                rTbl.Rows[ln].Style.TextAlignVert = AlignVertEnum.Center;
                rTbl.Rows[ln].Style.Borders.Left = PrintBlock.thinLine;
                rTbl.Rows[ln].Style.Borders.Right = PrintBlock.thinLine;
                rTbl.Cells[ln, col].RenderObject = new RenderText(i.ToString(), PrintBlock.boldFont);
                col++;
                if (col > maxcols)
                {
                    ln++;
                    col = 1;
                }
            }
            rTbl.Rows[ln].Style.Borders.Bottom = PrintBlock.thinLine;
            ln++;


            // Heat groups are printed in HeatNr order, with their entries ordered by position,
            // either current or original as chosen above. The row index advances after each group,
            // including after a wrapped row.
            foreach(var hg in rd.HeatGroups.OrderBy((h) => h.HeatNr))
            {
                var actualSEsPerHeatgroup = rd.RealCompetingSingleEntries.Where((r) => r.HeatGroup == hg).OrderBy((r) => r.HeatPosition);
                if(original)
                    actualSEsPerHeatgroup = rd.RealCompetingSingleEntries.Where((r) => r.OriginalHeatgroup == hg).OrderBy((r) => r.OriginalHeatgroupPosition);
                        
                       
                string hgName = hg.Name;

                // With a single heat group and at least one drop, the group label becomes the try
                // label plus a range. The range runs from 1 to the first drop key. Example: drop
                // keys [3, 5] give "1-3", while a first key of 1 gives just "1".
                if (rd.HeatGroups.Count == 1 && dropPositionList.Any())
                {
                    var startFrom = 1;
                    var first = "1";
                    if (dropPositionList.Count>0)
                    {
                        var next = dropPositionList[0];
                        if (next != startFrom)
                            first += "-" + next;
                    }
                    hgName = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try") + " " + first;
                }

                rTbl.Cells[ln, 0].RenderObject = new RenderText(hgName);
                col = 1;
                foreach (var seat in actualSEsPerHeatgroup)
                {
                    rTbl.Cells[ln, col].RenderObject = new RenderText(seat.Competitor.Bib);
                    col++;
                    if (col > maxcols)
                    {
                        ln++;
                        col = 1;
                    }
                }
                ln++;
            }

            //empty line
            ln++;

            // Each drop key gets a row labelled from key + 1. The label is extended to the next
            // key, or for the last key to rd.Tries when the key is below Tries - 1. Example: keys
            // [3, 5] and Tries 6 give "4-5", then "6", since 5 is not below 5.
            for (int j = 0; j < dropPositionList.Count; j++)
            {
                int dropPosition = dropPositionList[j];
                string dropName = (dropPosition + 1).ToString();

                if (dropPositionList.Count > j + 1)
                {
                    int next = dropPositionList[j + 1];
                    if (next != dropPosition)
                        dropName += "-" + next;
                }
                else if (dropPosition < rd.Tries - 1)
                {
                    dropName += "-" + rd.Tries;
                }

                rTbl.Cells[ln, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try") + " " + dropName);

                col = 1;
                // Fills one cell per position. A position held by no entry in this drop list stays
                // empty, and if two entries share a position the first one found is printed.
                for (int i = 1; i <= maxPositionPerHeat; i++)
                {
                    var seInLane = rd.RealCompetingSingleEntries.FirstOrDefault((se) => se.DropStartlist.ContainsKey(dropPosition) && se.DropStartlist[dropPosition] == i);

                    if (seInLane != null)
                        rTbl.Cells[ln, col].RenderObject = new RenderText(seInLane.Competitor.Bib);
                    col++;
                    if (col > maxcols)
                    {
                        ln++;
                        col = 1;
                    }
                }
                ln++;
            }

            actArea.Children.Add(rTbl);
            return actArea;
        }

        /// <summary>
        /// Builds the records header table with seven columns: description with type suffix, class,
        /// value, athlete name, nation, location and date. recordlines is set to the number of
        /// records, one table row each.
        /// </summary>
        public static RenderArea getRecordsHeaderBlock(norririo.competition.Round rd, bool before, out int recordlines, norririo.competition.Class cls = null)
        {
            RenderTable rTbl = new RenderTable();
            rTbl.Cols[0].Width = new C1.C1Preview.Unit(4);
            rTbl.Cols[1].Width = new C1.C1Preview.Unit(1.5);
            rTbl.Cols[2].Width = new C1.C1Preview.Unit(2);
            rTbl.Cols[3].Width = new C1.C1Preview.Unit(5);
            rTbl.Cols[4].Width = new C1.C1Preview.Unit(2);
            rTbl.Cols[5].Width = new C1.C1Preview.Unit(4);
            rTbl.Cols[6].Width = new C1.C1Preview.Unit(2.5);
            var recordList = rd.GetRecordsListforHeader(before, RecordTrackCaller.PrintHeader, cls);
            recordlines = recordList.Count;
            for (int i = 0; i < recordList.Count; i++)
            {
                var rec = recordList[i];
                var desc = new RenderText(rec.ResolverTracker?.Longname, PrintBlock.boldFont);
                rTbl.Rows[i].Style.TextAlignVert = AlignVertEnum.Center;
                desc.Width = new C1.C1Preview.Unit(C1.C1Preview.LengthBase.Auto);
                desc.Style.Spacing = new Offsets("0", "0", "5pt", "0");
                rTbl.Cells[i, 0].Area.Children.Add(desc);
                rTbl.Cells[i, 0].Area.Stacking = StackingRulesEnum.Horizontal;
                rTbl.Cells[i, 0].Area.Style.FlowAlignChildren = FlowAlignEnum.LeftWrap;

                // Area and Club records both look up their suffix under the AreaRecord_ key prefix
                // plus TypeValue. A record with an empty TypeValue gets no suffix.
                if (rec.ResolverTracker?.RecordType == Dradetra.Athletics.Enums.RecordType.Area && !string.IsNullOrEmpty(rec.TypeValue))
                {
                    var TypeText = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:AreaRecord_" + rec.TypeValue), PrintBlock.smallerFont);
                    rTbl.Cells[i, 0].Area.Children.Add(TypeText);
                }
                else if (rec.ResolverTracker?.RecordType == Dradetra.Athletics.Enums.RecordType.Club && !string.IsNullOrEmpty(rec.TypeValue))
                {
                    var TypeText = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:AreaRecord_" + rec.TypeValue), PrintBlock.smallerFont);
                    rTbl.Cells[i, 0].Area.Children.Add(TypeText);
                }
                else if (rec.ResolverTracker?.RecordType == Dradetra.Athletics.Enums.RecordType.NR && !string.IsNullOrEmpty(rec.TypeValue))
                {
                    // For national records, TypeValue is matched case-insensitively against the
                    // stored country codes. The localized country name is preferred, with the
                    // stored name as fallback. The code is printed instead when the name exceeds
                    // 20 characters or the round has more than one class. An unknown code prints
                    // the upper-cased TypeValue itself.
                    string val = rec.TypeValue.ToUpperInvariant();

                    var countryTracker = StaticJsonStore.JCountries.Values.FirstOrDefault((jv) => jv.strCode.ToUpperInvariant() == rec.TypeValue.ToUpperInvariant());
                    if (countryTracker!=null)
                    {
                        var strValue = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:countries:" + countryTracker.strCode.ToUpperInvariant());
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            val = strValue;
                        }
                        else
                        {
                            val = countryTracker.strName;
                        }
                        if (val.Length>20 || rd.Classes.Count>1)
                        {
                            val = countryTracker.strCode.ToUpperInvariant();
                        }
                    }

                    var TypeText = new RenderText(val, PrintBlock.smallerFont);
                    rTbl.Cells[i, 0].Area.Children.Add(TypeText);
                }

                // A class column appears when the round has several classes, or when all breakable
                // records are shown and they span more than one class. Otherwise the description
                // cell spans columns 0 and 1. If the class lookup throws, the exception is caught
                // and the class cell stays empty.
                if(rd.Classes.Count > 1 || (rd.Event.Competition.ShowAllBreakableRecords && recordList.Select((r)=>r.ClassShort).Distinct().Count() > 1))
                {
                    string clstext = rec.ClassShort;
                    try
                    {
                        var cl = rd.Classes.FirstOrDefault((c) => c.Short == rec.ClassShort);
                        if (cl != null)
                            clstext = cl.ParaOrShort;
                        rTbl.Cells[i, 1].RenderObject = new RenderText(clstext, PrintBlock.defaultfont);
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                else
                {
                    rTbl.Cells[i, 0].SpanCols = 2;
                }
                rTbl.Cells[i, 2].RenderObject = new RenderText(rec.OutputValue(rd.Event.ValueFormat), PrintBlock.defaultfont);
                rTbl.Cells[i, 3].RenderObject = new RenderText(rec.CompetitorFullname, PrintBlock.boldFont);
                rTbl.Cells[i, 4].RenderObject = new RenderText(rec.CompetitorNation, PrintBlock.defaultfont);
                string location = rec.Location_Town;
                if (!string.IsNullOrWhiteSpace(rec.Location_Nation))
                {
                    location +=" ("+ rec.Location_Nation +")" ;
                }
                rTbl.Cells[i, 5].RenderObject = new RenderText(location, PrintBlock.boldFont);
                string value = "";
                // Years up to 1800 leave the date cell blank. A 1 January date prints only the
                // year, for example 1999. Any other date goes through ConvertInternationalDate.
                if (rec.Date.Year > 1800)
                {
                    if (rec.Date.Day == 1 && rec.Date.Month == 1)
                    {
                        value = rec.Date.Year.ToString();
                    }
                    else
                        value = TextHelper.ConvertInternationalDate(rec.Date, rec.Competition.IsInternationalPrintout);
                }
                rTbl.Cells[i, 6].RenderObject = new RenderText(value, PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            rTbl.Style.Borders.All = PrintBlock.thinLine;
            RenderArea recordsHeaderBlock = new RenderArea();
            recordsHeaderBlock.Children.Add(rTbl);
            return recordsHeaderBlock;
        }

        /// <summary>
        /// Lists relay members two per table row; the first member goes in column 0, the second in
        /// column 1, and so on. A para-guide line, when present, takes the first row across both
        /// columns. Substitutes are included only when withSubstitutes is true, and members are
        /// ordered by Order.
        /// </summary>
        public static RenderArea getRelayArea(Entry ent, bool ignoreGdpr = false, bool withSubstitutes = false)
        {
            RenderTable rTbl = new RenderTable();
            rTbl.Cols[0].Width = new C1.C1Preview.Unit(4);
            rTbl.Cols[1].Width = new C1.C1Preview.Unit(4);
            int linecount = 0;
            int col = 0;

            if (ent is SingleEntry actse)
            {
                if (!actse.ParaGuides.IsNullOrEmtpy())
                {
                    string sLn = GetParaGuidesLine(actse.ParaGuides.ToList());
                    rTbl.Cells[linecount, col].Area.Children.Add(new RenderText(sLn, PrintBlock.smallerFont));
                    rTbl.Cells[linecount, col].SpanCols = 2;
                    linecount++;
                }
            }
            

            // ent.Competitor and its Competition are dereferenced for the bib check, so the entry
            // must have a competitor even when a member does not.
            foreach (norririo.competition.RelayMember rm in ent.RelayMembers.Where(r => !r.IsSubstitute | withSubstitutes).OrderBy(rm => rm.Order))
            {
                string range = "";
                if (rm.Competitor != null)
                {
                    if (ent.Competitor.Competition.BibsOfficial)
                        range += rm.Competitor.Bib + ", ";
                    range += rm.Competitor.GetGdprFilteredName(ignoreGdpr);
                    // The birthdate is left out for U12 GDPR athletes unless ignoreGdpr is set.
                    // This matches the rule in PrintBirthdateWithGdpr, which also returns "" in
                    // that case.
                    if(rm.Competitor.IsU12GermanGdprAthlete == false || ignoreGdpr)
                    {
                        range += " (" + PrintBirthdateWithGdpr(rm.Competitor, ignoreGdpr) + ")";
                    }
                    if (!string.IsNullOrEmpty(rm.Competitor.ParaClassification))
                    {
                        range += " - " + rm.Competitor.GetParaClassificationForEventType(true);
                    }
                }
                else
                {
                    range = "Athlet " + rm.Order;
                }
                rTbl.Cells[linecount, col].Area.Children.Add(new RenderText(rm.Order.ToString() + ": ", PrintBlock.smallerBoldFont));
                RenderText rt = new RenderText(range, PrintBlock.smallerFont);
                // The member text is placed at the top of the order label and 3 mm right of its
                // left edge. This relies on the label being the previous child in the cell area.
                rt.Y = "prev.top";
                rt.X = "prev.left+3mm";
                rTbl.Cells[linecount, col].Area.Children.Add(rt);
                col++;
                if (col == 2)
                {
                    col = 0;
                    linecount++;
                }
            }
            RenderArea ra = new RenderArea();
            ra.Children.Add(rTbl);
            return ra;
        }

        /// <summary>
        /// Lays out endurance team members two per row like the relay area, but without order
        /// numbers. Each cell gets bib, name and raw Yob, or a placeholder when the competitor is
        /// missing.
        /// </summary>
        public static RenderArea getEnduranceTeamMembersArea(norririo.competition.AeTeam aeTeam)
        {
            RenderTable rTbl = new RenderTable();
            rTbl.Cols[0].Width = new C1.C1Preview.Unit(4);
            rTbl.Cols[1].Width = new C1.C1Preview.Unit(4);
            int col = 0;
            int linecount = 0;
            foreach (SingleEntry se in aeTeam.SingleEntries)
            {
                string range = "";
                if (se.Competitor != null)
                {
                    range = se.Competitor.Bib + ", " + se.Competitor.Name + " (" + se.Competitor.Yob.ToString() + ")";
                }
                else
                {
                    range = "Athlet ";
                }
                // A one-space bold text is added first so the member text has a previous sibling
                // to position against with prev.top and prev.left.
                rTbl.Cells[linecount, col].Area.Children.Add(new RenderText(" ", PrintBlock.smallerBoldFont));
                RenderText rt = new RenderText(range, PrintBlock.smallerFont);
                rt.Y = "prev.top";
                rt.X = "prev.left+3mm";
                rTbl.Cells[linecount, col].Area.Children.Add(rt);
                col++;
                if (col == 2)
                {
                    col = 0;
                    linecount++;
                }
            }
            RenderArea ra = new RenderArea();
            ra.Children.Add(rTbl);
            return ra;
        }

        /// <summary>
        /// A null competition falls back to the nation-code header.
        /// </summary>
        public static string ToSelectedNationTextHeader(this Competition competition) { 
            if( competition != null ) return SelectedNationTextHeader(competition.NationPrintout);
            return SelectedNationTextHeader(NationPrintout.NationCode);
        }

        /// <summary>
        /// Only the nation-code and club-region-code settings have header labels; every other value
        /// returns an empty string.
        /// </summary>
        public static string SelectedNationTextHeader(NationPrintout np)
        {
            switch (np)
            {
                case NationPrintout.NationCode:
                    return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:nation_short");
                case NationPrintout.ClubRegionCode:
                    return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:clubRegionCode_short");
                default:
                    return "";
            }
        }


        /// <summary>
        /// Returns "" for U12 GDPR athletes unless ignoreGpdr is set; otherwise it defers to
        /// PrintBirthdate.
        /// </summary>
        public static string PrintBirthdateWithGdpr(this Competitor comp, bool ignoreGpdr)
        {
            if(comp.IsU12GermanGdprAthlete && ignoreGpdr == false)
            {
                return "";
            }
            else
                return comp.PrintBirthdate();
        }

        /// <summary>
        /// A zero Yob prints nothing. International printouts with month and day set get a full
        /// date in "d MMM yyyy", upper-cased. For example, 5 March 2001 gives "5 MAR 2001" under an
        /// English culture, since the month name follows the current culture. A missing month or
        /// day, or a non-international printout, gives the year only. The three parts must form a
        /// valid date, or the DateTime constructor throws.
        /// </summary>
        public static string PrintBirthdate(this Competitor comp)
        {
            if (comp.Yob == 0) {
                return "";
            }

            if (comp.Competition != null && comp.Competition.IsInternationalPrintout)
            {
                if (comp.Mob == 0 || comp.Dob == 0)
                {
                    return comp.Yob.ToString();
                }

                DateTime dt = new DateTime(comp.Yob, comp.Mob, comp.Dob);
                return dt.ToString("d MMM yyyy").ToUpper();
            }

            return comp?.Yob.ToString();
        }
    }
}
