/*
 * Holds one relay member's intermediate time for a round of a timeline, with an optional rank, and
 * turns the raw time into display text in the format the owning event asks for.
 */
using System;
using norririo.resources;

namespace norririo.competition
{
    #region SimpleRanking
    public class IntermediateLeg
    {
        public Timeline Timeline { get; set; }
        public RelayMember RelayMember { get; set; }
        public int Round { get; set; }
        public double Time { get; set; }
        public int? Rank { get; set; }

        public string FormattedTimeValue
        {
            get
            {
                // Without a timeline there is no event format to follow, so an empty string is
                // shown.
                if (Timeline == null) return "";

                // Events whose value format is "h" use the hours form with commas turned into
                // dots; every other event uses the minutes form.
                if (Timeline.SingleEntry.Round.Event.ValueFormat == "h")
                    return TextHelper.GetTimeHoursString(Time, 2, 4).Replace(",", ".");
                else
                    return TextHelper.GetTimeMinutesString(Time, 2, -1, ".");
            }
        } 
    }

}
#endregion
