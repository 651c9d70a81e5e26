/*
 * Gateway message that reports one lane's reaction time. Parsing turns the time string into a
 * decimal. Handling writes the value into the device's per-lane result cache, fills in a missing
 * bib from the heat's lane assignment, and publishes the whole cache as live data.
 */
using System.Collections.Generic;
using System.Linq;
using BRARETEC;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class LiveReactionTime : MessageBase
    {
        public string RaceId { get; set; }
        public int Lane {  get; set; }
        public string Time { get; set; }

        public bool IsFalseStart {  get; set; }

        public decimal? ReactionTimeValue { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            if (splittedMessage.Length < 8) return;

            RaceId = splittedMessage[4];
            Lane = NumberConverter.ToIntInvariant(splittedMessage[5]);
            Time = splittedMessage[6];

            IsFalseStart = NumberConverter.ToBool(splittedMessage[7]);

            // Parsed with the invariant culture, so "0.145" becomes 0.145; a blank or unparseable
            // time gives null.
            if (!string.IsNullOrWhiteSpace(Time) && decimal.TryParse(Time, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var reaction))
            {
                ReactionTimeValue = reaction;
            }
            else
            {
                ReactionTimeValue = null;
            }
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // Creates a lane entry if none exists yet; new entries start as Finished and therefore
            // pass the status check below.
            var sr = stgld.SearchOrCreateSingleResult(Lane);

            // Entries whose status is above Finished in the enum order keep their data and are not
            // republished.
            if (sr == null || sr.Status > EntryState.Finished) return;

            sr.ReactionTime = ReactionTimeValue;

            if (string.IsNullOrWhiteSpace(sr.Bib))
            {
                var rid = stgld.GetRaceId(RaceId);
                if (rid?.HeatGroup != null)
                {
                    var ent = rid.HeatGroup.GetEntryByLane(Lane);
                    if (!string.IsNullOrWhiteSpace(ent?.Competitor?.Bib))
                    {
                        // The bib is assigned only when no cached result already holds it, which
                        // prevents two lanes from sharing one bib.
                        if (!stgld.SingleResultCache.Any(cached => cached.Bib == ent.Competitor.Bib))
                        {
                            sr.Bib = ent.Competitor.Bib;
                        }
                    }
                }
            }

            stgld.PublishResultsCache();
        }

        public override void PrepareMessage()
        {

        }

        public override string ToMessage()
        {
            return ToMessage(typeof(LiveReactionTime), new List<string>() { RaceId, Lane.ToString(), Time, IsFalseStart.ToString() });
        }
    }
}
