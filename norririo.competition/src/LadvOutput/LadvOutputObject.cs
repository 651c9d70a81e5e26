/*
 * Turns a Competition into a meetingresult tree holding clubs, athletes, event definitions and
 * rounds with their individual, relay, combined-event and team results. GenerateLadvOutput is the
 * entry point: it stores the status callback, requires a town, and fills the tree through the
 * build methods in initializer order, so events are built before rounds. Every element id is a
 * short prefix plus the object's ObjId, and references between elements reuse those ids.
 * buildRounds handles single events before team and combined events. Building single-event results
 * also records each individual and relay performance in two instance lists, and the later team and
 * combined-event steps search those lists to add references and mark counted points. Most problems
 * are reported through the status callback and skip only the affected item instead of stopping the
 * export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MoreLinq;
using norririo.competition.Ladv;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources.ExternalInterfaces.Ladv;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using Competitor = norririo.competition.Competitor;
using Club = norririo.competition.Club;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.LadvOutput
{
	/// <summary>
	/// Instance state links the build steps of one GenerateLadvOutput call. Nothing clears the
	/// performance lists, so a second call on the same instance still sees the performances from
	/// the first call.
	/// </summary>
	[Serializable]
	public class LadvOutputObject
	{
		/// <summary>
		/// Each prefix is joined to an ObjId to form an element id; for example, club 42 becomes
		/// "c42". A reference resolves only if it uses the same prefix as the element it points to.
		/// </summary>
		private const string CLUB_PREFIX = "c";
		private const string ATHLETE_PREFIX = "a";
		private const string EVENT_PREFIX = "e";
		private const string ROUND_PREFIX = "r";
		private const string HEATGROUP_PREFIX = "h";
		/// <summary>
		/// Heat-group performances get "i" ids. The team and combined-event steps search the
		/// performance lists for "i" plus the entry id, so only these ids are found there.
		/// </summary>
		private const string ENTRY_PREFIX = "i";
	    /// <summary>
	    /// Class-ranking performances built without a heat group get "ir". This keeps their ids
	    /// apart from the same entry's heat-group performance, and the "i" lookups never match
	    /// them.
	    /// </summary>
	    private const string ENTRY_ROUND_PREFIX = "ir";
		/// <summary>
		/// Combined-event entries are emitted with "m" ids, and team results for alternative
		/// evaluations reference those same ids.
		/// </summary>
		private const string MULTI_ENTRY_PREFIX = "m";
		private const string MULTI_HEAT_PREFIX = "mh";
		/// <summary>
		/// Alternative-evaluation events take "mkm" ids, and their rounds point at that id in their
		/// event field.
		/// </summary>
		private const string MKM_PREFIX = "mkm";
		private const string MKM_ROUND_PREFIX = "mkr";
		private const string AE_RESULT_PREFIX = "mkr";

		/// <summary>
		/// Every performance built for a single-event round is appended here, even when its round
		/// is later dropped for an unknown class code. The objects are shared with the round
		/// results, so a later change to evaluatedpoints also shows in rounds that were already
		/// built.
		/// </summary>
		private readonly List<individual> individualPerformances = new List<individual>();
        private readonly List<relay> relayPerformances = new List<relay>();
        
		/// <summary>
		/// Assigned in GenerateLadvOutput and called by the build methods to report messages with a
		/// level, so those methods depend on GenerateLadvOutput having set it first.
		/// </summary>
		private setStatusDelegate setStatus;

		/// <summary>
		/// Maps the four fail states to one-letter result codes: Can to "d", Dns to "b", Dnf to "a"
		/// and Dsq to "n". Any other state gives an empty string, and buildIndividialResults leaves
		/// out a performance whose result is empty.
		/// </summary>
		private string FailStateToCode(EntryState state)
		{
			switch (state)
			{
			    case EntryState.Can:
			        return "d";
			    case EntryState.Dns:
			        return "b";
			    case EntryState.Dnf:
			        return "a";
			    case EntryState.Dsq:
			        return "n";
			    default:
			        return "";
			}
		}


		/// <summary>
		/// Stores the callback, checks the town, then builds the result tree. Each part is produced
		/// by its own build method.
		/// </summary>
		public meetingresult GenerateLadvOutput(Competition comp, setStatusDelegate setStat)
		{
			setStatus = setStat;

			// A missing town is reported at level -1 and stops the export with LadvException
			// before anything is built.
			if (string.IsNullOrEmpty(comp.Town))
			{
				setStatus("LADV Export erfordert einen Wettkampfort", -1);
				throw new LadvException("Export wegen Fehler abgebrochen");
			}

			// Object initializer members are evaluated in the order written: clubs, athletes,
			// events, rounds. Status messages therefore arrive in that order, and the performance
			// lists are empty until buildRounds runs.
			return new meetingresult
			{
				begindate = comp.Start,
				enddate = comp.End,
				name = comp.Name,
				competitionnumber = comp.ExternalId,
				city = comp.Town,
				country = comp.Country,
				scope = "LANVITOR",
				generator = buildGenerator(comp),
				clubs = buildClubs(comp),
				athletes = buildAthletes(comp),
				events = buildEvents(comp),
				rounds = buildRounds(comp)
			};

		}

		/// <summary>
		/// findet die Altersklasse die in einer Runde alle gecheckten Klassen uneingeschränkt umfasst.
		/// </summary>
		/// <param name="classes"></param>
		/// <returns></returns>
		private string FindContainingClass(List<Class> classes)
		{
			// Null or empty input returns null. The team-round caller then skips the round
			// silently, and the alternative-evaluation caller reports it at level -1.
			if (classes == null || classes.Count == 0) return null;
			if (classes.Count == 1) return classes.FirstOrDefault().Short;

			// Gender stays Mixed unless every class has the same gender.
			Gender gender = Gender.Mixed;
			if (classes.All(c => c.Gender == Gender.Male)) gender = Gender.Male;
			if (classes.All(c => c.Gender == Gender.Female)) gender = Gender.Female;
			// Takes the widest age span. For example, male classes spanning 14–15 and 16–17 give
			// minAge 14 and maxAge 17, so the search below looks for a male global class running
			// exactly from 14 to 17.
			int minAge = classes.OrderBy(c => c.Start).FirstOrDefault().Start;
			int maxAge = classes.OrderByDescending(c => c.End).FirstOrDefault().End;
			norririo.jsondata.Class found =
				StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(jc =>
					jc.Gender == gender && jc.From == minAge && jc.To == maxAge);
			// With no exact match, the first class's short name is used. Count is at least two
			// here, so null only comes from the first check.
			if (found != null)
				return found.Shortname;
			else if (classes.Count > 0) return classes.FirstOrDefault().Short;
			else return null;
		}

		/// <summary>
		/// Builds one round per exported class and heat group, per class for combined events, per
		/// team event, and per team alternative evaluation. A round with no result items is never
		/// added.
		/// </summary>
		private List<round> buildRounds(Competition comp)
		{
			List<round> rounds = new List<round>();
			// OrderBy on a bool puts false first, so single events come before team and combined
			// events. The sort is stable and keeps comp.Events order within each group. Singles
			// must run first because their results fill the performance lists that the team and
			// combined-event steps search.
			foreach (Round rd in comp.Events.OrderBy(e => EventTypeHelper.isTeamOrMultiEvent(e.Type)).SelectMany(e => e.Rounds))
			{
				// Combined events produce one round per class, ranked by the class ranking of the
				// multi-entries.
				if (EventAndEvaluationTypeHelper.IsMultiEventWithoutKiLa(rd.Event.Type,rd.Event.EvaluationType))
				{
					foreach (Class cls in rd.Classes)
					{
						round r = new round();
						r.roundtype = roundType.FINAL;
						// Results are built before the class code check, so an unknown class code
						// only discards the round after its results were assembled.
						r.results = buildMultiRoundResults(rd, cls);
                        r.compositeevent = compositeEvent.NO;


                        // An empty code from the mapping table means the class has no known
                        // external code.
                        string ageclass = LadvClassMappingTable.GetLADVCode(cls.Short);
    				    if (string.IsNullOrEmpty(ageclass))
                        {
                            setStatus("Klassencode für LADV unbekannt: " + cls.Short, 0);
                            // An unknown class code skips only this class.
                            continue;
                        }
                        r.ageclass = ageclass;
						r.@event = EVENT_PREFIX + rd.Event.ObjId.ToString();

						// For example, event 7 with class short name X gives the id "mh7-X".
						r.id = MULTI_HEAT_PREFIX + rd.Event.ObjId.ToString() + "-" + cls.Short;
                        r.indoor = comp.Environment == CompetitionEnvironment.Indoor;
                        r.startofeventdate = rd.Date;
						r.startofeventtime = new DateTime(rd.Time.Ticks);
                        // A round whose class produced no exported results is dropped without a
                        // status message.
                        if(r.results.Items.Count > 0)
                        rounds.Add(r);
					}
					continue;
				}
                //team ohne Punkte wird als team champion chip ausgegeben
                if (EventTypeHelper.isTeamEventWithoutKiLa(rd.Event.Type))
				{
                    //versuche ein Alterklasse zu finden
                    //wenn keine gefunden ist - es muss natürlich überhaupt eine geben!
					string cls = FindContainingClass(rd.Classes);
					if (cls != null)
                    {

                        round r = new round();
					    r.roundtype = roundType.FINAL;
                        // Depends on the performance lists already filled by the single-event
                        // rounds processed earlier in this loop.
                        r.results = buildTeamRoundResults(rd);
					    r.compositeevent = compositeEvent.NO;

                        string ageclass = LadvClassMappingTable.GetLADVCode(cls);
				        if (string.IsNullOrEmpty(ageclass))
				        {
				            setStatus("Klassencode für LADV unbekannt: " + cls, 0);
				            // continue skips only this round; the rounds after it are still
				            // exported.
				            continue;
                        }
				        r.ageclass = ageclass;
					    r.@event = EVENT_PREFIX + rd.Event.ObjId.ToString();
					    // A team event yields a single round, so the event's ObjId is used for the
					    // id.
					    r.id = HEATGROUP_PREFIX + rd.Event.ObjId.ToString();
                        r.indoor = comp.Environment == CompetitionEnvironment.Indoor;

                        r.startofeventdate = rd.Date;
					    r.startofeventtime = new DateTime(rd.Time.Ticks);
                        if(r.results.Items.Count > 0)
                        rounds.Add(r);
                    }
                    continue;
				}


                //Einzel, nicht mehrkampf:
                if (EventAndEvaluationTypeHelper.IsSingleEventWithoutKiLa(rd.Event.Type, rd.Event.EvaluationType))
                {
                    // onlyOneRaceWithAllClasses adds an extra per-class round over the whole
                    // round. multipleHeatGroupsPerRaceIndicated writes the heat number to roundid,
                    // and multiplePoolsPerRaceIndicated writes it to pool. useClassRank places the
                    // per-heat rounds by class rank instead of group rank.
                    bool onlyOneRaceWithAllClasses = false;
                    bool multipleHeatGroupsPerRaceIndicated = false;
                    bool multiplePoolsPerRaceIndicated = false;
                    bool useClassRank = false;
                    // Round types not listed keep FINAL with every flag false. This gives one
                    // round per class and heat group, placed by group rank.
                    roundType roundtype = roundType.FINAL;
                    //generate roundtype
                    switch (rd.Type)
                    {
                        case RoundType.Run_IntermediateHeats:
                            roundtype = roundType.SEMIFINAL;
                            if (rd.HeatGroups.Count > 1)
                                multipleHeatGroupsPerRaceIndicated = true;
                            break;
                        // A final run as one heat group is placed by class rank. With several heat
                        // groups, a run only adds the combined round, while other events also
                        // number each group as a pool. For example, a run final with 3 heat groups
                        // gives, per class, 3 group-ranked rounds without roundid plus 1
                        // class-ranked round.
                        case RoundType.Final:
                            roundtype = roundType.FINAL;
                            if (rd.HeatGroups.Count == 1)
                                useClassRank = true;//single Race,
                            else if (rd.HeatGroups.Count > 1)
                            {
                                //more than one race. need to find out, if final race is run in classes, or seeded or per ks etc
                                if (EventTypeHelper.isRun(rd.Event.Type))
                                    onlyOneRaceWithAllClasses = true;
                                else
                                {
                                    multiplePoolsPerRaceIndicated = true;
                                    onlyOneRaceWithAllClasses = true;
                                }
                            }
                            break;
                        case RoundType.Run_PreliminaryHeats:
                            roundtype = roundType.HEAT;
                            if (rd.HeatGroups.Count > 1)
                                multipleHeatGroupsPerRaceIndicated = true;
                            break;
                        case RoundType.Run_ABFinal:
                            roundtype = roundType.FINAL;
                            if (rd.HeatGroups.Count > 1)
                                multipleHeatGroupsPerRaceIndicated = true;
                            break;
                        // Timed heats with several groups are numbered by roundid and also get the
                        // combined round that ranks all groups together.
                        case RoundType.Run_TimedHeats:
                            roundtype = roundType.TIMERACE;
                            if (rd.HeatGroups.Count == 1)
                                useClassRank = true;//one timeRace only
                            else if (rd.HeatGroups.Count > 1)
                            {
                                multipleHeatGroupsPerRaceIndicated = true;
                                onlyOneRaceWithAllClasses = true;
                            }
                            break;
                        // Technical final rounds with several groups are treated as pools of one
                        // competition, so the combined round carries the overall class ranking.
                        case RoundType.Tech_PreEndRound:
                            roundtype = roundType.FINAL;
                            if (rd.HeatGroups.Count == 1)
                                useClassRank = true; //single race
                            else if (rd.HeatGroups.Count > 1)
                            {
                                multiplePoolsPerRaceIndicated = true;
                                onlyOneRaceWithAllClasses = true;
                            }
                            break;
                        case RoundType.Tech_Qualification:
                            roundtype = roundType.QUALIFICATION;
                            if (rd.HeatGroups.Count == 1)
                                useClassRank = true;//single race
                            else if (rd.HeatGroups.Count > 1)
                            {
                                multiplePoolsPerRaceIndicated = true; //torn mit vorlauf
                                onlyOneRaceWithAllClasses = true;
                            }
                            break;
                    }

                    // Each class is crossed with each heat group, and the heat's ranking is
                    // filtered to that class.
                    foreach (Class cls in rd.Classes)
                    {
                        foreach (HeatGroup heatGroup in rd.HeatGroups)
                        {
                            round r = new round();
                            r.compositeevent = compositeEvent.NO;
                            // Results are built before the class code check, so their performances
                            // are already in the lists even if this round is then dropped.
                            r.results = buildRoundResults(rd, heatGroup, cls, useClassRank);

                            string ageclass = LadvClassMappingTable.GetLADVCode(cls.Short);
                            if (string.IsNullOrEmpty(ageclass))
                            {
                                setStatus("Klassencode für LADV unbekannt: " + cls.Short, 0);
                                // This break leaves only the heat-group loop; the combined block
                                // below still runs for this class.
                                break;
                            }
                            r.ageclass = ageclass;
                            r.@event = EVENT_PREFIX + rd.Event.ObjId.ToString();
                            // For example, heat group 12 with class short name X gives "h12-X".
                            r.id = HEATGROUP_PREFIX + heatGroup.ObjId.ToString() + "-" + cls.Short;
                            r.indoor = comp.Environment == CompetitionEnvironment.Indoor;
                            r.roundtype = roundtype;
                            if (multipleHeatGroupsPerRaceIndicated)
                                r.roundid = heatGroup.HeatNr;
                            if (multiplePoolsPerRaceIndicated)
                                r.pool = heatGroup.HeatNr;
                            r.startofeventdate = rd.Date;
                            r.startofeventtime = new DateTime(rd.Time.Ticks);
                            if (!string.IsNullOrWhiteSpace(heatGroup.ValidComment))
                                r.comment = heatGroup.ValidComment;
                            // Heat groups without entries of this class give empty results and no
                            // round.
                            if(r.results.Items.Count > 0)
                            rounds.Add(r);
                        }
                        // The combined round ranks this class over the whole round, independent of
                        // heat group.
                        if (onlyOneRaceWithAllClasses)
                        {
                            round r = new round();
                            r.compositeevent = compositeEvent.NO;
                            // A null heat group makes the builders use the class ranking, give
                            // "ir" ids and place by class rank.
                            r.results = buildRoundResults(rd, null, cls, true);

                            string ageclass = LadvClassMappingTable.GetLADVCode(cls.Short);
                            if (string.IsNullOrEmpty(ageclass))
                            {
                                setStatus("Klassencode für LADV unbekannt: " + cls.Short, 0);
                                // This break leaves the class loop, so the classes after this one
                                // in the round produce no rounds.
                                break;
                            }
                            r.ageclass = ageclass;
                            r.@event = EVENT_PREFIX + rd.Event.ObjId.ToString();
                            // Uses the round's ObjId, not a heat group's, so the id cannot
                            // coincide with a per-heat id from the "h" prefix.
                            r.id = ROUND_PREFIX + rd.ObjId.ToString() + "-" + cls.Short;
                            r.indoor = comp.Environment == CompetitionEnvironment.Indoor;
                            r.roundtype = roundtype;
                            if (multiplePoolsPerRaceIndicated)
                                r.pool = 0;
                            r.startofeventdate = rd.Date;
                            r.startofeventtime = new DateTime(rd.Time.Ticks);
                            if (!string.IsNullOrWhiteSpace(rd.ValidComment))
                                r.comment = rd.ValidComment;
                            if(r.results.Items.Count > 0)
                            rounds.Add(r);
                        }
                    }
                }
            }

			// Uses the same filter as buildEvents, so every round here points at an event element
			// emitted there.
			foreach (AlternativeEvaluation ae in comp.AlternativeEvaluations.Where(ae =>
				ae.Key == EvaluationKeyType.Team && ae.Type == EvaluationType.Multi_Event_Competition))
			{
				//find cls
				string cls = FindContainingClass(ae.Classes.ToList());
				if (string.IsNullOrEmpty(cls))
				{
					setStatus(
						"Keine Umschlussklasse für " +
						ae.Classes.ToDelimitedString(", ") +
						" gefunden", -1);
					continue;
						//FAIL. Match wird ausgelassen, und der Admin gewarnt. Can't help that
				}
				round r = new round();
				r.roundtype = roundType.FINAL;
				// Team points and ranks are computed by the alternative evaluation itself.
				r.results = buildMultiTeamResults(ae);
				r.compositeevent = compositeEvent.NO;
				string ageclass = LadvClassMappingTable.GetLADVCode(cls);
				if (string.IsNullOrEmpty(ageclass))
				{
					setStatus("Klassencode für LADV unbekannt: " + cls, 0);
					// continue skips only this evaluation; the ones that follow are still built.
					continue;
				}
				r.ageclass = ageclass;
				// Matches the "mkm" event id given to the same evaluation in buildEvents.
				r.@event = MKM_PREFIX + ae.ObjId.ToString();
				r.id = MKM_ROUND_PREFIX + ae.ObjId.ToString();
				r.indoor = comp.Environment == CompetitionEnvironment.Indoor;
				// Only the competition start date is set; no start time is given.
				r.startofeventdate = comp.Start;
				if (r.results.Items.Count > 0)
					rounds.Add(r);
			}

			return rounds;
		}

		/// <summary>
		/// Generates the teams, lets the evaluation compute their points and ranks, and lists each
		/// team with its club, points, rank and member references. Each team is added, whatever its
		/// points.
		/// </summary>
		private roundResults buildMultiTeamResults(AlternativeEvaluation ae)
		{
			roundResults results = new roundResults();
			results.Items = new List<object>();

			List<AeTeam> teams = ae.GenerateAeTeams();
            teams = ae.CalcAePointsAndRanks(teams);
			foreach (AeTeam team in teams)
			{
			    var combinedeventteam = new combinedeventteam();
			    // Team ids use AE_RESULT_PREFIX with the team's own ObjId.
			    combinedeventteam.id = AE_RESULT_PREFIX + team.ObjId.ToString();
			    combinedeventteam.club = CLUB_PREFIX + team.Club.ObjId.ToString();
			    // Up to two decimals without group separators, formatted in the current culture. For
			    // example, 12345.5 gives "12345.5" under an English culture.
			    combinedeventteam.result = String.Format( "{0:0.##}", team.Points);
			    combinedeventteam.place = team.Rank;
			    combinedeventteam.noncompetitive = false;
			    combinedeventteam.combinedeventreference = new List<combinedeventreference>();
			    foreach (MultiEntry child in team.Entries)
			    {
			        combinedeventreference reference = new combinedeventreference();
			        // Points at the "m" id that buildMultiRoundResults gives the member's
			        // combined-event entry.
			        reference.@ref = MULTI_ENTRY_PREFIX + child.ObjId.ToString();
			        combinedeventteam.combinedeventreference.Add(reference);
			    }
			    results.Items.Add(combinedeventteam);
			   
			}

			return results;
		}

        /// <summary>
        /// Ranks the event's multi-entries by their points and emits one team element per
        /// multi-entry. Each element references the entry's heat-group performances, and the
        /// performances that count are marked with evaluatedpoints.
        /// </summary>
        private roundResults buildTeamRoundResults(Round rd)
        {
            roundResults results = new roundResults();
            results.Items = new List<object>();
            //alle Einzel-, Staffelentries holen. Entries für Ankreuzungen müssen noch ausgetragen werden.
            //außerdem joker events in multiEntries eintragen
            foreach (var oe in rd.Event.MultiEntries.SelectMany(e => e.JokerEvents).Distinct()
                    .Where(je => je.Evt?.Entries != null)
                    .SelectMany(je => je.Evt.Entries).Distinct()) 
            { 

                oe.TeamRelations = oe.getTeamRelations();
            }
            // Caches each multi-entry's points in MultiPoints; the ranking below sorts on this
            // cached value.
            rd.Event.MultiEntries.ForEach(oe=> 
            { 
                oe.MultiPoints = oe.getMultiPoints();
            }
		        
		    );
            
            //sort Entries accordingly
            var relevantEntries = rd.Event.MultiEntries.OrderByDescending(e => e.MultiPoints).ToList();
            // Without multi-entries the results stay empty, and buildRounds drops the round.
            if (relevantEntries.Count == 0)
                return results;
            //calculate rank
            int cr = 1;
            MultiEntry greater = relevantEntries.FirstOrDefault();
            foreach (var entry in relevantEntries)
            {
                // Entries of type WE get no rank and do not use up a rank number.
                if (entry.Type == EntryType.WE)
                {
                    entry.Roundrank = null;
                    continue;
                }
                // An entry with the same points as the last ranked one copies its rank, but cr
                // still advances so the next distinct score skips the shared places.
                if (greater.MultiPoints == entry.MultiPoints && greater != entry)
                {
                    entry.Roundrank = greater.Roundrank;
                    cr++;
                }
                else
                {
                    entry.Roundrank = cr++;
                    greater = entry;
                }
            }

                       
            
            // Sorting by the null check puts ranked entries first, because false sorts before
            // true; they are then ordered by rank, and unranked entries come last.
            relevantEntries = relevantEntries.OrderBy(e => e.Roundrank == null).
                                              ThenBy(e => e.Roundrank).ToList();

            foreach (MultiEntry t in relevantEntries)
            {
                // Joker events are rebuilt before the points are recomputed. getMultiPoints fills
                // countedEntries with the entries that count toward the score.
                t.RebuildJokerEvents();
                List<Entry> countedEntries = new List<Entry>();
                List<Entry> unvalidEntries = new List<Entry>();
                double resultValue = t.getMultiPoints(ref countedEntries , ref unvalidEntries); //für me.. evaluierung

                // Only single entries with a heat group can have an "i" performance in the lists,
                // so only those are considered for references.
                List<Entry> singleEntries =
                    t.GetOrderedTeamEntries().Where(
                        ote =>
                        ote is SingleEntry &&
                        ((SingleEntry) ote).HeatGroup !=null).ToList().ToList();
                teamchampionchip teamChamp = new teamchampionchip();
                // Uses the literal "c", the same value as CLUB_PREFIX.
                teamChamp.club = "c" + t.Competitor.Club.ObjId.ToString();
                teamChamp.noncompetitive = false;
                // Unranked entries are output without a place.
                if (t.Roundrank.HasValue)
                    teamChamp.place = (int) t.Roundrank;
              
                // Invariant culture keeps the decimal point fixed; for example, 123.5 gives
                // "123.5" under any culture.
                teamChamp.points = resultValue.ToString(CultureInfo.InvariantCulture);
                teamChamp.resultreferences = new teamchampionchipResultreferences();
                foreach (Entry singleEntry in singleEntries)
                {
                    // Relay entries are searched in the relay list and others in the individual
                    // list. A reference is added only when the performance was exported.
                    if (singleEntry.Round.Event.IsRelayEvent)
                    {
                        //STAFFEL
                        relay relay =
                            relayPerformances.FirstOrDefault(ip => ip.id == ("i" + singleEntry.ObjId.ToString()));
                        if (relay != null)
                        {
                            relayreference reference = new relayreference();
                            reference.@ref = ENTRY_PREFIX + singleEntry.ObjId.ToString();
                            teamChamp.resultreferences.Items.Add(reference);
                        }
                    }
                    else
                    {
                        individual performance =
                            individualPerformances.FirstOrDefault(ip => ip.id == ("i" + singleEntry.ObjId.ToString()));
                        if (performance != null)
                        {
                            individualreference reference = new individualreference();
                            reference.@ref = ENTRY_PREFIX + singleEntry.ObjId.ToString();
                            teamChamp.resultreferences.Items.Add(reference);
                        }
                    }
                }
                
                //  zählende ranks setzen
                //individuelle
                foreach (Entry countedEntry in countedEntries)
                {
                    individual performance =
                            individualPerformances.FirstOrDefault(ip => ip.id == ("i" + countedEntry.ObjId.ToString()));
                    if (performance != null) performance.evaluatedpoints = performance.points;
                    else
                    {
                        relay relay =
                            relayPerformances.FirstOrDefault(ip => ip.id == ("i" + countedEntry.ObjId.ToString()));
                        if (relay != null) relay.evaluatedpoints = relay.points;
                    }
                }
                        results.Items.Add(teamChamp);
            }

          
            return results;
        }

		/// <summary>
		/// Emits one combined-event element per multi-entry of the class, with references to its
		/// discipline performances and either a fail code or its points.
		/// </summary>
		private roundResults buildMultiRoundResults(Round rd, Class cls)
		{
			roundResults results = new roundResults();
			results.Items = new List<object>();

      
            // Entries come in class-ranking order.
            List<MultiEntry> entries = rd.GetMultiClassRanking(cls, true).ToList();
			foreach (MultiEntry multiEntry in entries)
			{
				combinedevent combEvent = new combinedevent();
				combEvent.individualreference = new List<individualreference>();
				// Children are ordered by discipline order; a child with no linked event sorts as
				// -1, ahead of the others.
				foreach (MultiPoint child in multiEntry.Children.OrderBy(c => c.SingleEntry?.Round?.Event?.Order ?? - 1))
				{
					if (child.SingleEntry?.HeatGroup != null) //  nur! wenn die Leistung auch von einer HG durchgeführt wurde
					{
						individualreference reference = new individualreference();
						// The "i" id matches only heat-group performances recorded in the
						// performance lists.
						string refId = ENTRY_PREFIX + child.SingleEntry.ObjId.ToString();
						reference.@ref = refId;
						//wenn Leistung existiert, eintragen
						if (individualPerformances.FirstOrDefault(ip => ip.id == refId) != null)
							combEvent.individualreference.Add(reference);
						else if (relayPerformances.FirstOrDefault(ip => ip.id == refId) != null)
							combEvent.individualreference.Add(reference); //string Ref ist egal, welche Refs von ip und rp stimmen
						else
							setStatus("Konnte Leistung " + child.SingleEntry +
							          " nicht für MK " + multiEntry?.Round?.Event +
							          " finden. Leistung eingegeben?", 1);
					}
				}
				combEvent.athlete = ATHLETE_PREFIX + multiEntry.Competitor.ObjId.ToString();
				combEvent.id = MULTI_ENTRY_PREFIX + multiEntry.ObjId.ToString();
				// Entries of type WE are marked noncompetitive.
				combEvent.noncompetitive = multiEntry.Type == EntryType.WE;
				// Entries without a class rank get place 0.
				if (multiEntry.Classrank.HasValue)
					combEvent.place = multiEntry.Classrank.Value;
				else
					combEvent.place = 0;

				// A fail state takes precedence over points. An entry that has neither a fail
				// state nor positive points is not emitted.
				EntryState multiState = multiEntry.GetMultiState();
				if (EntryStateHelper.IsFailState(multiState))
				{
					combEvent.result = FailStateToCode(multiState);
					results.Items.Add(combEvent);
				}
				else if (multiEntry.MultiPoints > 0.0)
				{
					// ToString uses the current culture, unlike the invariant formatting of team
					// points.
					combEvent.result = multiEntry.MultiPoints.ToString();
					results.Items.Add(combEvent);
				}
			}

			return results;
		}

		/// <summary>
		/// Chooses the relay or individual builder by event type and also appends the performances
		/// to the matching instance list for later lookups.
		/// </summary>
		private roundResults buildRoundResults(Round rd, HeatGroup hg, Class cls, bool useClassRank)
		{
			roundResults results = new roundResults();
			results.Items = new List<object>();
			if (rd.Event.IsRelayEvent)
			{
				List<relay> performances = buildRelayResults(rd, hg, cls, useClassRank);
				results.Items.AddRange(performances);
                relayPerformances.AddRange(performances);
			}
			else
			{
				List<individual> performances = buildIndividialResults(rd, hg, cls, useClassRank);
                results.Items.AddRange(performances);
			    individualPerformances.AddRange(performances);
			}

			return results;
		}

        /// <summary>
        /// Builds one individual element per entry ranked in the heat group, or in the whole round
        /// when hg is null. An entry is kept only if its result string is non-empty.
        /// </summary>
        private List<individual> buildIndividialResults(Round rd, HeatGroup hg, Class cls, bool useClassRank)
        {
            List<individual> performances = new List<individual>();
            bool classRanking = false;

            List<SingleEntry> se = new List<SingleEntry>();
            // Without a heat group, the class ranking of the round is used, with "ir" ids and
            // class-rank places.
            if (hg == null)
            {
                classRanking = true;
                useClassRank = true;
                se = rd.GetSingleClassRanking(cls, true).ToList();
            }
            else
            {
                // Reference equality on Class keeps only this class's entries from the heat
                // ranking.
                se = hg.GetRanking(true).Where(e => e.Class == cls).ToList();
            }

            foreach (var e in se)
            {
                individual performance = new individual();
                // Attempts are written only when the competition is run in detailed mode.
                if (rd.Event.Competition.DetailedExecution)
                {
                    if (e.Round.Event.Type == EventType.HorizontalJump || e.Round.Event.Type == EventType.Throw)
                    {
                        performance.attempt = new List<attempt>();
                        // Each result becomes one attempt, numbered by its Order.
                        foreach (Result r in e.OrderedResults)
                        {
                            attempt att = new attempt();
                            att.number = r.Order;
                            // A non-positive value gives "x" only when it is -1.0; -2.0 and every
                            // other non-positive value give "-".
                            if (r.ResolutionValue <= 0.0)
                            {

                                if (Math.Abs(r.ResolutionValue - (-1.0)) < Double.Epsilon)
                                    att.result = "x";
                                else if (Math.Abs(r.ResolutionValue - (-2.0)) < Double.Epsilon)
                                    att.result = "-";
                                else
                                    att.result = "-";
                            }
                            else
                                att.result = r.ResolutionValue.ToString("F2");
                            if (r.Wind != null)
                                att.wind = r.Wind.Value.ToString("+0.0;-0.0;0.0");
                            performance.attempt.Add(att);
                        }
                    }

                    if (e.Round.Event.Type == EventType.VerticalJump)
                    {

                        performance.attempt = new List<attempt>();
                        // Attempt numbers start at 0 and run across all heights, not per height.
                        int n = 0;
                        foreach (Result r in e.OrderedResults)
                        {
                            // Each character of Highjumptries is one attempt at that height. For
                            // example, "XO" at one height and "XXX" at the next give attempts 0 to
                            // 4.
                            foreach (char key in r.Highjumptries)
                            {
                                attempt att = new attempt();
                                att.number = n++;
                                if (r.ResolutionValue <= 0.0)
                                    att.result = "-";
                                else
                                    att.result = r.ResolutionValue.ToString("F2");
                                // 'O' maps to O, 'X' maps to X, and any other character maps to P.
                                switch (key)
                                {
                                    case 'O':
                                        att.jump = jumpType.O;
                                        break;

                                    case 'X':
                                        att.jump = jumpType.X;
                                        break;

                                    default:
                                        att.jump = jumpType.P;
                                        break;
                                }
                                performance.attempt.Add(att);
                            }
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(e.Comment))
                    performance.comment = e.Comment;
                performance.athlete = ATHLETE_PREFIX + e.Competitor.ObjId.ToString();
                // Resolution 1 marks a hand time for any event type here; runs also strip the
                // marker below.
                if (e.Best != null)
                    performance.handtime = e.Best.Resolution == 1;
                // "ir" for class-ranking rows and "i" for heat-group rows; only the latter are
                // found by the team and combined-event lookups.
                if (classRanking) performance.id = ENTRY_ROUND_PREFIX + e.ObjId.ToString();
                else performance.id = ENTRY_PREFIX + e.ObjId.ToString();
                performance.noncompetitive = e.Type == EntryType.WE;
                // Places come from the group or class rank. A missing rank or a fail state gives
                // 0.
                if (!useClassRank)
                {
                    if (e.Grouprank != null && !e.HasFailState())
                        performance.place = (int) e.Grouprank;
                    else
                        performance.place = 0;
                }
                else if (useClassRank)
                    if (e.Classrank != null && !e.HasFailState())
                        performance.place = (int) e.Classrank;
                    else
                        performance.place = 0;

                // Qualification marks are written only for rounds before the event's last round.
                // Q, q and v are mapped, and any other mark is ignored.
                if ((e.Round != e.Round.Event.LastRound) && (!string.IsNullOrEmpty(e.Qualification)))
                    switch (e.Qualification)
                    {
                        case "Q":
                            performance.qualitype = qualiType.QPLACE;
                            break;

                        case "q":
                            performance.qualitype = qualiType.QTIME;
                            break;

                        case "v":
                            performance.qualitype = qualiType.PASSED;
                            break;
                    }
                // A fail state wins. Otherwise no best result gives "o", and a best result gives
                // its printed value.
                if (e.HasFailState())
                {
                    performance.result = FailStateToCode(e.State);
                }
                else if (e.Best == null)
                {
                    performance.result = "o";
                }
                else
                {
                    performance.result = e.Best.PrintString(true, false);
                    // A printed value equal to the localized not-marked text also becomes "o".
                    if (performance.result == "norririo.resources:printing:not_marked".GetLocalizedValue<string>())
                        performance.result = "o";
                    if (EventTypeHelper.isRun(rd.Event.Type))
                    {
                        // Hand times drop the "*" that PrintString adds, and the flag is set
                        // instead.
                        if (e.Best.Resolution == 1)
                        {
                            performance.handtime = true;
                            performance.result = performance.result.Replace("*", "");
                        }

                        // Runs take wind from the heat group, and only if the event records wind;
                        // other events take it from the best attempt.
                        if (e.HeatGroup.Wind != null && rd.Event.Wind)
                            performance.wind = e.HeatGroup.Wind.Value.ToString("+0.0;-0.0;0.0");
                    }
                    else
                    {
                        if (e.Best.Wind != null)
                            performance.wind = e.Best.Wind.Value.ToString("+0.0;-0.0;0.0");
                    }
                }

                // Points come from the first parent multi-point's multi-entry. Any exception here
                // leaves points unset, and the performance is still exported.
                try
                {
                    if (e.Parents != null && e.Parents.Count > 0)
                    {
                        MultiPoint point = e.Parents.FirstOrDefault();
                        if (point != null)
                        {
                            double pts = e.MultiPointsValue(point.MultiEntry);
                            performance.points = pts.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // An empty result, for example from an unmapped fail state, drops the performance.
                if (!string.IsNullOrEmpty(performance.result))
                    performances.Add(performance);
            }

            return performances;
        } 

		/// <summary>
		/// Builds one relay element per ranked entry, in the same way as the individual builder,
		/// with members and club added.
		/// </summary>
		private List<relay> buildRelayResults(Round rd, HeatGroup hg, Class cls, bool useClassRank)
		{
			List<relay> performances = new List<relay>();
			bool classRanking = false;
			List<SingleEntry> se = new List<SingleEntry>();
			if (hg == null)
			{
				classRanking = true;
				useClassRank = true;
				se = rd.GetSingleClassRanking(cls, true).ToList();
			}
			else
			{
				se = hg.GetRanking(true).Where(e => e.Class == cls).ToList();
			}
			foreach (SingleEntry e in se)
			{
				relay performance = new relay();
				performance.relaymember = new List<relaymember>();
				// Members are listed by their Order, which also becomes their position.
				foreach (RelayMember rel in e.RelayMembers.OrderBy(r => r.Order))
				{
					relaymember member = new relaymember();
					member.athlete = ATHLETE_PREFIX + rel.Competitor.ObjId.ToString();
					member.position = rel.Order;
					performance.relaymember.Add(member);
				}
				// A competitor without a club gives "c" alone, because appending null adds
				// nothing.
				performance.club = CLUB_PREFIX + e.Competitor.Club?.ObjId;
				if (classRanking) performance.id = ENTRY_ROUND_PREFIX + e.ObjId.ToString();
				else performance.id = ENTRY_PREFIX + e.ObjId.ToString();
				performance.noncompetitive = e.Type == EntryType.WE;
				// A relay number below 1 is raised to 1; for example, 0 becomes 1.
				performance.number = e.Competitor.RelayNumber;
				if (performance.number < 1)
					performance.number = 1;
				if (!string.IsNullOrWhiteSpace(e.Comment))
					performance.comment = e.Comment;
				if (!useClassRank)
				{
					if (e.Grouprank != null && !e.HasFailState())
						performance.place = (int) e.Grouprank;
					else
						performance.place = 0;
				}
				else if (useClassRank)
					if (e.Classrank != null && !e.HasFailState())
						performance.place = (int) e.Classrank;
					else
						performance.place = 0;
				if ((e.Round != e.Round.Event.LastRound) && (!string.IsNullOrEmpty(e.Qualification)))
					switch (e.Qualification)
					{
						case "Q":
							performance.qualitype = qualiType.QPLACE;
							break;

						case "q":
							performance.qualitype = qualiType.QTIME;
							break;

						case "v":
							performance.qualitype = qualiType.PASSED;
							break;
					}
				// Uses the same codes as FailStateToCode. Other fail states leave result null, so
				// the relay is dropped below.
				if (e.HasFailState())
				{
					switch (e.State)
					{
						case EntryState.Can:
							performance.result = "d";
							break;

						case EntryState.Dns:
							performance.result = "b";
							break;

						case EntryState.Dnf:
							performance.result = "a";
							break;

						case EntryState.Dsq:
							performance.result = "n";
							break;
					}
				}
				else if (e.Best != null)
				{
					performance.result = e.Best.PrintString(true, false);
					if (e.Best.Resolution == 1)
					{
						performance.handtime = true;
						performance.result = performance.result.Replace("*", "");
					}
				}
				try
				{
					if (e.Parents != null && e.Parents.Count > 0)
					{
						MultiPoint point = e.Parents.FirstOrDefault();
						if (point != null)
						{
							double pts = e.MultiPointsValue(point.MultiEntry);
							performance.points = pts.ToString();
						}
					}
				}
				catch (Exception)
				{
				}
				if (!string.IsNullOrEmpty(performance.result))
					performances.Add(performance);
			}

			return performances;
		}

        /// <summary>
        /// Emits one event per non-KiLa event, with a mapped code or a generated definition. It
        /// then adds one event per team alternative evaluation.
        /// </summary>
        private List<@event> buildEvents(Competition comp)
        {
            List<@event> events = new List<@event>();

            foreach (Event ev in comp.Events)
            {
                if (ev.IsKiLaEvent)
                    continue;
                @event e = new @event();
                e.id = EVENT_PREFIX + ev.ObjId.ToString();
                // The first mapping whose name matches the event short name ignoring case wins;
                // the environment is not checked for these events.
                LadvEventMapping ladvEv = LadvEventMappingTable.eventcodeMap.FirstOrDefault(
                       (ec) => string.Equals(ec.Norririo, ev.Short, StringComparison.OrdinalIgnoreCase));
                if (ladvEv != null )
                    e.code = ladvEv.Ladv;
                else//else eventdefinition
                {
                    // Unmapped events are reported at level 1 and described by a generated
                    // definition instead.
                    setStatus("Bewerb " + ev.Short + " nicht von LADV spezifiziert, generiere manuelle Definition", 1);
                    eventdefinition ed = new eventdefinition();
                    ed.name = ev.Name;
                    ed.shortname = ev.Short;
                    // For a type that is both multi and team, the later team check wins and
                    // TEAMCHAMPIONCHIP is kept.
                    if (EventTypeHelper.isTeamOrMultiEvent(ev.Type))
                    {
                        if (ev.Type == EventType.Multi)
                            ed.type = eventType.COMBINEDEVENT;
                        if (EventTypeHelper.isTeamEvent(ev.Type))
                            ed.type = eventType.TEAMCHAMPIONCHIP;
                        ed.members = ev.EvaluatedMembers;
                        ed.attempts = 0;
                        ed.formattype = eventFormatType.POINTS;
                        // Child events are referenced in their Order, with the child's day and
                        // display position.
                        foreach (var c in ev.Children.OrderBy(c => c.Order))
                        {
                            eventreference erfc = new eventreference();
                            erfc.@ref = EVENT_PREFIX + c.Child.ObjId.ToString();
                            erfc.day = c.Child.Day;
                            erfc.position = c.DisplayOrder;
                            ed.eventreference.Add(erfc);
                        }
                    }
                    else if (ev.Type == EventType.HorizontalJump || ev.Type == EventType.Throw)
                    {
                        ed.type = eventType.INDIVIDUAL;
                        if (ev.ValueFormatIsPoints)
                            ed.formattype = eventFormatType.POINTS;
                        else
                        {
                            ed.formattype = eventFormatType.METRIC;
                            ed.subformattype = eventSubFormatType.METERWITHCM;
                        }
                        // Attempts come from the first round's Tries.
                        ed.attempts = ev.FirstRound.Tries;
                        if (ev.Type == EventType.Throw)
                        {
                            try
                            {
                                // Any exception here, for example when the event has no class,
                                // leaves both variation fields unset.
                                ed.variation1 = (int)ev.EventsClasses.FirstOrDefault().Weight;
                                ed.variationtype = variationType.G;
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    else if (EventTypeHelper.isRun(ev.Type))
                    {
                        ed.type = eventType.INDIVIDUAL;
                        // Value format letters select the time or distance format. "s" and "m"
                        // give the same subformat, and any other letter leaves formattype unset.
                        switch (ev.ValueFormat)
                        {
                            case "d":
                                ed.formattype = eventFormatType.METRIC;
                                ed.subformattype = eventSubFormatType.METERWITHOUTCM;
                                break;
                            case "p":
                                ed.formattype = eventFormatType.POINTS;
                                break;
                            case "s":
                                ed.formattype = eventFormatType.TIME;
                                ed.subformattype = eventSubFormatType.TIMESHORT;
                                break;
                            case "m":
                                ed.formattype = eventFormatType.TIME;
                                ed.subformattype = eventSubFormatType.TIMESHORT;
                                break;
                            case "h":
                                ed.formattype = eventFormatType.TIME;
                                ed.subformattype = eventSubFormatType.TIMELONG;
                                break;
                        }
                        // Relays keep the run format but change type to RELAY.
                        if (ev.IsRelayEvent)
                            ed.type = eventType.RELAY;
                        if (ev.Type == EventType.HurdleRun)
                        {
                            try
                            {
                                ed.variation1 = (int)ev.EventsClasses.FirstOrDefault().Height;
                                ed.variationtype = variationType.CM;
                            }
                            catch (Exception)
                            {

                            }
                        }
                        ed.attempts = 1;
                    }
                    else if (ev.Type == EventType.VerticalJump)
                    {
                        // Vertical jumps set only type and attempts 0; no format type is given.
                        ed.type = eventType.INDIVIDUAL;
                        ed.attempts = 0;
                    }
                    e.eventdefinition = ed;
                }
                events.Add(e);
            }
            // For these events, the mapping must also match the competition environment. Without a
            // match, the event is emitted with neither code nor definition.
            foreach (AlternativeEvaluation mkmae in comp.AlternativeEvaluations.Where(ae =>
                ae.Key == EvaluationKeyType.Team && ae.Type == EvaluationType.Multi_Event_Competition))
            {
                @event e = new @event();
                e.id = MKM_PREFIX + mkmae.ObjId.ToString();
                LadvEventMapping ladvEv = LadvEventMappingTable.eventcodeMap.FirstOrDefault(
                       (ec) => string.Equals(ec.Norririo, mkmae.Code, StringComparison.OrdinalIgnoreCase) &&
                       ec.EnvironmentMatches(comp.Environment));
                if (ladvEv != null)
                    e.code = ladvEv.Ladv;
                events.Add(e);
            }
            return events;
        }

        private generator buildGenerator(Competition comp)
        {
            return new generator()
            {
                website = "http://www.dradetra.at",
                vendor = "DRADETRA",
                programname = "Track and Field",
                programversion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString()
            };
        }

        /// <summary>
        /// Emits one athlete per single-type competitor that has a club and a last name.
        /// </summary>
        private List<athlete> buildAthletes(Competition comp)
        {
            var athletes = new List<athlete>();
            foreach (Competitor c in comp.Competitors.Where(c=>c.Type == CompetitorType.Single))
            {
                try
                {
                    // Reported at level -1, but only this competitor is skipped and the export
                    // continues.
                    if (c.Club == null || string.IsNullOrEmpty(c.Lastname))
                    {
                        setStatus("Athlet " + c + " hat keinen Verein. LADV übernimmt keine Vereinslosen Athleten, bitte korrigieren!", -1);
                        continue;
                    }
                    var athl = new athlete()
                    {
                        club = CLUB_PREFIX + c.Club.ObjId,
                        country = c.Nation.Length > 3 ? c.Nation.Substring(0, 3) : c.Nation,
                        dateofbirth = (c.Yob > 0 && c.Mob > 0 && c.Dob > 0) ? new DateTime(c.Yob, c.Mob, c.Dob) : new DateTime(),
                        id = ATHLETE_PREFIX + c.ObjId,
                        lastname = c.Lastname,
                        forename = c.Firstname
                    };
                    int licNum;
                    // The licence number is set only when Code parses as an int.
                    if (int.TryParse(c.Code, out licNum))
                        athl.licencenumber = licNum;
                    athl.number = c.NumericBib;
                    // Mixed is exported as M, the same as Male.
                    switch (c.Gender)
                    {
                        case Gender.Female:
                            athl.sex = sex.W;
                            break;

                        case Gender.Male:
                            athl.sex = sex.M;
                            break;
                        case Gender.Mixed:
                            athl.sex = sex.M;
                            break;
                    }
                    athl.yearofbirth = c.Yob;
                    athletes.Add(athl);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            return athletes;
        }

        /// <summary>
        /// Emits one club element per club in the competition, as club type with country, optional
        /// number and region.
        /// </summary>
        private List<club> buildClubs(Competition comp)
        {
            List<club> clubs = new List<club>();
            foreach (Club c in comp.Clubs)
            {
                club cl = new club();
                cl.country = c.Nation.Length > 3 ? c.Nation.Substring(0, 3) : c.Nation;
                cl.id = CLUB_PREFIX + c.ObjId.ToString();
                int clubNr;
                // A non-numeric club code leaves number unset.
                if (int.TryParse(c.Code, out clubNr))
                    cl.number = clubNr;
                if (!string.IsNullOrEmpty(c.Region))
                    cl.region = c.Region;
                cl.name = c.Name;
                cl.type = clubType.CLUB;
                clubs.Add(cl);
            }
            return clubs;
        }
	}
}
