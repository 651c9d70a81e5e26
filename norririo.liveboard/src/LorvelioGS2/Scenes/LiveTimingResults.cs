/*
 * Renders a live heat result list onto the graphics template, with up to eight line slots. A heat
 * group, or a prepared list DTO, becomes rows; each row is written into a shared line template and
 * then copied into its numbered slot. Draw captures the DTO and heat group and starts the scene,
 * and OnInitialize fills the header and lines for each title. Update only works after a Draw for
 * the same heat group. It rewrites every slot on live and preview titles, then, on air, shows or
 * hides slots by comparing the old and new row counts.
 */
using BRARETEC.WelleNo;
using System.Collections.Generic;
using norririo.liveboard.LiveBoardData;
using norririo.competition;
using System.Linq;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class LiveTimingResults : Scene
    {
        public TvBehaviour  Behaviour;
        public HeatGroup HG;
        public List<LiveBoardRowDto> ResultItems;
        /// <summary>
        /// Kept so SetHeader can read the event title text from the latest DTO; both Draw and
        /// Update replace it.
        /// </summary>
        private LiveBoardListDto _dto;

        public LiveTimingResults(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "live_timing_results.gse", "LiveTimingResults", "insert.in", "insert.out")
        {
            Behaviour = behaviour;
        }

        public bool Draw(HeatGroup hg)
        {
            // Builds the result rows for this heat through the factory with the current behaviour
            // settings, then takes the DTO path.
            return Draw(new LiveBoardDtoFactory(Behaviour).CreateLiveHeatResults(hg));
        }
        

        public bool Draw(LiveBoardListDto dto)
        {
            _dto = dto;
            // HG is assigned before the null check, so a DTO without a heat group leaves HG null
            // and later Updates are refused until a Draw with a heat group.
            HG = dto.HeatGroup;

            if (HG == null) return false;

            ResultItems = dto.Rows;
            Draw();

            return false;
        }


        public bool Update(HeatGroup hg)
        {
            // Same factory path as Draw, so the rows are built the same way for the update.
            return Update(new LiveBoardDtoFactory(Behaviour).CreateLiveHeatResults(hg));
        }

        public bool Update(LiveBoardListDto dto)
        {
            // Only the heat group that was drawn can be updated; after a Draw with no heat group,
            // or for a DTO of another heat, this returns false and changes nothing.
            if (HG == null || ( HG != dto.HeatGroup)) return false;

            // Row count before the update, used below to decide which slots to show or hide on
            // air.
            var oldItemCount = ResultItems.Count;
            _dto = dto;
            var rows = dto.Rows;
            ResultItems = rows;
            // The template has eight line slots; rows past the eighth are kept in ResultItems but
            // not drawn.
            var count = System.Math.Min(8, rows.Count);

            // Every drawn row is rewritten on both live and preview titles, including rows that
            // did not change.
            foreach (var to in LiveTitles.Concat(PreviewTitles)) {
                for (var lineNr = 0; lineNr < count; lineNr++) {
                    FillAndCopyLine(to, lineNr+1, rows[lineNr]);
                }
            }
            foreach (var title in PreviewTitles)
            {
                // Preview titles are not on air, so they simply jump to the new line count.
                title.CallSceneAction("set_lines"+count);
            }
            // On air, slots are shown or hidden one at a time. Going from 3 to 5 rows calls
            // show_lines4 and show_lines5; going from 6 to 4 calls hide_lines6, then hide_lines5,
            // counting down.
            if (State == SceneState.OnAir)
            {
                if (oldItemCount < rows.Count)
                {
                    foreach (var title in LiveTitles)
                    {
                        for (var i = oldItemCount + 1; i <= count; i++)
                        {
                            title.CallSceneAction("show_lines" + i);
                        }
                    }
                }
                else if (oldItemCount > rows.Count)
                {
                    foreach (var title in LiveTitles)
                    {
                        for (var i = oldItemCount; i > count; i--)
                        {
                            title.CallSceneAction("hide_lines" + i);
                        }
                    }
                }
            }
            else
            {
                // When not on air, live titles just set the line count, like the previews.
                foreach (var title in LiveTitles)
                {
                    title.CallSceneAction("set_lines" + count);
                }
            }
            return true;
        }

        public override void OnInitialize(Title title)
        {
            SetHeader(title);
            // ResultItems must have been set by Draw before the scene initialises a title.
            var count = System.Math.Min(8, ResultItems.Count);
            for (var i = 0; i < count; i++)
            {
                FillAndCopyLine(title, i+1, ResultItems[i]);
            }

            title.CallSceneAction("set_lines"+count);
            base.OnInitialize(title);
        }

        public override void OnShow(Title title)
        {
            base.OnShow(title);
        }

        public void SetHeader(Title title)
        {
            title.SetValueWidth(HG?.Round?.Event);
            // Reads _dto, so a DTO must already be stored when the header is set.
            title.SetText("text_header", _dto.GetText("EventTitle"));
        }

        public void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            var parentPath = "group_templates/group_line/";

            // Entries that are not row DTOs leave the slot as it was.
            if (!(listEntry is LiveBoardRowDto dto)) return;

            title.SetText(parentPath + "text_rank", dto.GetText("Rank"));
            title.SetText(parentPath + "text_nation", dto.GetText("Nation"));
            title.SetFileName(parentPath + "image_nation", LorvelioHelper.GetFlagImageFile(dto.GetText("Flag")));
            title.SetText(parentPath + "text_name", dto.GetText("Name"));
            title.SetText(parentPath + "text_lastname", dto.GetText("Lastname"));
            title.SetText(parentPath + "text_club", dto.GetText("Club"));
            title.SetText(parentPath + "text_value", dto.GetText("Result"));

            // Record and qualification set both the group's visibility and a scene action; IRM
            // only uses a scene action.
            if (dto.GetFlag("HasRecord"))
            {
                title.SetText(parentPath + "text_record", dto.GetText("Record"));
                title.SetVisible(parentPath+"group_record", true);
                title.CallSceneAction("set_record_on");
            }
            else
            {
                title.SetVisible(parentPath + "group_record", false);
                title.CallSceneAction("set_record_off");
            }

            if (dto.GetFlag("HasQualification"))
            {
                title.SetText(parentPath + "text_qualification", dto.GetText("Qualification"));
                title.SetVisible(parentPath + "group_qualification", true);
                title.CallSceneAction("set_qualification_on");
            }
            else
            {
                title.SetVisible(parentPath + "group_qualification", false);
                title.CallSceneAction("set_qualification_off");
            }

            if (dto.GetFlag("HasIRM"))
            {
                title.SetText(parentPath + "text_irm", dto.GetText("IRM"));
                title.CallSceneAction("set_on_resultIRM");
            }
            else
            {
                title.CallSceneAction("set_off_resultIRM");
            }

          

            // The template is filled first and then copied. Deleting the slot's old line
            // beforehand keeps one line per slot when a row is redrawn. lineNr is 1-based.
            var targetPath = "group_list/group_line" + lineNr + "/group_content/group_line";
            title.DeleteNode(targetPath);
            title.CopyNode(parentPath, targetPath);
        }
    }
}
