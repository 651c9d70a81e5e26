/*
 * Converts a HeatGroup into the live start list and applies a received start list back to it. The
 * constructor maps heat state, event type and measuring limits, builds a display name and start
 * time, and adds zero-based heights and one LiveEntry per entry ordered by heat position.
 * TransferContentAsync sets the heat state and may advance the round's squad state. It then calls
 * TransferHeightsAsync, which creates missing heights and rebuilds entry results, and copies each
 * entry's content through LiveEntryHelper. The heat group is recalculated once after the heights
 * are applied and once after all entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using norririo.resources;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.SelleLixLink
{
    public class LiveStartlist : LiveStartlistBase
    {
        /// <summary>
        /// Live heights are zero-based, so a live order of 0 is looked up as stored order 1; a
        /// height not found is created.
        /// </summary>
        public async Task TransferHeightsAsync(HeatGroup hg)
        {
            foreach (var liveHeight in Heights)
            {
                Height hgHeight = hg.Heights.FirstOrDefault(h => h.Order == liveHeight.Order + 1);
                if (hgHeight == null)
                {
                    hgHeight = new Height(hg.Serie);
                    hgHeight.HeatGroup = hg;
                    hgHeight.Order = (liveHeight.Order + 1);
                    // The new height gets its group and order before UpdateNavigation is called.
                    hgHeight.UpdateNavigation();
                }
                hgHeight.Value = liveHeight.Value;
            }
            // Entries are matched by ObjId against EntryGuid, and live entries with no stored
            // match are ignored.
            foreach (LiveEntryBase liveEntry in Entries)
            {
                SingleEntry hgEntry = hg.Entries.FirstOrDefault(e => e.ObjId == liveEntry.EntryGuid);
                if (hgEntry != null)
                    hgEntry.CreateResults();
            }

            // Recalculates once the heights and rebuilt results are in place, before any entry
            // content is copied.
            await hg.RecalcResultChangeAsync();
        }

        public async Task TransferContentAsync(HeatGroup hg)
        {
            // Any other live state leaves the heat state unchanged.
            switch (EventState)
            {
                case LiveEventState.Finished:
                    hg.State = HeatgroupState.Finished;
                    // The round squad state moves forward only, and only once every heat group in
                    // the round is finished.
                    if(hg.Round.HeatGroups.All(h => h.State == HeatgroupState.Finished) && hg.Round.State < RoundState.Finished)
                        hg.RoundSquadState = RoundState.Finished;
                    break;

                case LiveEventState.InProgress:
                    hg.State = HeatgroupState.InProgress;
                    // Applied only while the round is still below InProgress.
                    if(hg.Round.HeatGroups.Any(h => h.State == HeatgroupState.InProgress) && hg.Round.State < RoundState.InProgress)
                        hg.RoundSquadState = RoundState.InProgress;
                    break;

                case LiveEventState.StartlistAvailable:
                    hg.State = HeatgroupState.StartlistOfficial;
                    break;

                case LiveEventState.None:
                    hg.State = HeatgroupState.HeatSet;
                    break;


            }
            // Heights and results must exist before entry content is copied, since attempts are
            // matched against those stored results.
            await TransferHeightsAsync(hg);

            foreach (LiveEntryBase liveEntry in Entries)
            {
                SingleEntry hgEntry = hg.Entries.FirstOrDefault(e => e.ObjId == liveEntry.EntryGuid);
                if (hgEntry != null)
                {
                    // A failure on one entry is logged and the loop continues with the next entry.
                    try
                    {
                        LiveEntryHelper.TransferContent(liveEntry, hgEntry, false);
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString());
                    }
                }
            }

            // Single recalculation covering every entry updated above.
            await hg.RecalcResultChangeAsync();
        }


        public LiveStartlist() { }
        public LiveStartlist(HeatGroup hg)
        {
            CurrentEntry = 0;
            // A negative current try is sent as 0.
            if (hg.CurrentTry >= 0)
                CurrentTry = hg.CurrentTry;
            else
                CurrentTry = 0;

            Entries = new List<LiveEntryBase>();

            HeatGuid = hg.ObjId;
            Wind = hg.Round.Event.Wind;

            // Heat states not listed leave EventState at its default.
            switch (hg.State)
            {
                case HeatgroupState.HeatSet:
                    EventState = LiveEventState.None;
                    break;
                case HeatgroupState.StartlistOfficial:
                    EventState = LiveEventState.StartlistAvailable;
                    break;
                case HeatgroupState.InProgress:
                    EventState = LiveEventState.InProgress;
                    break;
                case HeatgroupState.Finished:
                    EventState = LiveEventState.Finished;
                    break;
            }

            var eventType = hg.Round.Event.InternationalShort;
            // The event is chosen by its international short code. PV and HJ set no distance
            // limits, while the other codes set limits in centimetres, for example LJ allows 0 to
            // 850. An unknown code sets neither the type nor the limits.
            switch (eventType)
            {
                case "PV":
                    EventType = LiveEventType.PoleVault;
                    break;
                case "HJ":
                    EventType = LiveEventType.Highjump;
                    break;
                case "LJ":
                    Minimum_cm = 0;
                    Maximum_cm = 850;
                    EventType = LiveEventType.Longjump;
                    break;
                case "TJ":
                    Minimum_cm = 0;
                    Maximum_cm = 2000;
                    EventType = LiveEventType.TripleJump;
                    break;
                case "HT":
                    Minimum_cm = 0;
                    Maximum_cm = 9000;
                    EventType = LiveEventType.Hammer;
                    break;
                case "SP":
                    Minimum_cm = 0;
                    Maximum_cm = 2700;
                    EventType = LiveEventType.ShotPut;
                    break;
                case "DI":
                    Minimum_cm = 0;
                    Maximum_cm = 8000;
                    EventType = LiveEventType.Discus;
                    break;
                case "JT":
                    Minimum_cm = 0;
                    Maximum_cm = 9000;
                    EventType = LiveEventType.Javelin;
                    break;                
            }
            // Name joins event name, class string, the optional squad name and the heat name with
            // single spaces.
            Name = hg.Round.Event.Name + " " + hg.Round.Event.getClassesString();
            if (hg.Squad != null)
                Name = Name + " " + hg.Squad.Name;
            Name = Name + " " + hg.Name;

            // Combines the round's date with the heat's time of day and stores the result as
            // ticks.
            StartTime = new DateTime(hg.Round.Date.Year, hg.Round.Date.Month, hg.Round.Date.Day, hg.Time.Hours, hg.Time.Minutes, hg.Time.Seconds).Ticks;

            // Heights are sent only for vertical jumps and shifted to zero-based order, so stored
            // order 1 becomes 0.
            if (hg.Round.Event.Type == Dradetra.Athletics.Enums.EventType.VerticalJump)
            {
                Heights = new List<LiveHeightBase>();

                foreach (var height in hg.Heights.OrderBy(h => h.Order))
                {
                    Heights.Add(new LiveHeightBase()
                    {
                        Order = (height.Order - 1),
                        Value = height.Value
                    });
                }
            }

            Entries = new List<LiveEntryBase>();

            // Entries are sent in heat-position order.
            foreach (var hgEntry in hg.Entries.OrderBy(e => e.HeatPosition))
            {
                LiveEntry liveEntry = new LiveEntry(hgEntry);
                Entries.Add(liveEntry);
            }
        }
    }
}
