/*
 * Copies a LiveEntryBase received from the live-results link back onto its stored SingleEntry:
 * attempt values, high-jump tries, wind, entry state, comment and cards. Live attempts are matched
 * to stored results by attempt number, using the numbering LiveResult produced. Ranks and points
 * are recalculated per entry by default, while LiveStartlist turns that off and recalculates once
 * for the whole heat group.
 */
using System;
using System.Linq;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.SelleLixLink
{
    public static class LiveEntryHelper
    {
        public static void TransferContent(this LiveEntryBase eb, SingleEntry hgEntry, bool calcRanksAndPoints = true)
        {
            foreach (var liveResult in eb.Results)
            {
                if (liveResult != null)
                {
                    Result hgResult = null;
                    // Vertical-jump tries are zero-based height orders, so Try 2 matches the
                    // result at height order 3; other events match Order to Try directly.
                    if(hgEntry.Round.Event.Type == EventType.VerticalJump)
                        hgResult = hgEntry.Results.FirstOrDefault(r => r.Height.Order == (liveResult.Try + 1));
                    else
                        hgResult = hgEntry.Results.FirstOrDefault(r => r.Order == liveResult.Try);

                    // A live attempt with no matching stored result is skipped.
                    if (hgResult != null)
                    {
                        hgResult.Value = liveResult.Value;

                        hgResult.Highjumptries = liveResult.HighjumpTries;
                        // Wind is copied only when the event records wind; if any link in the
                        // chain is null, the null-coalescing defaults to false.
                        if (hgResult?.Entry?.Round?.Event?.Wind ?? false)
                        {
                            if (liveResult.Wind == null)
                                hgResult.Wind = null;
                            else
                                hgResult.Wind = (decimal) liveResult.Wind;
                        }
                    }
                }
            }

            // Inverse of the mapping in LiveEntry, except that OK and any other value become Set.
            switch (eb.State)
            {
                case LiveEntryState.abg:
                    hgEntry.State = EntryState.Can;
                    break;
                case LiveEntryState.na:
                    hgEntry.State = EntryState.Dns;
                    break;
                case LiveEntryState.aufg:
                    hgEntry.State = EntryState.Dnf;
                    break;
                case LiveEntryState.disq:
                    hgEntry.State = EntryState.Dsq;
                    break;
                default:
                    hgEntry.State = EntryState.Set;
                    break;
            }

            hgEntry.Comment = eb.Comment;
            hgEntry.Warning = eb.YellowCard;
            hgEntry.RedCard = eb.RedCard;

            // LiveStartlist passes false so it can run a single group-wide recalculation.
            if (calcRanksAndPoints)
            {
                hgEntry.RecalcResultChange();
            }
        }
    }
}
