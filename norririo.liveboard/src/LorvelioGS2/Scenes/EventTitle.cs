/*
 * Shows a one-line event title built either from a heat group or from a whole round.
 */
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class EventTitle : Scene
    {
        public TvBehaviour Behaviour;
        public Round Round;
        public HeatGroup HG;

        public EventTitle(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "event_title.gse", "EventTitle", "insert.in", "insert.out")
        {
            Behaviour = behaviour;
        }

        /// <summary>
        /// Each Draw overload clears the other source field, so OnInitialize picks the right one. A
        /// null argument is still stored, but nothing is drawn.
        /// </summary>
        public void Draw(Round round)
        {
            Round = round;
            HG = null;
            if (round == null) return;
            base.Draw();
        }

        public void Draw(HeatGroup hg)
        {
            Round = null;
            HG = hg;
            if (hg == null) return;
            base.Draw();
        }

        public override void OnInitialize(Title title)
        {
            string text = "";
            // The heat-group path passes ShowListHeatNameWithCount, while the round path passes
            // Round.Event.HasNoParent in that position.
            if (HG != null)
                text = DisplayHelper.GetSingleEventName(HG, HG?.Round, null, false, true, Behaviour.ShowListHeatNameWithCount);
            else
                text = DisplayHelper.GetSingleEventName(null, Round, null, false, Round.Event.HasNoParent);

            title.SetText("text_title", text);
            base.OnInitialize(title);
        }
    }
}
