using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class AthleteHorizontalJump : AthleteTechnicalBase
    {
        public AthleteHorizontalJump(GStudio gstudio, TvBehaviour behaviour)
            : base(gstudio, behaviour, "athlete_infield_horizontaljumps.gse", "athlete_infield_horizontaljumps")
        {
        }

        protected override void SetLine1(Title title, int nr, InsertData.ResultTryData data)
        {
            string group = "group_attempt" + nr + "/text_line1";
            if (data?.Result == null)
            {
                title.SetText(group, "");
                return;
            }

            if (data.IsBeforeTryCurrentResult)
            {
                title.SetText(group, "");
                return;
            }

            string text = data.ResultText;
            title.SetText(group, text);
        }

        protected override void SetLine2(Title title, int nr, InsertData.ResultTryData data)
        {
            string group = "group_attempt" + nr + "/text_line2";
            if (data?.Result == null)
            {
                title.SetText(group, "");
                return;
            }

            if (data.IsBeforeTryCurrentResult)
            {
                title.SetText(group, "");
                return;
            }

            string text = data.WindText;
            title.SetText(group, text);
        }

        public override void SetExtra(Title title)
        {
            // Current wind appears only after a try, and only when wind text exists.
            if (IsBeforeTry == false && string.IsNullOrWhiteSpace(Data.WindText) == false)
            {
                title.SetText("text_current_wind", Data.WindText);
                title.CallSceneAction("set_on_current_wind");
            }

            if (Data?.Result?.Entry?.Round != null)
            {
                int? currentAmountOfTries = Data?.Result?.Entry?.Round.Tries;
                // Clamps the round's try count to 1–6 to match the six slots the base class fills.
                // For example, 8 tries gives "set_attempts_6" and 0 gives "set_attempts_1".
                if (currentAmountOfTries < 1)
                    currentAmountOfTries = 1;
                else if (currentAmountOfTries > 6)
                    currentAmountOfTries = 6;
                title.CallSceneAction("set_attempts_" + currentAmountOfTries);
            }
        }
    }
}
