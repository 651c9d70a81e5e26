using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class AthleteVerticalJump : AthleteTechnicalBase
    {
        public AthleteVerticalJump(GStudio gstudio, TvBehaviour behaviour)
            : base(gstudio, behaviour, "athlete_infield_verticaljumps.gse", "athlete_infield_verticaljumps")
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

            string text = data.HeightText;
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

            // In the after state the last symbol is dropped, for example "XX" becomes "X". A
            // result that ends up blank gets the same fixed literal that SetBibPosRank writes when
            // its field is off.
            string text = data.HighJumpTries;
            
            if ((IsBeforeTryAfter) && (text.Length>0))
                text = text.Remove(text.Length - 1);

            if (string.IsNullOrWhiteSpace(text))
                text = @"\u0001";
            
            title.SetText(group, text);
        }
    }
}
