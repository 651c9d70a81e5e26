/*
 * Shows an athlete's or team's result insert: name, club, nation, rank, result value, a winner
 * label, a record mark and a fail state. Draw takes either a single entry, or a round with a live
 * selection helper that supplies an entry or a team plus a selected rank. OnInitialize first
 * collects all strings along one of these two paths. It then applies the winner, record, points
 * and fail-state rules, and writes everything to the title in one pass at the end.
 */
using System;
using System.Linq;
using norririo.competition;
using norririo.jsondata;
using Class = norririo.competition.Class;
using norririo.resources;
using norririo.resources.Language;
using BRARETEC.WelleNo;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.Helper;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class NameResult : Scene
    {
        public TvBehaviour Behaviour;
        public Entry Entry;
        public Round Round;
        public Class ClassOnly;
        /// <summary>
        /// Set only by the round overload; when it is null, OnInitialize takes the plain entry
        /// path.
        /// </summary>
        LiveEntrySelectionHelper LESH;
        public Subevent UntilEvent;
        public bool ShowPoints = false;

        public NameResult(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "athlete.gse", "NameResult", "insert.in", "insert.out")
        {
            Behaviour = behaviour;
        }


        public void Draw(Entry entry)
        {
            
			// Clears the helper and the class filter, so values from an earlier helper-based Draw
			// do not steer OnInitialize.
			Round = entry?.Round;
			ClassOnly = null;
            LESH = null;
            Entry = entry;
            if (Entry == null) return;
            Draw();
        }

        public void Draw(Round round, LiveEntrySelectionHelper lesh, Class classOnly, Subevent untilEvent, bool showPoints)
        {
            Round = round;
            ClassOnly = classOnly;
            LESH = lesh;
            // lesh must not be null here; Entry can end up null when the helper selects a team
            // instead.
            Entry = lesh.Entry;
            UntilEvent = untilEvent;
            ShowPoints = showPoints;
            Draw();
        }

        public override void OnInitialize(Title title)
        {
            // All display strings start empty. The branches below only fill what applies, and
            // empty strings are written to the title as they are.
            var winnerText = "";
            var value = "";
            var effName = "";
            var clubText = "";
            var nationText = "";
            var flagName = "";
            var rank = 0;
            var rankText = "";
            var nameEvent = "";
            var mark = "";
            var irm = "";
			var isStanding = false;
            
            
            if (LESH != null)
            {
                nameEvent = LorvelioHelper.GetNameEventSingleLine(Round, LESH, ClassOnly);
            
                if (LESH.Entry != null)
                {
                    rank = LESH.SelectedRank;
                    // Rank text appears for a positive rank, or for an entry of type WE whatever
                    // its rank.
                    if (rank > 0 || LESH.Entry.Type  == EntryType.WE)
                    {
                        rankText = DisplayHelper.GetRankText(LESH.Entry, rank, Behaviour.ShowRankWithPoint);
                    }
                    nationText = DisplayHelper.GetNation(LESH.Entry.Competitor);
                    flagName = DisplayHelper.GetFlagName(LESH.Entry.Competitor);
                    effName = DisplayHelper.GetName(LESH.Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper );
                    clubText = DisplayHelper.GetClubName(LESH.Entry.Competitor);
                    value = DisplayHelper.GetValue(LESH.Entry);

                    // A fail state on the entry itself takes precedence; the combined-event state
                    // is only checked otherwise.
                    if (LESH.Entry.HasFailState())
                    {
                        irm = DisplayLanguage.Instance.GetFailState(LESH.Entry.State);
                    }
                    else if (LESH.Entry.Round.Event.Type == EventType.Multi)
                    {
                        if (LESH.Entry is MultiEntry me)
                        {
                            // MDE state is calculated by MultiState without evaluating the last subevent
                            var mdeState = me.GetDynamicState(100);
                            if (mdeState.IsFailState())
                            {
                                irm = DisplayLanguage.Instance.GetFailState(mdeState);
                            }
                        }
                    }

                    // A combined event shown up to a subevent other than the last by Order is an
                    // interim standing, which later suppresses the winner mark.
                    if (!Round.Event.Type.isSingleEvent() && UntilEvent != null)
                    {
                        var subevents = Round.Event.Children.OrderBy(sub => sub.Order).ToList();
                        if (UntilEvent != subevents.LastOrDefault())
                        {
							isStanding = true;
                        }
                    }
                }
                else if (LESH.AeTeam != null)
                {
                    // A team from the helper gets no club or record data; only the name, nation,
                    // flag, rank and value are set.
                    effName = DisplayHelper.GetName(LESH.AeTeam, Behaviour.ShowTeamNameInUpper);
					nationText = DisplayHelper.GetNation(LESH.AeTeam);
                    flagName = DisplayHelper.GetFlagName(LESH.AeTeam);
					
					rank = LESH.AeTeam.Rank;
                    if (rank > 0)
                    {
                        rankText = DisplayHelper.GetRankText(null, rank, Behaviour.ShowRankWithPoint);
                    }
                    value = DisplayHelper.GetValue(LESH.AeTeam);
                }

            }
            else
            {
                nameEvent = LorvelioHelper.GetNameEventSingleLine(Entry, Behaviour);
                nationText = DisplayHelper.GetNation(Entry.Competitor);
                flagName = DisplayHelper.GetFlagName(Entry.Competitor);
                effName = DisplayHelper.GetName(Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper );
                clubText = DisplayHelper.GetClubName(Entry.Competitor);
                var se = Entry as SingleEntry;
                var me = Entry as MultiEntry;
                if (se != null)
                {
                    // Single entries rank within their heat group, combined entries within the
                    // round; a missing rank counts as 0.
                    rank = se.Grouprank ?? 0;
                }
                else if (me != null)
                {
                    rank = me.Roundrank ?? 0;
                }

                value = DisplayHelper.GetValue(Entry);
                if (rank > 0 || Entry.Type == EntryType.WE)
                {
                    rankText = DisplayHelper.GetRankText(Entry, rank, Behaviour.ShowRankWithPoint);
                }
                else if (se != null && se.HeatGroup.Round.Event.Type.isRun() && string.IsNullOrWhiteSpace(value) && !se.HasFailState())
                {
                    // Reached only without a rank: a run with no value and no fail state is
                    // treated as the winner. If the heat's unofficial winner time is above zero,
                    // that time becomes the value.
                    rank = 1;
                    if (se.HeatGroup.UnofficialWinnerTime > 0)
                    {
                        value = DisplayHelper.FormartValue(se.HeatGroup.UnofficialWinnerTime.GetTimeNormalString(), false);
                    }
                }

                if (Entry.HasFailState())
                {
                    irm = DisplayLanguage.Instance.GetFailState(Entry.State);
                }
                else if (Entry.Round.Event.Type == EventType.Multi)
                {
                    if (Entry is MultiEntry me1)
                    {
                        // MDE state is calculated by MultiState without evaluating the last subevent
                        var mdeState = me1.GetDynamicState(100);
                        if (mdeState.IsFailState())
                        {
                            irm = DisplayLanguage.Instance.GetFailState(mdeState);
                        }
                        
                    }
                }

                if (!Round.Event.Type.isSingleEvent() && UntilEvent != null)
                {
                    var subevents = Round.Event.Children.OrderBy(sub => sub.Order).ToList();
                    if (UntilEvent != subevents.LastOrDefault())
                    {
                        isStanding = true;
                    }
                }

            }

            // A winner shows a winner label instead of a rank. The label defaults to WinnerMale
            // and is refined by gender and by relay or team event; Mixed always gives the mixed
            // team label. A team from the helper also gets the mixed team label.
            if (rank == 1)
            {
                rankText = "";
                winnerText = DisplayLanguage.Instance.WinnerMale;
                if (Entry != null)
                {
                    if (Entry.Competitor.Gender == Gender.Male)
                    {
                        if (Entry.Round.Event.IsRelayEvent || Entry.Round.Event.IsTeamEvent)
                        {
                            winnerText = DisplayLanguage.Instance.WinnerTeamMale;
                        }
                        else
                        {
                            winnerText = DisplayLanguage.Instance.WinnerMale;
                        }
                    }
                    else if (Entry.Competitor.Gender == Gender.Female)
                    {
                        if (Entry.Round.Event.IsRelayEvent || Entry.Round.Event.IsTeamEvent)
                        {
                            winnerText = DisplayLanguage.Instance.WinnerTeamFemale;
                        }
                        else
                        {
                            winnerText = DisplayLanguage.Instance.WinnerFemale;
                        }
                    }
                    else if (Entry.Competitor.Gender == Gender.Mixed)
                    {
                        winnerText = DisplayLanguage.Instance.WinnerTeamMixed;
                    }
                }
                else if (LESH?.AeTeam != null)
                {
                    winnerText = DisplayLanguage.Instance.WinnerTeamMixed;
                }
                
            }

            if (Entry != null && Behaviour.ShowRecordInAthleteResult)
            {
                // Only the first record marking is shown.
                var markings = Entry.GetRecordStringList(true);

                if (markings.Any())
                {
                    mark = markings.First().Item1;
                }
            }


            // Sonderregelung für die Disziplinen, in denen die Punkteanzeige aktiv wird
            if (Entry is MultiEntry)
            {
                // Only these point tables turn on the points display; other tables, and entries
                // that are not combined, call no points action.
                if (Entry.Round.Event.PointtableId == PointtableType.DEC_30_APR_2019_WorldRecord.ToString()
                    || 
                    Entry.Round.Event.PointtableId == PointtableType.NDR_29_SEP_2019_Outdoor.ToString()
                    ||
                    Entry.Round.Event.PointtableId == PointtableType.NDR_29_SEP_2019_Indoor.ToString()
                    ||
                    Entry.Round.Event.PointtableId == PointtableType.NDR_29_SEP_2019_IndoorHeptathlon3Field.ToString()
                    ||
                    Entry.Round.Event.PointtableId == PointtableType.NDR_29_SEP_2019_Outdoor2.ToString())
                {
                    title.CallSceneAction("set_on_points");
                }
            }

            
            // All collected values are written here, after every rule has run, so rankText is
            // already cleared for a winner.
            title.SetNameEventHeader(nameEvent);
            title.SetName(effName);
            title.SetClub(clubText);
            title.SetNation(nationText, flagName);
            title.SetBibPosRank(null, null, rankText);
            title.SetText("text_winner", winnerText);
            
            // The winner mark needs a winner label and is held back for interim standings.
            if (!string.IsNullOrWhiteSpace(winnerText) && !isStanding)
            {
                title.CallSceneAction("set_on_winner_mark");
            }
            title.SetText("text_winner_value", value);
            if (!string.IsNullOrEmpty(mark))
            {
                title.SetText("text_mark", mark);
                title.CallSceneAction("set_on_mark");
            }
            else
            {
                title.CallSceneAction("set_off_mark");
            }
            
            // A fail state shows the IRM text instead of the winner panel; otherwise the winner
            // panel is shown.
            if (string.IsNullOrWhiteSpace(irm))
            {
                title.CallSceneAction("set_on_winner");
            }
            else
            {
                title.SetText("text_irm",irm);
                title.CallSceneAction("set_on_irm");
                
            }



            base.OnInitialize(title);
        }
        
    }
}
