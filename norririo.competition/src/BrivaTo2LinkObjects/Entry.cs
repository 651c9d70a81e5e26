/*
 * Converts entries between the domain SingleEntry and the link Entry in both directions. FromEntry
 * copies competitor data, drop-startlist slots, input results and state outward. TransferContent
 * writes a received entry's result values, state, comment and cards back onto an existing
 * SingleEntry. Results are matched by height for vertical jumps and by try order for other events,
 * and the outbound Order follows the same split. TransferContent only updates results the domain
 * entry already has and never adds new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using norririo.competition.Utility;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.BrivaTo2LinkObjects
{
    public class Entry : BrivaTo2.LinkObjects.Entry
    {
        public new static Entry FromEntry(SingleEntry singleEntry)
        {
            var entry = new Entry {
                Bib = singleEntry.Competitor.Bib,
                Club = singleEntry.Competitor.Club.Name,
                Id = singleEntry.ObjId,
                Firstname = singleEntry.Competitor.Firstname,
                Lastname = singleEntry.Competitor.Lastname,
                StartPos = singleEntry.HeatPosition,
                WithoutEval = singleEntry.Type == EntryType.WE,
                Rank = singleEntry.Grouprank,
                Comment =  singleEntry.Comment,
                YellowCard = singleEntry.Warning,
                RedCard = singleEntry.RedCard,
                ClassShort = singleEntry.Class.Short,
                IsEnabled = singleEntry.IsEnabled,
                Results = new List<BrivaTo2.LinkObjects.Result>()
            };
            // Keys are turned into strings. If two source keys give the same string, the later
            // value overwrites the earlier one instead of Add throwing.
            entry.DropStartlist = new Dictionary<string, int>();
            foreach (var drop in singleEntry.DropStartlist)
            {
                if (entry.DropStartlist.ContainsKey(drop.Key.ToString())) {
                    entry.DropStartlist[drop.Key.ToString()] = drop.Value;
                } else {
                    entry.DropStartlist.Add(drop.Key.ToString(), drop.Value);
                }

            }
            // A best result is referenced only when its value is positive, so a zero or missing
            // best leaves BestResultId at its default.
            if (singleEntry.Best != null && singleEntry.Best.Value > 0) {
                entry.BestResultId = singleEntry.Best.ObjId;
            }
            foreach (var res in singleEntry.Results)
            {
                // Only input results are sent, and every other result on the entry is left out.
                if (res.IsInputResult)
                {
                    var result = new Result
                    {
                        Id = res.ObjId,
                        Value = (decimal)res.Value,
                        HighjumpTries = res.Highjumptries,
                        Try = res.Order,
                        Wind = res.Wind
                    };
                    if (res.Height != null)
                    {
                        result.HeightId = res.Height.ObjId;
                    }

                    // For vertical jumps the result takes its height's Order, so a result at the
                    // third height gets that height's order whatever its try number. Other events
                    // use the result's own Order.
                    if (singleEntry.Round.Event.Type == EventType.VerticalJump && res.Height != null) {
                        result.Order = res.Height.Order;
                    }
                    else
                    {
                        result.Order = res.Order;
                    }
                    entry.Results.Add(result);
                }
            }

            // Each listed domain state maps to the link state of the same name.
            switch (singleEntry.State)
            {
                case EntryState.Dsq:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Dsq;
                    break;
                case EntryState.Can:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Can;
                    break;
                case EntryState.Dnf:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Dnf;
                    break;
                case EntryState.Dns:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Dns;
                    break;
                case EntryState.Finished:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Finished;
                    break;
                case EntryState.Set:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.Set;
                    break;
                case EntryState.None:
                    entry.State = BrivaTo2.LinkObjects.Enums.EntryState.None;
                    break;
            }

            return entry;
        }

        public void TransferContent(SingleEntry hgEntry, bool calcRanksAndPoints = true)
        {
            // Results are first mapped to the domain Result type through the shared mapper, and
            // null items are skipped.
            foreach (var liveResult in NorririoMapper.mapper.Map<List<Result>>(Results))
            {
                if (liveResult != null)
                {
                    norririo.competition.Result hgResult = null;
                    // Vertical jumps match on the height id because one height holds all its
                    // tries. Other events match Try against the result's Order, so Try 2 updates
                    // the result whose Order is 2. A live result with no match is dropped.
                    if(hgEntry.Round.Event.Type == EventType.VerticalJump)
                    {
                        hgResult = hgEntry.Results.FirstOrDefault(r => r.Height != null && r.Height.ObjId == liveResult.HeightId);
                    }
                    else
                    {
                        hgResult = hgEntry.Results.FirstOrDefault(r => r.Order == liveResult.Try);
                    }
                    if (hgResult != null)
                    {
                        hgResult.Value = (double)liveResult.Value;
                        hgResult.Highjumptries = liveResult.HighjumpTries;
                        // Wind is written only when the event records wind, and a missing
                        // navigation counts as no wind. A null live wind clears the stored value.
                        if (hgResult.Entry?.Round?.Event?.Wind ?? false)
                        {
                            if (liveResult.Wind == null)
                            {
                                hgResult.Wind = null;
                            }
                            else
                            {
                                hgResult.Wind = (decimal)liveResult.Wind;
                            }
                        }
                    }
                }
            }

            // Any state other than the four listed, including Set and None, is stored as Finished.
            switch (State)
            {
                case BrivaTo2.LinkObjects.Enums.EntryState.Dsq:
                    hgEntry.State = EntryState.Dsq;
                    break;
                case BrivaTo2.LinkObjects.Enums.EntryState.Can:
                    hgEntry.State = EntryState.Can;
                    break;
                case BrivaTo2.LinkObjects.Enums.EntryState.Dnf:
                    hgEntry.State = EntryState.Dnf;
                    break;
                case BrivaTo2.LinkObjects.Enums.EntryState.Dns:
                    hgEntry.State = EntryState.Dns;
                    break;
                default:
                    hgEntry.State = EntryState.Finished;
                    break;
            }

            hgEntry.Comment = Comment;
            hgEntry.Warning = YellowCard;
            hgEntry.RedCard = RedCard;
            // RecalcResultChange runs only after the values, state and cards have been written,
            // and passing false skips it.
            if (calcRanksAndPoints)
            {
                hgEntry.RecalcResultChange();
            }
        }
    }
}
