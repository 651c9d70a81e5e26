using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using MoreLinq;
using Newtonsoft.Json;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Engine;

namespace Statistica.Datamodel {

    /// <summary>
    /// A statistics class of an event.
    /// </summary>
    [System.Serializable]
    [Table("EventsClasses")]
    public class EventsClasses : EntityBase {

        private double _best;

        private int _evaluatedMembers;

        /// <summary>
        /// The order of the class relative to other classes
        /// </summary>
        private int _order;

        /// <summary>
        /// Only used for teams
        /// </summary>
        private EventsClasses _teamChild;

        /// <summary>
        /// Only used for teams
        /// </summary>
        private int? _teamChildId;

        /// <summary>
        /// Optional height or weight of the event
        /// </summary>
        private int _weightHeight;

        private bool _wind;

        private double _worst;

        [NotMapped]
        [JsonIgnore]
        public object MySelf
        {
            get
            {
                return this;
            }

            set
            {
                // The value is ignored; the setter only raises change notification so bindings on
                // MySelf refresh.
                Notify("MySelf");
            }
        }

        private bool _disabled;
        public bool Disabled
        {
            get
            {
                return _disabled;
            }
            set
            {
                _disabled = value;
                Notify("Disabled");
                // MySelf is notified too so bindings that take the whole object re-evaluate when
                // Disabled changes.
                Notify("MySelf");
            }
        }

        /// <summary>
        /// List of performances for this evcl
        /// </summary>
        public virtual ObservableList<Performance> Performances { get; set; }

        /// <summary>
        /// Independent Performancelist
        /// </summary>
        public virtual Performancelist Performancelist { get; set; }

        /// <summary>
        /// List of Performance-Sections for this evcl
        /// </summary>
        public virtual ObservableList<PerformanceSection> PerformanceSections { get; set; }

        /// <summary>
        /// Corresponding Statistics-Event
        /// </summary>
        public virtual Event Event { get; set; }

        /// <summary>
        /// Used to create teams of classes from the same event
        ///     e.g. PG-AK: WJU + WU18; WU + WU18
        /// </summary>
        public virtual ObservableList<Subevent> Children { get; set; }

        /// <summary>
        /// Parent of a subevent
        ///     e.g. WJU is a subevent of PG WJU + WU18
        /// </summary>
        public virtual Subevent Parent { get; set; }

        /// <summary>
        /// Corresponding Statistics-Class
        /// </summary>
        public virtual Class Class { get; set; }

        /// <summary>
        /// Point table id defaults to "1", and the collections start empty so callers never meet
        /// null lists.
        /// </summary>
        public EventsClasses() {
            PointtableId = "1";
            Children = new ObservableList<Subevent>();
            PerformanceSections = new ObservableList<PerformanceSection>();
            Performances = new ObservableList<Performance>();
        }

        [NotMapped]
        [JsonIgnore]
        public Pointtable PointsTable {
            get {
                // Returns null when the tables are not loaded or no table has the stored id.
                if ( StaticJsonStore.JPointtables != null ) {
                    var ret = StaticJsonStore.JPointtables.Values.FirstOrDefault(pt => pt.id == PointtableId);
                    if ( ret != null ) {
                        return ret;
                    }
                }

                return null;
            }
            set {
                // Setting null clears the id, so a later read of PointsTable gives null.
                if(value == null) {
                    PointtableId = null;
                } else {
                    PointtableId = value.id;
                }
                Notify("PointsTable");
            }
        }

        public string PointtableId { get; set; }

        public bool MastersFactors { get; set; }

        public int EvaluatedMembers
        {
            get { return _evaluatedMembers; }
            set { _evaluatedMembers = value;
                Notify("EvaluatedMembers");
            }
        }

        [NotMapped]
        [JsonIgnore]
        public virtual EventsClasses TeamParent {
            // Always null here; only TeamChild is kept.
            get { return null; }
        }

        public virtual EventsClasses TeamChild {
            get { return _teamChild; }
            set { _teamChild = value; }
        }

        public int? TeamChildId {
            get { return _teamChildId; }
            set { _teamChildId = value; }
        }

        public string ChildrenString {
            // Children are listed by their Order, joined with ", ".
            get { return Children.OrderBy(c => c.Order).ToDelimitedString(", "); }
        }

