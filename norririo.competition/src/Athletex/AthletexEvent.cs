/*
 * Converts events between the program's model and JSON records. The two constructors export an
 * AlternativeEvaluation or an Event, listing its classes as EVENTPARAMETERS, its rounds as ROUNDS
 * and its child events as a comma-separated id string. getEntity imports a record in the reverse
 * direction. It skips multi-event definitions, then finds or builds the Event, links classes and
 * implement settings, and attaches the event to a parent. Last, it imports or creates rounds and
 * fills lanes, intermediates, callroom time and the competition's types. The event and its rounds
 * exist before those derived settings are computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.jsondata;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Athletex
{
    public class AthletexEvent : AthletexObject
    {
        public AthletexEvent() { }
        /// <summary>
        /// An AlternativeEvaluation exports its Code, its member count as competitors, one
        /// parameter per class and a single round of type "MUT". Its events string joins the
        /// evaluated events' ObjIds, so ids 4 and 9 give "4,9".
        /// </summary>
        public AthletexEvent(AlternativeEvaluation e, resources.Helper.setStatusDelegate setStatus = null) : base(e)
        {
            setStatus?.Invoke("Creating AthletexEvent " + e.Name, 5);

            this.dis = e.Code;
            this.name = e.Name;
            this.order = e.Order;
            this.competitors = e.Members;

            this.events = "";
            foreach (var eve in e.Events)
            {
                events = events + eve.ObjId + ",";
            }
            events = events.TrimEnd(',');

            EVENTPARAMETERS = new List<AthletexEventparameter>();
            foreach (var cc in e.Classes)
            {
                EVENTPARAMETERS.Add(new AthletexEventparameter() { agegroupid = cc.ObjId.ToString() });
            }

            ROUNDS = new List<AthletexRound>();

            ROUNDS.Add(new AthletexRound() { name = e.Name, type="MUT" });
        }

        /// <summary>
        /// A regular Event exports its parameters and rounds through their own constructors.
        /// pointtable and events stay null when there is no point table or no children, and the
        /// Ignore setting then leaves them out of the JSON.
        /// </summary>
        public AthletexEvent(Event e, resources.Helper.setStatusDelegate setStatus = null)
            : base(e)
        {

            setStatus?.Invoke("Creating AthletexEvent " + e.Name, 5);

            this.dis = e.Short;
            this.name = e.Name;

            this.wind = e.Wind;
            this.day = e.Day;
            this.order = e.Order;

            this.EVENTPARAMETERS = new List<AthletexEventparameter>();
            foreach (var ec in e.EventsClasses)
            {
                this.EVENTPARAMETERS.Add(new AthletexEventparameter(ec, setStatus));
            }

            this.ROUNDS = new List<AthletexRound>();
            foreach (var round in e.Rounds)
            {
                AthletexRound ar = new AthletexRound(round, setStatus);
                this.ROUNDS.Add(ar);
            }

            if (!String.IsNullOrEmpty(e.PointtableId))
            {
                this.pointtable = e.PointtableId;
            }
            if (e.Children != null && e.Children.Count > 0)
            {
                this.events = "";
                foreach (var eve in e.Children)
                {
                    events = events + eve.Child.ObjId + ",";
                }
                events = events.TrimEnd(',');
            }
        }

        public string dis { get; set; }
        public string name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string idParent { get; set; }
        [JsonConverter(typeof(BoolConverter))]
        public bool? wind { get; set; }

        public int? order { get; set; }
        public int? day { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? competitors { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string pointtable { get; set; }

        /// <summary>
        /// Lets EVENTPARAMETERS arrive either as one object or as an array.
        /// </summary>
        [JsonConverter(typeof(SingleValueArrayConverter<AthletexEventparameter>))]
        public List<AthletexEventparameter> EVENTPARAMETERS { get; set; }
        public List<AthletexRound> ROUNDS { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string events { get; set; }

        /// <summary>
        /// Returns the imported Event, or null when the record is a multi-event definition or one
        /// of its age groups cannot be resolved.
        /// </summary>
        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {

            // Exclude MK-M
            try
            {
                // The definition is found by dis, ignoring case. A Multi definition ends the
                // import here, while a failed lookup is only logged and import continues.
                var jev = StaticJsonStore.JEvents.Values.FirstOrDefault(j => StringComparer.OrdinalIgnoreCase.Equals(j.ShortnameInternational, this.dis));
                if (jev != null && jev.Type == EventType.Multi)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Found to Skip: MK-M " + dis, GlobalLogLevel.Debug);
                    return null;
                }
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to resolve " + dis, GlobalLogLevel.Error);
            }


            // An event already carrying this record's id is reused first.
            var athevent = comp.Events.FirstOrDefault(ev => ev.BradaTroIds.Contains(this.id));

            if (BradaTroImportMultiMerge && athevent == null)
            {
                try
                {
                    // Merge fallback: among events with the same international short name whose
                    // Classes include every target class, the one with the fewest classes wins.
                    // For target {U18}, an event with {U18} is chosen over one with {U18, U20}.
                    var targetClasses = EVENTPARAMETERS.Select(ep => comp.Classes.FirstOrDefault(cc => cc.BradaTroIds.Contains(ep.agegroupid))).ToList();

                    var candidates = comp.Events
                        .Where(e => StringComparer.OrdinalIgnoreCase.Equals(e.InternationalShort, dis))
                        .Where(e => !targetClasses.Except(e.Classes).Any());

                    athevent = candidates.OrderBy(c => c.Classes.Count).FirstOrDefault();

                    if (athevent != null)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Dynamically Resolved Event: " + athevent, GlobalLogLevel.Debug);
                    }
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Resolve AthEvent from BradaTro: " + ex, GlobalLogLevel.Error);
                }

            }

            if (athevent == null)
            {

                // A new event starts as a copy of the matching definition; without one, only an
                // error is logged and import goes on with the new event.
                athevent = new Event(comp.Serie);
                athevent.Competition = comp;
                athevent.UpdateNavigation();
                var jsevent = StaticJsonStore.JEvents.Values.FirstOrDefault(j => StringComparer.OrdinalIgnoreCase.Equals(j.ShortnameInternational, this.dis));

                if (jsevent != null)
                {
                    //copy jevent into clean event, will then be modified
                    jsevent.Copy(athevent);
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to find jEvent Definition for: " + dis, GlobalLogLevel.Error);
                }
            }

            // The id is added to reused and merged events too, so later imports and child records
            // find the event directly.
            athevent.BradaTroIds.AddIfNotExists(id);

            athevent.Name = this.name;
            // wind and day are required here; reading Value of a missing one throws.
            athevent.Wind = this.wind.Value;
            athevent.Day = this.day.Value;

            setStatus?.Invoke("Importing Event " + this.name, 20);


            // [Para] Competition-Class Associations
            foreach (var param in this.EVENTPARAMETERS)
            {
                // One unresolved age group aborts with null, although the event and any class
                // links made for earlier parameters stay in the competition.
                var athclass = comp.Classes.FirstOrDefault(cc => cc.BradaTroIds.Contains(param.agegroupid));
                if (athclass == null)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to lookup Class BradaTro ID, Critical!!!", GlobalLogLevel.Error);
                    return null;
                }

                // An existing EventsClasses pair is reused, so re-importing does not create a
                // second link.
                var ec = comp.Serie.EventsClasses.FirstOrDefault(ec2 => ec2.Event == athevent && ec2.Class == athclass);

                if (ec == null)
                {
                    ec = new EventsClasses(comp.Serie);
                    ec.Event = athevent;
                    ec.Class = athclass;
                    ec.Competition = athevent.Competition;
                    ec.UpdateNavigation();
                }

                // [Para] and [Parax] Event Parameters

                if (athevent.Type == EventType.Throw)
                {
                    if (param.weight != null)
                    {
                        ec.Weight = decimal.Parse(param.weight.Value.ToString(), defaultNfi);
                    }
                }
                else if (athevent.Type == EventType.VerticalJump)
                {
                    if (param.height != null)
                    {
                        ec.Height = decimal.Parse(param.height.Value.ToString(), defaultNfi);
                    }
                }
            }

            // Parents      
            Event parent = null;
            // A parent is found only if it was imported before, since it is looked up by id among
            // existing events; otherwise no Subevent is made.
            if (!String.IsNullOrEmpty(this.idParent))
            {
                parent = comp.Events.FirstOrDefault(ev => ev.BradaTroIds.Contains(this.idParent));
            }

            if (parent != null)
            {
                var subevent = athevent.Parents.FirstOrDefault(p => p.Child == athevent && p.Parent == parent);
                // Check for existing Subevent

                if (subevent == null)
                {
                    subevent = new Subevent(comp.Serie);
                    subevent.Child = athevent;
                    subevent.Parent = parent;

                    // order counts from 1 while Subevent.Order counts from 0, so order 3 becomes
                    // 2.
                    if (this.order != null)
                        subevent.Order = this.order.Value - 1;

                    subevent.Competition = comp;
                    subevent.UpdateNavigation();
                }
            }

            // Merge path: for an event that already has a parent and rounds, one incoming round is
            // folded into FirstRound instead of creating rounds. TimeSpan.Parse turns "14:30" into
            // 14:30:00, and type codes map as listed, with any unlisted code giving Final. An
            // empty type leaves the round type unchanged.
            if (BradaTroImportMultiMerge && !athevent.HasNoParent && athevent.Rounds.Any() && ROUNDS.Count == 1)
            {
                var round = ROUNDS.FirstOrDefault();

                if (round != null && athevent.FirstRound != null)
                {
                    athevent.FirstRound.BradaTroIds.AddIfNotExists(round.id);
                    athevent.FirstRound.Time = TimeSpan.Parse(round.time);

                    if (!String.IsNullOrEmpty(round.type))
                    {
                        switch (round.type)
                        {
                            case "TF": athevent.FirstRound.Type = RoundType.Final; break;
                            case "TIM": athevent.FirstRound.Type = RoundType.Run_PreliminaryHeats; break;
                            case "PRE": athevent.FirstRound.Type = RoundType.Run_PreliminaryHeats; break;
                            case "INT": athevent.FirstRound.Type = RoundType.Run_IntermediateHeats; break;
                            case "SEM": athevent.FirstRound.Type = RoundType.Final; break;
                            case "TQ": athevent.FirstRound.Type = RoundType.Tech_Qualification; break;
                            case "QUA": athevent.FirstRound.Type = RoundType.Tech_Qualification; break;
                            case "FIN": athevent.FirstRound.Type = RoundType.Final; break;
                            case "ABF": athevent.FirstRound.Type = RoundType.Run_ABFinal; break;
                            case "MUL": athevent.FirstRound.Type = RoundType.Final; break;
                            default: athevent.FirstRound.Type = RoundType.Final; break;
                        }
                    }
                }

            }
            else
            {
                // Rounds
                foreach (AthletexRound r in this.ROUNDS)
                {
                    // Map AthRound to Round
                    var round = r.getEntity(comp, athevent, setStatus) as Round;
                    // Check if this is a bogus round
                    if (round != null)
                    {
                        // Add AthRound to the Event
                        athevent.Rounds.AddIfNotExists(round);
                        round.Event = athevent;
                    }
                }
            }
            // An event left with no rounds gets one Final round on the competition's start date at
            // 10:00, so the steps below always see a round.
            if (athevent.Rounds.Count == 0)
            {
                // Create just one round
                var round = new Round(athevent.Serie);
                round.Event = athevent;
                round.Date = comp.Start;
                round.Time = new TimeSpan(10, 0, 0);
                round.Type = RoundType.Final;

                // With idParent set, the round takes the parent's name and 3 tries for technical
                // events, or "MK-Round" if the parent was not found. A standalone technical event
                // gets 3 tries for vertical jumps and 6 otherwise, named from the localized
                // RoundType text.
                if (!String.IsNullOrEmpty(idParent))
                {
                    if (parent != null)
                    {
                        round.Name = parent.Name;
                        if (athevent.Type.isTechnicalEvent())
                        {
                            if (parent.Type == EventType.Cup || round.Event.Type == EventType.VerticalJump)
                                round.Tries = 3;
                            else
                                round.Tries = 3;
                        }
                    }
                    else
                    {
                        round.Name = "MK-Round";
                    }
                }
                else
                {
                    round.Name = LocExtension.GetLocalizedValue<String>("norririo.resources:ui:RoundType_" + round.Type);
                    if (athevent.Type.isTechnicalEvent())
                    {
                        if (athevent.Type == EventType.VerticalJump)
                            round.Tries = 3;
                        else
                            round.Tries = 6;
                    }
                }

                // See Team matches    
                if (athevent.Type == EventType.Cup)
                {
                    // Cup events override whichever name was chosen above.
                    round.Name = "MK-Elterrunde";
                }

                round.UpdateNavigation();
            }

            // Update Pointtable ID
            if (!String.IsNullOrEmpty(this.pointtable))
            {
                athevent.PointtableId = this.pointtable;
            }


            // Default lanes are set only when fewer than one lane is configured, so existing lane
            // counts are kept.
            if (athevent.AvailableLanes < 1)
            {

                athevent.SetDefaultLanes();
            }

            // Calculate Intermediates
            athevent.SetIntermediateDefininitions();


            // Calculate Callroom Time
            athevent.SetCallroomTime();

            // Add the CompetitionTypes
            if (athevent.Type.isSingleEvent())
            {
                // Single events add the Multievent or Stadium competition type, while team and Cup
                // events add Team; AddIfNotExists keeps each type listed once.
                if (athevent.Type == EventType.Multi)
                {
                    athevent.Competition.Types.AddIfNotExists(CompetitionType.Multievent_Competition);
                }
                else
                {
                    athevent.Competition.Types.AddIfNotExists(CompetitionType.Stadium_Competition);
                }
            }
            if (athevent.Type.isTeamEvent())
            {
                athevent.Competition.Types.AddIfNotExists(CompetitionType.Team_Competition);
            }

            if (athevent.Type == EventType.Cup)
            {
                athevent.Competition.Types.AddIfNotExists(CompetitionType.Team_Competition);
            }

            return athevent;
        }
    }
}
