/*
 * Converts a local heat group into the BrivaTo2 link-object form and applies the link object's
 * data back onto the local heat group. FromHeatGroup builds a snapshot of the group: identifiers,
 * a squad or timeslot label, pool-merge permission, the current and next cursor, the entries and
 * heights through their own converters, the event type and the state. TransferHeightsAsync
 * reconciles the local heights with the link object's heights, then creates results for the
 * matching entries and recalculates. TransferContentAsync maps the state back, may advance the
 * round squad state, copies the entry content through the shared mapper, recalculates and calls
 * SetNext. Height order is zero-based on the link side and one-based locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dradetra.Athletics.Enums;

namespace norririo.competition.BrivaTo2LinkObjects
{
    public class HeatGroup : BrivaTo2.LinkObjects.HeatGroup
    {
        /// <summary>
        /// Reads through hg.Round.Event, so the group must belong to a round whose event is set.
        /// </summary>
        public static HeatGroup FromHeatGroup(norririo.competition.HeatGroup hg)
        {
            HeatGroup groupToConvert = new HeatGroup
            {
                Id = hg.ObjId,
                CompetitionId = hg.Round.Event.Competition.ObjId,
                ClassName = hg.Round.Event.getClassesString(false, false, true),
                EventName = hg.Round.Event.NameWithInfo,
                StartTime = hg.Time.Ticks,
                WindMeasurement = hg.Round.Event.Wind,
                Disabled = hg.IsPoolMerged
            };

            // The label is the squad name or, failing that, the timeslot name, plus the group name
            // when siblings share both. For example, two groups "1" and "2" in squad "A" give "A
            // 1" and "A 2", while a lone group in squad "A" gives "A".
            string squadGroupName = "";
            if (hg.Squad is not null)
            {
                squadGroupName = hg.Squad.Name + " ";
            }
            else if (hg.Timeslot is not null)
            {
                squadGroupName = hg.Timeslot.Name + " ";
            }

            // The count includes hg itself, so a value above 1 means at least one other group in
            // the round has the same squad and timeslot.
            int count = hg.Round.HeatGroups.Count(rhg => rhg.Squad == hg.Squad && rhg.Timeslot == hg.Timeslot);

            if (count > 1)
            {
                squadGroupName += hg.Name;

            }

            // With no squad, no timeslot and no siblings the label stays empty, and SquadGroupName
            // is left unset.
            if (!string.IsNullOrWhiteSpace(squadGroupName))
            {
                groupToConvert.SquadGroupName = squadGroupName.Trim();
            }

            // Only an explicit true enables merging.
            groupToConvert.PoolMergeAllowed = hg.Round.Event.AllowPoolMerge == true;

            if (groupToConvert.PoolMergeAllowed)
            {
                // Once any group in the round is already pool-merged, merging is reported as
                // disallowed for this group too.
                if (hg.Round.HeatGroups.Any(g => g.IsPoolMerged))
                {
                    groupToConvert.PoolMergeAllowed = false;
                }
            }

            groupToConvert.CurrentTry = hg.CurrentTry;
            groupToConvert.NextTry = hg.NextTry;
            groupToConvert.CurrentEntry = hg.CurrentEntry?.ObjId;
            groupToConvert.NextEntry = hg.NextEntry?.ObjId;
            groupToConvert.CurrentHeight = hg.CurrentHeight?.ObjId;
            groupToConvert.NextHeight = hg.NextHeight?.ObjId;
            groupToConvert.Entries = new();

            foreach (var entry in hg.Entries)
            {
                groupToConvert.Entries.Add(Entry.FromEntry(entry));
            }

            groupToConvert.Heights = new();
            foreach (var height in hg.Heights)
            {
                groupToConvert.Heights.Add(Height.FromHeight(height));
            }
            // Event codes other than these eight leave Type at its default.
            switch (hg.Round.Event.InternationalShort)
            {
                case "PV":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.PoleVault; break;
                case "HJ":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.Highjump; break;
                case "LJ":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.Longjump; break;
                case "TJ":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.TripleJump; break;
                case "HT":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.Hammer; break;
                case "SP":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.ShotPut; break;
                case "DI":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.Discus; break;
                case "JT":
                    groupToConvert.Type = BrivaTo2.LinkObjects.Enums.EventType.Javelin; break;
            }

            // States other than these four leave State at its default.
            switch (hg.State)
            {
                case HeatgroupState.HeatSet:
                    groupToConvert.State = BrivaTo2.LinkObjects.EventState.None;
                    break;
                case HeatgroupState.StartlistOfficial:
                    groupToConvert.State = BrivaTo2.LinkObjects.EventState.StartlistAvailable;
                    break;
                case HeatgroupState.InProgress:
                    groupToConvert.State = BrivaTo2.LinkObjects.EventState.InProgress;
                    break;
                case HeatgroupState.Finished:
                    groupToConvert.State = BrivaTo2.LinkObjects.EventState.Finished;
                    break;
            }

            return groupToConvert;
        }

        /// <summary>
        /// Returns true when a height was added or deleted; order changes alone leave the result
        /// false.
        /// </summary>
        public async Task<bool> TransferHeightsAsync(norririo.competition.HeatGroup hg)
        {
            bool retVal = false;

            // Enumerable.Reverse copies the sequence before yielding, so deletions inside the loop
            // do not enumerate the live collection.
            foreach (var dbHeight in hg.Heights.Reverse())
            {
                // Local heights whose id is missing from the link object's list are removed.
                if (!Heights.Any(h => h.Id == dbHeight.ObjId))
                {
                    dbHeight.DeleteNavigations();
                    retVal = true;
                }
            }

            foreach (var liveHeightBase in Heights)
            {
                norririo.competition.Height dbHeight = hg.Heights.FirstOrDefault(h => h.ObjId == liveHeightBase.Id);

                if (dbHeight == null)
                {
                    // A height known only on the link side is created locally with the same id.
                    // Its order is shifted by one, so link order 0 becomes local order 1.
                    dbHeight = new norririo.competition.Height(hg.Serie)
                    {
                        ObjId = liveHeightBase.Id,
                        HeatGroup = hg,
                        IsJumpOff = liveHeightBase.JumpOff,
                        Order = liveHeightBase.Order + 1,
                        Value = liveHeightBase.Value
                    };

                    dbHeight.UpdateNavigation();
                    retVal = true;
                }
                else
                {
                    // Existing heights keep their value and jump-off flag; only the order is
                    // resynchronised.
                    dbHeight.Order = liveHeightBase.Order + 1;
                }
            }

            // Entries are matched by id, and link entries with no local counterpart are skipped.
            foreach (var liveEntry in Entries)
            {
                var dbEntry = hg.Entries.FirstOrDefault(e => e.ObjId == liveEntry.Id);

                if (dbEntry is not null)
                {
                    dbEntry.CreateResults();
                }
            }

            // Runs once, after all height and result changes are in place.
            await hg.RecalcResultChangeAsync();

            return retVal;
        }

        public async Task TransferContentAsync(norririo.competition.HeatGroup hg)
        {
            switch (State)
            {
                case BrivaTo2.LinkObjects.EventState.Finished:
                    hg.State = HeatgroupState.Finished;
                    // The round squad state becomes Finished only when every group in the round is
                    // finished and the round has not yet reached Finished. This relies on the enum
                    // order of RoundState.
                    if (hg.Round.HeatGroups.All(h => h.State == HeatgroupState.Finished) && hg.Round.State < Dradetra.Athletics.Enums.RoundState.Finished)
                    {
                        hg.RoundSquadState = Dradetra.Athletics.Enums.RoundState.Finished;
                    }
                    break;
                case BrivaTo2.LinkObjects.EventState.InProgress:
                    hg.State = HeatgroupState.InProgress;
                    // The round squad state is promoted to InProgress only if the round is still
                    // below InProgress.
                    if (hg.Round.HeatGroups.Any(h => h.State == HeatgroupState.InProgress) && hg.Round.State < Dradetra.Athletics.Enums.RoundState.InProgress)
                    {
                        hg.RoundSquadState = Dradetra.Athletics.Enums.RoundState.InProgress;
                    }
                    break;
                case BrivaTo2.LinkObjects.EventState.StartlistAvailable:
                    hg.State = HeatgroupState.StartlistOfficial;
                    break;
                case BrivaTo2.LinkObjects.EventState.None:
                    hg.State = HeatgroupState.HeatSet;
                    break;
            }

            // Maps to the local Entry type to reach TransferContent; NorririoMapper.Initialize must
            // have run first.
            var conversionDtos = norririo.competition.Utility.NorririoMapper.mapper.Map<List<Entry>>(Entries);
            foreach (var liveEntry in conversionDtos)
            {
                var dbEntry = hg.Entries.FirstOrDefault(e => e.ObjId == liveEntry.Id);

                if (dbEntry is not null)
                {
                    // A failure on one entry is logged, and the loop continues with the remaining
                    // entries.
                    try
                    {
                        liveEntry?.TransferContent(dbEntry, false);
                    }
                    catch (Exception ex)
                    {
                        norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), norririo.resources.GlobalLogLevel.Error);
                    }
                }
            }

            // Recalculation runs after all entries have been transferred, and SetNext runs after
            // that.
            await hg.RecalcResultChangeAsync();
            hg.SetNext(false, false);
        }
    }
}
