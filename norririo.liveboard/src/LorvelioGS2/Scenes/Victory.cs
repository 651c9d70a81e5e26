/*
 * Draws the award-ceremony list for a round. Draw keeps only entries ranked 1 to 3 and triggers
 * drawing. OnInitialize then writes the header and fills one line per kept entry, up to eight.
 * Each line is filled in a template group and copied into its numbered slot. A set_lines action
 * carrying the line count is then called. Selections holding an Entry show the competitor and its
 * selected rank; those without one fall back to their team, if any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.resources.Language;
using norririo.competition.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources.Helper;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class Victory : BRARETEC.WelleNo.Scene
    {
        public TvBehaviour Behaviour;
        public Round Round;
        public Class ClassOnly;
        public List<LiveEntrySelectionHelper> ResultItemss;

        public Victory(GStudio gstudio, TvBehaviour behaviour)
                      : base(gstudio, "victory.gse", "Victory", "insert.in", "insert.out")
        {
            this.Behaviour = behaviour;
        }

        /// <summary>
        /// Only entries ranked 1 to 3 are kept, so unranked entries with rank 0 or below are
        /// left out. Always returns false.
        /// </summary>
        public bool Draw(Round round, List<LiveEntrySelectionHelper> resultItemss, Class classOnly)
        {
            this.Round = round;
            this.ClassOnly = classOnly;
            this.ResultItemss = resultItemss.Where(e => e.SelectedRank > 0 && e.SelectedRank <= 3).ToList();
            base.Draw();
            return false;
        }

        public override void OnInitialize(Title title)
        {
            this.SetHeader(title);
            int lineCount = Math.Min(8, this.ResultItemss.Count);
            for (int i = 0; i < lineCount; i++)
            {
                // Line numbers start at 1 to match the group_line slot names built in
                // FillAndCopyLine.
                this.FillAndCopyLine(title, i+1, this.ResultItemss[i]);
            }
            // This is called after every line has been copied, so the chosen layout sees all
            // filled slots.
            title.CallSceneAction("set_lines" + lineCount.ToString());
            base.OnInitialize(title);
        }

        public override void OnShow(Title title)
        {
            base.OnShow(title);
        }

        public void SetHeader(Title title)
        {
            LorvelioHelper.SetValueWidth(title, this.Round.Event);
            var single = EventTypeHelper.isSingleEvent(this.Round.Event.Type);

            // complete event
            LiveEntrySelectionHelper firstEntry = ResultItemss.FirstOrDefault();
            if (firstEntry != null)
            {
                var firstAET = firstEntry.AeTeam;
            }
            // The header text is built from the round and the award-ceremony title, with the heat
            // name count following the behaviour setting.
            string eventText = DisplayHelper.GetSingleEventNameWithAdditional(
                null, this.Round, null, false, false, this.Behaviour.ShowListHeatNameWithCount, false, DisplayLanguage.Instance.TitleAwardCeremony
            );

            title.SetText("text_header", eventText);
        }

        public void FillAndCopyLine(Title title, int lineNr, Object listEntry)
        {
            string group = "group_templates/group_line/";

            // Objects that are not LiveEntrySelectionHelper return early, leaving their slot
            // unfilled.
            LiveEntrySelectionHelper lesh = listEntry as LiveEntrySelectionHelper;
            if (lesh == null)
                return;

            var single = EventTypeHelper.isSingleEvent(this.Round.Event.Type);
            string rank = "";
            int nrRank = 0;
            string nation = "";
            string flagName = "";
            string name = "";
            string club = "";
            string value = "";

            // An entry takes precedence over the team; with neither, the template is copied with
            // empty texts and no medal action.
            if (lesh.Entry != null)
            {
                // Only a positive selected rank drives the medal colour, while the rank text is
                // built from SelectedRank as given.
                if (lesh.SelectedRank > 0)
                {
                    nrRank = lesh.SelectedRank;
                }
                rank = DisplayHelper.GetRankText(lesh.Entry, lesh.SelectedRank, this.Behaviour.ShowRankWithPoint);
                nation = NationText.ToSelectedNationText(lesh.Entry.Competitor);
                flagName = NationText.ToSelectedNationFlagName(lesh.Entry.Competitor);
                name = DisplayHelper.GetName(lesh.Entry.Competitor, this.Behaviour.ShowLastNameInUpper, this.Behaviour.ShowTeamNameInUpper);
                club = DisplayHelper.GetClubName(lesh.Entry.Competitor);
                value = DisplayHelper.GetValue(lesh.Entry);
            } else
            {
                if (lesh.AeTeam != null)
                {
                    name = DisplayHelper.GetName(lesh.AeTeam, this.Behaviour.ShowTeamNameInUpper);
                    nation = DisplayHelper.GetNation(lesh.AeTeam);
                    flagName = DisplayHelper.GetFlagName(lesh.AeTeam);
                    // Team lines use the team's own Rank rather than SelectedRank, for both the
                    // rank text and the medal colour.
                    rank = DisplayHelper.GetRankText(null, lesh.AeTeam.Rank, this.Behaviour.ShowRankWithPoint);
                    nrRank = lesh.AeTeam.Rank;
                    value = DisplayHelper.GetValue(lesh.AeTeam);
                }
            }

            // set
            title.SetText(group + "text_nation", nation);
            title.SetFileName(group + "image_nation", LorvelioHelper.GetFlagImageFile(flagName));
            title.SetText(group + "text_name", name);
            title.SetText(group + "text_club", club);
            // Blank or whitespace-only club text hides the club field.
            if (String.IsNullOrWhiteSpace(club))
            {
                title.CallSceneAction("set_club_off");
            }
            title.SetText(group + "text_rank", rank);
            // Ranks 1, 2 and 3 select gold, silver and bronze styling; any other value, including
            // 0 when neither entry nor team exists, calls no action.
            switch (nrRank)
            {
                case 1: title.CallSceneAction("set_gold"); break;
                case 2: title.CallSceneAction("set_silver"); break;
                case 3: title.CallSceneAction("set_bronze"); break;
            }
            title.SetText(group + "text_value", value);

            // The template is filled first and then copied, so each copy keeps its own values. For
            // lineNr 2 the destination is group_list/group_line2/group_content/group_line.
            string dest = "group_list/group_line" + lineNr.ToString() + "/group_content/group_line";
            title.CopyNode(group, dest);
        }
    }
}
