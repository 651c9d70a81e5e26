/*
 * Builds TournamentNode records for the DradeZa output from either a single Event or an
 * AlternativeEvaluation, producing cup nodes or event nodes. The builders share one pattern: the
 * Id comes from _odfMapper.GetCodeForTeamRanking, every node is Scheduled with a Gold medal type,
 * and each name variant is converted with ToDradeZa when present and left null otherwise. The
 * alternative-evaluation builders also take their CupType from the evaluation's type and
 * calculation.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    public partial class DradeZaGenerator
    {
        /// <summary>
        /// Cup node for a whole event, with CupType always MultiEventPointsByPerf and both event
        /// types Undefined.
        /// </summary>
        TournamentNode BuildCupNodeFromEvent(Event ev)
        {
            return new TournamentNode
            {
                Id = _odfMapper.GetCodeForTeamRanking(ev),
                Type = TournamentNodeType.Cup,
                EventType = AthEventType.Undefined,
                DetailedEventType = AthDetailedEventType.Undefined,
                CupType = CupType.MultiEventPointsByPerf,
                ScheduleStatus = TournamentNodeStatus.Scheduled,
                MedalType = MedalType.Gold,
                Names = new TournamentNodeNames
                {
                    PRINT = ev.ExtraNames?.Print?.ToDradeZa(),
                    TVG = ev.ExtraNames?.DradeZa_TVGfx?.ToDradeZa(),
                    FULL = ev.ExtraNames?.Full?.ToDradeZa()
                }
            };
        }

        /// <summary>
        /// Cup node for an alternative evaluation, identified by its first event; FirstOrDefault
        /// passes null to the mapper when Events is empty.
        /// </summary>
        TournamentNode BuildCupNodeFromAltEval(AlternativeEvaluation ae)
        {
            var node = new TournamentNode
            {
                Id = _odfMapper.GetCodeForTeamRanking(ae.Events.FirstOrDefault()),
                Type = TournamentNodeType.Cup,
                DetailedEventType = AthDetailedEventType.Undefined,
                EventType = AthEventType.Undefined,
                ScheduleStatus = TournamentNodeStatus.Scheduled,
                MedalType = MedalType.Gold,
                Names = new TournamentNodeNames
                {
                    PRINT = ae.ExtraNames?.Print?.ToDradeZa(),
                    TVG = ae.ExtraNames?.DradeZa_TVGfx?.ToDradeZa(),
                    FULL = ae.ExtraNames?.Full?.ToDradeZa()
                }
            };

            // CupType is only set for Endurance_Event_Competition; any other evaluation type
            // leaves it unassigned here.
            switch (ae.Type)
            {
                case EvaluationType.Endurance_Event_Competition:
                {
                    // Time maps to SingleEventTimes and Rank to SingleEventRanks; any other
                    // calculation throws, so an endurance node never comes back without a cup
                    // type.
                    switch (ae.Calculation)
                    {
                        case EvaluationCalculation.Time:
                            node.CupType = CupType.SingleEventTimes;

                            break;
                        case EvaluationCalculation.Rank:
                            node.CupType = CupType.SingleEventRanks;

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                }
            }

            // NameNoGender takes the raw full name before ToDradeZa conversion, and is null
            // when ExtraNames or Full is missing.
            node.NameNoGender = ae.ExtraNames?.Full?.Name;
            return node;
        }

        /// <summary>
        /// Same inputs as BuildCupNodeFromAltEval, but the node is typed Event and takes its event
        /// types from the first event instead of Undefined.
        /// </summary>
        TournamentNode BuildEventCupNodeFromAltEval(AlternativeEvaluation ae)
        {
            var node = new TournamentNode
            {
                Id = _odfMapper.GetCodeForTeamRanking(ae.Events.FirstOrDefault()),
                Type = TournamentNodeType.Event,
                ScheduleStatus = TournamentNodeStatus.Scheduled,
                MedalType = MedalType.Gold,
                Names = new TournamentNodeNames
                {
                    PRINT = ae.ExtraNames?.Print?.ToDradeZa(),
                    TVG = ae.ExtraNames?.DradeZa_TVGfx?.ToDradeZa(),
                    FULL = ae.ExtraNames?.Full?.ToDradeZa()
                }
            };
            // The first event of the evaluation stands for the whole evaluation when the event
            // type is filled in.
            SetTournamentNodeEventType(node, ae.Events.FirstOrDefault());
            switch (ae.Type)
            {
                case EvaluationType.Endurance_Event_Competition:
                {
                    // Same Time/Rank mapping and same exception as the cup variant, so both
                    // builders give one evaluation the same CupType.
                    switch (ae.Calculation)
                    {
                        case EvaluationCalculation.Time:
                            node.CupType = CupType.SingleEventTimes;
                            break;
                        case EvaluationCalculation.Rank:
                            node.CupType = CupType.SingleEventRanks;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                }
            }

            node.NameNoGender = ae.ExtraNames?.Full?.Name;
            return node;
        }
    }
}
