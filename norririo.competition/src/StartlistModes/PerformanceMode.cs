/*
 * Seeds rounds by performance: entries are sorted by entry value, dealt to the heat groups in
 * blocks and then given positions by value inside each group. Runs and technical events sort in
 * opposite directions and are positioned differently in _sortPerformance. Non-final rounds have
 * their heats reordered, and for technical events and endurance runs each group's Size is then set
 * to fit its entries.
 */
using System;
using norririo.resources.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.competition.StartlistModes
{
    [Serializable]
    public class PerformanceMode : IStartlistMode
    {
        public PerformanceMode()
        {
            Name = "norririo.resources:ui:performancemode".GetLocalizedValue<string>();
        }

        public string InternalName
        {
            get { return "Performance"; }
        }

        public bool isCompetitionApplicable(Competition competition)
        {
            if (competition != null)
            {
                // Stadium, multi-event and endurance competitions qualify; a null competition or
                // one with none of these types returns false.
                if (competition.Types.Contains(Dradetra.Athletics.Enums.CompetitionType.Stadium_Competition) || competition.Types.Contains(Dradetra.Athletics.Enums.CompetitionType.Multievent_Competition) || competition.Types.Contains(Dradetra.Athletics.Enums.CompetitionType.Endurance_Competition))
                {
                    return true;
                }
            }

            return false;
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
            if (destination.Event.AvailableLanesWithBlockedLanes < 1)
            {
                return false;
            }

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            // Only ExactSeedResult and PerformanceNoMix are accepted; any other set mode throws
            // before entries are touched.
            if (destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.ExactSeedResult && destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.PerformanceNoMix)
            {
                throw new StartlistModeException(setModeUnsupported: destination.EffectiveSetMode);
            }

            // A sprint or hurdle round that does not fit the groups' usable lanes returns without
            // changes, keeping old assignments; endurance runs and technical events pass.
            if (destination.Event.Type.isRun() && !destination.Event.Type.isEndurance() && groups.Count * destination.Event.AvailableLanesWithBlockedLanes < entries.Count)
            {
                return;
            }

            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            if (destination.Event.Type.isRun())
            {
                // Runs: entries without a value (below 0.0001) go last and the rest ascending, so
                // 12.1, 0 and 11.9 become 11.9, 12.1, 0.
                entries = entries.OrderBy(ent => ent.EntryValue < 0.0001).ThenBy(ent => ent.EntryValue).ToList();
                ModePatternHelper.DistributeBlockwise(entries, groups);               
            }
            else
            {
                // Technical events: the key is reversed, so entries at or below 0.0001 come first
                // and valued entries follow in ascending order, for example 0, 6.10, 6.80.
                entries = entries.OrderBy(ent => ent.EntryValue > 0.0001).ThenBy(ent => ent.EntryValue).ToList();
                ModePatternHelper.DistributeBlockwise(entries, groups);
            }
            

            groups.ForEach(_sortPerformance);

            if (destination.Type != Dradetra.Athletics.Enums.RoundType.Final)
            {
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
            }

            // Resizing comes after OrderHeats, so heat ordering sees the sizes the groups had
            // before this step.
            if (!destination.Event.Type.isRun() || destination.Event.Type.isEndurance())
            {
                groups.ForEach(g =>
                {
                    g.Size = g.RealCompetingSingleEntries.Count + 1;
                });
            }
        }

        /// <summary>
        /// Assigns HeatPosition inside one group from EntryValue; the group's entries must already
        /// be set by the distribution step.
        /// </summary>
        private void _sortPerformance(HeatGroup heatgroup)
        {
            List<SingleEntry> l;
            if (heatgroup.Round.Event.Type.isTechnicalEvent())
            {
                // Technical events: absolute values of 1.0001 or less first, then ascending,
                // numbered 1 to n; values 0, 7.20 and 6.90 give 0, 6.90, 7.20.
                l = heatgroup.RealCompetingSingleEntries.OrderBy(ent => Math.Abs(ent.EntryValue) > 1.0001).ThenBy(ent => ent.EntryValue).ToList();
                for (int i = 0; i < l.Count; i++)
                {
                    l[i].HeatPosition = (i + 1);
                }
            }
            else
            {
                // Runs: absolute values of 1.0001 or less first, then descending, so the slowest
                // valued entry gets the lowest free lane and the fastest the highest.
                l = heatgroup.RealCompetingSingleEntries.OrderBy(ent => Math.Abs(ent.EntryValue) > 1.0001).ThenByDescending(ent => ent.EntryValue).ToList();
                int startEntrieIndex = 0;
                // Runs without lanes may use positions up to entry count plus one, whatever their
                // Size; lane runs stop at Size, and entries beyond it keep position 0.
                int maxSetLane = heatgroup.Round.Event.Type.isNonLaneRun() ? l.Count + 1 : heatgroup.Size;
                for (int heatLane = 1; heatLane <= maxSetLane; heatLane++)
                {
                    if (l.Count <= startEntrieIndex)
                    {
                        break;
                    }
                    SingleEntry entry = l[startEntrieIndex];
                    // A blocked lane advances the lane counter but not the entry index: with lane
                    // 1 blocked, entries go to lanes 2, 3, 4.
                    if (heatgroup.Round.Event.BlockedLanes == null || !heatgroup.Round.Event.BlockedLanes.Contains(heatLane))
                    {
                        entry.HeatPosition = heatLane;
                        startEntrieIndex++;
                    }
                }
            }
        }
    }
}
