/*
 * Shared base for infield athlete scenes in technical events. Callers store the athlete data
 * through DrawAfterTry or DrawBeforeTry, which set the before-try flags and call Draw.
 * OnInitialize reads that stored state to write name, club, nation, bib or rank, the header and
 * six attempt slots. Subclasses choose what each attempt line shows by overriding SetLine1,
 * SetLine2 and SetExtra. SetMarker here handles the cursor, best-mark, record and final-three
 * markers for each slot.
 */
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;

using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public abstract class AthleteTechnicalBase : Scene
    {
        public TvBehaviour Behaviour;
        public InsertData.AthleteTechnicalData Data;
        public bool IsBeforeTry;
        public bool IsBeforeTryAfter;
        
        protected AthleteTechnicalBase(GStudio gstudio, TvBehaviour behaviour, string filename, string set) : base(gstudio, filename, set, "insert.in", "insert.out")
        {
            Behaviour = behaviour;
        }

        /// <summary>
        /// Data is replaced even when it has no result, but only data with a result triggers Draw.
        /// Both flags are cleared so no slot is treated as pre-try.
        /// </summary>
        public void DrawAfterTry(InsertData.AthleteTechnicalData data)
        {
            Data = data;

            if (data?.Result == null)
                return;

            IsBeforeTry = false;
            IsBeforeTryAfter = false;

            Draw();
        }
        
        /// <summary>
        /// isAfter is stored as IsBeforeTryAfter. That flag empties the rank here, and in the
        /// vertical-jump scene it trims the last try symbol.
        /// </summary>
        public void DrawBeforeTry(InsertData.AthleteTechnicalData data, bool isAfter)
        {
            Data = data;

            if (data?.Result == null)
                return;

            IsBeforeTry = true;
            IsBeforeTryAfter = isAfter;

            Draw();
        }
        
        /// <summary>
        /// Requires Data.Result.Entry with its competitor and round event set; these are
        /// dereferenced without checks.
        /// </summary>
        public override void OnInitialize(Title title)
        {
            LorvelioHelper.SetName(title, Data.Result.Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper);
            LorvelioHelper.SetClub(title, Data.Result.Entry.Competitor);
            LorvelioHelper.SetNation(title, Data.Result.Entry.Competitor);
            
            string bib = "";
            if (Behaviour.ShowTecWithBib)
            {
                bib = Data.Result.Entry?.Competitor?.Bib;
            }

            string rank = "";
            if (Data.Rank.HasValue)
            {
                rank = DisplayHelper.GetRankOrNoMarkText(null, Data.Rank.Value, Behaviour.ShowRankWithPoint);                
            }

            // For events that have a parent, the rank is hidden unless ShowTecMultiWithRank is
            // set. SetBibPosRank treats null and "" alike.
            if (Behaviour.ShowTecMultiWithRank == false && Data.Result.Entry.Round.Event.HasNoParent == false)
            {
                rank = null;
            }

            if (IsBeforeTryAfter)
                rank = "";

            // Position is never passed, so the field shows the rank when present, else the bib
            // (only when ShowTecWithBib is set), else it is turned off.
            LorvelioHelper.SetBibPosRank(title, bib, null, rank);

            // Passing a null entry routes to the string overload with "", which hides the header.
            if (Behaviour.ShowTecWithHeader)
                LorvelioHelper.SetNameEventHeader(title, Data.Result.Entry, Behaviour);
            else
                LorvelioHelper.SetNameEventHeader(title, null, Behaviour);
            
            for (int i = 0; i < Data.ResultsDetails.Count; i++)
            {
                SetLine1(title, i + 1, Data.ResultsDetails[i]);
                SetLine2(title, i + 1, Data.ResultsDetails[i]);
                SetMarker(title, i + 1, Data.ResultsDetails[i]);
            }

            // Clears the slots after the last detail up to slot 6, so values from a previous
            // athlete do not remain. For example, 3 details leave slots 4–6 drawn with null. This
            // loop runs only when there are fewer than six details.
            for (int i = Data.ResultsDetails.Count; i < 6; i++)
            {
                SetLine1(title, i + 1, null);
                SetLine2(title, i + 1, null);
                SetMarker(title, i + 1, null);
            }
            
            SetExtra(title);
            
            base.OnInitialize(title);
        }

        public virtual void SetExtra(Title title)
        {
        }

        protected virtual void SetLine1(Title title, int nr, InsertData.ResultTryData data)
        {
        }

        protected virtual void SetLine2(Title title, int nr, InsertData.ResultTryData data)
        {
        }

        /// <summary>
        /// Turns the cursor and mark off first so each draw starts from a clean slot. Slots without
        /// a result end right after that.
        /// </summary>
        protected virtual void SetMarker(Title title, int nr, InsertData.ResultTryData data)
        {
            title.CallSceneAction("set_off_cursor" + nr);
            title.CallSceneAction("set_off_mark" + nr);

            if (data?.Result == null)
                return;

            // Only slot 6 in DiamondFinal3Mode is a candidate for the final-three marker. It stays
            // set for the current pre-try slot or a submitted non-best try, and is cleared for a
            // best try or an unsubmitted one.
            bool isFinal3 = nr == 6 && (data?.Result?.Entry?.Round?.Event?.DiamondFinal3Mode ?? false);

            if (data.IsBeforeTryCurrentResult)
            {
                title.CallSceneAction("set_on_cursor" + nr);
            }
            else if (data.IsSubmitted)
            {
                if (data.IsBest)
                {
                    title.CallSceneAction("set_on_mark" + nr);
                    isFinal3 = false;
                }

                string group = "group_attempt" + nr + "/";

                // The record text, group visibility and record action are switched together. They
                // turn on only when the behaviour allows records and text exists.
                if (Behaviour.ShowRecordInTechnicalTry && string.IsNullOrWhiteSpace(data.RecordText) == false)
                {
                    title.SetText(group + "text_record", data.RecordText);
                    title.SetVisible(group + "group_record", true);
                    title.CallSceneAction("set_on_record" + nr);
                }
                else
                {
                    title.SetVisible(group + "group_record", false);
                    title.CallSceneAction("set_off_record" + nr);
                }
            }
            else
            {
                isFinal3 = false;
            }

            if (isFinal3)
            {
                title.CallSceneAction("set_on_mark_final3");
            }
        }

    }
}
