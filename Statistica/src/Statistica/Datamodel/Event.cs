using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Datamodel {

    /// <summary>
    /// A statistics event
    /// </summary>
    [System.Serializable]
    [Table("Events")]
    public class Event : EntityBase {
        /// <summary>
        /// The name of the discipline
        /// </summary>
        private string _discipline;

        /// <summary>
        /// The international short name of the discipline
        ///     e.g. OD or BW
        /// </summary>
        private string _internationalShort;

        /// <summary>
        /// The name of the event
        /// </summary>
        private string _name;

        /// <summary>
        /// If evaluates for official rankings
        /// </summary>
        private bool _official;

        /// <summary>
        /// The order of the event relative to other events
        /// </summary>
        private int _order;

        /// <summary>
        /// In this constructor, the default values are set
        /// </summary>
        public Event() {
            // Start with an empty class list so callers can add classes without a null check.
            EventsClasses = new ObservableList<EventsClasses>();
            Name = "";
            Discipline = "";
            InternationalShort = "";
            Official = false;
        }

        /// <summary>
        /// A multi-event is identified only by its type, not by having sub-events.
        /// </summary>
        [NotMapped] [JsonIgnore] public bool IsMultiEvent { get { return Type == EventType.Multi; } }

        [NotMapped]
        [JsonIgnore]
        public bool HasPoints
        {
            get 
            {
                try
                {
                    // Only the Punktehinzu type counts as a point event; every other type returns
                    // false.
                    if ( Type == EventType.Cup )
                        return true;

                    return false;
                }
                catch (System.Exception)
		        {
                    return false;
		        }
            } 
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasValue
        {
            get
            {
                try
                {
                    // True only when the type is Endurance and the evaluation is by team; both
                    // must hold.
                    if ( Type == EventType.Endurance && EvalType == EvaluationType.Team_Event_Competition )
                        return true;

                    return false;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool IsAthleteEvent {
            get {
                // An event is per athlete unless it is a relay, a point or team event, or
                // evaluated by team; any one of these makes it false.
                if ( IsRelayEvent || Type == EventType.Cup || Type == EventType.MultiTeam || EvalType == EvaluationType.Team_Event_Competition ) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The type of event
        /// </summary>
        public EventType Type { get; set; }

        /// <summary>
        /// How many runners for each group
        /// </summary>
        public int RelayMembers { get; set; }

        /// <summary>
        /// If the event is a staffette, or not
        /// </summary>
        public bool IsRelayEvent { get { return RelayMembers > 0; } }

        /// <summary>
        /// How to evaluate the event
        /// 
        /// </summary>
        public EvaluationType EvalType { get; set; }

        /// <summary>
        /// Run lenght of the event,
        ///     only used for non point events
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// m, Kg, ...
        /// </summary>
        public MeasurementType Measurement { get; set; }

        /// <summary>
        /// List of classes that make this event
        /// </summary>
        public virtual ObservableList<EventsClasses> EventsClasses { get; set; }

        /// <summary>
        /// Event Performancelist
        ///     For copy/paste quick editing
        /// </summary>
        public virtual Performancelist Performancelist { get; set; }

        /// <summary>
        /// The DB Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The international short name of the discipline
        /// e.g. OD or BW
        /// </summary>
        public string InternationalShort
        {
            get { return _internationalShort; }
            set { _internationalShort = value;
                Notify("InternationalShort");
            }
        }

        /// <summary>
        /// Copy the event
        /// </summary>
        /// <param name="ev">Instance to copy to, if null new instance is used</param>
        public Event Copy( Event ev = null ) {
            // Without a target a fresh event is built, so the copy starts from the constructor
            // defaults.
            if ( ev == null ) {
                ev = new Event();
            }
            // Only scalar fields are copied; Id, EventsClasses and Performancelist stay as they
            // are on the target, so the copy does not share classes or the list with the source.
            ev.Type = Type;
            ev.RelayMembers = RelayMembers;
            ev.EvalType = EvalType;
            ev.Length = Length;
            ev.Measurement = Measurement;
            ev.Discipline = Discipline;
            ev.InternationalShort = InternationalShort;
            ev.Name = Name;
            ev.Official = Official;
            ev.Order = Order;
            ev.BradaTroId = BradaTroId;
            ev.ImportId = ImportId;
            return ev;
        }

        /// <summary>
        /// The name
        /// </summary>
        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// The order of the event relative to other events
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
                Notify("Order");
            }
        }

        /// <summary>
        /// If evaluates for official rankings
        /// </summary>
        public bool Official
        {
            get { return _official; }
            set
            {
                _official = value;
                Notify("Official");
            }
        }

        /// <summary>
        /// The name of the event
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                Notify("Name");
            }
        }

        /// <summary>
        /// The name of the discipline
        /// </summary>
        public virtual string Discipline
        {
            get { return _discipline; }
            set
            {
                _discipline = value;
                Notify("Discipline");
            }
        }
    }
}
