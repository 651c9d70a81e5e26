/*
 * Imports spreadsheet data into a competition in three ways: performances matched by SDMS ID, SDMS
 * IDs matched by name, nation and gender, and full entry lists that can create classes, events,
 * competitors, entries and guides. Each public import asks for an Excel file and skips rows until
 * a fixed header caption in the first column. It then turns the remaining rows into values and
 * applies them to the competition. Exceptions in a single row are counted and logged instead of
 * aborting the import. Each completed run saves through the application's database and shows the
 * counts in a localized message box.
 */
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System;
using norririo.competition;
using System.Linq;
using System.Windows.Forms;
using norririo.jsondata;
using norririo.competition.Helper;
using norririo.competition.ExternalInterfaces.IPC;
using norririo.resources;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using Path = System.IO.Path;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Competitor = norririo.competition.Competitor;
namespace norririo.UI.Helper
{
    public static class IpcImport
    {
        /// <summary>
        /// Both sides are trimmed and compared ignoring case, so " t11 " equals "T11". Two nulls
        /// are equal, but null never equals a string, not even an empty one.
        /// </summary>
        private static bool SameText(string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The resource key is "norririo.resources:ui:" plus key. The args fill that resource's
        /// placeholders in order, so callers must pass counts in the order the localized text
        /// expects.
        /// </summary>
        private static void ShowResult(string key, params object[] args)
        {
            MessageBox.Show(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:" + key), args), "IPC");
        }

        /// <summary>
        /// The splash runs on its own background STA thread with its own dispatcher loop, so it can
        /// be shown while the calling thread is busy with the import. The caller blocks on the
        /// reset event until the window exists; without that wait, splash could still be null when
        /// SetInfo is called. Being a background thread, it does not keep the process alive.
        /// </summary>
        private static resources.wdSplash ShowSplash(string info)
        {
            resources.wdSplash splash = null;
            var created = new System.Threading.ManualResetEvent(false);
            var thread = new System.Threading.Thread(() =>
            {
                splash = new resources.wdSplash();
                splash.Show();
                created.Set();
                // Dispatcher.Run pumps messages for the splash window and blocks this thread until
                // that dispatcher is shut down.
                System.Windows.Threading.Dispatcher.Run();
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Name = "Splash";
            thread.Start();
            created.WaitOne();
            splash.SetInfo(info);
            return splash;
        }

        /// <summary>
        /// Holds one spreadsheet row as raw strings. The performance import fills SDMSID, the
        /// mapped event fields and Time, Width and Points. The SDMS import fills NPC, the names and
        /// Gender instead.
        /// </summary>
        private class IpcPerformance
        {
            public string SDMSID { get; set; }
            public string EventCode { get; set; }
            public Gender Gender { get; set; }
            public string Classification { get; set; }
            public string Value { get; set; }

            public string FamilyName { get; set; }
            public string NPC { get; set; }
            public string GivenName { get; set; }

            public string Time { get; set; }
            public string Width { get; set; }
            public string Points { get; set; }
        }

        /// <summary>
        /// Reads performance rows from a chosen file, then asks which value to fill and whether to
        /// overwrite. It writes matching values into first-round entries of competitors that
        /// already have an SDMS ID, saves, and reports rows read, failures, matched competitors,
        /// values written and values skipped.
        /// </summary>
        public static void ImportPerformances (Competition competition)
        {
            var lstData = new List<IpcPerformance>();
            var fstIncoming = new OpenFileDialog();
            fstIncoming.Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx";
            if (fstIncoming.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            using (var fs = File.OpenRead(fstIncoming.FileName))
            {
                using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs))
                {
                    // Consumes every row up to and including the one whose first cell reads "Event
                    // Code". If no such row exists, the reader is already at the end and the data
                    // loop below reads nothing.
                    while (reader.Read())
                    {
                        var objVal = reader.GetValue(0);
                        if (objVal != null && objVal.ToString() == "Event Code")
                        {
                            break;
                        }
                    }

                    var amountImportedData = 0;
                    var amountFailures = 0;
                    // Data rows use fixed columns: 0 event code, 4 SDMS ID, 10 time, 12 width, 13
                    // points.
                    while (reader.Read())
                    {
                        try
                        {
                            var pl = new IpcPerformance();
                            var strIpcEventCode = reader.GetValue(0)?.ToString();
                            if (string.IsNullOrWhiteSpace(strIpcEventCode))
                            {
                                continue;
                            }
                            // The row is counted as imported before the event code is mapped. If
                            // the lookup or anything after it throws, the row is counted both here
                            // and in amountFailures.
                            amountImportedData++;
                            var mapping = IpcEventMap.Map[strIpcEventCode];
                            pl.EventCode = mapping.EventCode;
                            pl.Classification = mapping.Classification;
                            // Any mapped gender other than "M" becomes Female.
                            pl.Gender = mapping.Gender == "M" ? Gender.Male : Gender.Female;
                            pl.SDMSID = reader.GetValue(4)?.ToString();
                            pl.Time = reader.GetValue(10)?.ToString();
                            pl.Width = reader.GetValue(12)?.ToString();
                            pl.Points = reader.GetValue(13)?.ToString();
                            // A row without an SDMS ID still counts as imported but is not kept,
                            // because it could never be matched to a competitor.
                            if (pl.SDMSID == null ) continue;
                            lstData.Add(pl);
                        }
                        catch (Exception e)
                        {
                            amountFailures++;
                            GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), e.ToString(),GlobalLogLevel.Error );
                        }
                    }
                    GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport) ,"Read " + lstData.Count + " IPC Data from File" , GlobalLogLevel.Error );

                    // The dialog picks the target (season best, personal best or entry value) and
                    // whether existing values may be replaced. Cancelling ends the import with
                    // nothing written or saved, even though the file has already been read.
                    var wdEntryValueSelector = new wdEntryValueSelector();
                    if (!wdEntryValueSelector.ShowDialog().GetValueOrDefault())
                    {
                        return;
                    }

                    var assigned = 0;
                    var amountPerf = 0;
                    var amountOverride = 0;
                    // Only competitors with an SDMS ID take part. assigned counts competitors that
                    // have at least one row in the file, even if none of those rows ends up
                    // applied.
                    foreach (var c in competition.Competitors.Where(c => !string.IsNullOrWhiteSpace(c.SdmsId)))
                    {
                        var perfForComp = lstData
                            .Where(c2 => c2.SDMSID == c.SdmsId).ToList();
                        if (perfForComp.Count > 0) assigned++;
                        // Only first-round entries are filled. A row matches on the event's
                        // international short name and the class's para classification with plain
                        // case-sensitive equality, and only the first matching row is used.
                        foreach (var ce in c.Entries.Where(e => e.IsFirstRoundEntry))
                        {
                            var perf = perfForComp.FirstOrDefault(c2 =>
                                c2.EventCode == ce.Round.Event.InternationalShort
                                && ce.EventClass.Class.ParaClassification == c2.Classification);
                            if (perf != null)
                            {
                                // The value comes from Time (converted to milliseconds) for run
                                // events whose format is not meters or points. Single events use
                                // Width, and everything else uses Points. A branch is taken only
                                // when its cell is non-empty; if none applies, value stays -1 and
                                // the entry is skipped by the check below, as is any non-positive
                                // conversion.
                                double value = -1;
                                if (EventTypeHelper.isRun(ce.EventClass.Event.Type) && !ce.EventClass.Event.ValueFormatIsMeterOrPoints  && !string.IsNullOrWhiteSpace(perf.Time))
                                {
                                    int decimals = 2;
                                    value = TextHelper.TimestringToMilliseconds(perf.Time, ref decimals, ce.EventClass.Event.ValueFormat);
                                }
                                else if (EventTypeHelper.isSingleEvent(ce.EventClass.Event.Type) && !string.IsNullOrWhiteSpace(perf.Width))
                                {
                                    value = TextHelper.TechStringToValue(perf.Width, ce.EventClass.Event.ValueFormat);
                                }
                                else if (!string.IsNullOrWhiteSpace(perf.Points))
                                {
                                    value = TextHelper.PointsToValue(perf.Points);
                                }
                                if (value <= 0)
                                {
                                    continue;
                                }
                                // Reads the current value of the same field that would be written,
                                // so the overwrite check looks at the chosen target only.
                                var currentValue = wdEntryValueSelector.SelectedEntryValueSource ==
                                                   CompetitorPerformanceType.Seasonbest
                                    ? ce.Seasonbest
                                    : wdEntryValueSelector.SelectedEntryValueSource ==
                                      CompetitorPerformanceType.Personalbest
                                        ? ce.Personalbest
                                        : ce.EntryValue;
                                // A positive existing value without the overwrite option is left
                                // alone. amountOverride therefore counts values that were kept,
                                // not values that were replaced.
                                if (currentValue > 0 && !wdEntryValueSelector.IsOverwrite)
                                {
                                    amountOverride++;
                                    continue;
                                }
                                if (wdEntryValueSelector.SelectedEntryValueSource == CompetitorPerformanceType.Seasonbest)
                                {
                                    ce.Seasonbest = value;
                                } else if (wdEntryValueSelector.SelectedEntryValueSource == CompetitorPerformanceType.Personalbest)
                                {
                                    ce.Personalbest = value;
                                }
                                else
                                {
                                    ce.EntryValue = value;
                                }

                                // Counts only values actually written into an entry.
                                amountPerf++;
                            }
                        }
                    }

                    var application = (App) Application.Current;
                    application.DataBase?.SaveChanges(true, false);
                    ShowResult("ipc_import_performances_result", amountImportedData, amountFailures, assigned, amountPerf, amountOverride);
                }
            }
        }

