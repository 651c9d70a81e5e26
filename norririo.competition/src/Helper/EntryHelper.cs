/*
 * Extension helpers on competition entries that work out start and registration times, test
 * whether an entry is on the startlist, read stored athlete performances from the static base-data
 * store, rank season bests, and format marks for display. Start times come from the squad's slot
 * for the round or, failing that, from the round's own time; multi entries take the start of their
 * earliest child. Every base-data overload funnels into one lookup that resolves the stored
 * athlete and selects a single discipline by event code, competition environment and implement
 * height or weight. SetAllEntryValues ties these together by copying entry value, season best with
 * its rank, and personal best into the entry.
 */
using System;
using System.Linq;
using norririo.resources;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.Helper;
using BRARETEC;

namespace norririo.competition.Helper 
{
    public static class EntryHelper
    {
        /// <summary>
        /// Orders the child single entries by their start time and returns the earliest; an entry
        /// with no children gives null.
        /// </summary>
        public static SingleEntry GetFirstSingleEntry(this MultiEntry entry)
        {
            return entry.Children.Select(child => child.SingleEntry).OrderBy(se => GetSingleEntryStartDateTime(se)).FirstOrDefault();
        }

        /// <summary>
        /// Falls back in three steps: the earliest child's start, then the multi entry's own squad
        /// slot for its round, then the round's scheduled time. Each result is the round's Date
        /// plus a time-of-day span, so a round date at midnight plus a 10:30 slot gives 10:30 on
        /// that day.
        /// </summary>
        public static DateTime GetMultiEntryStartDateTime(MultiEntry entry)
        {
            SingleEntry se = entry.GetFirstSingleEntry();
            if(se!=null)
            {
                return GetSingleEntryStartDateTime(se);
            }
            else if(entry.Squad != null)
            {
                // A squad may have no slot for this round; the null result then drops through to
                // the round's own time.
                RoundSquad rs = entry.Squad.RoundSquadForRound(entry.Round);
                if(rs!=null)
                {
                    return entry.Round.Date.Add(rs.Time);
                }
            }
            return entry.Round.Date.Add(entry.Round.Time);
        }

        /// <summary>
        /// Uses the squad's slot for the entry's round when the entry has a squad and that squad
        /// has such a slot; otherwise the round's scheduled time.
        /// </summary>
        public static DateTime GetSingleEntryStartDateTime(SingleEntry entry)
        {
            if(entry.Squad!=null)
            {
                var sq = entry.Squad.RoundSquadForRound(entry.Round);
                if(sq!=null)
                {
                    return entry.Round.Date.Add(sq.Time);
                }
            }
            return entry.Round.Date.Add(entry.Round.Time);
        }

        /// <summary>
        /// Dispatches on the runtime type. Any other Entry subtype gets the plain round time.
        /// </summary>
        public static DateTime GetEntryStartDateTime(this Entry entry)
        {
            if (entry is SingleEntry) return GetSingleEntryStartDateTime((SingleEntry)entry);
            if (entry is MultiEntry) return GetMultiEntryStartDateTime((MultiEntry)entry);

            return entry.Round.Date.Add(entry.Round.Time);
        }

        /// <summary>
        /// Gives the start of the whole event rather than of the entry's round. Multi entries reuse
        /// their own start, while single entries are timed against the first round in the event's
        /// Rounds collection. First throws when that collection is empty, so the event must hold at
        /// least one round.
        /// </summary>
        public static DateTime GetEventStartDateTime(this Entry entry)
        {
            if (entry is MultiEntry)
            {
                return GetMultiEntryStartDateTime((MultiEntry)entry);
            }

            if(entry is SingleEntry se)
            {
                Round frst = se.Round.Event.Rounds.First();

                if(se.Squad!=null)
                {
                    // Looks up the squad slot for the first round, not for the entry's own round,
                    // so an entry in a later round still gets the event's opening time.
                    var sq = entry.Squad.RoundSquadForRound(frst);
                    if (sq != null)
                    {
                        return frst.Date.Add(sq.Time);
                    }
                }
                return frst.Date.Add(frst.Time);
            }

            return entry.Round.Date.Add(entry.Round.Time);
        }

