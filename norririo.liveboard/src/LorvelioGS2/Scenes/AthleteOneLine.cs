using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class AthleteOneLine : AthleteTechnicalBase
    {
        public AthleteOneLine(GStudio gstudio, TvBehaviour behaviour)
            : base(gstudio, behaviour, "athlete_infield_oneline.gse", "athlete_infield_oneline")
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

        public override void SetExtra(Title title)
        {
            if (Data?.Result?.Entry?.Round != null)
            {
                // The null-conditional chain yields int?, so the clamps compare nullable values.
                // For example, Tries 3 gives "set_attempts_3". SetLine2 is not overridden here, so
                // the base no-op leaves "text_line2" untouched.
                int? currentAmountOfTries = Data?.Result?.Entry?.Round.Tries;
                if (currentAmountOfTries < 1)
                    currentAmountOfTries = 1;
                else if (currentAmountOfTries > 6)
                    currentAmountOfTries = 6;
                title.CallSceneAction("set_attempts_" + currentAmountOfTries);
            }
        }
    }
}
