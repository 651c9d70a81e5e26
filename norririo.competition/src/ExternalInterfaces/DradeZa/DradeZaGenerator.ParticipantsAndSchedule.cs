/*
 * Converts a Competition into the two DradeZa export documents: a participants list and a schedule
 * tree. GenerateParticipants maps single competitors to athletes and team competitors to teams,
 * converting each entry with EventRegistrationFromEntry. GenerateSchedule walks single events down
 * through rounds and heat groups, adding event nodes and a flat, ordered schedule of phases, units
 * and medal ceremonies. It then appends cup nodes from Cup events and from qualifying alternative
 * evaluations. Both methods only read the competition and return newly built roots.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using static System.Net.Mime.MediaTypeNames;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    public partial class DradeZaGenerator
    {
        /// <summary>
        /// Each single competitor becomes one athlete and each team competitor one team;
        /// competitors of any other type are skipped.
        /// </summary>
        public ParticipantsRoot GenerateParticipants(Competition comp)
        {
            ParticipantsRoot participantsRoot = new ParticipantsRoot();
            participantsRoot.DocumentKey = "ATH-------------------------------";
            participantsRoot.DocumentKeyType = DocumentKeyType.Competition;
            //Athletes
            participantsRoot.Athletes = new List<AthleteParticipant>();
            foreach (var c in comp.Competitors.Where(c => c.Type == CompetitorType.Single))
            {
                var ath = new AthleteParticipant();
                participantsRoot.Athletes.Add(ath);
                ath.Bib = c.Bib;
                // The full date is written only when a month or day is known. For example, Yob
                // 1998, Mob 3 and Dob 7 give "1998-03-07". When both are 0, only BirthYear is set.
                if (c.Mob > 0 || c.Dob > 0)
                    ath.BirthDate = $"{c.Yob}-{c.Mob.ToString("D2")}-{c.Dob.ToString("D2")}";
                ath.BirthYear = c.Yob;
                ath.Entries = new List<EventRegistration>();
                foreach (var entry in c.Entries)
                {
                    ath.Entries.Add(EventRegistrationFromEntry(entry));
                }
                // Relay participations are added after the competitor's own entries, so an
                // athlete's entry list holds individual events first and relay legs last.
                var singleEntries = c.getRelayParticipations();
                if (singleEntries.Any())
                {
                    foreach (var se in singleEntries)
                    {
                        ath.Entries.Add(EventRegistrationFromEntry(se));
                    }
                }
                ath.FederationId = c.WorldAthleticsId;
                ath.FirstName = c.Firstname;
                // For athletes with this flag, only the first character of the last name is
                // exported, so "Muster" becomes "M".
                if (c.IsU12GermanGdprAthlete)
                    ath.LastName = c.Lastname.Substring(0, 1);
                else
                    ath.LastName = c.Lastname;
                // Every gender other than Male is exported as "W" for athletes.
                ath.GenderId = c.Gender == Gender.Male ? "M" : "W";
                ath.Id = c.ObjId.ToString();
                ath.LocalFirstName = c.SecondaryFirstname;
                ath.LocalLastName = c.SecondaryLastname;
                ath.Names = new AthleteParticipantNames();
                // Each name variant stays null when ExtraNames or that variant is missing, because
                // of the null-conditional chain.
                ath.Names.PRINT = c.ExtraNames?.Print?.ToDradeZa();
                ath.Names.SCB = c.ExtraNames?.DisplayBoard?.ToDradeZa();
                ath.Names.TVG = c.ExtraNames?.DradeZa_TVGfx?.ToDradeZa();
                ath.Nationality = c.Nation;
                // The organization is the club's nation, not the athlete's own Nation, and is null
                // for competitors without a club.
                ath.OrganizationId = c.Club?.Nation;
                ath.Status = ParticipantStatus.Active;
            }
            //Teams
            participantsRoot.Teams = new List<TeamParticipant>();
            foreach (var c in comp.Competitors.Where(c => c.Type == CompetitorType.Team))
            {
                var team = new TeamParticipant();
                participantsRoot.Teams.Add(team);
                team.Entries = new List<EventRegistration>();
                foreach (var entry in c.Entries)
                {
                    team.Entries.Add(EventRegistrationFromEntry(entry));
                }
                // Teams add a third code: Male gives "M", Mixed gives "X", and everything else
                // gives "W".
                team.GenderId = c.Gender == Gender.Male ? "M" : c.Gender == Gender.Mixed ? "X" : "W";
                team.Id = c.ObjId.ToString();
                // Teams store their name in Lastname, so Name and LocalLastName get the same
                // value.
                team.Name = c.Lastname;
                team.LocalLastName = c.Lastname;
                team.Names = new AthleteParticipantNames();
                team.Names.PRINT = c.ExtraNames?.Print?.ToDradeZa();
                team.Names.SCB = c.ExtraNames?.DisplayBoard?.ToDradeZa();
                team.Names.TVG = c.ExtraNames?.DradeZa_TVGfx?.ToDradeZa();
                team.OrganizationId = c.Club?.Nation;
                team.Status = ParticipantStatus.Active;
                team.TeamType = "ORG";
            }
            return participantsRoot;
        }

        /// <summary>
        /// Builds the schedule document. Schedule is one flat list in which each round's phase is
        /// followed by its heat-group units, and the event's medal ceremony comes after all its
        /// rounds.
        /// </summary>
        public TournamentNodeRoot GenerateSchedule(Competition comp)
        {
            TournamentNodeRoot scheduleRoot = new TournamentNodeRoot();
            scheduleRoot.DocumentKey = "ATH-------------------------------";
            scheduleRoot.DocumentKeyType = DocumentKeyType.Competition;
            scheduleRoot.Events = new List<TournamentNode>();
            scheduleRoot.Schedule = new List<TournamentNode>();
            scheduleRoot.Cups = new List<TournamentNode>();

            // Only single-type events that have at least one class are scheduled here; cups are
            // handled separately below.
            foreach (Event e in comp.Events.Where(c => c.Classes != null && c.Classes.Any()).Where(c => EventTypeHelper.isSingleEvent(c.Type)))
            {
                try
                {
                    // The event node is caught on its own, so a failure there is logged and the
                    // event's rounds are still scheduled.
                    try
                    {
                        TournamentNode eventNode = BuildTournamentFromEvent(e);
                        scheduleRoot.Events.Add(eventNode);
                    }
                    catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to generate Tournament Node for Event {e}" + $"Error: {ex}", GlobalLogLevel.Error); }
                    foreach (Round r in e.Rounds)
                    {
                        // A phase that fails to build is logged and left out, but its heat groups
                        // are still tried. Their units then appear in Schedule without a preceding
                        // phase.
                        try
                        {
                            TournamentNode phase = BuildPhaseFromRound(r);
                            scheduleRoot.Schedule.Add(phase);
                        }
                        catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to generate Tournament Phase for Round {r}" + $" Error: {ex}", GlobalLogLevel.Error); }
                        foreach (HeatGroup hg in r.HeatGroups)
                        {
                            try
                            {
                                TournamentNode unit = BuildUnitFromHeatgroup(hg);
                                scheduleRoot.Schedule.Add(unit);
                            }
                            catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to generate Tournament Unit for Heatgroup {hg}" + $"in Event {e}" + $" Error: {ex}", GlobalLogLevel.Error); }
                        }
                    }
                    // A failure in the ceremony, or in walking rounds and heat groups, reaches the
                    // outer catch. That skips the rest of this event only.
                    if (e.IsMedalEvent)
                    {
                        TournamentNode ceremony = BuildMedalCeremonyFromEvent(e);
                        scheduleRoot.Schedule.Add(ceremony);
                    }
                }
                catch (Exception ex) { GlobalListener.Instance.NotifyGlobalLog(this, $"Error Schedule Event {e}" + $"Error: {ex}", GlobalLogLevel.Error); }
            }
            // Cup building has no catch, so an exception here propagates out of GenerateSchedule.
            foreach (Event e in comp.Events.Where(c => c.Classes != null && c.Classes.Any()).Where(e => e.Type == EventType.Cup))
            {
                scheduleRoot.Cups.Add(BuildCupNodeFromEvent(e));
            }
            // Only free evaluations with classes and exactly one event qualify. That event must
            // have the short name "CL".
            foreach (AlternativeEvaluation ae in comp.AlternativeEvaluations.Where(c => c.Classes != null && c.Classes.Any()).Where(ae => ae.Key == EvaluationKeyType.FreeEval && ae.Events.Count() == 1))
            {
                if (ae.Events.FirstOrDefault().InternationalShort == "CL")
                {
                    // A qualifying evaluation adds both a cup node and an event node. Its ceremony
                    // comes after all single-event entries in Schedule.
                    scheduleRoot.Cups.Add(BuildCupNodeFromAltEval(ae));
                    scheduleRoot.Events.Add(BuildEventCupNodeFromAltEval(ae));
                    if (ae.IsMedalEvent)
                    {
                        TournamentNode ceremony = BuildMedalCeremonyFromAlternativeEvaluation(ae);
                        scheduleRoot.Schedule.Add(ceremony);
                    }
                }
            }
            // Sessions is always returned as an empty list.
            scheduleRoot.Sessions = new List<TournamentNode>();
            return scheduleRoot;
        }
    }
}
