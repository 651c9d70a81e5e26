/*
 * Seeds lane races that use the ExactSeedResult set mode by spreading entries over the heat groups
 * and then placing each group's entries on lanes that spiral outward from the middle lane. The
 * event's last round takes block distribution and every earlier round takes zig-zag distribution,
 * before holes are closed and the inner lane is freed. The round checks in isRoundApplicable and
 * the set-mode check in SetHeatGroups match, so a round that passes one also passes the other.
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
    public class OeLVMode : IStartlistMode
    {
        public OeLVMode()
        {
            Name = "norririo.resources:ui:oelv".GetLocalizedValue<string>();
        }

        public string InternalName
        {
            get { return "OeLV"; }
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
            get { return false; }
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
            if (!destination.Event.Type.isRun())
            {
                return false;
            }

            // Any set mode other than ExactSeedResult makes the round ineligible; SetHeatGroups
            // throws for the same condition.
            if (destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.ExactSeedResult)
            {
                return false;
            }

            return true;
        }

        public void SetHeatGroups(Round destination, SquadStart squad, Timeslot timeslot, List<SingleEntry> entries, List<HeatGroup> groups)
        {
            if (destination.EffectiveSetMode != Dradetra.Athletics.Enums.SetMode.ExactSeedResult)
            {
                throw new StartlistModeException(setModeUnsupported: destination.EffectiveSetMode);
            }

            // Capacity here uses AvailableLanes, not the blocked-lane figure, and exempts no run
            // type: with 3 groups of 6 lanes, 19 entries return here and leave everything
            // unchanged.
            if (destination.Event.Type.isRun() && (groups.Count * destination.Event.AvailableLanes < entries.Count))
            {
                return;
            }

            entries.ForEach(ee => ee.SetHeatGroup(null));
            entries.ForEach(ee => ee.HeatPosition = 0);

            // The last round is found by reference against Event.LastRound, not by round type.
            if (destination.Event.LastRound == destination)
            {
                ModePatternHelper.DistributeBlockwise(entries, groups);
            }
            else
            {
                ModePatternHelper.DistributeZigZag(entries, groups);
            }
            // Lanes are set before RemoveHoles and FreeInnerLane, which then adjust the spiral
            // result.
            groups.ForEach(_setWithPattern);
            groups.ForEach(ModePatternHelper.RemoveHoles);
            groups.ForEach(ModePatternHelper.FreeInnerLane);
            if (destination.Type != Dradetra.Athletics.Enums.RoundType.Final)
            {
                ModePatternHelper.OrderHeats(destination, squad, timeslot);
            }
        }

        /// <summary>
        /// The i-th entry of RealCompetingSingleEntries gets a lane that alternates around the
        /// middle. With Size 8 the start is ceil(8/2) = 4, the steps are 0, +1, -2, +3, -4, +5, -6,
        /// +7, and the lanes are 4, 5, 3, 6, 2, 7, 1, 8.
        /// </summary>
        private void _setWithPattern(HeatGroup heatGroup)
        {
            // The decimal cast makes the division fractional, so ceil rounds an odd Size up: a
            // Size of 7 starts at lane 4.
            int position = (int)Math.Ceiling(((decimal)heatGroup.Size) / 2);
            List<SingleEntry> l = heatGroup.RealCompetingSingleEntries;
            for (int i = 0; i < l.Count; i++)
            {
                // The sign of (-1)^(i+1) flips each step while its size grows by one, and each new
                // lane builds on the previous one, not on the middle.
                int value = position + (int)(Math.Pow(-1, i + 1) * i);
                l[i].HeatPosition = value;
                position = value;
            }
        }
    }
}
