/*
 * Converts rounds in both directions between the application's Round and the Athletex round
 * record. The constructor turns a Round into strings: a three-letter type code, a yyyy-MM-dd date
 * and an hh:mm time. getEntity goes the other way. It finds a Round already linked to this
 * record's id, or else picks or creates one and links the id. It then overwrites the round's name,
 * date, time, type and tries from the record. The codes the constructor writes are read back by
 * the switch in getEntity, which also accepts a few extra codes and maps unknown ones to Final.
 */
using System;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Athletex
{
    public class AthletexRound : AthletexObject
    {

        #region Konstruktoren
        public AthletexRound() { }
        public AthletexRound(Round r, resources.Helper.setStatusDelegate setStatus = null) : base(r)
        {
            setStatus?.Invoke("Creating AthletexRound "+r,5);

            name = r.Name;
            // Round types not listed here leave type null, so getEntity keeps its Final default
            // for such rounds.
            switch (r.Type)
            {
                case RoundType.Run_TimedHeats:
                    type = "TIM";
                    break;
                case RoundType.Run_PreliminaryHeats:
                    type = "PRE";
                    break;
                case RoundType.Run_IntermediateHeats:
                    type = "INT";
                    break;
                case RoundType.Final:
                    type = "FIN";
                    break;
                case RoundType.Tech_Qualification:
                    type = "QUA";
                    break;
                case RoundType.Run_ABFinal:
                    type = "ABF";
                    break;
            }
            //Athletex Multieventliste ist eine Runde bei ES.
            if (r.Event.Type == EventType.Multi)
                type = "MUL";
            date = r.Date.ToString("yyyy-MM-dd");
            // For a TimeSpan, hh is the hours component and the colon must be escaped. A time of
            // 14:05:30 becomes "14:05", dropping the seconds, and TimeSpan.Parse in getEntity
            // reads it back as 14:05.
            time = r.Time.ToString("hh\\:mm");
            tries = r.Tries;
        }

       
        
        #endregion
        #region Properties

        public string type { get; set; }
        public string name { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public Int32? tries { get; set; }
        #endregion

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            // Without an id the record cannot be linked to a round, so nothing is imported.
            if (string.IsNullOrEmpty(this.id))
                return null;
            Event ee = eb as Event;
            // Eventuell bestehende Runde suchen
            Round rr = comp.Serie.Rounds.FirstOrDefault(r => r.BradaTroIds.Contains(this.id));
            if (rr == null)
            {
                // Falls wir bis hierhin noch keine Runde gefunden haben...
                if (ee !=null)
                {
                    // Falls es (noch) eine einzige Runde im Event gibt, nehmen wir diese.
                    if (ee.Rounds.Count == 1 && ee.Rounds?.FirstOrDefault()?.BradaTroIds.Count == 0)
                        rr = ee.Rounds.FirstOrDefault();
                    else
                    {
                        // nach Datum/Zeit
                        if (this.date != null && this.time != null)
                        {
                            // Parse failures are swallowed here, so an unreadable date or time
                            // simply means no match. The same values are parsed again further down
                            // without a catch.
                            try
                            {
                                var searchDate = DateTime.ParseExact(this.date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                                var searchTime = TimeSpan.Parse(time);
                                // Matches on calendar day, hour and minute only. A record time of
                                // "09:30" finds a round stored at 09:30:45 on the same date.
                                var round = ee.Rounds.FirstOrDefault(r => r.Date.Date == searchDate.Date && r.Time.Hours == searchTime.Hours && r.Time.Minutes == searchTime.Minutes);
                                if (round != null)
                                    rr = round;
                            }
                            catch (Exception)
                            {

                            }

                        }
                    }
                }
                // falls wir auch hier keine Runde finden, erstellen wir eine neue

                if (rr == null)
                {
                    // Falls back to a new round of the series when neither the single-round rule
                    // nor the time match applies, including when no event is given.
                    rr = new Round(comp.Serie);
                }
                // Round mit der BradaTroID verbinden
                rr.BradaTroIds.AddIfNotExists(this.id);
                // UpdateNavigation is called only for rounds picked or created here, not for
                // rounds matched by id above.
                rr.UpdateNavigation();

            }
            // Defaults applied to every round, found or new: the start of the event's competition
            // (only when an event is given), 10:00 and Final. Each is replaced below when the
            // record supplies a value.
            rr.Name = this.name;
            if (ee != null)
            rr.Date = ee.Competition.Start;
            rr.Time = new TimeSpan(10, 0, 0);
            rr.Type = RoundType.Final;
           
            setStatus?.Invoke("Importing Round "+name,30);
            if (!string.IsNullOrEmpty(this.type))
            {
                // Accepts the codes the constructor writes plus TF, SEM and TQ. MUL and any
                // unknown code become Final.
                switch (this.type)
                {
                    case "TF":
                        rr.Type = RoundType.Final;
                        break;
                    case "TIM":
                        rr.Type = RoundType.Run_TimedHeats;
                        break;
                    case "PRE":
                        rr.Type = RoundType.Run_PreliminaryHeats;
                        break;
                    case "INT":
                    case "SEM":
                        rr.Type = RoundType.Run_IntermediateHeats;
                        break;
                    case "TQ":
                    case "QUA":
                        rr.Type = RoundType.Tech_Qualification;
                        break;
                    case "FIN":
                        rr.Type = RoundType.Final;
                        break;
                    case "ABF":
                        rr.Type = RoundType.Run_ABFinal;
                        break;
                    case "MUL":
                        rr.Type = RoundType.Final;
                        break;
                    default:
                        rr.Type = RoundType.Final;
                        break;
                }
            }

            // Unlike the lookup above, these parses have no catch. A malformed date or time throws
            // out of getEntity after the round has already been linked to the id.
            if (this.date != null)
                rr.Date = DateTime.ParseExact(date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            if (this.time != null)
                rr.Time = TimeSpan.Parse(time);

           
            // Explicit tries win. Otherwise a count is derived only when an event is given and it
            // is a technical event. Non-technical events keep the round's existing Tries.
            if (tries != null)
                rr.Tries = tries.Value;
            else if (ee != null)
            {
                // A technical event with a parent gets 3 tries in both branches below.
                if (!ee.HasNoParent)
                {
                    if (resources.Helper.EventTypeHelper.isTechnicalEvent(ee.Type))
                    {
                        if (ee.Parents.Any(p => p.Parent.Type == EventType.Multi) || ee.Type == EventType.Multi)
                        {
                            rr.Tries = 3;
                        }
                        else
                        {
                            rr.Tries = 3;
                        }
                    }
                }
                else if (resources.Helper.EventTypeHelper.isTechnicalEvent(ee.Type))
                {
                    // A technical event without a parent gets 3 tries if it is a multi event, and
                    // 6 otherwise.
                    if (ee.Type == EventType.Multi)
                        rr.Tries = 3;
                    else
                        rr.Tries = 6;
                }
            }
           
            return rr;

        }
    }
}
