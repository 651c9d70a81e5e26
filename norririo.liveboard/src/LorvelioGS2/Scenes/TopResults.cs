/*
 * Shows a ranked results list of up to eight rows taken from a LiveBoardListDto. Draw stores the
 * DTO with its heat group, round and rank limit and then draws through the base Scene, whose
 * OnInitialize fills each title's header and lines. Update swaps in new rows for the same heat
 * group, refills every live and preview title and, when on air, animates individual lines in or
 * out by the change in row count. Each row is written into a shared template group and then copied
 * into its list slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.liveboard.LiveBoardData;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class TopResults : Scene
    {
        public TvBehaviour Behaviour;
        public HeatGroup HG;
        public Round Round;
        public int MaxRank;
        /// <summary>
        /// Rows from the last Draw or Update; OnInitialize and Update read at most the first 8.
        /// </summary>
        public List<LiveBoardRowDto> ResultItems;

        private LiveBoardListDto _dto;

        public TopResults(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, @"top_results.gse", "TopResults", "insert.in", "insert.out") {
            Behaviour = behaviour;
        }

        /// <summary>
        /// Builds the DTO through LiveBoardDtoFactory with this scene's behaviour.
        /// </summary>
        public bool Draw(Round round, HeatGroup hg, int maxRank) { 
            return Draw(new LiveBoardDtoFactory(Behaviour).CreateTopResults(round, hg, maxRank));
        }

        /// <summary>
        /// Stores the DTO before the check, then returns false without drawing when it has neither
        /// a heat group nor a round.
        /// </summary>
        public bool Draw(LiveBoardListDto dto) {
            _dto = dto;
            HG = dto.HeatGroup;
            Round = dto.Round;
            MaxRank = dto.MaxRank;
            if (HG == null && Round == null) {
                return false;
            }
            ResultItems = dto.Rows;
            Draw();
            return false;
            
        }

        /// <summary>
        /// Reuses the MaxRank from the last Draw and passes no round.
        /// </summary>
        public bool Update(HeatGroup hg) {
            return Update(new LiveBoardDtoFactory(Behaviour).CreateTopResults(null, hg, MaxRank));
        }

        /// <summary>
        /// Applies only to the heat group currently drawn, compared with != on HeatGroup; otherwise
        /// it returns false and nothing changes.
        /// </summary>
        public bool Update(LiveBoardListDto dto) {
            if (HG == null || HG != dto.HeatGroup) {
                return false;
            }
            int oldCount = ResultItems.Count;
            _dto = dto;
            var items = dto.Rows;
            ResultItems = items;
            int visibleLines = Math.Min(8, items.Count);
            foreach(Title title in LiveTitles.Concat(PreviewTitles)) {
                // Lines are filled in order on every live and preview title, because
                // FillAndCopyLine reuses one template group per title.
                for(int lineIndexZb = 0; lineIndexZb < visibleLines; lineIndexZb++) {
                    FillAndCopyLine(title, lineIndexZb + 1, items[lineIndexZb]);
                }
            }
            foreach(Title title in PreviewTitles) {
                title.CallSceneAction("set_lines"+visibleLines);
            }
            if(State == SceneState.OnAir) {
                // For example, 3 old rows and 5 new: each live title gets show_lines4 and
                // show_lines5. With 6 old and 4 new: hide_lines6, then hide_lines5.
                if(oldCount < items.Count) {
                    foreach(var title in LiveTitles) {
                        for(int lineIndex = oldCount+1; lineIndex <= visibleLines; lineIndex++) {
                            title.CallSceneAction("show_lines"+lineIndex);
                        }                
                    }
                } else if(oldCount > items.Count) {
                    foreach(var title in LiveTitles) {
                        for(int lineIndex = oldCount; lineIndex > visibleLines; lineIndex--) {
                            title.CallSceneAction("hide_lines"+lineIndex);
                        }                
                    }
                }
            } else {
                // Not on air: live titles switch straight to the new line count without per-line
                // animation.
                foreach(var title in LiveTitles) {
                    title.CallSceneAction("set_lines"+visibleLines);
                }                
            }
            return true;
        }

        public override void OnInitialize(Title title)
        {
            SetHeader(title);
            // Same 8-line cap as Update; set_linesN selects how many list lines the title shows.
            int visibleLines = Math.Min(8, ResultItems.Count); 
            for(int lineIndexZb = 0; lineIndexZb < visibleLines; lineIndexZb++) {
                FillAndCopyLine(title, lineIndexZb + 1, ResultItems[lineIndexZb]);
            }
            title.CallSceneAction("set_lines"+visibleLines);
            base.OnInitialize(title);
        }

        public override void OnShow(Title title)
        {
            base.OnShow(title);
        }

        /// <summary>
        /// Uses the heat group's event when a heat group is set, otherwise the round's event, for
        /// the value width; the header text comes from the stored DTO.
        /// </summary>
        public void SetHeader(Title title)
        {
            Event ev = Round?.Event;
            if(HG != null) {
                ev = HG.Round?.Event;
            }
            LorvelioHelper.SetValueWidth(title, ev);
            title.SetText("text_header", _dto.GetText("EventTitle"));
            
        }

        /// <summary>
        /// Writes every field into group_templates/group_line, deletes the slot's existing content
        /// node and copies the template to group_list/group_lineN/group_content/group_line. Lines
        /// must therefore be filled one at a time. Entries that are not a LiveBoardRowDto are
        /// skipped.
        /// </summary>
        public void FillAndCopyLine(Title title, int lineNr, object listEntry)
        {
            string templ = "group_templates/group_line/";
            var item = listEntry as LiveBoardRowDto;
            if(item == null) {
                return;
            }
            title.SetText(templ+"text_rank", item.GetText("Rank"));
            title.SetText(templ+"text_nation", item.GetText("Nation"));
            title.SetFileName(templ+"image_nation", LorvelioHelper.GetFlagImageFile(item.GetText("Flag")));
            title.SetText(templ+"text_name", item.GetText("Name"));
            title.SetText(templ+"text_lastname", item.GetText("Lastname"));
            title.SetText(templ+"text_club", item.GetText("Club"));
            title.SetText(templ+"text_value", item.GetText("Result"));

            // Each optional badge (record, qualification, IRM) is either filled and switched on,
            // or switched off, so a line never keeps a badge from the row previously in the
            // template.
            if(item.GetFlag("HasRecord")) {
                title.SetText(templ+"text_record", item.GetText("Record"));
                title.SetVisible(templ+"group_record", true);
                title.CallSceneAction("set_record_on");
            } else {
                title.SetVisible(templ+"group_record", false);
                title.CallSceneAction("set_record_off");
            }
            if(item.GetFlag("HasQualification")) {
                title.SetText(templ+"text_qualification", item.GetText("Qualification"));
                title.SetVisible(templ+"group_qualification", true);
                title.CallSceneAction("set_qualification_on");
            } else {
                title.SetVisible(templ+"group_qualification", false);
                title.CallSceneAction("set_qualification_off");
            }
            if(item.GetFlag("HasIRM")) {
                title.SetText(templ+"text_irm", item.GetText("IRM"));
                title.CallSceneAction("set_on_resultIRM");
            } else {
                title.CallSceneAction("set_off_resultIRM");
            }
            string nodePath = "group_list/group_line" + lineNr + "/group_content/group_line";
            title.DeleteNode(nodePath);
            title.CopyNode(templ, nodePath);
        }

    }
}
