/*
 * Shows a single award-ceremony title line, built either from one entry or from a ranked selection
 * in a round. Each Draw overload first resets the fields the other one sets. It draws only when it
 * has usable input: a non-null entry, or a selection ranked 1 to 3. OnInitialize picks the name
 * source by whether a selection is stored, then appends the award-ceremony text.
 */
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.resources.Language;
using norririo.competition.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class VictoryTitle : BRARETEC.WelleNo.Scene
    {
        public TvBehaviour Behaviour;
        public Entry Entry;
        public Round Round;
        public Class ClassOnly;
        private LiveEntrySelectionHelper LESH;

        public VictoryTitle(GStudio gstudio, TvBehaviour behaviour)
          : base(gstudio, "victory_title.gse", "VictoryTitle", "insert.in", "insert.out")
        {
            this.Behaviour = behaviour;
        }      
        public void Draw(Entry entry)
        {
            this.Round = entry?.Round;
            this.ClassOnly = null;
            // Clearing LESH makes OnInitialize build the name from the entry and behaviour.
            this.LESH = null;
            this.Entry = entry;
            if (this.Entry == null)
                return;
            base.Draw();
        }

        public void Draw(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            this.Round = round;
            this.ClassOnly = classOnly;
            this.LESH = lesh;
            this.Entry = lesh?.Entry;
            // The fields are stored before this check, so a rejected selection still replaces
            // Round, ClassOnly and Entry.
            if (this.LESH == null || this.LESH.SelectedRank < 1 || this.LESH.SelectedRank > 3)
                return;
            base.Draw();
        }

        public override void OnInitialize(Title title)
        {
            string name = "";
            if (this.LESH != null)
            {
                name = LorvelioHelper.GetNameEventSingleLine(this.Round, this.LESH, this.ClassOnly);
            } else
            {
                name = LorvelioHelper.GetNameEventSingleLine(this.Entry, this.Behaviour);
            }
            title.SetText("text_title", name + " - " + DisplayLanguage.Instance.TitleAwardCeremony);
            base.OnInitialize(title);
        }
    }
}
