/*
 * Builds and resolves numeric race ids for run events, made of an event number, a round number and
 * a heat number. DradeZaRoundId derives the first two from a round and its optional squad or
 * timeslot. DradeZaRaceId adds the heat and joins all three into an 8-character FullId. It can
 * also go back from a FullId, or from separate numbers, to the matching HeatGroup of a Serie.
 * SetExportIDs assigns the event numbers these ids depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MoreLinq;

namespace norririo.competition.ExternalDevices
{
    public static class DradeZaHelper
    {
        public class DradeZaRoundId
        {
            public int EventNr { get; set; }
            public int RoundNr { get; set; }

            /// <summary>
            /// EventNr is the event's OmegaExportID. RoundNr takes the first available of squad
            /// number, timeslot order and round order; a round with Order 3 and a squad numbered 1
            /// gets RoundNr 1. A null round leaves both values unchanged.
            /// </summary>
            public void FillFromRoundSquadTimeslot(Round round, SquadStart squad, Timeslot ts)
            {
                if (round == null)
                {
                    return;
                }

                this.EventNr = round.Event.OmegaExportID;
                if (squad != null)
                {
                    this.RoundNr = squad.Number;
                }
                else if (ts != null)
                {
                    this.RoundNr = ts.Order;
                }
                else
                {
                    this.RoundNr = round.Order;
                }
            }

            public static DradeZaRoundId FromRound(Round round)
            {
                if (round == null)
                {
                    return null;
                }
                DradeZaRoundId sid = new DradeZaRoundId();
                sid.FillFromRoundSquadTimeslot(round, null, null);

                return sid;
            }

            public static DradeZaRoundId FromTimeslot(Timeslot ts)
            {
                if (ts?.Round == null)
                {
                    return null;
                }
                DradeZaRoundId sid = new DradeZaRoundId();
                sid.FillFromRoundSquadTimeslot(ts.Round, null, ts);

                return sid;
            }

            public static DradeZaRoundId FromRoundSquad(Round round, SquadStart squad, Timeslot ts)
            {
                if (round == null)
                {
                    return null;
                }

                // With neither a squad nor a timeslot, the result is the same as FromRound.
                if (squad == null && ts == null)
                {
                    return FromRound(round);
                }

                DradeZaRoundId sid = new DradeZaRoundId();
                sid.FillFromRoundSquadTimeslot(round, squad, ts);

                return sid;
            }

            /// <summary>
            /// Uses the pairing's squad start; no timeslot is passed here.
            /// </summary>
            public static DradeZaRoundId FromRoundSquad(RoundSquad roundSquad)
            {
                if (roundSquad?.Round == null)
                {
                    return null;
                }
                DradeZaRoundId sid = new DradeZaRoundId();
                sid.FillFromRoundSquadTimeslot(roundSquad.Round, roundSquad.SquadStart, null);

                return sid;
            }
        }

        public class DradeZaRaceId : DradeZaRoundId
        {
            public string FullId { get; set; }
            public int HeatNr { get; set; }

            public HeatGroup HeatGroup { get; set; }

            /// <summary>
            /// Pads the event to 3, the round to 2 and the heat to 3 digits: EventNr 7, RoundNr 2
            /// and HeatNr 15 give "00702015". Values wider than those widths make a longer string,
            /// which SplitFullId then rejects.
            /// </summary>
            public void BuildFullId()
            {
                this.FullId = this.EventNr.ToString("000") + this.RoundNr.ToString("00") + HeatNr.ToString("000");
            }

            /// <summary>
            /// Only an 8-character id is accepted. It is cut at fixed positions 0–2, 3–4 and 5–7,
            /// so "00702015" yields 7, 2 and 15. On false the numbers keep their previous values.
            /// </summary>
            public bool SplitFullId()
            {
                if (string.IsNullOrWhiteSpace(this.FullId) || this.FullId.Length != 8)
                {
                    return false;
                }

                this.EventNr = BRARETEC.NumberConverter.ToIntInvariant(this.FullId.Substring(0, 3));
                this.RoundNr = BRARETEC.NumberConverter.ToIntInvariant(this.FullId.Substring(3, 2));
                this.HeatNr = BRARETEC.NumberConverter.ToIntInvariant(this.FullId.Substring(5, 3));

                return true;
            }

            /// <summary>
            /// Looks only at run events of the Serie whose OmegaExportID equals EventNr, then
            /// searches all rounds of the first such event for a heat with the same HeatNr and
            /// derived round number. If no event matches, HeatGroup is left as it was. If no heat
            /// matches, HeatGroup is set to null.
            /// </summary>
            public bool FillHeatGroup(Serie serie)
            {
                var e = serie?.Events?.FirstOrDefault(ev => norririo.resources.Helper.EventTypeHelper.isRun(ev.Type) && ev.OmegaExportID == this.EventNr);
                if (e == null)
                {
                    return false;
                }

                // Matches the round number the way FillFromRoundSquadTimeslot builds it.
                var hg = e.Rounds.SelectMany(r => r.HeatGroups).FirstOrDefault(h => h.HeatNr == this.HeatNr && (h.Squad?.Number ?? h.Timeslot?.Order ?? h.Round.Order) == this.RoundNr);
                this.HeatGroup = hg;
                return hg != null;
            }

            /// <summary>
            /// The given HeatGroup is stored directly, not looked up. EventNr and RoundNr come from
            /// the heat's round, squad and timeslot, and FullId is built from them at once.
            /// </summary>
            public static DradeZaRaceId FromHeatGroup(HeatGroup hg)
            {
                if (hg == null)
                {
                    return null;
                }
                DradeZaRaceId sid = new DradeZaRaceId()
                {
                    HeatGroup = hg,
                    HeatNr = hg.HeatNr
                };

                sid.FillFromRoundSquadTimeslot(hg.Round, hg.Squad, hg.Timeslot);
                sid.BuildFullId();

                return sid;
            }

            /// <summary>
            /// The results of SplitFullId and FillHeatGroup are not checked, so a malformed id, or
            /// one without a matching heat, still returns an object; callers have to check
            /// HeatGroup and the numbers themselves.
            /// </summary>
            public static DradeZaRaceId FromFullId(string raceId, Serie serie)
            {
                if (serie == null || string.IsNullOrWhiteSpace(raceId))
                {
                    return null;
                }

                DradeZaRaceId sid = new DradeZaRaceId()
                {
                    FullId = raceId
                };

                sid.SplitFullId();
                sid.FillHeatGroup(serie);

                return sid;
            }

            /// <summary>
            /// A null serie needs no check here because FillHeatGroup returns false for it, leaving
            /// HeatGroup null.
            /// </summary>
            public static DradeZaRaceId FromEventRoundHeat(int eventNr, int roundNr, int heatNr, Serie serie)
            {

                DradeZaRaceId sid = new DradeZaRaceId()
                {
                    EventNr = eventNr,
                    RoundNr = roundNr,
                    HeatNr = heatNr
                };

                sid.BuildFullId();

                sid.FillHeatGroup(serie);

                return sid;
            }
        }

        /// <summary>
        /// Numbers only the run events still at 0, continuing from the competition's
        /// LastOmegaExportID. They are taken in order of first-round date, then time, then event
        /// Order, and events without a first round sort last. For example, LastOmegaExportID 4 and
        /// two new events give them 5 and 6, and 6 is stored on every competition of the Serie.
        /// Nothing is stored or sent when no event needed a number.
        /// </summary>
        public static void SetExportIDs(Competition competition)
        {
            if (competition == null)
            {
                return;
            }

            int lastExportID = competition.LastOmegaExportID;
            var changes = new System.Collections.Generic.List<norririo.resources.EntityBase>();
            foreach (Event e in competition.Serie.Events.Where(e => norririo.resources.Helper.EventTypeHelper.isRun(e.Type) && e.OmegaExportID == 0)
                                                        .OrderBy(e => e.FirstRound?.Date.Date ?? DateTime.MaxValue)
                                                        .ThenBy(e => e.FirstRound?.Time ?? TimeSpan.MaxValue)
                                                        .ThenBy(e => e.Order))
            {
                e.OmegaExportID = ++lastExportID;
                changes.Add(e);
            }

            if (changes.Any())
            {
                competition.Serie.Competitions.ForEach(c => c.LastOmegaExportID = lastExportID);
                // The updated competitions and the renumbered events are sent together in one
                // NotifyNetwork call.
                norririo.resources.GlobalListener.Instance.NotifyNetwork("this", competition.Serie.Competitions.Concat(changes));
            }
        }
    }
}
