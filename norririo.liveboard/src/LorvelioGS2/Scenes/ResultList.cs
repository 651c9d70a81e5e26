/*
 * Draws a heat's results as a list graphic. The HeatGroup overload builds a list DTO through
 * LiveBoardDtoFactory and passes it on to the DTO overload. That overload stores the DTO and hands
 * its rows to the base list drawing. SetHeader takes header texts, wind and the records switch
 * from the stored DTO. FillAndCopyLine turns each row DTO into rank, nation, name, club, result,
 * record, qualification and IRM on the results template, then copies the template into the row's
 * numbered slot.
 */
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.liveboard.LiveBoardData;
using norririo.resources;
using norririo.resources.Language;
using BRARETEC;
using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class ResultList : ListBase
    {
        public HeatGroup HG;
        /// <summary>
        /// Set by Draw and read by SetHeader; without a prior Draw, SetHeader has no DTO to read.
        /// </summary>
        LiveBoardListDto _dto;

        public ResultList(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, behaviour, "list.gse", "ResultList")
        {
        }

        public bool Draw(HeatGroup hg, List<SingleEntry> entries)
        {
            return Draw(new LiveBoardDtoFactory(this.Behaviour).CreateHeatResults(hg, entries));
        }

        public bool Draw(LiveBoardListDto dto)
        {
            _dto = dto;
            // HG is needed later by SetHeader for the value width and the records.
            HG = dto.HeatGroup;
            Competition = dto.Competition;
            return Draw(dto.Rows.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            // The width of the value column comes from HG's event, so HG must be set.
            SetValueWidth(title, HG.Round.Event);

            title.CallSceneAction("set_on_value");
            title.SetText("text_header1", _dto.GetText("Header1"));
            title.SetText("text_header2", _dto.GetText("Header2"));

            // Records in the header depend on the DTO's ShowRecords flag; otherwise the records
            // area is switched off.
            if (_dto.GetFlag("ShowRecords"))
            {
                LorvelioHelper.SetListRecords(title, HG.Round, HG, false);
            }
            else
                title.CallSceneAction("set_off_records");

            string namebase = "group_templates/group_listheader/";
            string lname = _dto.GetText("ListTitle");
            title.SetText(namebase + "text_left", lname);
            title.SetText("text_header", _dto.GetText("EventTitle"));
            // When HasWind is set, the middle header shows the wind label and the wind value
            // separated by a space; otherwise it is empty.
            title.SetText(namebase + "text_middle", _dto.GetFlag("HasWind") ?
                _dto.GetText("WindLabel") + " " + _dto.GetText("Wind") : "");
            title.SetText(namebase + "text_right", "");
            // The list header template is copied only after its left, middle and right texts are
            // filled.
            title.CopyNode(namebase + "group_line", "group_list/group_listheader/group_content/group_line");

            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            string prefix = "group_templates/group_results/";
            // Rows must be LiveBoardRowDto, as supplied by the DTO overload, because the cast
            // result is used without a check.
            LiveBoardRowDto dto = listEntry as LiveBoardRowDto;

            title.SetText(prefix + "text_rank", dto.GetText("Rank"));
            title.SetText(prefix + "text_nation", dto.GetText("Nation"));
            title.SetFileName(prefix + "image_nation", LorvelioHelper.GetFlagImageFile(dto.GetText("Flag")));
            title.SetText(prefix + "text_name", dto.GetText("Name"));
            title.SetText(prefix + "text_club", dto.GetText("Club"));
            title.SetText(prefix + "text_value", dto.GetText("Result"));

            // The record group is shown or hidden on each line, so a line never keeps the
            // visibility set for the line before it.
            if (dto.GetFlag("HasRecord"))
            {
                title.SetText(prefix + "text_record", dto.GetText("Record"));
                title.SetVisible(prefix + "group_record", true);
            }
            else
                title.SetVisible(prefix + "group_record", false);


            // Qualification sets both the group visibility and a scene action, and each branch
            // sets both.
            if (dto.GetFlag("HasQualification"))
            {
                title.SetText(prefix + "text_qualification", dto.GetText("Qualification"));
                title.SetVisible(prefix + "group_qualification", true);
                title.CallSceneAction("set_qualification_on");
            }
            else
            {
                title.SetVisible(prefix + "group_qualification", false);
                title.CallSceneAction("set_qualification_off");
            }

            // The IRM text is only written when flagged; the action switches the IRM display for
            // this line.
            if (dto.GetFlag("HasIRM"))
            {
                title.SetText(prefix + "text_irm", dto.GetText("IRM"));
                title.CallSceneAction("set_on_resultIRM");
            }
            else
                title.CallSceneAction("set_off_resultIRM");


            // The slot path comes from lineNr, for example
            // "group_list/group_line2/group_content/group_line". The old node is deleted before
            // the template is copied in.
            string copynode = "group_list/group_line" + lineNr + "/group_content/group_line";
            title.DeleteNode(copynode);
            title.CopyNode(prefix + "group_line", copynode);

            base.FillAndCopyLine(title, lineNr, listEntry);
        }
    }
}
