/*
 * Prints the comments and official result time that follow a result list. When a heat group is
 * set, it prints that group's comment and official time, and if either appeared it adds a spacer
 * and returns. Otherwise, or when the heat group gives nothing, it falls through to the round:
 * comments of all heat groups labelled by name, the diamond final 3 note and the round's official
 * time. The official time is only printed when the competition uses official timestamping. The
 * printed flag is set on every return path.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Resultlist
{
    public class ResultlistCommentContentBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Set to true each time getContentBlock builds its content, whether or not anything was
        /// added.
        /// </summary>
        private bool printed;

        public ResultlistCommentContentBlock(HeatGroup hg = null, Round rd = null,
            SquadStart squad = null, Timeslot timeslot = null)
        {
            HeatGroup = hg;
            Round = rd;
            Squad = squad;
            Timeslot = timeslot;

            printed = false;
            Type = PrintBlockType.Content;
        }

        public HeatGroup HeatGroup { get; set; }

        public Round Round { get; set; }

        // Optional: if we're printing for a specific squad/timeslot,
        // this is the squad/timeslot itself (otherwise = null).
        public SquadStart Squad { get; set; }

        public Timeslot Timeslot { get; set; }

        /// <summary>
        /// Picks the timestamp source in order: squad, then timeslot, then round. A null round
        /// gives null. When a squad is given but RoundSquadForRound returns null, the result is
        /// null and does not fall back to the timeslot or round.
        /// </summary>
        private static DateTime? GetOfficialTimestamp(Round round, SquadStart squad, Timeslot timeslot)
        {
            if (round == null)
                return null;

            if (squad != null)
                return squad.RoundSquadForRound(round)?.OfficialTimestamp;
            if (timeslot != null)
                return timeslot.OfficialTimestamp;
            return round.OfficialTimestamp;
        }

        public override RenderObject getContentBlock()
        {
            var content = new RenderArea();

            var commentLabel = "norririo.resources:printing:comment".GetLocalizedValue<string>();
            var officialLabel = "norririo.resources:printing:result_official".GetLocalizedValue<string>();

            if (HeatGroup != null)
            {
                if (!string.IsNullOrEmpty(HeatGroup.ValidComment))
                {
                    var commentText = new RenderText(commentLabel + ": " + HeatGroup.ValidComment, defaultfont);
                    content.Children.Add(commentText);
                }

                // A squad or timeslot set on this block overrides the heat group's own squad or
                // timeslot.
                var officialTimestamp = GetOfficialTimestamp(
                    HeatGroup.Round,
                    Squad ?? HeatGroup.Squad,
                    Timeslot ?? HeatGroup.Timeslot);

                if (HeatGroup.Round.Event.Competition.UseOfficialTimestamping && officialTimestamp != null)
                {
                    // Only the time of day is printed, in 24-hour HH:mm:ss form, without the date.
                    var officialText = new RenderText(
                        officialLabel + ": " + officialTimestamp.Value.ToString("HH:mm:ss"), defaultfont);
                    content.Children.Add(officialText);
                }
                // If the heat group had neither a comment nor a printable time, execution goes on
                // to the Round branch instead of returning an empty area.
                if (content.Children.Count > 0)
                {
                    var leerzeile = new RenderEmpty();
                    leerzeile.Height = new Unit(PrintBlock.EmptyBlockAfterContentHeight, UnitTypeEnum.Pixel);
                    content.Children.Add(leerzeile);
                    printed = true;
                    return content;
                }
            }
            if (Round != null)
            {
                foreach (var hg in Round.HeatGroups)
                {
                    if (!string.IsNullOrEmpty(hg.ValidComment))
                    {
                        // Each heat group comment carries the group's name so that several
                        // comments in one round can be told apart.
                        var commentText = new RenderText(commentLabel + " " + hg.Name + ": " + hg.ValidComment, defaultfont);
                        content.Children.Add(commentText);
                    }
                }

                if (Round.Event.DiamondFinal3Mode)
                {
                    var commentText = new RenderText("norririo.resources:printing:diamond_final3_comment".GetLocalizedValue<string>(), defaultfont);
                    content.Children.Add(commentText);
                }

                // In this branch, the block's own Squad and Timeslot are used directly, with no
                // heat group to fall back on.
                var officialTimestamp = GetOfficialTimestamp(Round, Squad, Timeslot);
                if (Round.Event.Competition.UseOfficialTimestamping && officialTimestamp != null)
                {
                    var officialText = new RenderText(
                        officialLabel + ":" + officialTimestamp.Value.ToString("HH:mm:ss"), defaultfont);
                    content.Children.Add(officialText);
                }

                if (content.Children.Count > 0)
                {
                    var leerzeile = new RenderEmpty();
                    leerzeile.Height = new Unit(PrintBlock.EmptyBlockAfterContentHeight, UnitTypeEnum.Pixel);
                    content.Children.Add(leerzeile);
                    printed = true;
                    return content;
                }
            }
            // Reached when neither branch added anything, or both HeatGroup and Round are null;
            // the empty area is returned without a spacer.
            printed = true;
            return content;
        }
    }
}
