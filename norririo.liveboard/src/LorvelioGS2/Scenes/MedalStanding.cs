/*
 * Shows a medal table for a competition through the shared list scene. Draw stores the competition
 * and passes the standings to ListBase as plain objects. The overrides write the header, and write
 * each line into a medal template that is then copied into its numbered list slot, before handing
 * over to the base logic.
 */
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Language;
using BRARETEC.WelleNo;
using norririo.resources.Helper;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class MedalStanding:ListBase
    {
        public MedalStanding(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, behaviour,"list.gse", "MedalStanding") { }

        public bool Draw(Competition competition, List<competition.Helper.MedalStanding> standing)
        {
            Competition = competition;
            return base.Draw(standing.OfType<object>().ToList());
        }


        public override void  SetHeader(Title title)
        {
            // The medal table has no value or record columns, so both are switched off before the
            // header text is set.
            title.CallSceneAction("set_off_value");
            title.CallSceneAction("set_off_records");


            var name = Competition.Name;
            title.SetText("text_header1", name);

            var location = "";

            location = Competition.Town;
            title.SetText("text_header2", location);



            var parentPath = "group_templates/group_listheader/";
            title.SetText(parentPath + "text_left", DisplayLanguage.Instance.ListTitleMedalStanding);
            title.SetText(parentPath + "text_middle", "");
            title.SetText(parentPath + "text_right", "");
            // The header template is filled and then copied into the list header slot before the
            // base header logic runs.
            title.CopyNode(parentPath + "group_line","group_list/group_listheader/group_content/group_line");
            base.SetHeader(title);
        }

        public override void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            var parentPath = "group_templates/group_medals/";
            if (!(listEntry is competition.Helper.MedalStanding item)) return;

            // Competitors without a rank show "-"; a rank of 3 becomes "3.".
            var rank = "-";

            if (item.Rank != null)
            {
                rank = item.Rank.ToString() + ".";
            }

            title.SetText(parentPath + "text_rank", rank);
            title.SetText(parentPath + "text_nation", item.Club?.ToSelectedNationText());
            // The same nation text serves as the flag key, so a missing club passes null to both
            // the nation text and the flag lookup.
            title.SetFileName(parentPath + "image_nation", LorvelioHelper.GetFlagImageFile(item.Club?.ToSelectedNationText()));
            title.SetText(parentPath + "text_name", item.Club?.Name);

            title.SetText(parentPath + "group_gold/text_value", item.Gold);
            title.SetText(parentPath + "group_silver/text_value", item.Silver);
            title.SetText(parentPath + "group_bronze/text_value", item.Bronze);
            title.SetText(parentPath + "group_total/text_value", item.Total);
            
            var targetPath = "group_list/group_line" + lineNr + "/group_content/group_line";
            // The old slot content is deleted before the copy, so a redraw leaves one line in the
            // slot.
            title.DeleteNode(targetPath);
            title.CopyNode(parentPath + "group_line", targetPath);
            base.FillAndCopyLine(title, lineNr, listEntry );
        }
    }
}
