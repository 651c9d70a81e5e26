/*
 * Draws a heat's reaction times as a list graphic. The HeatGroup overload builds a list DTO
 * through LiveBoardDtoFactory and hands it to the DTO overload. That overload stores the DTO and
 * passes its rows to the base list drawing. SetHeader reads header texts and flags from the stored
 * DTO by key. FillAndCopyLine writes each row DTO into the reaction template and copies the
 * template into the numbered list slot.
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
    public class ReactionTimesList : ListBase
    {
        public HeatGroup HG;
        /// <summary>
        /// Set by Draw and read by SetHeader, so SetHeader only works after a DTO has been drawn.
        /// </summary>
        LiveBoardListDto _dto;

        public ReactionTimesList(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, behaviour, "list.gse", "ReactionTimesList")
        {
        }

        public bool Draw(HeatGroup hg, List<SingleEntry> entries)
        {
            return Draw(new LiveBoardDtoFactory(Behaviour).CreateReactionTimes(hg, entries));
        }

        public bool Draw(LiveBoardListDto dto)
        {
            _dto = dto;
            HG = dto.HeatGroup;
            Competition = dto.Competition;

            // The rows go to the base list as plain objects in their original order, and its
            // result is returned.
            return Draw(dto.Rows.OfType<object>().ToList());
        }

        public override void SetHeader(Title title)
        {
            // These actions switch the list layout to the sprint-distance form with the value
            // column on.
            title.CallSceneAction("set_sprintdistance");
            title.CallSceneAction("set_on_value");

            title.SetText("text_header1", _dto.GetText("Header1"));
            title.SetText("text_header2", _dto.GetText("Header2"));

            // Records appear only when the DTO sets ShowRecords; they are looked up through
            // HG.Round, so HG must have been set by Draw.
            if (_dto.GetFlag("ShowRecords"))
            {
                LorvelioHelper.SetListRecords(title, HG.Round, HG, false);
            }
            else
                title.CallSceneAction("set_off_records");

            // The header texts are filled in on the template first, and the template line is then
            // copied into the list header slot.
            string namebase = "group_templates/group_listheader/";
            title.SetText(namebase + "text_left", _dto.GetText("ListTitle"));
            title.SetText(namebase + "text_middle", "");
            title.SetText(namebase + "text_right", "");
            title.CopyNode(namebase + "group_line", "group_list/group_listheader/group_content/group_line");

            title.SetText("text_header", _dto.GetText("EventTitle"));

            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            string prefix = "group_templates/group_reaction/";
            // Rows must be LiveBoardRowDto, as supplied by Draw(LiveBoardListDto), because the
            // result of the cast is used without a check.
            LiveBoardRowDto dto = listEntry as LiveBoardRowDto;

            title.SetText(prefix + "text_pos", dto.GetText("Position"));
            title.SetText(prefix + "text_nation", dto.GetText("Nation"));
            title.SetFileName(prefix + "image_nation", LorvelioHelper.GetFlagImageFile(dto.GetText("Flag")));
            title.SetText(prefix + "text_name", dto.GetText("Name"));
            title.SetText(prefix + "text_club", dto.GetText("Club"));
            title.SetText(prefix + "text_value", dto.GetText("Reaction"));
            // Reaction rows have no record or qualification, so both groups are hidden on every
            // line.
            title.SetVisible(prefix + "group_record", false);
            title.SetVisible(prefix + "group_qualification", false);

            // The IRM text is only written when the row flags it; the scene action switches the
            // IRM display on or off for this line.
            if (dto.GetFlag("HasIRM"))
            {
                title.SetText(prefix + "text_irm", dto.GetText("IRM"));
                title.CallSceneAction("set_on_reactionIRM");
            }
            else
                title.CallSceneAction("set_off_reactionIRM");


            string copynode = "group_list/group_line" + lineNr + "/group_content/group_line";
            title.DeleteNode(copynode);
            title.CopyNode(prefix + "group_line", copynode);

            base.FillAndCopyLine(title, lineNr, listEntry);
        }
    }
}
