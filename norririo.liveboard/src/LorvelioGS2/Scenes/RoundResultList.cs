/*
 * Draws the results of a whole round from a list of selection helpers, each holding either an
 * entry or an alternative-evaluation team. Draw stores the round, the class filter, the items, an
 * optional last subevent and the points switch, then passes the items to the base list drawing.
 * SetHeader chooses the header lines and the list title from the event type, the round state, the
 * first item and the behaviour settings. FillAndCopyLine turns each helper into rank, nation,
 * name, club, value, record, qualification and IRM on the results template. For multi events,
 * UntilEvent limits the standing to the subevents up to that one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Language;
using BRARETEC;
using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class RoundResultList : ListBase
    {
        public Round Round;
        public Class ClassOnly;
        /// <summary>
        /// The rows to draw. The first item also decides the second header line and whether this is
        /// a team list.
        /// </summary>
        public List<LiveEntrySelectionHelper> ResultItemss;
        /// <summary>
        /// When null, the full standing is shown. When set, it limits the multi-event title and the
        /// dynamic state to subevents up to its Order.
        /// </summary>
        public Subevent UntilEvent;
        /// <summary>
        /// For single events that have a parent, this switches the value column to parent points.
        /// </summary>
        public bool ShowPoints;

        public RoundResultList(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, behaviour, "list.gse", "RoundResultList")
        {
        }

        public bool Draw(Round round, List<LiveEntrySelectionHelper> resultItemss, Class classOnly, Subevent untilEvent, bool showPoints)
        {
            Round = round;
            ClassOnly = classOnly;
            ResultItemss = resultItemss;
            UntilEvent = untilEvent;
            ShowPoints = showPoints;
            Competition = round?.Event?.Competition;
            // The items are handed to the base list as objects in the order they were given.
            return Draw(resultItemss.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            SetValueWidth(title, Round.Event);

            title.CallSceneAction("set_on_value");
            bool isSingle = EventTypeHelper.isSingleEvent(Round.Event.Type);

            string header2 = "";
            // Only the first item is inspected. A team gives its evaluation name, an item's own
            // alternative evaluation comes next, and single events otherwise show the round name.
            // For anything else header2 stays empty.
            var firstEntry = ResultItemss.FirstOrDefault();
            bool isAeTeam = false;
            if (firstEntry != null && firstEntry.AeTeam != null)
            {
                isAeTeam = true;
                header2 = firstEntry.AeTeam.AlternativeEvaluation.Name;
            }
            else if (firstEntry != null && firstEntry.AlternativeEvaluation != null)
                header2 += firstEntry.AlternativeEvaluation.Name;
            else if (isSingle)
                header2 += Round.Name;

            string event1 = Round.Event.NameWithInfo;
            // When header2 already contains the event info, the plain event name is used so that
            // the info is not shown twice.
            if (!String.IsNullOrWhiteSpace(Round.Event.EventInfo) && header2.Contains(Round.Event.EventInfo))
                event1 = Round.Event.Name;

            string heatNameWithAdditional = event1 + " " + Round.Event.ClassesOrCategoryText;

            // A class filter replaces the event's classes or category text with that class's name.
            if (ClassOnly != null)
                heatNameWithAdditional = event1 + " " + ClassOnly.Name;

            title.SetText("text_header1", heatNameWithAdditional);
            title.SetText("text_header2", header2);

            // Records go into the header only when the behaviour allows it and the list is not a
            // team evaluation.
            if (this.Behaviour.ShowRecordsInResultListHeader && !isAeTeam)
            {
                LorvelioHelper.SetListRecords(title, Round, null, false);
            }
            else
                title.CallSceneAction("set_off_records");

            string namebase = "group_templates/group_listheader/";

            string lname = "";
            // Non-run single events in rounds that are not yet finished get a standings title when
            // the behaviour asks for state-based titles. If the event has a parent and points are
            // shown, the multi-points title is used instead.
            if (isSingle && this.Behaviour.UseStateForResultListTitle && !Round.Event.Type.isRun() && Round.State < RoundState.Finished)
            {
                lname = DisplayLanguage.Instance.ListTitleStanding;
                if (!Round.Event.HasNoParent && ShowPoints)
                    lname = DisplayLanguage.Instance.ListTitleMultiPoints;
            }
            else
            {
                lname = DisplayLanguage.Instance.ListTitleResults;

                // For a multi event cut at a subevent that is not the last by Order, the title
                // shows its 1-based position and the total. For example, the third of ten children
                // gives the arguments 3 and 10.
                if (!isSingle && UntilEvent != null)
                {
                    List<Subevent> subevents = Round.Event.Children.OrderBy(se => se.Order).ToList();
                    if (UntilEvent != subevents.LastOrDefault())
                    {
                        lname = String.Format(DisplayLanguage.Instance.ListTitleMultiStanding, subevents.IndexOf(UntilEvent) + 1, subevents.Count);
                    }
                }
            }
            title.SetText(namebase + "text_left", lname);
            title.SetText(namebase + "text_middle", "");
            title.SetText(namebase + "text_right", "");
            title.CopyNode(namebase + "group_line", "group_list/group_listheader/group_content/group_line");

            // The bottom header combines the round with the list title just chosen.
            String heatNameWithAdditionaLLine = DisplayHelper.GetSingleEventNameWithAdditional(null, Round, null, false, true,
                this.Behaviour.ShowListHeatNameWithCount, false, lname);

            title.SetText("text_header", heatNameWithAdditionaLLine);

            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            string prefix = "group_templates/group_results/";
            LiveEntrySelectionHelper selection = listEntry as LiveEntrySelectionHelper;
            // Items that are not selection helpers leave the template unfilled, but the base
            // FillAndCopyLine at the end still runs.
            if (selection != null)
            {
                bool isSingle = EventTypeHelper.isSingleEvent(this.Round.Event.Type);
                string rank = "";
                string nation = "";
                string name = "";
                string club = "";
                string value = "";
                string irm = "";
                // Turned off in points mode, which also hides the record for that line.
                bool showQual = true;

                if (selection.Entry != null)
                {
                    // The rank text uses the helper's selected rank rather than a rank stored on
                    // the entry.
                    rank = DisplayHelper.GetRankText(selection.Entry, selection.SelectedRank, this.Behaviour.ShowRankWithPoint);
                    nation = DisplayHelper.GetNation(selection.Entry.Competitor);
                    name = DisplayHelper.GetName(selection.Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper);
                    club = DisplayHelper.GetClubName(selection.Entry.Competitor);
                    value = DisplayHelper.GetValue(selection.Entry);

                    // In points mode, the value becomes FirstParentPoints when it is positive and
                    // is empty otherwise; for example, 0 points shows "".
                    if (isSingle && !Round.Event.HasNoParent && ShowPoints)
                    {
                        var singleEntry = selection.Entry as SingleEntry;
                        if (singleEntry != null)
                        {
                            if (singleEntry.FirstParentPoints != null && singleEntry.FirstParentPoints > 0)
                                value = singleEntry.FirstParentPoints.ToString();
                            else
                                value = "";
                            showQual = false;
                        }
                    }

                    if (this.Behaviour.ShowQualificationInRound && !String.IsNullOrWhiteSpace(selection.Qualification))
                    {
                        title.SetText(prefix + "text_qualification", selection.Qualification);
                        title.SetVisible(prefix + "group_qualification", true);
                        title.CallSceneAction("set_qualification_on");
                    }
                    else
                    {
                        title.SetVisible(prefix + "group_qualification", false);
                        title.CallSceneAction("set_qualification_off");
                    }

                    // Only the first record string of the entry is shown, taken from its first
                    // tuple item.
                    if (this.Behaviour.ShowRecordInResultListLines && showQual)
                    {
                        var records = selection.Entry.GetRecordStringList(true);
                        if (records.Any())
                        {
                            var firstRecord = records.First();
                            title.SetText(prefix + "text_record", firstRecord.Item1);
                            title.SetVisible(prefix + "group_record", true);
                        }
                        else
                            title.SetVisible(prefix + "group_record", false);
                    }
                    else
                        title.SetVisible(prefix + "group_record", false);

                    // The entry's own fail state wins. Only when it has none does a multi event
                    // check a dynamic state.
                    if (selection.Entry.HasFailState())
                        irm = DisplayLanguage.Instance.GetFailState(selection.Entry.State);
                    else if (selection.Entry.Round.Event.Type == EventType.Multi)
                    {
                        var me = selection.Entry as MultiEntry;
                        if (me != null)
                        {
                            // The dynamic state is computed up to UntilEvent's Order; with no
                            // UntilEvent, the fixed argument 100 is passed.
                            Dradetra.Athletics.Enums.EntryState dynamicState =
                                (UntilEvent == null) ? me.GetDynamicState(100) : me.GetDynamicState(UntilEvent.Order);

                            if (dynamicState.IsFailState())
                                irm = DisplayLanguage.Instance.GetFailState(dynamicState);
                        }
                    }
                }
                else if (selection.AeTeam != null)
                {
                    // Team rows never show qualification or records, and they leave the club
                    // empty.
                    title.SetVisible(prefix + "group_qualification", false);
                    title.SetVisible(prefix + "group_record", false);

                    name = norririo.competition.ExternalDevices.DisplayOutput.DisplayHelper.GetName(selection.AeTeam, Behaviour.ShowTeamNameInUpper);
                    nation = DisplayHelper.GetNation(selection.AeTeam);
                    rank = DisplayHelper.GetRankText(null, selection.AeTeam.Rank, this.Behaviour.ShowRankWithPoint);
                    value = DisplayHelper.GetValue(selection.AeTeam);
                }

                title.SetText(prefix + "text_nation", nation);
                // The flag image is looked up from the nation text set above.
                title.SetFileName(prefix + "image_nation", LorvelioHelper.GetFlagImageFile(nation));
                title.SetText(prefix + "text_name", name);
                title.SetText(prefix + "text_club", club);
                title.SetText(prefix + "text_rank", rank);
                title.SetText(prefix + "text_value", value);

                // The IRM display is switched on only when a fail-state text was found for this
                // line.
                if (!String.IsNullOrWhiteSpace(irm))
                {
                    title.SetText(prefix + "text_irm", irm);
                    title.CallSceneAction("set_on_resultIRM");
                }
                else
                    title.CallSceneAction("set_off_resultIRM");

                // The numbered slot is cleared and then refilled with a copy of the filled
                // template.
                string copynode = "group_list/group_line" + lineNr + "/group_content/group_line";
                title.DeleteNode(copynode);
                title.CopyNode(prefix + "group_line", copynode);
            }

            // Runs for every item, including items that are not selection helpers.
            base.FillAndCopyLine(title, lineNr, listEntry);
        }
    }
}
