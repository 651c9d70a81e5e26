/*
 * Builds the per-round description objects for throw/long-jump, race and height competitions in
 * the DradeZa model. Most builders create their object and copy shared round state through
 * SetBasisInformations: schedule status, final and pre-final flags, the combined-event flag and
 * next phases. The race builder sets those fields inline instead. Each builder then adds its own
 * fields, such as qualification marks, attempt counts, lap counts, ordered intermediates or a
 * height table. The heat-group variants start from the round's values, then replace the status and
 * add the current and next competitor taken from the group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    /// <summary>
    /// Class to generate overall information object for all competition types
    /// </summary>
    public partial class DradeZaGenerator
    {          
        #region helper
        private ThrowLongInformation GenerateThrowLongInformation(Round rd)
        {
            ThrowLongInformation ri = new ThrowLongInformation();
            SetBasisInformations(rd, ri);
            // A MinValue of zero or less leaves QualificationPerformance unset. A positive value
            // is written with invariant culture, so the decimal separator is always a dot: for
            // example, 7.5 becomes "07.50".
            if (rd.MinValue > 0)
            {
                ri.QualificationPerformance = rd.MinValue.ToString("00.00", CultureInfo.InvariantCulture);
            }
            ri.NoRounds = rd.Tries;
            // NoQualifiers is likewise left unset unless the round gives a positive count.
            if (rd.MinCompetitors > 0)
            {
                ri.NoQualifiers = rd.MinCompetitors;
            }
            return ri;
        }

        private ThrowLongInformation GenerateThrowLongInformation(HeatGroup hg)
        {
            // The round-level object is built first, so the group-level status set next overwrites
            // the round's status.
            ThrowLongInformation ri = GenerateThrowLongInformation(hg.Round);
            SetBasisInformations(hg, ri);
            if (hg.CurrentEntry != null)
            {
                // CurrentTry is zero-based and the model round is one-based, so CurrentTry 0
                // becomes Round 1. The competitor is wrapped in a one-element list.
                ri.CurrentCompetitor = new List<ThrowLongAttemptIndex> { new ThrowLongAttemptIndex(){ParticipantId = hg.CurrentEntry.Competitor.ObjId.ToString(), Round=hg.CurrentTry+1} } ;

            }
            if (hg.NextEntry != null)
            {
                ri.NextCompetitor = new List<ThrowLongAttemptIndex> { new ThrowLongAttemptIndex(){ParticipantId = hg.NextEntry.Competitor.ObjId.ToString(), Round=hg.NextTry+1} };
            }
            return ri;

        }
        private RaceInformation GenerateRaceInformation(Round rd)
        {
            RaceInformation ri = new RaceInformation();
            ri.ScheduleStatus = GetScheduleStatus(rd);
            ri.WithReactionTimes = rd.Event.UseFalseStart;
            if (rd.Event.CourseLength > 0)
            {
                ri.Distance = (int)rd.Event.CourseLength;
            }
            // The lane flag is "Y" for single set mode and "D" for double set mode. Every other
            // mode falls through to "N".
            if (rd.EffectiveSetMode == SetMode.Single)
            {
                ri.StartInLanes = "Y";
            }
            else if (rd.EffectiveSetMode == SetMode.Double)
            {
                ri.StartInLanes = "D";
            }
            else
            {
                ri.StartInLanes = "N";
            }
            // A round counts as final exactly when it has no next round, and IsPreFinal is always
            // the opposite.
            ri.IsFinal = rd.NextRound == null;
            ri.IsPartOfCombinedEvent = rd.Event.Children.Any();
            ri.IsPreFinal = rd.NextRound != null;
            ri.IsRoadRace = rd.Event.Type == EventType.Endurance || rd.Event.Type == EventType.EnduranceTeam;
            ri.NextPhases = GetNextPhaseFromRound(rd);
            ri.NoQualifiersByRank = rd.BestofHeat;
            ri.NoQualifiersByTime = rd.Fastest;
            // For non-endurance events, laps are the course length divided by the track length
            // (200 indoors, 400 otherwise), truncated to an integer. For example, 1500 m outdoors
            // gives 3, and 800 m indoors gives 4. Endurance events instead count the intermediates
            // flagged as laps.
            if (!rd.Event.Type.isEndurance())
            {
                // calculate number of laps... this is not beautiful but works
                int distTrackLen = rd.Event.DynamicCompetitionEnvironment == CompetitionEnvironment.Indoor ? 200 : 400;
                ri.NoLaps = (int)(rd.Event.CourseLength / (double)distTrackLen);
            }
            else
            {
                ri.NoLaps = rd.Event.TransponderIntermediates.Count(r => r.IsLap);
            }
            ri.NoIntermediates = rd.Event.TransponderIntermediates.Count();
            ri.Intermediates = new List<RaceIntermediateInformation>();
            foreach (var it in rd.Event.TransponderIntermediates.OrderBy(r => r.Distance))
            {
                var inter = new RaceIntermediateInformation();
                if (it.IsFinish)
                {
                    inter.Code = "F";
                    inter.Type = RaceIntermediateType.Finish;
                }
                else if (it.IsOfficial)
                {
                    if (rd.Event.Type.isEndurance())
                    {
                        inter.Type = RaceIntermediateType.RoadOfficial;
                    }
                    else
                    {
                        inter.Type = RaceIntermediateType.StadiumOfficial;
                    }
                    // The official number is the count of intermediates of the same type already
                    // added, plus one. For example, the third official stadium point gets
                    // NumberOfficial 3 and code "I3". Unofficial points use an "M" prefix with
                    // their own count.
                    inter.NumberOfficial = ri.Intermediates.Count(c => c.Type == inter.Type) + 1;
                    inter.Code = "I" + inter.NumberOfficial.ToString();
                }
                else
                {
                    // internal unofficial
                    if (rd.Event.Type.isEndurance())
                    {
                        inter.Type = RaceIntermediateType.RoadUnofficial;
                    }
                    else
                    {
                        inter.Type = RaceIntermediateType.StadiumUnofficial;
                    }
                    inter.Code = "M" + (ri.Intermediates.Count(c => c.Type == inter.Type) + 1).ToString();

                }
                inter.Name = it.Name;
                inter.Distance = it.Distance;
                // Number comes from DynamicOrder, not from the distance-sorted position, so the
                // two orders can differ.
                inter.Number = it.DynamicOrder + 1;

                ri.Intermediates.Add(inter);
            }

            return ri;

        }
        private HeightInformation GenerateHeightInformation(Round rd)
        {
            HeightInformation ri = new HeightInformation();
            SetBasisInformations(rd, ri);
            ri.ScheduleStatus = GetScheduleStatus(rd);
            ri.IsFinal= rd.NextRound == null;
            ri.IsPartOfCombinedEvent= rd.Event.Children.Any();
            ri.IsPreFinal = rd.NextRound != null;
            ri.NextPhases = GetNextPhaseFromRound(rd);
            if (rd.MinValue > 0)
            {
                ri.QualificationPerformance = rd.MinValue.ToString("00.00", CultureInfo.InvariantCulture);
            }
            // This try count is overwritten further down by the number of round heights, so the
            // heights count is the value that remains.
            ri.NoRounds = rd.Tries;
            if (rd.MinCompetitors > 0)
            {
                ri.NoQualifiers = rd.MinCompetitors;
            }
            ri.NoRounds = rd.GetRoundHeights().Count;
            ri.HeightTable = new List<string>();
            foreach (var he in rd.GetRoundHeights())
            {
                // Each height is formatted with two decimals in invariant culture, for example 2.1
                // becomes "2.10". The list follows the order returned by GetRoundHeights.
                ri.HeightTable.Add(he.Value.ToString("0.00", CultureInfo.InvariantCulture));
            }
           
            return ri;
        }
        private void SetBasisInformations(HeatGroup hg, BasicDradeZaInformation ri)
        {
            // The round-derived fields are set first; only the schedule status is then replaced
            // with the one derived from the heat group.
            SetBasisInformations(hg.Round,ri);
            ri.ScheduleStatus = GetScheduleStatus(hg);
        }
        private void SetBasisInformations(Round rd, BasicDradeZaInformation ri)
        {
            ri.ScheduleStatus = GetScheduleStatus(rd);
            ri.IsFinal = rd.NextRound == null;
            ri.IsPartOfCombinedEvent = rd.Event.Children.Any();
            ri.IsPreFinal = rd.NextRound != null;
            ri.NextPhases = GetNextPhaseFromRound(rd);
            
        }

        /// <summary>
        /// Every setup state, from RoundSet to StartlistOfficial, counts as Scheduled, and
        /// InProgress counts as Running. Finished, ResultsOfficial and CertificatePrinted all count
        /// as Finished, and any other state falls back to Unscheduled.
        /// </summary>
        private TournamentNodeStatus GetScheduleStatus(Round rd)
        {
            switch (rd.State)
            {
                case RoundState.RoundSet:
                    return TournamentNodeStatus.Scheduled;
                case RoundState.StartlistSetting:
                    return TournamentNodeStatus.Scheduled;
                case RoundState.StartlistSet:
                    return TournamentNodeStatus.Scheduled;
                case RoundState.StartlistOfficial:
                    return TournamentNodeStatus.Scheduled;
                case RoundState.InProgress:
                    return TournamentNodeStatus.Running;
                case RoundState.Finished:
                    return TournamentNodeStatus.Finished;
                case RoundState.ResultsOfficial:
                    return TournamentNodeStatus.Finished;
                case RoundState.CertificatePrinted:
                    return TournamentNodeStatus.Finished;
                default:
                    return TournamentNodeStatus.Unscheduled;
            }
        }


        #endregion
    }
}
