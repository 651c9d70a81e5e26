/*
 * Renders a competition schedule into the "Schedule" scene of list.gse. The source is either
 * scheduler items filtered by a date or a session, or a prepared live-board list. Each Draw
 * overload records its source in Date, Session and _dto, clears the other two, and passes the rows
 * to ListBase.Draw as plain objects. SetHeader then takes its header texts from whichever source
 * is set. FillAndCopyLine fills the schedule row template for each entry and copies it into the
 * numbered line slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.resources.Language;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class Schedule : ListBase
    {
        /// <summary>
        /// Set only by the date overload. When it has a value, the header shows it and Session is
        /// not consulted.
        /// </summary>
        public DateTime? Date;
        public Session Session;
        /// <summary>
        /// Non-null only after Draw(dto). SetHeader takes every header text from it while it is
        /// set, so the other overloads reset it to null.
        /// </summary>
        LiveBoardData.LiveBoardListDto _dto;

        public Schedule(GStudio gstudio, TvBehaviour behaviour)
            : base(gstudio, behaviour, "list.gse", "Schedule")
        {
        }

        public bool Draw(List<SelectableSchedulerItem> schedulerItems, Competition competition, DateTime date)
        {
            // Resetting _dto and Session makes SetHeader take the date branch.
            _dto = null;
            Competition = competition;
            Date = date;
            Session = null;
            return base.Draw(schedulerItems.OfType<object>().ToList());
        }

        public bool Draw(List<SelectableSchedulerItem> schedulerItems, Competition competition, Session session)
        {
            // Date is cleared so that the session name, not a date, ends up in the header.
            _dto = null;
            Competition = competition;
            Session = session;
            Date = null;
            return base.Draw(schedulerItems.OfType<object>().ToList());
        }

        public bool Draw(LiveBoardData.LiveBoardListDto dto)
        {
            _dto = dto;
            Competition = dto.Competition;
            Date = null;
            Session = null;
            return base.Draw(dto.Rows.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            // Both sections are switched off for every schedule header, whichever overload drew
            // it.
            title.CallSceneAction("set_off_value");
            title.CallSceneAction("set_off_records");
            if (_dto is object)
            {
                title.SetText("text_header1", _dto.GetText("Header1"));
                title.SetText("text_header2", _dto.Competition?.Town);
                var path = "group_templates/group_listheader/";
                title.SetText(path + "text_left", _dto.GetText("ListTitle"));
                title.SetText(path + "text_middle", "");
                title.SetText(path + "text_right", _dto.GetText("SessionName"));
                title.SetText("text_header", _dto.GetText("ListTitleWithDate"));
                // The header template is filled first and then copied into the list header slot,
                // so the copy carries the texts just set.
                title.CopyNode(path + "group_line", "group_list/group_listheader/group_content/group_line");
                base.SetHeader(title);
                return;
            }

            var text = Competition.Name;
            title.SetText("text_header1", text);
            text = "";
            text = Competition.Town;
            title.SetText("text_header2", text);
            var path2 = "group_templates/group_listheader/";
            title.SetText(path2 + "text_left", DisplayLanguage.Instance.ListTitleSchedule);
            title.SetText(path2 + "text_middle", "");
            string item = DisplayLanguage.Instance.ListTitleSchedule;
            // Date is checked before Session. With neither set, text_right is not set and the
            // title is the bare schedule label. The format d.MM.yyyy writes the day without a
            // leading zero but always writes the month with two digits.
            if (Date.HasValue)
            {
                title.SetText(path2 + "text_right", Date.Value.ToString("d.MM.yyyy"));
                item += " - " + Date.Value.ToString("d.MM.yyyy");
            }
            else if (Session is object)
            {
                title.SetText(path2 + "text_right", Session.Name);
                item += " - " + Session.Name;
            }

            title.SetText("text_header", item);
            title.CopyNode(path2 + "group_line", "group_list/group_listheader/group_content/group_line");
            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            var path = "group_templates/group_schedule/";
            // Rows already prepared by the live-board data just have their named texts copied into
            // the template.
            if (listEntry is LiveBoardData.LiveBoardRowDto liveBoardEntry)
            {

                title.SetText(path + "text_time", liveBoardEntry.GetText("Time"));
                title.SetText(path + "text_event", liveBoardEntry.GetText("EventName"));
                title.SetText(path + "text_round", liveBoardEntry.GetText("Round"));
                title.SetText(path + "text_eventClassRound", liveBoardEntry.GetText("CombinedName"));

                var path2 = "group_list/group_line" + lineNr + "/group_content/group_line";
                // The node at the line slot is removed before the filled template is copied there,
                // so the slot holds only this row's copy.
                title.DeleteNode(path2);
                title.CopyNode(path + "group_line", path2);
                base.FillAndCopyLine(title, lineNr, listEntry);
                return;
            }

            if (listEntry is SelectableSchedulerItem selectableItem)
            {
                // The escaped colon in the format string writes the start time as two-digit hours
                // and minutes.
                title.SetText(path + "text_time", selectableItem.RoundItem.StartTime.ToString(@"hh\:mm"));

                string roundName = selectableItem.RoundItem.RoundOrSquadName;
                string classesString = selectableItem.RoundItem.Round.Event.ClassesString;
                // Class strings longer than 10 characters after trimming are replaced by the
                // string that getClassesString(false, true, false) returns.
                if (classesString.Trim().Length > 10)
                {
                    classesString = selectableItem.RoundItem.Round.Event.getClassesString(false, true, false);
                }

                string eventName = selectableItem.RoundItem.Round.Event.Name + " " + classesString;

                title.SetText(path + "text_event", eventName);
                title.SetText(path + "text_round", roundName);

                // Only the behaviour's ShowListHeatNameWithCount setting varies here; every other
                // argument is fixed.
                string longName = norririo.competition.ExternalDevices.DisplayOutput.DisplayHelper.GetSingleEventNameWithAdditional(null, selectableItem.RoundItem.Round, null, false, true, Behaviour.ShowListHeatNameWithCount, false, null);
                title.SetText(path + "text_eventClassRound", longName);

                var path2 = "group_list/group_line" + lineNr + "/group_content/group_line";
                title.DeleteNode(path2);
                title.CopyNode(path + "group_line", path2);
            }

            // Entries of any other type reach only the base handling and leave the template
            // untouched.
            base.FillAndCopyLine(title, lineNr, listEntry);
        }
    }
}