        public static DateTime GetRegistrationDateTime(this Entry entry)
        {
            return GetRegistrationDateTime(entry.Round, GetEntryStartDateTime(entry));
        }

        /// <summary>
        /// The registration deadline is the start minus the event's registration time in minutes.
        /// For example, a 10:30 start with 45 minutes gives 09:45.
        /// </summary>
        public static DateTime GetRegistrationDateTime(Round round, DateTime startDateTime)
        {
            Event e = round.Event;
            Competition c = e.Competition;
            TimeSpan regTime = TimeSpan.Zero;
            regTime = TimeSpan.FromMinutes(e.getRegistrationtime());  
            return startDateTime - regTime;
        }

        /// <summary>
        /// Same deadline rule, but the start is taken from the round for the given squad start
        /// instead of from an entry.
        /// </summary>
        public static DateTime GetRegistrationDateTime(Round round, SquadStart squad)
        {
            Event e = round.Event;
            TimeSpan regTime = TimeSpan.Zero;
            regTime = TimeSpan.FromMinutes(e.getRegistrationtime());
            return round.GetStartDateTime(squad) - regTime;
        }
        /// <summary>
        /// A single entry is off the startlist when it has no heat group. A multi entry is off when
        /// any child lacks one, so a multi entry with no children counts as on the list. Unknown
        /// subtypes always count as off.
        /// </summary>
        public static bool GetIsNotOnStartlist(this Entry entry)
        {
            if(entry is SingleEntry)
            {
                return ((SingleEntry)entry).HeatGroup == null;
            }
            else if(entry is MultiEntry)
            {
                foreach(var child in ((MultiEntry)entry).Children)
                {
                    if (child.SingleEntry.HeatGroup == null) return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The Class and Competitor overloads below without these parameters take entry.Class and
        /// entry.Competitor. They return null when either is missing, even when a stored athlete is
        /// passed in explicitly.
        /// </summary>
        public static double? LookupBaseDataValue(this Entry entry,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            valueEnvironment = null;
            if (entry?.Class == null || entry.Competitor == null) return null;
            return LookupBaseDataValue(entry, entry.Class, baseAthlete, type, out valueEnvironment, fallback);
        }

        public static CompetitorPerformance LookupBaseData(this Entry entry,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            valueEnvironment = null;
            if (entry?.Class == null || entry.Competitor == null) return null;
            return LookupBaseData(entry, entry.Class, entry.Competitor, type, out valueEnvironment, fallback);
        }

        public static CompetitorPerformance LookupBaseData(this Entry entry,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            valueEnvironment = null;
            if (entry?.Class == null || entry.Competitor == null) return null;
            return LookupBaseData(entry, entry.Class, baseAthlete, type, out valueEnvironment, fallback);
        }

        /// <summary>
        /// Discards the reported environment; the value is the performance's Value, or null when no
        /// performance matched.
        /// </summary>
        public static double? LookupBaseDataValue(this Entry entry,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseDataValue(entry, baseAthlete, type, out _, fallback);
        }

        public static double? LookupBaseDataValue(this Entry entry,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseDataValue(entry, type, out _, fallback);
        }

        public static double? LookupBaseDataValue(this Entry entry,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            valueEnvironment = null;
            if (entry?.Class == null || entry.Competitor == null) return null;
            return LookupBaseDataValue(entry, entry.Class, entry.Competitor, type, out valueEnvironment, fallback);
        }

        public static CompetitorPerformance LookupBaseData(this Entry entry,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseData(entry, baseAthlete, type, out _, fallback);
        }

        public static CompetitorPerformance LookupBaseData(this Entry entry,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseData(entry, type, out _, fallback);
        }

        public static double? LookupBaseDataValue(this Entry entry,
            Class cls,
            Competitor comp,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseDataValue(entry, cls, comp, type, out _, fallback);
        }

        public static CompetitorPerformance LookupBaseData(this Entry entry,
            Class cls,
            Competitor comp,
            CompetitorPerformanceType type,
            bool fallback = false)
        {
            return LookupBaseData(entry, cls, comp, type, out _, fallback);
        }

        /// <summary>
        /// Unwraps the performance to its numeric value; a missing performance yields null, not
        /// zero.
        /// </summary>
        public static double? LookupBaseDataValue(this Entry entry,
            Class cls,
            Competitor comp,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            return LookupBaseData(entry, cls, comp, type, out valueEnvironment, fallback)?.Value;
        }

        public static double? LookupBaseDataValue(this Entry entry,
            Class cls,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            return LookupBaseData(entry, cls, baseAthlete, type, out valueEnvironment, fallback)?.Value;
        }

        /// <summary>
        /// Ranks the entry's season best against the season bests of all other stored athletes
        /// eligible for the class. The rank is one plus the number of strictly better marks, so
        /// equal marks share a rank. For a run with an entry best of 12.0 and others at 11.8, 11.9,
        /// 12.0 and 12.3, two are better and the rank is 3. Null means no rank.
        /// </summary>
        public static int? FindSeasonBestRankFromBaseData(this Entry entry, Class cls, Competitor competitor)
        {
            if (entry == null || competitor == null || cls == null) return null;
            // A season best of zero or below means none is set, so there is nothing to rank.
            if(entry.Seasonbest <= 0)
            {
                return null;
            }
            var competition = entry.Round.Event.Competition;
            if (competition == null) return null;
            var environment = competition.Environment;

            var evcl = entry.Round.Event.EventsClasses.FirstOrDefault(ec => ec.Class == cls);
            // Because && binds tighter than ||, this rejects a gender mismatch in a non-mixed
            // class, or a class age outside StartForBestList to EndForBestList.
            if(cls.Gender != Dradetra.Athletics.Enums.Gender.Mixed && cls.Gender != competitor.Gender || cls.StartForBestList > CompetitorHelper.GetClassAge(competitor) || CompetitorHelper.GetClassAge(competitor) > cls.EndForBestList)
            {
                return null;
            }

            //alle Atheten der Wettbewerbsklasse nehmen, geg. maps auf geschlecht der Person oder ausgeschlossen-liste der clubmeisterschaft
            //allgemeine Performances ohne festlegung extern und alle sportarten nehmen und
            //performances mit bestimmter Umgebung
            var jAthleten = StaticJsonStore.JBaseAthletes.Values.Where(
                a => cls.StartForBestList <= CompetitorHelper.GetClassAge(a, competition) &&
                CompetitorHelper.GetClassAge(a, competition) <= cls.EndForBestList &&
                competitor.Code != a.ExternalId && !competitor.BradaTroIds.Contains(a.ExternalId));
            // Mixed classes keep athletes of every gender; other classes keep only the class's
            // gender.
            if (cls.Gender != Dradetra.Athletics.Enums.Gender.Mixed) jAthleten = jAthleten.Where(a => a.Gender == cls.Gender).ToList();

            // Only the competition's own environment is searched here, with no indoor-to-outdoor
            // fallback as in the single-athlete lookup.
            var disciplines = jAthleten.SelectMany(v => v.Disciplines).Where(d => d.EventCode == entry.Round.Event.Short && d.Environment == environment);
            
            if (evcl != null)
            {
                if (evcl.HasHeight)
                {
                    // Keeps disciplines with the class's exact height or with none recorded. Every
                    // season best in every kept discipline is counted below, so one athlete can
                    // contribute several marks.
                    disciplines = disciplines.Where(d => d.HeightWeight == evcl.Height || d.HeightWeight == null).OrderByDescending(d => d.HeightWeight.HasValue);
                }
                else if (evcl.HasWeight)
                {
                    disciplines = disciplines.Where(d => d.HeightWeight == evcl.Weight || d.HeightWeight == null).OrderByDescending(d => d.HeightWeight.HasValue);
                }
            }
            // Only Seasonbest-type performances are compared; other performance types in the same
            // disciplines are ignored.
            var perf = disciplines.SelectMany(d => d.Performances).Where(p => p.Type == CompetitorPerformanceType.Seasonbest);

            // Parsed as isRun || (isTeamOrMultiEvent && NeedsAscendingOrder). Runs always rank
            // lower values first, and team or multi events do so only when their points table
            // needs ascending order. All other events rank higher values first.
            if (EventTypeHelper.isRun(entry.Round.Event.Type) || 
                EventTypeHelper.isTeamOrMultiEvent(entry.Round.Event.Type)
                    && PointTableHelper.NeedsAscendingOrder(entry.Round.Event.PointsTable)) //kleine ist besser
            {
                return perf.Count(s => s.Value < entry.Seasonbest) + 1;
            }
            else
            {
                return perf.Count(s => s.Value > entry.Seasonbest) + 1;
            }
        }

        /// <summary>
        /// Ranks using the entry's own class and competitor; either being null gives no rank.
        /// </summary>
        public static int? FindSeasonBestRankFromBaseData(this Entry entry)
        {
            if (entry.Class == null) return null;
            if (entry.Competitor == null) return null;
            return FindSeasonBestRankFromBaseData(entry, entry.Class, entry.Competitor);
        }

        /// <summary>
        /// Overwrites the value on the performance object returned by the lookup, so the change
        /// lands in the in-memory base data. Nothing happens when no season-best performance
        /// matches.
        /// </summary>
        public static void UpdateSeasonBest(this Entry entry, Class cls, Competitor comp, double value)
        {
            var perf = LookupBaseData(entry, cls, comp, CompetitorPerformanceType.Seasonbest, out _);
            if(perf != null)
            {
                perf.Value = value;
            }
        }

        /// <summary>
        /// BradaTro ids are tried before Code, and the first stored athlete matching any of the ids
        /// wins.
        /// </summary>
        public static resources.ExternalInterfaces.InternalFormats.BaseData.Competitor LookupCompetitor(Competitor comp)
        {
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor jAthlet = null;
            if (comp.BradaTroIds.Any())
            {
                jAthlet = StaticJsonStore.JBaseAthletes.Values.FirstOrDefault(jv => comp.BradaTroIds.Contains(jv.ExternalId));
            }

            // Code is used only when no BradaTro id matched and Code is not blank; when neither
            // matches, the result is null.
            if (jAthlet == null && !string.IsNullOrWhiteSpace(comp.Code))
            {
                jAthlet = StaticJsonStore.JBaseAthletes.Values.FirstOrDefault(jv => comp.Code == jv.ExternalId);
            }
            return jAthlet;
        }

        /// <summary>
        /// Resolves the entry's competitor to a stored athlete, then runs the discipline lookup on
        /// it; an unresolved athlete gives null.
        /// </summary>
        public static CompetitorPerformance LookupBaseData(this Entry entry,
            Class cls,
            Competitor comp,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor jAthlet = null;

            jAthlet = LookupCompetitor(comp);

            return LookupBaseData(entry, cls, jAthlet, type, out valueEnvironment, fallback);
        }

        /// <summary>
        /// Picks one discipline of the stored athlete and returns its performance of the requested
        /// type. The class serves only to find the event-class settings for height or weight. Null
        /// is returned when the entry, class or athlete is missing, or when the athlete has no
        /// disciplines.
        /// </summary>
        public static CompetitorPerformance LookupBaseData(this Entry entry,
            Class cls,
            resources.ExternalInterfaces.InternalFormats.BaseData.Competitor baseAthlete,
            CompetitorPerformanceType type,
            out Dradetra.Athletics.Enums.CompetitionEnvironment? valueEnvironment,
            bool fallback = false)
        {
            valueEnvironment = null;
            if (entry == null) return null;

            if (cls != null && baseAthlete != null && baseAthlete.Disciplines.Any())
            {
                var environment = entry.Round.Event.Competition.Environment;
                var evcl = entry.Round.Event.EventsClasses.FirstOrDefault(ec => ec.Class == cls);

                var disciplines = baseAthlete.Disciplines.Where(d => d.EventCode == entry.Round.Event.Short && d.Environment == environment);
                // An indoor competition with no indoor disciplines falls back to outdoor ones; an
                // outdoor competition never falls back to indoor.
                if(disciplines.IsNullOrEmtpy() && environment == Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor)
                {
                    disciplines = baseAthlete.Disciplines.Where(d => d.EventCode == entry.Round.Event.Short && d.Environment == Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor);
                }

                if (evcl != null)
                {
                    if (evcl.HasHeight)
                    {
                        // Height takes precedence over weight when both are set. Sorting recorded
                        // values first makes FirstOrDefault prefer the exact match. With recorded
                        // heights 0.84, none and 0.91 and a class height of 0.84, the 0.84
                        // discipline is kept first, the unrecorded one second, and 0.91 is
                        // dropped.
                        disciplines = disciplines.Where(d => d.HeightWeight == evcl.Height || d.HeightWeight == null).OrderByDescending(d => d.HeightWeight.HasValue);
                    }
                    else if (evcl.HasWeight)
                    {
                        disciplines = disciplines.Where(d => d.HeightWeight == evcl.Weight || d.HeightWeight == null).OrderByDescending(d => d.HeightWeight.HasValue);
                    }
                }                

                // Only this first discipline is searched, even when a later one holds the
                // requested performance type.
                var paramDisc = disciplines.FirstOrDefault();
               
                if (paramDisc != null)
                {
                    var compperf = paramDisc.Performances.FirstOrDefault(p => p.Type == type);
                    // With fallback on, the first stored performance of any type stands in when
                    // the requested type is absent.
                    if (compperf == null & fallback) {
                        compperf = paramDisc.Performances.FirstOrDefault();
                    }
                    if (compperf != null) {
                        // The reported environment follows the chosen discipline, so an indoor
                        // competition served from the outdoor fallback reports Outdoor.
                        valueEnvironment = paramDisc.Environment;
                        if (type == CompetitorPerformanceType.EntryValue)
                        {
                            // An outdoor entry mark is reported as indoor when any indoor discipline
                            // with the same event and class code holds an entry performance of equal
                            // value. With the double.Epsilon tolerance this is in effect an exact
                            // equality check.
                            if (valueEnvironment == Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor &&
                                    baseAthlete.Disciplines
                                        .Where(d => d.EventCode == paramDisc.EventCode && d.ClassCode == paramDisc.ClassCode && d.Environment == Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor)
                                        .Any(a => a.Performances
                                            .Where(p => p.Type == CompetitorPerformanceType.EntryValue)
                                            .Any(se => Math.Abs(se.Value - compperf.Value) < double.Epsilon)))
                            {
                                valueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor;
                            }
                        }

                        return compperf;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies entry value, season best and personal best from base data into the entry. Fields
        /// whose lookup finds nothing keep their earlier values.
        /// </summary>
        public static void SetAllEntryValues(this Entry entry, Class cls, Competitor comp)
        {
           //EntryValue

            var entryPerf = entry.LookupBaseData(cls, comp, CompetitorPerformanceType.EntryValue, out var entryEnv, true);
            if(entryPerf != null)
            {
                // The entry value is looked up with fallback on, so it may come from a performance
                // of another type when no entry value is stored.
                entry.EntryValue = entryPerf.Value;
                entry.EntryValueLocation = entryPerf.Competition;
                entry.EntryValueMoment = entryPerf.Date;
                if (entryEnv.HasValue)
                {
                    entry.EntryValueEnvironment = entryEnv.Value;
                }
            }

            //Seasonbest und Personalbest
            var sb = entry.LookupBaseDataValue(cls, comp, CompetitorPerformanceType.Seasonbest, out _);
            if (sb != null)
            {                
                // Seasonbest must be stored before ranking, because the rank method reads
                // entry.Seasonbest and returns null for values of zero or below.
                entry.Seasonbest = sb.Value;
                entry.SeasonBestRank = entry.FindSeasonBestRankFromBaseData(cls, comp);
            }

            // The personal best uses no fallback, so only a Personalbest-type performance is
            // copied.
            var pb = entry.LookupBaseData(cls, comp, CompetitorPerformanceType.Personalbest);
            if (pb != null)
            {
                entry.Personalbest = pb.Value;
                entry.PersonalBestMoment = pb.Date;
            }

        }

        /// <summary>
        /// Values below 0.0001, including zero and negatives, mean unset and give an empty string.
        /// Single-event runs are shown as times with two decimals, or with none for the "h" format.
        /// Other single events use the technical-result format, and team or multi events use plain
        /// ToString in the current culture.
        /// </summary>
        public static string EntryBestsValueToString(SingleEntry se, double value)
        {
            if (se?.Round?.Event == null) return "";
            if (value < 0.0001) return "";

            if (EventTypeHelper.isSingleEvent(se.Round.Event.Type))
            {
                if (EventTypeHelper.isRun(se.Round.Event.Type))
                {
                    if (se.Round.Event.ValueFormat == "h")
                    {
                        return TextHelper.GetTimeString(value, 0, se.Round.Event.ValueFormat);
                    }
                    return TextHelper.GetTimeString(value, 2, se.Round.Event.ValueFormat);
                }
                else
                {
                    return TextHelper.TechResultToString(value, se.Round.Event.ValueFormat);

                }
            }
            else
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Multi entries have no event-specific formatting: plain ToString, or an empty string for
        /// unset values.
        /// </summary>
        public static string EntryBestsValueToString(MultiEntry me, double value)
        {
            if (me?.Round?.Event == null) return "";
            if (value < 0.0001) return "";

            return value.ToString();
        }

        /// <summary>
        /// Dispatches on the runtime type; unknown subtypes give an empty string.
        /// </summary>
        public static string EntryBestsValueToString(Entry entry, double value)
        {
            if (entry is SingleEntry se) return EntryBestsValueToString(se, value);
            if (entry is MultiEntry me) return EntryBestsValueToString(me, value);
            return "";
        }

        public static string SeasonBestValueToString(Entry entry)
        {
            if (entry == null) return "";
            return EntryBestsValueToString(entry, entry.Seasonbest);
        }

        public static string PersonalBestValueToString(Entry entry)
        {
            if (entry == null) return "";
            return EntryBestsValueToString(entry, entry.Personalbest);
        }

        /// <summary>
        /// Differs from the bests formatting. Runs whose value format is meters or points use the
        /// technical format, and a manual entry value gets one decimal, which takes precedence over
        /// the "h" format.
        /// </summary>
        public static string EntryValueToString(SingleEntry se)
        {
            if (se?.Round?.Event == null) return "";
            if (se.EntryValue < 0.0001) return "";

            if (EventTypeHelper.isSingleEvent(se.Round.Event.Type))
            {
                if (EventTypeHelper.isRun(se.Round.Event.Type) && !se.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    if (se.EntryValueIsManual)
                    {
                        return TextHelper.GetTimeString(se.EntryValue, 1, se.Round.Event.ValueFormat);
                    }
                    if (se.Round.Event.ValueFormat=="h")
                    {
                        return TextHelper.GetTimeString(se.EntryValue, 0, se.Round.Event.ValueFormat);
                    }
                    return TextHelper.GetTimeString(se.EntryValue, 2, se.Round.Event.ValueFormat);
                }
                else
                {
                    return TextHelper.TechResultToString(se.EntryValue, se.Round.Event.ValueFormat);
                }
            }
            else
            {
                return se.EntryValue.ToString();
            }

        }

        public static string EntryValueToString(MultiEntry me)
        {
            if (me?.Round?.Event == null) return "";
            if (me.EntryValue < 0.0001) return "";

            return me.EntryValue.ToString();
        }

        /// <summary>
        /// Dispatches on the runtime type; unknown subtypes and null give an empty string.
        /// </summary>
        public static string EntryValueToString(Entry entry)
        {
            if (entry is SingleEntry se) return EntryValueToString(se);
            if (entry is MultiEntry me) return EntryValueToString(me);
            return "";
        }
    }
}
