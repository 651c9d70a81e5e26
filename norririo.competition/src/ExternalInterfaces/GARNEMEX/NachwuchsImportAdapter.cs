/*
 * Downloads one remote event's kid registrations as JSON over HTTP and merges every listed kid
 * into an existing in-memory Competition as club, competitor, class, event and entry.
 * DownloadAndImport is the entry point. It hands the parsed data to one of three per-type
 * importers. Each importer stamps the competition's external id, country, regulation and level,
 * walks the kids, dates the competition from its generated rounds, and removes clubs left without
 * competitors. Per kid, the find-or-create helpers reuse matching objects already in the
 * competition, so a repeated import updates rather than duplicates, and classes, events,
 * event-class links and rounds are built from the static JSON catalogues only when nothing
 * existing fits. For the two single-event types, SetMergedEntryValue picks a seed value from
 * downloaded best times and local base data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.ExternalInterfaces.GARNEMEX;
using norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData;
using norririo.resources.Helper;
using norririo.resources.CountryMapper;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.competition.Helper;
using System.Net;
using System.Globalization;
using System.IO;

namespace norririo.competition.ExternalInterfaces.GARNEMEX
{
    /// <summary>
    /// Holds the credentials, server choice and status callback for import runs; apart from these
    /// properties it keeps no state between calls, and all results are written into the Competition
    /// passed in.
    /// </summary>
    public class NachwuchsImportAdapter
    {
        /// <summary>
        /// Last fallback for a kid's club name when the record has neither club nor city text, so
        /// every kid ends up with some club.
        /// </summary>
        private static string DEFAULT_CLUB_NAME = "Swiss Athletics";

        /// <summary>
        /// WebClient whose requests time out only after 1800 s, so a slow export download is not
        /// cut off at the usual 100-second WebRequest default.
        /// </summary>
        private class TimeoutWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                // 1800 s × 1000 gives 1,800,000 ms, which fits the int Timeout property.
                w.Timeout = (int)TimeSpan.FromSeconds(1800).TotalMilliseconds;
                return w;
            }
        }
        /// <summary>
        /// Sent as a NetworkCredential on the export request in DownloadKidCompetition.
        /// </summary>
        public string User { get; set; }
        public string Pass { get; set; }

        public AlabusServer Server { get; set; }
        /// <summary>
        /// Optional; called with a null check only when a kid's class cannot be resolved, passing a
        /// message and level 1.
        /// </summary>
        public setStatusDelegate SetStatus { get; set; }

        public NachwuchsImportAdapter(string user, string pass, AlabusServer server, setStatusDelegate setStatus)
        {
            User = user;
            Pass = pass;
            Server = server;
            SetStatus = setStatus;
        }

        /// <summary>
        /// Returns false when DownloadKidCompetition yields null, whether from a network or a parse
        /// failure, and comp is then not touched. Otherwise it sets the name and qualifier count
        /// and dispatches on the event type. A type outside the three branches still gets its entry
        /// values recalculated and returns true, with only the name and count changed.
        /// </summary>
        public async Task<bool> DownloadAndImport(Competition comp, AlabusCompetition ac)
        {
            var data = await DownloadKidCompetition(ac);
            if (data != null)
            {
                comp.Name = ac.EventName;

                // Stored on the competition so importMilleOrVisanaKidIntoCompetition can copy it
                // onto each event's last round whenever it is positive.
                comp.SwissKidsQsCount = (ac.BigQKids);

                if (ac.EventTypeParsed == AlabusEventType.UbsKidsCup)
                {
                    ImportUKCToDatabase(data, comp);
                }
                else if (ac.EventTypeParsed == AlabusEventType.MilleGruyere)
                {
                    ImportMilleGruyereToDatabase(data, comp);
                }
                else if (ac.EventTypeParsed == AlabusEventType.VisanaSprint)
                {
                    ImportVisanaSprintToDatabase(data, comp);
                }

                // Runs once, after every kid has been merged, rather than inside the per-kid
                // loops.
                comp.UpdateAllEntryValues(false);

                return true;
            }

            return false;
        }

        #region download NachwuchsProjekt

        /// <summary>
        /// Builds the export URL from the server base URL and the event id. The body is downloaded
        /// as UTF-8 inside Task.Run because DownloadString blocks. A copy is kept on disk and the
        /// text is deserialized. Network or URL errors are logged and return null. A parse error is
        /// logged and also leaves null. A failure while writing the disk copy is only logged and
        /// does not stop the import.
        /// </summary>
        public async Task<EventKidData> DownloadKidCompetition(AlabusCompetition ac)
        {
            using (TimeoutWebClient client = new TimeoutWebClient())
            {
                try
                {
                    // When a system default proxy exists, it is used with the current user's
                    // default credentials; without one the client connects directly.
                    IWebProxy proxy = WebRequest.DefaultWebProxy;
                    if (proxy != null)
                    {
                        proxy.Credentials = CredentialCache.DefaultCredentials;
                        client.Proxy = proxy;
                    }
                    client.Encoding = System.Text.Encoding.UTF8;
                    System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(User, Pass);
                    client.Credentials = credentials;

                    string json = await Task.Run(() => client.DownloadString(AlabusServerHelper.ToBaseUrl(Server) + "/rest/Event/NORRIRIO/ExportEventKids?eventId=" + ac.EventId));

                    EventKidData data = null;

                    try
                    {
                        // Overwrites KidData.json under the Temporary subfolder of the user's
                        // personal folder on every run. If the folder is missing, WriteAllText
                        // throws and the catch below only logs it.
                        File.WriteAllText(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary"), "KidData.json"), json);
                    }
                    catch (Exception es)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "ERROR Saving Alabus Kid Set to Temp. Folder:" + Environment.NewLine + es, GlobalLogLevel.Error);
                    }

                    try
                    {
                        data = JsonConvert.DeserializeObject<EventKidData>(json);
                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to convert Alabus Kid Set" + Environment.NewLine + e, GlobalLogLevel.Error);
                    }

                    return data;
                }
                catch(Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    return null;
                }
            }


        }


        #endregion

        /// <summary>
        /// The name falls back from club to city to the default, for example an empty club with
        /// city "Thun" gives the club "Thun". Lookup is an exact, case-sensitive name match against
        /// comp.Clubs. A new club is attached through its Competition and UpdateNavigation. Name
        /// and nation are reassigned even on an existing club, so every club touched here ends with
        /// nation SUI.
        /// </summary>
        private Club findOrCreateClub(EventKidDataKid kid, Competition comp)
        {
            Club club = null;

            string clubName = kid.club;
            if (string.IsNullOrWhiteSpace(clubName))
            {
                clubName = kid.city;
                if (string.IsNullOrWhiteSpace(clubName))
                {
                    clubName = DEFAULT_CLUB_NAME;
                }
            }

            club = comp.Clubs.FirstOrDefault(c => c.Name == clubName);
            if (club == null)
            {
                club = new Club(comp.Serie);
                club.Competition = comp;
                club.UpdateNavigation();
            }

            club.Name = clubName;
            club.Nation = "SUI";

            return club;

        }

        /// <summary>
        /// Matching order: first a competitor whose BradaTro ids contain the member number or whose
        /// kid id equals the download's kid id, then one whose non-blank Code equals the member
        /// number, otherwise a new one. Names, nation, code, kid id and gender are then always
        /// overwritten from the download. Address fields change only when the download has text.
        /// </summary>
        private Competitor findOrCreateCompetitor(EventKidDataKid ath, Competition comp)
        {
            Competitor athlete = comp.Competitors.FirstOrDefault(cc => cc.BradaTroIds.Contains(ath.memberNumber) || cc.UKC_KidId == ath.kidId);
            if (athlete == null)
            {
                athlete = comp.Competitors.FirstOrDefault(cc => !string.IsNullOrWhiteSpace(cc.Code) && cc.Code == ath.memberNumber);
            }


            if (athlete == null)
            {
                athlete = new Competitor(comp.Serie);
                athlete.Competition = comp;
                athlete.UpdateNavigation();
            }

            // Blank member numbers are not added, so they never become a BradaTro id that later kids
            // could match on.
            if(!string.IsNullOrWhiteSpace(ath.memberNumber))
              athlete.BradaTroIds.AddIfNotExists(ath.memberNumber);

            athlete.Lastname = ath.lastName;
            athlete.Firstname = ath.firstName;

            // Strips the list prefix, with null treated as empty, and maps the two-letter code.
            // For example, "Lov.Cfm.Nationality.CH" becomes "CH" before mapping. A mapper result
            // of "99" is cleared, and any blank result falls back to SUI.
            string nat = (ath.nationality ?? "").Replace(@"Lov.Cfm.Nationality.", "");
            athlete.Nation = CountryMapper.ConvertIsoAlpha2ToIOC(nat);
            if (athlete.Nation == "99")
                athlete.Nation = "";

            if (string.IsNullOrWhiteSpace(athlete.Nation))
            {
                athlete.Nation = "SUI";
            }

            // Overwritten even when the member number is blank, so an earlier Code can be replaced
            // by an empty value.
            athlete.Code = ath.memberNumber;
            athlete.UKC_KidId = ath.kidId;


            // Accepts both the short letters and the prefixed list values; any other value,
            // including null, becomes Mixed.
            switch (ath.sex)
            {
                case "W":
                case "Lov.Sat.Sex.Female":
                    athlete.Gender = Gender.Female;
                    break;
                case "M":
                case "Lov.Sat.Sex.Male":
                    athlete.Gender = Gender.Male;
                    break;
                default:
                    athlete.Gender = Gender.Mixed;
                    break;
            }

            // Only the year is kept; when parsing fails, Yob keeps whatever value it had before.
            DateTime bd = new DateTime();
            if (DateTime.TryParseExact(ath.birthdate ,"yyyy-mm-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out bd))
            {
                athlete.Yob = bd.Year;
            }

            // The optional contact fields overwrite only when the download supplies text, so
            // blanks never erase data already on the competitor.
            if (!string.IsNullOrWhiteSpace(ath.zip))
            {
                athlete.Zip = ath.zip;
            }

            if (!string.IsNullOrWhiteSpace(ath.addressLine1))
            {
                athlete.Street = ath.addressLine1;
            }

            if (!string.IsNullOrWhiteSpace(ath.city))
            {
                athlete.Town = ath.city;
            }

            if (!string.IsNullOrWhiteSpace(ath.email))
            {
                athlete.Email = ath.email;
            }

            // Region is set only for competitors whose final nation is SUI, for example
            // "Lov.Cfm.Canton.BE" becomes "1.KLV.BE".
            if (!string.IsNullOrWhiteSpace(ath.canton) && athlete.Nation == "SUI")
            {
                athlete.Region = ath.canton.Replace(@"Lov.Cfm.Canton.", "1.KLV.");
            }


            return athlete;
        }

        /// <summary>
        /// Kids younger than 7 go to the 7-to-7 class of their gender. Older kids take the first
        /// existing class that FitInCompetitor accepts, is not Mixed, has no para classification
        /// and spans at most two years, so 10–12 qualifies but 10–14 does not. If none fits, a
        /// catalogue class for exactly the kid's age and gender is copied into a new class added to
        /// comp. With no catalogue match it reports the kid and returns null, and callers then skip
        /// the kid.
        /// </summary>
        private Class findOrCreateClassForKid(Competitor athlete, Competition comp)
        {
            Class cls;

            if (athlete.Age < 7)
            {
                cls = comp.Classes.FirstOrDefault(c => c.Gender == athlete.Gender && c.Start == 7 && c.End == 7);
            }
            else
            {
                cls = comp.Classes.FirstOrDefault(c => c.FitInCompetitor(athlete) && c.Gender != Gender.Mixed && string.IsNullOrEmpty(c.ParaClassification) && (c.End - c.Start <= 2));
            }

            if (cls == null)
            {
                norririo.jsondata.Class jClass;

                if (athlete.Age < 7)
                {
                    jClass = StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(j => j.From == 7 && j.To == 7 && j.Gender == athlete.Gender);
                }
                else
                {
                    jClass = StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(j => j.From == athlete.Age && j.To == athlete.Age && j.Gender == athlete.Gender);
                }

                if (jClass == null)
                {
                    SetStatus?.Invoke("Unable to find Class for Kid" + athlete.Name, 1);
                    return null;
                }

                cls = new Class(comp.Serie);
                cls.Competition = comp;
                comp.Classes.AddIfNotExists(cls);
                cls.UpdateNavigation();

                if (jClass != null)
                {
                    jClass.Copy(cls);
                }
            }

            return cls;
        }

        /// <summary>
        /// Links club and competitor first, then lets a base-data record, when found, apply its
        /// club data last. Kids under 10 are entered in "600" and all others in "1K0", for example
        /// age 9 goes to "600" and age 10 goes to "1K0".
        /// </summary>
        private void importMilleGruyereKidIntoCompetition(EventKidDataKid kid, Competition comp)
        {
            Club club = findOrCreateClub(kid, comp);

            Competitor athlete = findOrCreateCompetitor(kid, comp);
            athlete.Club = club;
            club.Competitors.AddIfNotExists(athlete);

            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor c = EntryHelper.LookupCompetitor(athlete);
            if (c != null)
            {
                BaseDataHelper.CopyClubToNorririoCompetitor(c, athlete);
            }

            if (athlete.Age < 10)
            {
                importMilleOrVisanaKidIntoCompetition(athlete, comp, "600", kid);
            }
            else
            {
                importMilleOrVisanaKidIntoCompetition(athlete, comp, "1K0", kid);
            }
        }

        /// <summary>
        /// Same linking as the other single-event importer. Age below 10 goes to "50M", 10–13 to
        /// "60M" and 14–15 to "80M". A kid aged 16 or more gets no entry, but stays in the
        /// competition with their club.
        /// </summary>
        private void importVisanaSprintKidIntoCompetition(EventKidDataKid kid, Competition comp)
        {
            Club club = findOrCreateClub(kid, comp);
            Competitor athlete = findOrCreateCompetitor(kid, comp);
            athlete.Club = club;
            club.Competitors.AddIfNotExists(athlete);

            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor c = EntryHelper.LookupCompetitor(athlete);
            if (c != null)
            {
                BaseDataHelper.CopyClubToNorririoCompetitor(c, athlete);
            }

            if (athlete.Age < 10)
            {
                importMilleOrVisanaKidIntoCompetition(athlete, comp, "50M", kid);
            }
            else if (athlete.Age < 14)
            {
                importMilleOrVisanaKidIntoCompetition(athlete, comp, "60M", kid);
            }
            else if (athlete.Age < 16)
            {
                importMilleOrVisanaKidIntoCompetition(athlete, comp, "80M", kid);
            }
        }

        /// <summary>
        /// If the competitor already has a single entry in an event with this code, that entry and
        /// its event are reused and nothing is created. Otherwise it resolves the class, reuses an
        /// event with the code that already contains the class, or builds one from the catalogues,
        /// and then enters the kid in its first round. Both paths then refresh the qualifier count
        /// and the entry value.
        /// </summary>
        private void importMilleOrVisanaKidIntoCompetition(Competitor athlete, Competition comp, string eventcode, EventKidDataKid kid)
        {
            SingleEntry se = athlete.SingleEntries.FirstOrDefault(m => m.Round?.Event?.InternationalShort == eventcode);
            Event ev = se?.Round?.Event;

            if (se == null)
            {
                var events = comp.Events.Where(e => e.InternationalShort == eventcode);

                Class cls = findOrCreateClassForKid(athlete, comp);

                if (cls == null)
                    return;

                // An event with this code for a different class is not reused; a new event is
                // built for this class instead.
                events = events.Where(d => d.Classes.Contains(cls));
                ev = events.FirstOrDefault();

                if (ev == null)
                {
                    ev = new Event(comp.Serie);
                    ev.Competition = comp;

                    // Catalogue lookup ignores case; without a match the new event keeps its
                    // constructor defaults before the setup calls below.
                    norririo.jsondata.Event jEvent = StaticJsonStore.JEvents.SingleEvents.FirstOrDefault(j => string.Equals(j.ShortnameInternational, eventcode, StringComparison.OrdinalIgnoreCase));
                    if (jEvent != null)
                    {
                        jEvent.Copy(ev);
                    }
                    ev.UpdateNavigation();
                    ev.SetDefaultLanes();
                    ev.SetCallroomTime();
                    ev.SetIntermediateDefininitions();
                    ev.BreakToAwardCeremony = comp.BreakToAwardCeremony;

                    // Matched on lowercased event and class short names. The link object is
                    // created and attached whether or not a catalogue entry exists, and settings
                    // are copied only on a match.
                    norririo.jsondata.EventClass jEventClass = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(j => j.EventCode.ToLower() == ev.Short.ToLower() && j.ClassCode.ToLower() == cls.Short.ToLower());

                    EventsClasses evs = new EventsClasses(comp.Serie);
                    evs.Competition = comp;
                    comp.EventsClasses.AddIfNotExists(evs);
                    evs.Class = cls;
                    evs.Event = ev;
                    evs.UpdateNavigation();

                    if (jEventClass != null)
                    {
                        StaticJsonStore.JEventsClasses.Copy(evs);
                        StaticJsonStore.JEventsClasses.SetOfficial(evs);
                        jEventClass.SetNORRIRIOEventClassSettings(evs);
                    }

                    ev.EventsClasses.AddIfNotExists(evs);

                    // Rounds are created only for an event without any. One kind gets a single
                    // timed round, the other three rounds in the order shown.
                    if (ev.Rounds.Count == 0)
                    {
                        if (ev.IsMilleGruyere)
                        {
                            ev.CreateDefaultRound(RoundType.Run_TimedHeats);
                        }
                        else if (ev.IsVisanaSprint)
                        {
                            ev.CreateDefaultRound(RoundType.Run_TimedHeats);
                            ev.CreateDefaultRound(RoundType.Run_IntermediateHeats);
                            ev.CreateDefaultRound(RoundType.Run_PreliminaryHeats);
                        }
                    }

                    // With one class the event copies that class's wind flag. With several, wind
                    // turns on if any class needs it and is never switched back off here.
                    if (ev.EventsClasses.Count == 1)
                    {
                        ev.Wind = ev.EventsClasses.FirstOrDefault().Wind;
                    }
                    else
                    {
                        foreach (EventsClasses e in ev.EventsClasses)
                        {
                            if (e.Wind)
                            {
                                ev.Wind = true;
                            }
                        }
                    }

                    ev.UpdateNavigation();
                }

                // New entries always go into the event's first round.
                Round r = ev.FirstRound;


                se = new SingleEntry(comp.Serie);
                se.Round = r;
                se.Class = cls;
                se.Competitor = athlete;
                se.UpdateNavigation();
            }

            // Runs for reused entries as well, so every import refreshes the last round's Fastest
            // count; a count of zero or less leaves it as it was.
            if (comp.SwissKidsQsCount > 0)
            {
                ev.LastRound.Fastest = comp.SwissKidsQsCount;
            }
            SetMergedEntryValue(se, ev, kid, comp);
        }

        /// <summary>
        /// Collects candidates from downloaded best times whose mapped code equals ev.Short
        /// (ignoring case) and that parse, stored in milliseconds, plus one personal best from base
        /// data. Only candidates dated in the competition's start year count, or the year before
        /// when none match. Undated ones are ignored. For a run the smallest value wins, otherwise
        /// the largest: for 2024, a run with 8,450 ms and 8,610 ms picks 8,450. With no usable
        /// candidate the entry value is left unchanged.
        /// </summary>
        private void SetMergedEntryValue(SingleEntry se, Event ev, EventKidDataKid kid, Competition comp)
        {
            List<EntryValueCandidate> candidates = new List<EntryValueCandidate>();

            if (kid.bestTime != null)
            {
                foreach (var i in kid.bestTime.Where(b => b.ParsedBestTime.HasValue &&
                                                            !string.IsNullOrWhiteSpace(b.NorririoEventCode) &&
                                                            string.Equals(b.NorririoEventCode, ev.Short, StringComparison.OrdinalIgnoreCase)))
                {
                    candidates.Add(new EntryValueCandidate() { Value = i.ParsedBestTime.Value.TotalMilliseconds, Date = i.BestTimeDateParsed, Location = i.eventname });
                }
            }

            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor athlete = EntryHelper.LookupCompetitor(se.Competitor);
            if (athlete != null)
            {
                CompetitorPerformanceType type = CompetitorPerformanceType.Personalbest;
                CompetitionEnvironment? environment;


                CompetitorPerformance db_value = EntryHelper.LookupBaseData(se, athlete, type, out environment, true);
                if (db_value != null)
                {
                    candidates.Add(new EntryValueCandidate() { Value = db_value.Value, Date = db_value.Date, Location = db_value.Competition });
                }
            }

            if (!candidates.Any())
                return;

            bool isRun = EventTypeHelper.isRun(ev.Type);

            // comp.Start is read before the importer recalculates it from the rounds, so it holds
            // whatever date the competition had when the import began.
            int currentYear = comp.Start.Year;

            var tempCandidates = candidates.Where(c => c.Date.HasValue && c.Date.Value.Year == currentYear).ToList();
            if (!tempCandidates.Any())
            {
                tempCandidates = candidates.Where(c => c.Date.HasValue && c.Date.Value.Year == currentYear - 1).ToList();
            }

            if (!tempCandidates.Any())
                return;

            var candidate = isRun ? tempCandidates.OrderBy(c => c.Value).First() : tempCandidates.OrderByDescending(c => c.Value).First();

            se.EntryValue = candidate.Value;
            se.EntryValueLocation = candidate.Location;
            se.EntryValueMoment = candidate.Date;
        }

        /// <summary>
        /// Links club and competitor as the single-event importers do, then stops if the competitor
        /// already has a multi entry in any event flagged as this multi type, which keeps
        /// re-imports from duplicating. Otherwise it finds or builds the multi event for the kid's
        /// class, creates the multi entry in its first round, and makes sure each child event has a
        /// single entry linked to it.
        /// </summary>
        private void importUkcKidIntoCompetition(EventKidDataKid kid, Competition comp)
        {
            Club club = findOrCreateClub(kid, comp);

            Competitor athlete = findOrCreateCompetitor(kid, comp);
            athlete.Club = club;
            club.Competitors.AddIfNotExists(athlete);

            norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor c = EntryHelper.LookupCompetitor(athlete);
            if(c != null)
            {
                BaseDataHelper.CopyClubToNorririoCompetitor(c, athlete);
            }

            if (athlete.MultiEntries.Any(m => m.Round?.Event?.IsUBSKidsCup ?? false))
            {
                return;
            }

            var events = comp.Events.Where(e => e.IsUBSKidsCup);

            Class cls = findOrCreateClassForKid(athlete, comp);

            if (cls == null)
                return;

            events = events.Where(d => d.Classes.Contains(cls));
            Event ev = events.FirstOrDefault();

            if (ev == null)
            {
                ev = new Event(comp.Serie);
                ev.Competition = comp;

                // Looked up among the catalogue's multi events by the short name "UKC", ignoring
                // case.
                norririo.jsondata.Event jEvent = StaticJsonStore.JEvents.MultiEvents.FirstOrDefault(j => string.Equals(j.ShortnameInternational, "UKC", StringComparison.OrdinalIgnoreCase));
                if (jEvent != null)
                {
                    jEvent.Copy(ev);
                }
                ev.UpdateNavigation();

                norririo.jsondata.EventClass jEventClass = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(j => j.EventCode.ToLower() == ev.Short.ToLower() && j.ClassCode.ToLower() == cls.Short.ToLower());

                EventsClasses evs = new EventsClasses(comp.Serie);
                evs.Competition = comp;
                comp.EventsClasses.AddIfNotExists(evs);
                evs.Class = cls;
                evs.Event = ev;
                evs.UpdateNavigation();

                if (jEventClass != null)
                {
                    StaticJsonStore.JEventsClasses.Copy(evs);
                    StaticJsonStore.JEventsClasses.SetOfficial(evs);
                    jEventClass.SetNORRIRIOEventClassSettings(evs);
                }

                ev.EventsClasses.AddIfNotExists(evs);

                if (ev.Rounds.Count == 0)
                {
                    // Only one default round is created for the multi event.
                    ev.CreateDefaultRound();
                }

                if (ev.EventsClasses.Count == 1)
                {
                    ev.Wind = ev.EventsClasses.FirstOrDefault().Wind;
                }
                else
                {
                    foreach (EventsClasses e in ev.EventsClasses)
                    {
                        if (e.Wind)
                        {
                            ev.Wind = true;
                        }
                    }
                }

                // Creates the child events, which the loop over Children further down depends on;
                // it must run before that loop.
                ev.BuildMultiEventChildren(false, false);
                ev.UpdateNavigation();

                // Matched on exact, case-sensitive class and event short names. When found, it
                // sets master factors and the points table. Otherwise both keep their defaults.
                norririo.jsondata.EvaluationClass current_jec = StaticJsonStore.JEvaluationClasses.Values.FirstOrDefault(jec => jec.Class == cls.Short && jec.Multi == ev.Short);
                if (current_jec != null)
                {
                    ev.UseMasterFactors = current_jec.MastersFactors;
                    ev.PointsTable = StaticJsonStore.JPointtables.Values.FirstOrDefault(jp => jp.id == current_jec.Pointstable);
                }

            }

            Round r = ev.FirstRound;


            // Always new here, because the early return above already handled competitors who have
            // one.
            MultiEntry me = new MultiEntry(comp.Serie);
            me.Round = r;
            me.Class = cls;
            me.Competitor = athlete;
            me.UpdateNavigation();

            // check subevents with multis and add missing derivate entries
            foreach (var cev in me.Round.Event.Children)
            {
                // Reuses the competitor's entry in the child's first round when present. A new one
                // copies the multi entry's type and is added to both the round's and the
                // competitor's lists explicitly.
                SingleEntry se = me.Competitor.SingleEntries.FirstOrDefault(en => en.Round.Event == cev.Child && en.Round == cev.Child.FirstRound);
                if (se == null)
                {
                    se = new SingleEntry(ev.Serie);
                    se.Competitor = athlete;
                    se.Round = cev.Child.FirstRound;
                    se.Class = cls;
                    se.Type = me.Type;
                    se.Round.SingleEntries.Add(se);
                    athlete.SingleEntries.Add(se);
                }

                // A MultiPoint with 0 points links the single entry to this multi entry, created
                // only when no such link exists so re-runs add no duplicates.
                if (!se.Parents.Any(p => p.MultiEntry == me))
                {
                    MultiPoint mp = new MultiPoint(comp.Serie);
                    mp.SingleEntry = se;
                    mp.MultiEntry = me;
                    mp.Points = 0;
                    mp.UpdateNavigation();
                }

                se.SetDefaultSquad();
                se.UpdateNavigation();
            }

            me.UpdateNavigation();


        }

        #region intern db import

        /// <summary>
        /// Marks the competition with this type's provider id, country, regulation and level, and
        /// notifies the ExternalId change before merging the kids. After the loop,
        /// GenerateSingleRounds rebuilds the round list used for dating. Start and End change only
        /// when there are at least two rounds, so a single round leaves the dates as they were. The
        /// Stadium type is always added, and Team and Multievent types follow from the events
        /// present.
        /// </summary>
        public void ImportUKCToDatabase(EventKidData meetDataset, Competition comp)
        {
            comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Alabus, meetDataset.EventId);
            comp.Country = "SUI";
            comp.Regulation = Regulations.Garnemex;
            comp.Level = CompetitionLevel.UBS_Kids_Cup;
            comp.Notify("ExternalId");

            foreach (var kid in meetDataset.Kids)
            {
                importUkcKidIntoCompetition(kid, comp);
            }

            comp.GenerateSingleRounds();
            List<RoundItem> sortedRounds = comp.SingleRounds.OrderBy(s => s.Round.Date).ToList();
            if (sortedRounds.Count > 1)
            {
                comp.Start = sortedRounds.FirstOrDefault().Round.Date;
                comp.End = sortedRounds.LastOrDefault().Round.Date;
            }

            comp.Types.AddIfNotExists(CompetitionType.Stadium_Competition);

            // Team events add the team type and multi events the multi-event type.
            if (comp.Events.Any(e => EventTypeHelper.isTeamEvent(e.Type)))
            {
                comp.Types.AddIfNotExists(CompetitionType.Team_Competition);
            }
            if (comp.Events.Any(e => e.Type == EventType.Multi))
            {
                comp.Types.AddIfNotExists(CompetitionType.Multievent_Competition);
            }

            // Deletes every club whose competitor list is null or empty, including clubs that
            // existed before this import, walking the clubs in reverse order.
            foreach (Club c in comp.Clubs.Reverse())
            {
                if (c.Competitors == null || !c.Competitors.Any())
                {
                    c.DeleteNavigations();
                }
            }
        }

        /// <summary>
        /// Same sequence as the kids-cup import with its own provider id and level, but it adds
        /// only the Stadium type and never the Team or Multievent types.
        /// </summary>
        public void ImportMilleGruyereToDatabase(EventKidData meetDataset, Competition comp)
        {
            comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchs1000, meetDataset.EventId);
            comp.Country = "SUI";
            comp.Regulation = Regulations.Garnemex;
            comp.Level = CompetitionLevel.Mille_Gruyere;
            comp.Notify("ExternalId");

            foreach (var kid in meetDataset.Kids)
            {
                importMilleGruyereKidIntoCompetition(kid, comp);
            }

            comp.GenerateSingleRounds();
            List<RoundItem> sortedRounds = comp.SingleRounds.OrderBy(s => s.Round.Date).ToList();
            if (sortedRounds.Count > 1)
            {
                comp.Start = sortedRounds.FirstOrDefault().Round.Date;
                comp.End = sortedRounds.LastOrDefault().Round.Date;
            }

            comp.Types.AddIfNotExists(CompetitionType.Stadium_Competition);

            foreach (Club c in comp.Clubs.Reverse())
            {
                if (c.Competitors == null || !c.Competitors.Any())
                {
                    c.DeleteNavigations();
                }
            }
        }

        /// <summary>
        /// Private, unlike the other two importers, and so reachable only through
        /// DownloadAndImport. Otherwise it follows the same sequence as the previous import with
        /// its own provider id and level.
        /// </summary>
        private void ImportVisanaSprintToDatabase(EventKidData meetDataset, Competition comp)
        {
            comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.GARNEMEX_Nachwuchssprint, meetDataset.EventId);
            comp.Country = "SUI";
            comp.Regulation = Regulations.Garnemex;
            comp.Level = CompetitionLevel.Swiss_Athletics_Sprint;
            comp.Notify("ExternalId");

            foreach (var kid in meetDataset.Kids)
            {
                importVisanaSprintKidIntoCompetition(kid, comp);
            }

            comp.GenerateSingleRounds();
            List<RoundItem> sortedRounds = comp.SingleRounds.OrderBy(s => s.Round.Date).ToList();
            if (sortedRounds.Count > 1)
            {
                comp.Start = sortedRounds.FirstOrDefault().Round.Date;
                comp.End = sortedRounds.LastOrDefault().Round.Date;
            }

            comp.Types.AddIfNotExists(CompetitionType.Stadium_Competition);

            foreach (Club c in comp.Clubs.Reverse())
            {
                if (c.Competitors == null || !c.Competitors.Any())
                {
                    c.DeleteNavigations();
                }
            }
        }

        #endregion


        /// <summary>
        /// One possible entry value from either source. A null Date makes SetMergedEntryValue
        /// ignore the candidate, and Location is copied to the entry unchanged.
        /// </summary>
        private class EntryValueCandidate
        {
            public double Value { get; set; }
            public DateTime? Date { get; set; }
            public string Location { get; set; }
        }
    }
}