        public string HeightWeightString
        {
            get
            {
                // Gives an empty label when no weight or height is set, "Gewicht:" for SK events
                // and "Höhe:" for all other types.
                if ( !HasWeightHeight )
                    return "";
                else if ( Event.Type == EventType.Throw )
                    return "Gewicht:";
                else
                    return "Höhe:";
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasWeightHeight { get
        {
            // Zero or negative means no weight or height applies.
            if(WeightHeight > 0)
            {
                return true;
            }
            return false;
        } }

        /// <summary>
        /// Optional height or weight of the event
        /// </summary>
        public int WeightHeight
        {
            get { return _weightHeight; }
            set { _weightHeight = value;
                Notify("WeightHeight");
            }
        }

        public bool Wind
        {
            get { return _wind; }
            set { _wind = value;
                Notify("Wind");
            }
        }

        public int Id { get; set; }

        public double Best
        {
            get { return _best; }
            set { _best = value;
                Notify("Best");
            }
        }

        public double Worst
        {
            get { return _worst; }
            set { _worst = value;
                Notify("Worst");
            }
        }

        /// <summary>
        /// The order of the class relative to other classes
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value;
                Notify("Order");
            }
        }

        public PerformanceSection DefaultSection
        {
            get
            {
                // First section of type Default, or null if there is none.
                return this.PerformanceSections.FirstOrDefault( p => p.SectionType == SectionType.Default );
            }
        }

        /// <summary>
        /// Returns with units, Kg or m
        /// </summary>
        public string getWeightHeightFormatted()
        {

            if (! HasWeightHeight)
                return string.Empty;
            if (this.Event == null)
                return string.Empty ;

            // SK stores grams and other types millimetres; 7260 shows as "7.26 kg", 800 as "800
            // g", and for other types 1060 shows as "1.06 m".
            if (this.Event.Type == EventType.Throw)
            {
                if (WeightHeight >= 1000)
                    return (WeightHeight / 1000.0).ToString() + " kg";
                else
                    return WeightHeight + " g";
            }
            else
            {
                if (WeightHeight >= 1000)
                    return (WeightHeight / 1000.0).ToString() + " m";
                else
                    return WeightHeight + " mm";
            }
        }

        /// <summary>
        /// Check if a given parameter is the same as the eventClasses requirement
        /// </summary>
        public bool isParameterSame(Performance performance)
        {
            // WeightHeight:
            if (performance.WeightHeight != WeightHeight)
            {
                return false;
            }

            // Wind
            // Hier muss man beachten, dass es in der DB Diskrepanzen gibt bezüglich Wind => null oder false bei nicht Jugend, bzw...
            // Wir bestätigen hier, dass die Sonderfälle Diskus, HW, Zehnkampf gelten => da ist der Wind immer None und die WindBoxen daher LockedVisibility
            if (Wind)
            {
                // When the class needs wind, a performance without a wind value does not match;
                // when it needs none, any wind value is accepted.
                if (!performance.Wind.HasValue)
                {
                    return false;
                }
            }

            // Multi-Event performances (Zehn/Siebenkämpfe):
            // check if all performances are the same
            if (Children != null && Children.Count > 0)
            {
                // Multi-event performances must have exactly as many sub-performances as the class
                // has sub-events.
                if (performance.Children.Count != Children.Count)
                    return false;

                foreach (var subev in Children)
                {
                    // Sub-performances are matched to sub-events by their event, and the first
                    // match is taken.
                    var subperf = performance.Children.FirstOrDefault( c => c.EventsClasses.Event == subev.Child.Event );

                    // kein Treffer, also anders
                    if (subperf == null)
                        return false;

                    // Each sub-performance must carry the same weight or height as its sub-event.
                    if (subev.Child.WeightHeight != subperf.WeightHeight)
                        return false;

                    if (subev.Child.Wind)
                    {
                        if (!subperf.Wind.HasValue)
                        {
                            return false;
                        }
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Compares only wind and weight or height; sub-events are not compared.
        /// </summary>
        public bool isParameterSame(EventsClasses otherEvcl)
        {
            //  Wind:
            if (Wind != otherEvcl.Wind)
            {
                return false;
            }
            // WeightHeight:
            if (WeightHeight != otherEvcl.WeightHeight)
            {
                return false;
            }

            return true;
        }

        public PerformanceSection CreateSection(SectionType type, Performancelist perflist) {
            // Falls back to this class's own list; with neither list there is nothing to add to,
            // so null is returned.
            if(perflist == null) {
                perflist = Performancelist;
            }

            if(perflist == null) return null;

            PerformanceSection s = new PerformanceSection {
                SectionType = type
            };
            var loc = new LocProxy {
                PrependType = true,
                Source = s.SectionType
            };
            // The section name is the localised text of its type.
            s.Name = loc.Result;
            s.EventsClasses = this;
            // The section is added to the list before print count and sorting are applied, which
            // take that list as input.
            perflist.Sections.Add( s );

            s.ApplyDefaultPrintCount(perflist);
            s.SetSorting();
            return s;
        }

        public override string ToString()
        {
            // Gives discipline and class short name, for example "Discipline Short", once both are
            // set, else the base text.
            if(Event != null && Class != null)
            {
                return Event.Discipline + " " + Class.Short;
            }
            return base.ToString();
        }
    }
}
