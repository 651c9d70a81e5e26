/*
 * Draws the records that apply to a round as a list graphic. Draw fetches the round's records,
 * takes the heat's start time into account when a heat group is given, and keeps one record per
 * code. It returns false without drawing when no records remain. SetHeader builds the headers from
 * the round's event. FillAndCopyLine writes each Record into the records template and copies the
 * template into its numbered slot.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Language;
using norririo.resources.Enums;
using BRARETEC;
using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class RecordsList : ListBase
    {
        public HeatGroup HG;
        public Round Round;

        public RecordsList(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, behaviour, "list.gse", "RecordsList")
        {
        }

        public bool Draw(HeatGroup hg, Round round)
        {
            HG = hg;
            Round = round;
            // Competition is read null-safely, but the record lookup below still uses round
            // directly.
            Competition = round?.Event?.Competition;

            List<Record> records = new List<Record>();

            // With a heat group, records are looked up by the heat's start date and time.
            // DistinctBy keeps the first record for each Code.
            if (hg != null)
                records = round.GetRecordsList(hg.StartDateTime, RecordTrackCaller.Gfx, false).DistinctBy(r => r.Code).ToList();
            else
                records = round.GetRecordsList(true, RecordTrackCaller.Gfx, false).DistinctBy(r => r.Code).ToList();

            // With no records there is nothing to show, so false is returned and the base list is
            // never drawn.
            if (records.Count == 0)
                return false;

            return Draw(records.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            // The width of the value column depends on the event.
            SetValueWidth(title, Round.Event);

            string eventName = Round.Event.DetailName;
            title.SetText("text_header1", eventName);

            string namebase = "group_templates/group_listheader/";
            title.SetText(namebase + "text_left", DisplayLanguage.Instance.ListTitleRecords);
            title.SetText(namebase + "text_middle", "");
            title.SetText(namebase + "text_right", "");
            title.CopyNode(namebase + "group_line", "group_list/group_listheader/group_content/group_line");

            string heatNameWithAdditional = DisplayHelper.GetSingleEventNameWithAdditional(HG, Round, null, false, false, false, false, DisplayLanguage.Instance.ListTitleRecords);
            // The bottom header starts with the event name plus a space. Then comes the category
            // string if there is one; otherwise the short names of all classes when there are
            // several, or the single class's full name.
            heatNameWithAdditional = Round.Event.Name + " ";
            if (!String.IsNullOrWhiteSpace(Round.Event.CategoryString))
            {
                heatNameWithAdditional += Round.Event.CategoryString;
            }
            else if (Round.Event.EventsClasses.Count > 1)
            {
                foreach (var cat in Round.Event.EventsClasses)
                    if (cat.Class != null)
                        heatNameWithAdditional += cat.Class.Short + ", ";
            }
            else if (Round.Event.EventsClasses.Count > 0)
                heatNameWithAdditional += Round.Event.EventsClasses.First().Class.Name;

            // Trailing spaces and commas are removed. For example, "Name M, W, " becomes "Name M,
            // W", and then " - " and the records title are appended.
            heatNameWithAdditional = heatNameWithAdditional.TrimEnd(' ', ',');
            heatNameWithAdditional += " - " + DisplayLanguage.Instance.ListTitleRecords;

            title.SetText("text_header", heatNameWithAdditional);

            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            string prefix = "group_templates/group_records/";

            // Items that are not a Record are skipped completely; the base FillAndCopyLine is not
            // reached for them.
            var rec = listEntry as Record;
            if (rec == null)
                return;

            // The nation code is trimmed before it is shown and before it is used to find the flag
            // image.
            title.SetText(prefix + "text_nation", rec.CompetitorNation.Trim());
            title.SetFileName(prefix + "image_nation", LorvelioHelper.GetFlagImageFile(rec.CompetitorNation.Trim()));
            // The last name is upper-cased only when the behaviour asks for it; the first name is
            // never changed.
            title.SetText(prefix + "text_name", rec.CompetitorFirstName + " " + (this.Behaviour.ShowLastNameInUpper ? rec.CompetitorLastName.ToUpper() : rec.CompetitorLastName));
            // The record value is formatted with the event's own value format.
            title.SetText(prefix + "text_value", DisplayHelper.FormartValue(rec.OutputValue(Round.Event.ValueFormat), true));
            // The record column shows the record's print code.
            title.SetText(prefix + "text_record", rec.ResolverTracker.PrintCode);

            // The old node in the numbered slot is deleted and then replaced with a copy of the
            // filled template.
            string copynode = "group_list/group_line" + lineNr + "/group_content/group_line";
            title.DeleteNode(copynode);
            title.CopyNode(prefix + "group_line", copynode);

            base.FillAndCopyLine(title, lineNr, listEntry);
        }
    }
}
