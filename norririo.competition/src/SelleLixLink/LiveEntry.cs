/*
 * Converts a stored SingleEntry into the LiveEntry form sent to the live-results link, copying the
 * competitor's identity, heat position, cards, rank and state. Each stored attempt becomes a
 * LiveResult, so attempt numbering follows the rules in LiveResult.
 * LiveEntryHelper.TransferContent performs the reverse copy back onto the SingleEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.Helper;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.SelleLixLink
{
    public class LiveEntry : LiveEntryBase
    {
        public LiveEntry() { }
        public LiveEntry(SingleEntry singleEntry)
        {
            Club = singleEntry.Competitor.Club.Name;

            EntryGuid = singleEntry.ObjId;

            Name = singleEntry.Competitor.Name;
            Bib = singleEntry.Competitor.Bib;
            Nation = NationText.ToSelectedNationText(singleEntry.Competitor);



            StartPos = singleEntry.HeatPosition;
            YellowCard = singleEntry.Warning;
            RedCard = singleEntry.RedCard;
            if (singleEntry.Type == EntryType.WE)
                WithoutEval = true;

            // A missing group rank is sent as 0.
            if (singleEntry.Grouprank.HasValue)
                Rank = singleEntry.Grouprank.Value;
            else
                Rank = 0;

            // The helper's reverse mapping turns OK into Set, so any stored state other than these
            // four comes back as Set.
            switch (singleEntry.State)
            {
                case EntryState.Dns:
                    State = LiveEntryState.na;
                    break;
                case EntryState.Dnf:
                    State = LiveEntryState.aufg;
                    break;
                case EntryState.Dsq:
                    State = LiveEntryState.disq;
                    break;
                case EntryState.Can:
                    State = LiveEntryState.abg;
                    break;
                default:
                    State = LiveEntryState.OK;
                    break;
            }

            Yob = singleEntry.Competitor.Yob;


            Results = new List<LiveResultBase>();
            // When Results is null, the list stays empty.
            if (singleEntry.Results != null)
            {
                // Vertical jumps keep only attempts with a height, ordered by height order; other
                // events order attempts by their own Order.
                if (singleEntry.Round.Event.Type == EventType.VerticalJump)
                {
                    foreach (var result in singleEntry.InputResults.Where(r => r.Height != null).OrderBy(r => r.Height?.Order))
                    {
                        Results.Add(new LiveResult(result));
                    }
                }
                else
                {
                    foreach (var result in singleEntry.InputResults.OrderBy(r => r.Order))
                    {
                        Results.Add(new LiveResult(result));
                    }
                }
            }
        }
    }
}
