/*
 * Shows a single athlete's name insert, optionally with a card marker. Each Draw overload stores
 * the competitor, entry and card, and starts drawing only when a competitor is present.
 * OnInitialize then writes the name, club, nation, bib or position, event header and card state
 * from those fields and the behaviour settings.
 */
using System;
using norririo.competition;
using norririo.resources;
using BRARETEC.WelleNo;
using norririo.resources.Helper;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class Name : Scene
    {
        public TvBehaviour Behaviour;
        public Competitor Competitor;
        public Entry Entry;
        public CardType Card;

        public Name(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "athlete.gse", "name", "insert.in", "insert.out")
        {
            Behaviour = behaviour;
            Card = CardType.None;
        }


        public void Draw(Entry entry)
        {
            // Resets the card so a previous card does not carry over to a plain name display.
            Card = CardType.None;
            Entry = entry;
            Competitor = entry?.Competitor;

            if (Competitor == null) return;

            Draw();
        }

        public void Draw(Entry entry, CardType card)
        {
            Card = card;
            Entry = entry;
            Competitor = entry?.Competitor;

            if (Competitor == null) return;

            Draw();
        }

        public void Draw(Competitor comp)
        {
            Card = CardType.None;
            // With no entry there is no position or event header, so only competitor data is used.
            Entry = null;
            Competitor = comp;

            if (Competitor == null) return;

            Draw();
        }

        public override void OnInitialize(Title title)
        {
            title.SetName(Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper );
            title.SetClub(Competitor);
            title.SetNation(Competitor);
            // With a card on a single entry, the position takes the place of the bib, depending on
            // the run or technical setting, and the bib is not shown. Without a card, or for other
            // entry types, the bib is shown when ShowNameWithBib is set.
            if (Card != CardType.None && Entry is SingleEntry se)
            {
                if (se.Round.Event.Type.isRun())
                {
                    if (Behaviour.ShowRunEntryWithPos)
                    {
                        title.SetBibPosRank( null, se.PositionForDisplay );
                    }
                    else
                    {
                        title.SetBibPosRank(null, null);
                    }
                }
                else
                {
                    if (Behaviour.ShowTecEntryWithPos)
                    {
                        title.SetBibPosRank( null, se.PositionForDisplay );
                    }
                    else
                    {
                        title.SetBibPosRank( null, null );
                    }
                }
            }
            else if (Behaviour.ShowNameWithBib)
            {
                // Competitor is non-null here because every Draw returns early otherwise.
                title.SetBibPosRank(Competitor?.Bib, null);
            }
            else
            {
                title.SetBibPosRank(null, null);
            }

            // The event header needs an entry; otherwise it is cleared.
            if (Entry != null && Behaviour.ShowNameWithHeader)
            {
                title.SetNameEventHeader(Entry, Behaviour);
            }
            else title.SetNameEventHeader(null, Behaviour);

            // CardType.None falls to the default branch and clears all card markers.
            switch (Card)
            {
                case CardType.Green:
                    title.CallSceneAction("set_on_GC");
                    break;
                case CardType.Yellow:
                    title.CallSceneAction("set_on_YC");
                    break;
                case CardType.Red:
                    title.CallSceneAction("set_on_RC");
                    break;
                case CardType.YellowRed:
                    title.CallSceneAction("set_on_YRC");
                    break;
                case CardType.FalseStart:
                    title.CallSceneAction("set_on_falsestart");
                    break;
                default:
                    title.CallSceneAction("set_off_cards");
                    break;
            }

            // The mark, entry and winner parts of the shared athlete template are used by the
            // entry and result scenes, so this name insert always switches them off.
            title.CallSceneAction("set_off_mark");
            title.CallSceneAction("set_off_entry");
            title.CallSceneAction("set_off_winner");
            base.OnInitialize(title);
        }
    }
}