        /// <summary>
        /// Reads NPC, SDMS ID, names and gender from a chosen file. It gives each competitor
        /// without an SDMS ID the ID of the first row with the same given name, family name, nation
        /// and gender. It logs competitors left without a match, saves, and reports rows read,
        /// failures, IDs assigned and competitors still without an ID.
        /// </summary>
        public static void ImportSdmsIds(Competition competition)
        {
            var lstData = new List<IpcPerformance>();
            var fstIncoming = new OpenFileDialog();
            fstIncoming.Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx";
            if (fstIncoming.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            using (var fs = File.OpenRead(fstIncoming.FileName))
            {
                using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs))
                {
                    // Skips rows up to and including the header whose first cell is "NPC Code";
                    // without it nothing is read.
                    while (reader.Read())
                    {
                        var objVal = reader.GetValue(0);
                        if (objVal != null && objVal.ToString() == "NPC Code")
                        {
                            break;
                        }
                    }

                    var amountImportedData = 0;
                    var amountFailures = 0;
                    // Data rows use fixed columns: 0 NPC, 2 SDMS ID, 3 family name, 4 given name,
                    // 5 gender.
                    while (reader.Read())
                    {
                        try
                        {
                            if (reader.GetValue(0) == null) continue;
                            amountImportedData++;
                            var pl = new IpcPerformance();
                            pl.NPC = reader.GetValue(0)?.ToString();
                            pl.SDMSID = reader.GetValue(2)?.ToString();
                            pl.FamilyName = reader.GetValue(3)?.ToString();
                            pl.GivenName = reader.GetValue(4)?.ToString();
                            // The direct cast throws for a non-text gender cell, and that row is
                            // then counted as a failure. A null cell passes the cast and ends up
                            // as Female, like any value other than "M".
                            var strGender = (string) reader.GetValue(5);
                            pl.Gender = strGender == "M" ? Gender.Male : Gender.Female;
                            if (pl.SDMSID == null ) continue;
                            lstData.Add(pl);
                        }
                        catch (Exception e)
                        {
                            amountFailures++;
                            GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), e.ToString(), GlobalLogLevel.Error);
                        }
                    }
                    GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), "Read " + lstData.Count + " IPC Data from File", GlobalLogLevel.Error);
                    var amountAssigned = 0;
                    // Competitors that already have an SDMS ID are never touched. When the file
                    // holds several matching rows, the first one wins.
                    foreach (var c in competition.Competitors.Where(c => string.IsNullOrWhiteSpace(c.SdmsId)))
                    {
                        var data = lstData.FirstOrDefault(c2 =>
                            SameText(c2.GivenName, c.Firstname) && SameText(c2.FamilyName, c.Lastname) && SameText(c2.NPC, c.Nation) && c2.Gender == c.Gender);
                        if (data != null)
                        {
                            c.SdmsId = data.SDMSID;
                            amountAssigned++;
                        }
                        else
                        {
                            GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), $"No SDMS ID for {c.Firstname} {c.Lastname} ({c.Nation}, {c.Gender})", GlobalLogLevel.Error);
                        }
                    }
                    // Counted over all competitors after the assignment, so it includes those that
                    // had no match in the file.
                    var amountUnassigned = competition.Competitors.Count(c => string.IsNullOrWhiteSpace(c.SdmsId));
                    var application = (App) Application.Current;
                    application.DataBase?.SaveChanges(true, false);
                    ShowResult("ipc_import_sdms_result", amountImportedData, amountFailures, amountAssigned, amountUnassigned);
                }
            }
        }

        /// <summary>
        /// Builds entries from an entry-list sheet, creating event classes, competitors and
        /// first-round entries where none match. It updates entry performances and guides, then
        /// generates short IDs, saves, and reports rows, failures and everything created or
        /// updated. The import is refused in network mode.
        /// </summary>
        public static void ImportEntries(Competition competition)
        {
            var application = (App) Application.Current;
            if (application.IsNetworkMode)
            {
                MessageBox.Show(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_import_in_networkmode"));
                return;
            }
            var fstIncoming = new OpenFileDialog();
            fstIncoming.Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx";
            if (fstIncoming.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            using (var fs = File.OpenRead(fstIncoming.FileName))
            using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs))
            {
                var amountImportedRows = 0;
                var amountFailures = 0;
                var amountEventsCreated = 0;
                var amountCompetitorsCreated = 0;
                var amountEntriesCreated = 0;
                var amountEntriesUpdated = 0;
                var splashTitle = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:ipc_import_entries_running");
                // The localized title carries one placeholder for the row count, starting at 0.
                var splashWin = ShowSplash(string.Format(splashTitle, 0));
                try
                {
                // Maps header captions to column indexes ignoring case, and the first column with
                // a given caption wins. Cell returns the trimmed cell text, or null when the
                // caption is not in the header or the cell is empty. For example, without a "DoB"
                // column a new competitor's birth date stays unset.
                var col = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                string Cell(string name)
                {
                    return col.TryGetValue(name, out var i) ? reader.GetValue(i)?.ToString()?.Trim() : null;
                }
                // Finds the first row whose first cell is "Event Code", records every non-empty
                // caption in it, and stops. Without such a row col stays empty, Cell always
                // returns null, and every following row is skipped.
                while (reader.Read())
                {
                    if (reader.GetValue(0)?.ToString() != "Event Code")
                    {
                        continue;
                    }
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        var strHeader = reader.GetValue(i)?.ToString();
                        if (!string.IsNullOrWhiteSpace(strHeader) && !col.ContainsKey(strHeader))
                        {
                            col[strHeader] = i;
                        }
                    }
                    break;
                }
                while (reader.Read())
                {
                    var strIpcEventCode = Cell("Event Code");
                    if (string.IsNullOrWhiteSpace(strIpcEventCode))
                    {
                        continue;
                    }
                    amountImportedRows++;
                    // The splash text is refreshed only on every 25th counted row, for example at
                    // 25 and 50.
                    if (amountImportedRows % 25 == 0)
                    {
                        splashWin.SetInfo(string.Format(splashTitle, amountImportedRows));
                    }
                    try
                    {
                        // TryGetValue lets unknown codes be counted and logged without an
                        // exception. Mapped codes beginning with "4X" are rejected the same way.
                        if (!IpcEventMap.Map.TryGetValue(strIpcEventCode, out var mapping) || mapping.EventCode.StartsWith("4X"))
                        {
                            amountFailures++; 
                            GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), "WPA import: unsupported event code " + strIpcEventCode, GlobalLogLevel.Error);
                            continue;
                        }
                        var gender = mapping.Gender == "M" ? Gender.Male : Gender.Female;
                        // May create the class, event and event class. It returns null when no
                        // event template matches the code, and the row then counts as a failure.
                        var eventClass = FindOrCreateEventClass(competition, mapping, gender, ref amountEventsCreated);
                        if (eventClass == null)
                        {
                            amountFailures++; 
                            GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), "WPA import: no event definition for " + mapping.EventCode + " " + mapping.Classification, GlobalLogLevel.Error);
                            continue;
                        }
                        var sdmsId = Cell("SDMS ID");
                        var firstname = Cell("Given Name");
                        var lastname = Cell("Family Name");
                        var npc = Cell("NPC");
                        // First looks for a single competitor with the same SDMS ID, which is
                        // skipped when the row has none. Otherwise it looks for one by name,
                        // nation and gender, but only among competitors without an SDMS ID, so an
                        // athlete carrying a different ID is not merged by name.
                        var competitor = competition.Competitors.FirstOrDefault(c => c.Type == CompetitorType.Single && !string.IsNullOrWhiteSpace(sdmsId) && c.SdmsId == sdmsId)
                            ?? competition.Competitors.FirstOrDefault(c => c.Type == CompetitorType.Single && string.IsNullOrWhiteSpace(c.SdmsId)
                                && SameText(c.Firstname, firstname) && SameText(c.Lastname, lastname)
                                && SameText(c.Nation, npc) && c.Gender == gender);
                        if (competitor == null)
                        {
                            competitor = new Competitor(competition.Serie)
                            {
                                Type = CompetitorType.Single, Competition = competition, Firstname = firstname, Lastname = lastname,
                                Gender = gender, Nation = npc
                            };
                            // Only yyyy-MM-dd is accepted: "2001-04-09" gives Yob 2001, Mob 4 and
                            // Dob 9, and any other text leaves the birth date unset.
                            if (DateTime.TryParseExact(Cell("DoB"),"yyyy-MM-dd",System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out var dateOfBirth))
                            {
                                competitor.Yob = dateOfBirth.Year;
                                competitor.Mob = dateOfBirth.Month;
                                competitor.Dob = dateOfBirth.Day;
                            }
                            competitor.UpdateNavigation();
                            // The club is obtained from the competitor's nation, after navigation
                            // has been updated.
                            competitor.Club = ClubHelper.GetOrCreateNationClub(competitor);
                            amountCompetitorsCreated++;
                        }
                        // An existing competitor matched by name receives the row's ID here. An
                        // empty ID cell leaves any stored ID unchanged.
                        if (!string.IsNullOrWhiteSpace(sdmsId))
                        {
                            competitor.SdmsId = sdmsId;
                        }
                        // ParaClassification is a comma-separated list, and a class is appended
                        // only if absent, ignoring case. "T11" plus "T12" becomes "T11,T12", and
                        // an empty list gives ",T12", which TrimStart turns into "T12".
                        var entryClass = Cell("Entry Class") ?? mapping.Classification;
                        if (!(competitor.ParaClassification ?? "").Split(',').Any(p => SameText(p, entryClass)))
                        {
                            competitor.ParaClassification = (competitor.ParaClassification + "," + entryClass).TrimStart(',');
                        }
                        // Entries belong to the event's first round, and at most one entry per
                        // competitor is created there.
                        var round = eventClass.Event.FirstRound;
                        var entry = round.SingleEntries.FirstOrDefault(s => s.Competitor == competitor);
                        if (entry == null)
                        {
                            entry = new SingleEntry(competition.Serie) { Competitor = competitor, Round = round, Type = EntryType.NO, Class = eventClass.Class };
                            entry.UpdateNavigation();
                            amountEntriesCreated++;
                        }
                        var strPerf = Cell("Entry Performance");
                        if (!string.IsNullOrWhiteSpace(strPerf))
                        {
                            // The entry value changes only when the converted performance is
                            // positive and differs from the stored one. Location and date are then
                            // replaced too. A date not in "d MMM yyyy" invariant form clears the
                            // moment to null.
                            var performance = PerformanceConversions.ConvertPerformanceFields(eventClass.Event, strPerf);
                            if (performance > 0 && Math.Abs(entry.EntryValue - performance) > double.Epsilon)
                            {
                                entry.EntryValue = performance;
                                entry.EntryValueLocation = Cell("Location");
                                entry.EntryValueMoment = DateTime.TryParseExact(Cell("Date"), "d MMM yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var measured)
                                    ? measured : (DateTime?)null;
                                amountEntriesUpdated++;
                            }
                        }
                        // Two guide slots, order 1 and 2, both taking the athlete's NPC as nation.
                        SetGuide(entry, 1, Cell("Guide Given Name"), Cell("Guide Family Name"), npc);
                        SetGuide(entry, 2, Cell("Guide (2) Given Name"), Cell("Guide (2) Family Name"), npc);
                    }
                    catch (Exception e)
                    {
                        amountFailures++;
                        GlobalListener.Instance.NotifyGlobalLog(typeof(IpcImport), e.ToString(), GlobalLogLevel.Error);
                    }
                }
                // Short IDs are generated once after all rows, including when some rows failed,
                // and before saving.
                competition.Serie?.GenerateAllShortIDs(application.ClientShortNumber);
                application.DataBase?.SaveChanges(true, false);
             }
                finally
                {
                    // The splash is closed even if an exception escapes. The result box after it
                    // is shown only when none did.
                    splashWin.LoadComplete();
                }
                ShowResult("ipc_import_entries_result", amountImportedRows, amountFailures, amountEventsCreated, amountCompetitorsCreated, amountEntriesCreated, amountEntriesUpdated);
            }
        }

        /// <summary>
        /// Does nothing when the family name is empty. Otherwise it reuses the entry's guide with
        /// the same order or creates one, then overwrites all three fields, so the first name may
        /// become null.
        /// </summary>
        private static void SetGuide(SingleEntry entry, int order, string firstname, string lastname, string nation)
        {
            if (string.IsNullOrWhiteSpace(lastname))
            {
                return;
            }
            var guide = entry.ParaGuides.FirstOrDefault(g => g.Order == order);
            if (guide == null)
            {
                guide = new ParaGuide(entry.Serie) { Order = order, SingleEntry = entry };
                guide.UpdateNavigation();
            }
            guide.Firstname = firstname;
            guide.Lastname = lastname;
            guide.Nation = nation;
        }

        /// <summary>
        /// Returns an event class matching the event code, classification and gender, ignoring
        /// case. If none matches, it finds or creates the class and then builds a new event from
        /// the event template store. It does not look for an existing event, so an event already
        /// used by another class gets a second copy. When no template matches it returns null, and
        /// a class created just before remains in the competition.
        /// </summary>
        private static EventsClasses FindOrCreateEventClass(Competition competition, Mapping map, Gender gender, ref int eventsCreated)
        {
            var existing = competition.EventsClasses.FirstOrDefault(ec =>
                SameText(ec.Event.InternationalShort, map.EventCode) && SameText(ec.Class.ParaClassification, map.Classification) && ec.Class.Gender == gender);
            if (existing != null)
            {
                return existing;
            }
            var cls = competition.Classes.FirstOrDefault(c => SameText(c.ParaClassification, map.Classification) && c.Gender == gender);
            if (cls == null)
            {
                // A known class from the global store is copied in. Otherwise a minimal class is
                // built from the mapping, for example mapped gender "M" and classification "T11"
                // give short and name "MT11".
                cls = new norririo.competition.Class(competition.Serie) { Competition = competition };
                var classFromDatabase =
                    StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(j =>
                        SameText(j.ParaClassification, map.Classification) && j.Gender == gender);
                if (classFromDatabase != null)
                {
                    classFromDatabase.Copy(cls);
                } else
                {
                    cls.Short = map.Gender + map.Classification;
                    cls.Name = cls.Short;
                    cls.Gender = gender;
                    cls.ParaClassification = map.Classification;
                }

                cls.UpdateNavigation();
            }
            var ev = StaticJsonStore.JEvents.Values.FirstOrDefault(j =>
                SameText(j.ShortnameInternational , map.EventCode));
            if (ev == null)
            {
                return null;
            }

            // The new event gets default lanes, call room time, intermediate definitions and the
            // competition's award-ceremony break.
            var workingEvent = new norririo.competition.Event(competition.Serie) { Competition = competition};
            ev.Copy(workingEvent);
                workingEvent.SetDefaultLanes();
                workingEvent.SetCallroomTime();
                workingEvent.SetIntermediateDefininitions();
                workingEvent.BreakToAwardCeremony = competition.BreakToAwardCeremony;
                // When the template brings no rounds, a default round is created and the
                // competition's single rounds are regenerated.
                if (workingEvent.Rounds.Count == 0)
                {
                    workingEvent.CreateDefaultRound();
                    competition.GenerateSingleRounds();
                }
                workingEvent.UpdateNavigation();
                // Any non-endurance event marks the competition as a stadium competition if it
                // isn't already.
                if (!EventTypeHelper.isEndurance(workingEvent.Type))
                {
                    competition.Types.AddIfNotExists(CompetitionType.Stadium_Competition);
                }
            // Counted through the ref parameter so the caller's total includes every event created
            // here.
            eventsCreated++;
            var eventclass = new EventsClasses(competition.Serie) { Competition = competition, Event = workingEvent, Class = cls };
            // Event-class settings come from the store entry whose class and event codes equal the
            // new class and event short names exactly. Without one, only the default weight,
            // height and official settings below are applied.
            var evCla = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(v =>
                v.ClassCode == cls.Short && v.EventCode == workingEvent.Short);
            evCla?.SetNORRIRIOEventClassSettings(eventclass);
            StaticJsonStore.JEventsClasses.ApplyDefaultWeightHeight(eventclass);
            StaticJsonStore.JEventsClasses.SetOfficial(eventclass);
            eventclass.UpdateNavigation();
            return eventclass;
        }
    }
}
