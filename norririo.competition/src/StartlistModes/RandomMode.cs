/*
 * Seeds rounds by chance: entries are shuffled with an instance-held Random, then dealt to the
 * heat groups, and positions inside each group are drawn at random too. Sprint and hurdle runs use
 * block distribution plus a random lane helper, with a separate helper for the PerformanceWithMix
 * set mode. Every other event uses downward distribution and numbers its shuffled entries from 1.
 * Holes are then removed, the inner lane is freed, non-final heats are reordered, and groups of
 * technical events and runs without lanes are resized to fit their entries.
 */
using System;
using norririo.resources;
using norririo.resources.Helper;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes
{
    [Serializable]
    public class RandomMode : IStartlistMode
    {
        /// <summary>
        /// Created once per mode instance and reused by every shuffle in SetHeatGroups, so calls on
        /// one instance draw from one sequence.
        /// </summary>
        private readonly Random randomizer;

        public RandomMode()
        {
            Name = "norririo.resources:ui:random".GetLocalizedValue<string>();
            randomizer = new Random();
        }

        public string InternalName
        {
            get { return "Random"; }
        }

        public bool isCompetitionApplicable(Competition competition)
        {
            return true;
        }

        public bool isRunApplicable
        {
            get { return true; }
        }

        public bool isTechApplicable
        {
            get { return true; }
        }

        public bool setsEntryOrder
        {
            get { return false; }
        }

        public bool setsHeatOrder
        {
            get { return false; }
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
            if (destination.Event.AvailableStartingSpotsWithBlockedLanes < 1)
            {
                return false;
            }

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // ExactSeedResult, PerformanceNoMix and PerformanceWithMix are accepted, a wider set
            // than the performance modes allow; anything else throws.
            if (destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.ExactSeedResult && destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.PerformanceNoMix && destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.PerformanceWithMix)
            {
                throw new StartlistModeException(setModeUnsupported: destination.EffectiveSetMode);
            }

            // Sprint and hurdle rounds that do not fit the groups' usable starting spots return
            // without changes; endurance runs and technical events pass.
            if (destination.Event.Type.isRun() && !destination.Event.Type.isEndurance() && groups.Count * destination.Event.AvailableStartingSpotsWithBlockedLanes < entries.Count)
            {
                return;
            }

            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            // The entries are copied into an ObservableList, shuffled with MoreLinq's Shuffle
            // using the shared randomizer, and the result replaces only the local reference.
            entries = new ObservableList<SingleEntry>(entries).Shuffle<SingleEntry>(randomizer).ToList();
            if (destination.Event.Type.isRun() && !destination.Event.Type.isEndurance())
            {
                ModePatternHelper.DistributeBlockwise(entries, groups);
                foreach (HeatGroup hg in groups)
                {
                    // PerformanceWithMix uses the group-aware random helper; the other two
                    // accepted set modes use plain random lanes.
                    if (destination.EffectiveSetMode == Dradetra.Athletics.Enums.SetMode.PerformanceWithMix)
                    {
                        ModePatternHelper.shuffleHeatgroupRandomGroup(hg);
                    }
                    else
                    {
                        ModePatternHelper.shuffleHeatgroupRandom(hg);
                    }
                }
            }
            else
            {
                // Endurance runs also take this branch, so they get consecutive positions instead
                // of lane shuffling.
                ModePatternHelper.DistributeDownward(entries, groups);
                foreach (HeatGroup hg in groups)
                {
                    // A fresh shuffle per group; positions run from 1 to the group's entry count
                    // without gaps or blocked-lane checks.
                    List<SingleEntry> l = new ObservableList<SingleEntry>(hg.RealCompetingSingleEntries).Shuffle<SingleEntry>(randomizer).ToList();
                    for (int i = 0; i < l.Count; i++)
                    {
                        l[i].HeatPosition = i + 1;
                    }
                }
            }

            // Unlike the technical path in the GARNEMEX mode, RemoveHoles and FreeInnerLane run
            // here for every event type.
            groups.ForEach(ModePatternHelper.RemoveHoles);
            groups.ForEach(ModePatternHelper.FreeInnerLane);

            if (destination.Type != Dradetra.Athletics.Enums.RoundType.Final)
            {
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
            }

            // Only technical events and runs without lanes are resized to entry count plus one;
            // endurance runs in lanes keep their Size.
            if (!destination.Event.Type.isRun() || destination.Event.Type.isNonLaneRun())
            {
                groups.ForEach(g =>
                {
                    g.Size = g.RealCompetingSingleEntries.Count + 1;
                });
            }
        }

        private void _shuffleRandom(HeatGroup heatgroup, Random rnd)
        {
            List<SingleEntry> l = heatgroup.RealCompetingSingleEntries;
            ObservableList<int> heatLanes = new ObservableList<int>();
            int size = heatgroup.Size;
            int med = (int)Math.Floor((double)heatgroup.Size / 2);
            int c = 0;
            int lastLane = med;
            int heatLane = 0;
            for (int i = 1; i <= size; i++)
            {
                if (i % 2 == 0)
                {
                    // gerade Bahn
                    heatLane = lastLane + c;
                }
                else
                {
                    // ungerade Bahn
                    heatLane = lastLane - c;
                }
                heatLanes.Add(heatLane);
                c++;
                lastLane = heatLane;
            }

            foreach (int heatLaneItem in heatLanes.AsEnumerable().Reverse())
            {
                if (!heatgroup.Round.Event.BlockedLanes.Contains(heatLaneItem))
                {
                    continue;
                }
                heatLanes.Remove(heatLaneItem);
            }

            if (heatLanes.Count > l.Count)
            {
                // remove empty lanes heat
                int emptyLanesCount = heatLanes.Count;
                for (int i = 0; i < emptyLanesCount - l.Count; i++)
                {
                    heatLanes.RemoveAt(heatLanes.Count - 1);
                }
            }

            List<int> randomLanesArray = heatLanes.Shuffle(rnd).ToList();
            int startIndex = 0;
            foreach (SingleEntry e in l)
            {
                e.HeatPosition = randomLanesArray[startIndex++];
            }
        }
    }
}
