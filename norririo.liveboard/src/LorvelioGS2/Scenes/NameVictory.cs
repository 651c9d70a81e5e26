/*
 * Shows one athlete or team as a victory insert and sets a gold, silver or bronze state. Each Draw
 * overload stores what is to be shown in the fields, and OnInitialize later reads them to fill the
 * title. Draw(Entry) clears LESH, so OnInitialize takes the plain-entry path. The selection-helper
 * overload only draws for selected ranks 1 to 3. OnInitialize gets name, club and nation from
 * whichever source is set, works out a rank and maps ranks 1, 2 and 3 to the matching medal scene
 * action.
 */
using System;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Helper;
using BRARETEC;
using BRARETEC.WelleNo;
using Dradetra.Athletics.Enums;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class NameVictory : Scene
    {
        /// <summary>
        /// Display options read in OnInitialize, such as upper-case last names and rank formatting.
        /// </summary>
        public TvBehaviour Behaviour;
        public Entry Entry;
        public Round Round;
        public Class ClassOnly;

        /// <summary>
        /// Selection helper from the second Draw overload; when it is null, OnInitialize reads
        /// Entry directly instead.
        /// </summary>
        private LiveEntrySelectionHelper LESH = null;

        /// <summary>
        /// Passes the scene file and the in and out action names to the base scene.
        /// </summary>
        public NameVictory(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "athlete_victory.gse", "NameVictory", "insert.in", "insert.out")
        {
            this.Behaviour = behaviour;
        }


        /// <summary>
        /// Resets ClassOnly and LESH so that a helper left over from an earlier draw cannot steer
        /// OnInitialize. A null entry stores nulls and draws nothing.
        /// </summary>
        public void Draw(Entry entry)
        {
            this.Round = entry?.Round;
            this.ClassOnly = null;
            this.LESH = null;
            Entry = entry;
            if (this.Entry == null)
                return;

            base.Draw();
        }

        /// <summary>
        /// Entry is taken from the helper. Nothing is drawn unless a helper is given and its
        /// SelectedRank is 1, 2 or 3; for example, rank 4 or 0 returns early.
        /// </summary>
        public void Draw(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            this.Round = round;
            this.ClassOnly = classOnly;
            this.LESH = lesh;
            Entry = lesh?.Entry;

            if (this.LESH == null || this.LESH.SelectedRank < 1 || this.LESH.SelectedRank > 3)
                return;

            base.Draw();
        }

        /// <summary>
        /// Every text starts empty and rank starts at 0, so no medal action fires unless a branch
        /// below sets a rank from 1 to 3.
        /// </summary>
        public override void OnInitialize(Title title)
        {
            string value = "";
            string name = "";
            string nation = "";
            string flag = "";
            int rank = 0;

            string nameout = "";
            string clubname = "";

            if (this.LESH != null)
            {
                // The event line is built from the round, the helper and the optional class
                // filter.
                nameout = LorvelioHelper.GetNameEventSingleLine(Round, LESH, ClassOnly);

                // An entry on the helper takes priority over an alternative-evaluation team.
                if (LESH.Entry != null)
                {
                    // The rank comes from the helper's selected rank, not from the entry's own
                    // ranking.
                    rank = LESH.SelectedRank;
                    if (rank > 0 || LESH.Entry.Type == EntryType.WE)
                        DisplayHelper.GetRankText(LESH.Entry, rank, this.Behaviour.ShowRankWithPoint);

                    nation = DisplayHelper.GetNation(LESH.Entry.Competitor);
                    flag = DisplayHelper.GetFlagName(LESH.Entry.Competitor);
                    name = DisplayHelper.GetName(LESH.Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper);
                    value = DisplayHelper.GetValue(LESH.Entry);
                    clubname = DisplayHelper.GetClubName(LESH.Entry.Competitor);
                }
                else if (LESH.AeTeam != null)
                {
                    name = DisplayHelper.GetName(LESH.AeTeam, this.Behaviour.ShowTeamNameInUpper);
                    nation = DisplayHelper.GetNation(LESH.AeTeam);
                    flag = DisplayHelper.GetFlagName(LESH.AeTeam);
                    // For a team, the rank is read from the team itself.
                    rank = LESH.AeTeam.Rank;
                    if (rank > 0)
                        DisplayHelper.GetRankText(null, rank, this.Behaviour.ShowRankWithPoint);
                    value = DisplayHelper.GetValue(LESH.AeTeam);
                }
            }
            else
            {
                // This path dereferences Entry and relies on Draw(Entry) having returned early
                // when it was null.
                nameout = LorvelioHelper.GetNameEventSingleLine(Entry, this.Behaviour);
                nation = DisplayHelper.GetNation(Entry.Competitor);
                flag = DisplayHelper.GetFlagName(Entry.Competitor);
                name = DisplayHelper.GetName(Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper);
                clubname = DisplayHelper.GetClubName(Entry.Competitor);
                // Single entries supply their group rank and multi entries their round rank, with
                // null read as 0.
                SingleEntry see = Entry as SingleEntry;
                MultiEntry mee = Entry as MultiEntry;
                if (see != null)
                    rank = see.Grouprank ?? 0;
                else if (mee != null)
                    rank = mee.Roundrank ?? 0;
                value = DisplayHelper.GetValue(Entry);
                if (rank > 0 || Entry.Type == EntryType.WE)
                    DisplayHelper.GetRankText(Entry, rank, this.Behaviour.ShowRankWithPoint);
                else if (see != null && see.HeatGroup.Round.Event.Type.isRun() && String.IsNullOrWhiteSpace(value) && !Entry.HasFailState())
                {
                    rank = 1;
                    if (see.HeatGroup.UnofficialWinnerTime > 0)
                        value = DisplayHelper.FormartValue(TextHelper.GetTimeNormalString(see.HeatGroup.UnofficialWinnerTime), false);
                }
            }



            LorvelioHelper.SetName(title, name);
            LorvelioHelper.SetClub(title, clubname);
            LorvelioHelper.SetNation(title, nation, flag);
            // Ranks outside 1 to 3, including 0, call no medal action.
            if (rank == 1)
                title.CallSceneAction("set_gold");
            else if (rank == 2)
                title.CallSceneAction("set_silver");
            else if (rank == 3)
                title.CallSceneAction("set_bronze");

            // The event text is set last, just before base initialisation.
            title.SetText("text_event", nameout);
            base.OnInitialize(title);
        }
    }
}
