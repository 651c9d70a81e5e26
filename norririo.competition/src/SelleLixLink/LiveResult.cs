/*
 * Builds one live attempt from a stored Result, making vertical-jump attempt numbers zero-based by
 * height order and reporting the height as the value.
 */
using System;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.SelleLixLink
{
    public class LiveResult : LiveResultBase
    {
        public LiveResult() { }

        public LiveResult(Result res)
        {
            // Example: height order 1 gives Try 0; LiveEntryHelper adds 1 back when matching.
            if(res.Entry.Round.Event.Type == EventType.VerticalJump)
                Try = (res.Height.Order - 1);
            else
                Try = res.Order;
            if(res.Height != null)
                Value = (double)res.Height.Value;
            else
                Value = res.Value;

            if (res.Wind != null)
                Wind = (double)res.Wind.Value;

            HighjumpTries = res.Highjumptries;
        }
    }
}
