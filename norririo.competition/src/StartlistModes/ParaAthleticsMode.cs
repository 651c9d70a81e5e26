/*
 * Seeds para-athletics lane races in which a visually impaired runner's guide takes a lane of its
 * own. SetHeatGroups turns each entry into a start slot, adds a second slot for the first guide of
 * an entry that has guides, and uses the slot count for both the capacity check and the
 * distribution. Lane patterns that account for guides are chosen when any class in the round is
 * visually impaired. Heats of non-final rounds are then put in random order.
 */
using System;
using norririo.resources.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.StartlistModes
{
    [Serializable]
    public class ParaAthleticsMode : IStartlistMode
    {
        public ParaAthleticsMode()
        {
            Name = "norririo.resources:ui:para_athletics_mode".GetLocalizedValue<string>();
        }

        public string InternalName
        {
            get { return "ParaAthletics"; }
        }

        public bool isCompetitionApplicable(Competition competition)
        {
            return competition != null && competition.ContainsParaAthletics;
        }

        public bool isRunApplicable
        {
            get { return true; }
        }

        public bool isTechApplicable
        {
            get { return false; }
        }

        public bool setsEntryOrder
        {
            get { return false; }
        }

        public bool setsHeatOrder
        {
            get { return true; }
        }

        public bool setsFreeInnerlane
        {
            get { return false; }
        }

        public EntryValueSelection? forcedEntryValueSelection(Round rd)
        {
            return null;
        }

        public string Name { get; set; }

        public bool isRoundApplicable(Round destination)
        {
            if (!destination.Event.Type.isRun())
            {
                return false;
            }

            // Events with no usable lane after blocking, or with more than 16 lanes, are rejected.
            if (destination.Event.AvailableLanesWithBlockedLanes < 1 || destination.Event.AvailableLanes > 16)
            {
                return false;
            }

            if (!destination.Event.Competition.ContainsParaAthletics)
            {
                return false;
            }

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            List<ModePatternHelper.StartEntrySlot> ses = new List<ModePatternHelper.StartEntrySlot>();
            foreach (SingleEntry e in entries)
            {
                ses.Add(new ModePatternHelper.StartEntrySlot(e));

                // An entry with guides adds one more slot holding its guide with the lowest Order;
                // any further guides get no slot.
                if (e.HasParaGuides)
                {
                    ses.Add(new ModePatternHelper.StartEntrySlot(e, e.ParaGuides.OrderBy(d => d.Order).FirstOrDefault()));
                }
            }

            if (destination.Event.Type.isRun())
            {
                // Counting slots instead of entries makes guides use up starting spots: 5
                // athletes, 2 of them with guides, need 7 spots, so one group of 6 spots returns
                // here unchanged.
                int securedstartingspots = ses.Count;

                if (groups.Count * destination.Event.AvailableStartingSpotsWithBlockedLanes < securedstartingspots)
                {
                    return;
                }
            }

            // Only the athletes are reset; guide slots are built fresh on every call from the
            // entries.
            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            // Finals take block distribution of slots, all other rounds zig-zag, so an athlete and
            // guide slot added one after the other reach the helpers side by side.
            if (destination.Type == Dradetra.Athletics.Enums.RoundType.Final)
            {
                ModePatternHelper.DistributeBlockwise(ses, groups);
            }
            else
            {
                ModePatternHelper.DistributeZigZag(ses, groups);
            }

            if (destination == destination.Event.FirstRound)
            {
                // One visually impaired class anywhere in the round switches every group to the
                // guide-aware pattern, including groups without guides.
                if (destination.Classes.Any(c => c.IsVisualImpaired))
                {
                    groups.ForEach(ModePatternHelper.shuffleHeatgroupRandomWithGuides);
                }
                else
                {
                    groups.ForEach(ModePatternHelper.shuffleHeatgroupRandom);
                }
            }
            else
            {
                if (destination.Classes.Any(c => c.IsVisualImpaired))
                {
                    groups.ForEach(ModePatternHelper.setHeatgroupFixedTripleBlockWithGuides);
                }
                else
                {
                    groups.ForEach(ModePatternHelper.setHeatgroupFixedTripleBlock);
                }
            }

            if (destination.Type != Dradetra.Athletics.Enums.RoundType.Final)
            {
                // Unlike the other modes this passes HeatOrder.Random, so non-final heats are
                // ordered at random.
                ModePatternHelper.OrderHeats(destination, squad, timeslot, HeatOrder.Random);
            }
        }
    }
}
