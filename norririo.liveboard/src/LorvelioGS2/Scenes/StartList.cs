/*
 * Renders a start list for one heat group into the "StartList" scene of list.gse. Raw heat entries
 * are first turned into a LiveBoardListDto by LiveBoardDtoFactory. Every draw therefore goes
 * through Draw(dto), which stores the dto, heat group and competition before ListBase.Draw runs.
 * SetHeader and SetRecords read the stored dto, and FillAndCopyLine copies each row's named texts
 * and flags into the start-list template.
 */
using System.Collections.Generic;
using System.Linq;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.liveboard.LiveBoardData;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class StartList : ListBase
    {
        /// <summary>
        /// Taken from the dto on each draw. SetHeader passes its round's event to SetValueWidth, so
        /// a draw must come before the header is set.
        /// </summary>
        public HeatGroup HG;
        LiveBoardListDto _dto;
        public StartList(GStudio gstudio, TvBehaviour behaviour)
            : base(gstudio, behaviour, "list.gse", "StartList")
        {
        }

        public bool Draw(HeatGroup hg, List<SingleEntry> entries)
        {
            var factory = new LiveBoardDtoFactory(Behaviour);
            return Draw(factory.CreateStartList(hg, entries));
        }

        public bool Draw(LiveBoardListDto dto)
        {
            _dto = dto;

            HG = dto.HeatGroup;
            Competition = dto.Competition;
            return base.Draw(dto.Rows.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            // Requires a prior Draw, because HG and _dto are dereferenced here without null
            // checks.
            SetValueWidth(title, HG.Round.Event);
            title.CallSceneAction("set_off_value");
            title.SetText("text_header1", _dto.GetText("Header1"));
            title.SetText("text_header2", _dto.GetText("Header2"));
            title.SetText("text_header", _dto.GetText("EventTitle"));
            // The records area is always either filled or switched off, whichever way the flag is
            // set.
            if (_dto.GetFlag("ShowRecords"))
            {
                SetRecords(title);
            }
            else
            {
                title.CallSceneAction("set_off_records");
            }

            var path = "group_templates/group_listheader/";
            title.SetText(path + "text_left", _dto.GetText("ListTitle"));
            title.SetText(path + "text_middle", "");
            // The middle and right header texts are blanked, so only the list title shows.
            title.SetText(path + "text_right", "");
            title.CopyNode(path + "group_line", "group_list/group_listheader/group_content/group_line");
            
            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            var path = "group_templates/group_startlist/";
            if (listEntry is LiveBoardRowDto entry)
            {
                title.SetText(path + "text_pos", entry.GetText("Position"));
                title.SetText(path + "text_nation", entry.GetText("Nation"));
                // The flag image file is derived from the row's Flag text, while the Nation text
                // is shown separately.
                title.SetFileName(path + "image_nation", LorvelioHelper.GetFlagImageFile(entry.GetText("Flag")));

                title.SetText(path + "text_name", entry.GetText("Name"));
                title.SetText(path + "text_club", entry.GetText("Club"));
                // The value column shows the bib number.
                title.SetText(path + "text_value", entry.GetText("BIB"));
                // The IRM section is switched on or off explicitly for each row.
                if (entry.GetFlag("HasIRM"))
                {
                    title.SetText(path + "text_irm", entry.GetText("IRM"));
                    title.CallSceneAction("set_on_startlistIRM");
                }
                else
                {
                    title.CallSceneAction("set_off_startlistIRM");
                }

                if (entry.GetFlag("IsLongDistance"))
                {
                    title.CallSceneAction("set_startListLongdistance");
                }
                var path2 = "group_list/group_line" + lineNr + "/group_content/group_line";
                title.DeleteNode(path2);
                title.CopyNode(path + "group_line", path2);
            }

            base.FillAndCopyLine(title, lineNr, listEntry);
        }

        private void SetRecords(Title title)
        {
            // Records[0] is treated as the current record and Records[1] as the previous one. The
            // previous record fills slot 1 and the current record fills slot 2. With one record,
            // slot 1 is blank and slot 2 shows it. With none, all four texts are empty.
            var current = _dto.Records.Count > 0 ? _dto.Records[0] : null;
            var prev = _dto.Records.Count > 1 ? _dto.Records[1] : null;

            title.SetText("text_record1", prev == null ? "" : prev.Label);
            title.SetText("text_record1_value", prev == null ? "" : prev.Value);
            title.SetText("text_record2", current == null ? "" : current.Label);
            title.SetText("text_record2_value", current == null ? "" : current.Value);
        }
    }
}
