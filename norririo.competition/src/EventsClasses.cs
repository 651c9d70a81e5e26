/*
 * Links one event to one class within a competition and series, and holds the settings for that
 * pairing: order, weight or height, wind, official status, a minimum value and fees. Setting
 * Weight or Height also updates HasWeight or HasHeight, and GetHeightOrWeight and getDetail read
 * those flags to pick which value to return or show. The Serie constructor and UpdateNavigation
 * add the object to the EventsClasses lists of its related objects. DeleteNavigations removes it
 * from those lists and detaches its fees. Clone builds a copy in the same series with cloned fees.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition {
    [System.Serializable]
    [Table("EventsClasses")]
    public class EventsClasses : EntityBase, System.ICloneable {

        public int Id
        {
            get;
            set;
        }

        private int _order = 0;
        public int Order
        {
            get
            {
                return _order;
            }
            set
            {
                SetProperty<int>(ref _order, value);
            }
        }

        private Class _class;

        private Competition _competition;

        private Event _event;

        /// <summary>
        /// True only when the linked event is a throw; a null Event gives false. NotMapped and
        /// JsonIgnore keep this derived flag out of the database and out of JSON.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool ShouldHaveWeight
        {
            get
            {
                if(Event?.Type == EventType.Throw)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same rule for hurdle runs, the only event type that asks for a height.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool ShouldHaveHeight
        {
            get
            {
                if(Event?.Type == EventType.HurdleRun)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Normally driven by the Height setter, but it can also be set directly, as Clone does.
        /// </summary>
        private bool _hasHeight;
        public bool HasHeight
        {
            get
            {
                return _hasHeight;
            }
            set
            {
                SetProperty(ref _hasHeight, value);
            }
        }

        private bool _hasWeight;
        public bool HasWeight
        {
            get
            {
                return _hasWeight;
            }
            set
            {
                SetProperty(ref _hasWeight, value);
            }
        }

        public virtual Serie Serie { get; set; }

        public ObservableList<Fee> Fees { get; set; }

        public double Best { get; set; }
        public double Worst { get; set; }

        public object Clone()
        {
            // HasHeight and HasWeight are copied before Height and Weight. A nonzero Height or
            // Weight then reaches the setter and sets its flag to true. A zero value is not
            // reported as a change, so the copied flag stays as it was. Class, Event and MinValue
            // are not copied.
            var res = new EventsClasses(Serie)
            {
                HasHeight = this.HasHeight,
                HasWeight = this.HasWeight,
                Competition = this.Competition,
                Height = this.Height,
                Wind = this.Wind,
                Weight = this.Weight,
                Official = this.Official,
                Order = this.Order
            };
            foreach(var f in Fees)
            {
                // Fee.Clone already adds the copy to the series' Fees. EventClass must point at
                // the new link before UpdateNavigation, so that the copy registers with res and
                // not with this object.
                var o = f.Clone();
                o.EventClass = res;
                res.Fees.Add(o);
                o.UpdateNavigation();
            }
            return res;
        }

        /// <summary>
        /// AddIfNotExists keeps repeated calls from adding duplicates. The Classes notification
        /// tells observers of the event that its class list changed.
        /// </summary>
        public override void UpdateNavigation()
        {
            Class?.EventsClasses.AddIfNotExists(this);
            Event?.EventsClasses.AddIfNotExists(this);
            Event?.Notify("Classes");
            Competition?.EventsClasses.AddIfNotExists(this);
            Serie?.EventsClasses.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // Each link is removed from the other side's list before its reference is cleared.
            // Clearing the reference first would make the removal impossible.
            if (Class != null) { Class.EventsClasses.Remove(this); Class = null; }
            if (Event != null) { Event.EventsClasses.Remove(this); Event = null; }
            if(Competition != null) { Competition.EventsClasses.Remove(this);  Competition = null; }
            if(Fees != null && Fees.Count > 0)
            {
                // Each Fee.DeleteNavigations removes that fee from this Fees list and from its
                // series. Clear then empties whatever remains.
                foreach(var f in Fees.Reverse())
                {
                    f.DeleteNavigations();
                }
                Fees.Clear();
            }
            Serie?.EventsClasses.Remove(this); Serie = null;
            return true;
        }
        

        /// <summary>
        /// With only a class set, the result starts with " - ". With neither an event nor a class
        /// set, it is an empty string.
        /// </summary>
        public override string ToString()
        {
            string res = "";
            if (this.Event != null)
            {
                res += this.Event.Discipline;
            }
            if (this.Class != null)
            {
                res += " - " + this.Class.Short;
            }
            return res;
        }

        /// <summary>
        /// Height wins when both flags are set. The result is 0 when neither is set.
        /// </summary>
        public decimal GetHeightOrWeight()
        {
            if (HasHeight)
            {
                return this.Height;
            }
            else if (HasWeight)
            {
                return this.Weight;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Height is divided by 1000 and shown in metres, so 840 gives "0.84m". A Weight of 1000 or
        /// more is shown in kg, so 7260 gives "7.26kg". Lower weights stay in grams, so 600 gives
        /// "600g". Formatting follows the current culture.
        /// </summary>
        public string getDetail()
        {
            const decimal kgfactor = 1000.0M;
            if (HasHeight)
            {
                return string.Format("{0:0.00#}", (this.Height / 1000)) + "m";
            }
            else if (HasWeight)
            {
                if (this.Weight>=kgfactor)
                {
                    return string.Format("{0:0.###}", (this.Weight/1000)) + "kg";
                }
                else
                {
                    return string.Format("{0:0.###}", (this.Weight)) + "g";
                }
                
            }
            return "";
        }

        public List<Entry> getEntries()
        {
            // Event must be set, or this throws. It returns the event's entries whose Class equals
            // this link's Class.
            return this.Event.Entries.Where(e => e.Class == this.Class).ToList();
        }

        public EventsClasses() : this(null) { }

        /// <summary>
        /// The object joins the series' list before Fees exists. New links start as official.
        /// </summary>
        public EventsClasses(Serie serie) {
            Serie = serie;
            if (Serie != null)
            {
                this.Serie.EventsClasses.AddIfNotExists(this);
            }

            Fees = new ObservableList<Fee>();
            Official = true;
        }

        private bool _official;
        public bool Official
        {
            get
            {
                return _official;
            }
            set
            {
                SetProperty(ref _official, value);
            }
        }


        /// <summary>
        /// Both the getter and the setter read Event.Type, so Event must be set. The one exception
        /// is the getter when MinValue is 0.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string MinValueString
        {
            get
            {
                if (this.MinValue == 0)
                    return "-";
                // For runs, MinValue is a time held in milliseconds, matching the
                // TimestringToMilliseconds conversion in the setter.
                if (EventTypeHelper.isRun(this.Event.Type))
                {
                    return TextHelper.GetTimeNormalString(MinValue);
                }
                else {
                    return this.MinValue.ToString("0.00");
                }
            }
            set
            {
                if (EventTypeHelper.isRun(this.Event.Type))
                {
                    this.MinValue = TextHelper.TimestringToMilliseconds(value);
                }
                else
                {
                    // double.Parse uses the current culture and throws on text it cannot read.
                    this.MinValue = double.Parse(value);
                }
            }
        }

        private double _minvalue = 0.0;
        public double MinValue
        {
            get
            {
                return _minvalue;
            }
            set
            {
                // The string view is notified only when the number actually changed, so bound
                // views of MinValueString refresh.
                if (SetProperty(ref _minvalue, value))
                {
                    Notify("MinValueString");
                }
            }
        }


        public Class Class
        {
            get
            {
                return _class;
            }
            set
            {
                SetProperty(ref _class, value);
            }
        }

        public Event Event
        {
            get
            {
                return _event;
            }
            set
            {
                SetProperty(ref _event, value);
            }
        }
        public Competition Competition
        {
            get
            {
                return _competition;
            }
            set
            {
                SetProperty(ref _competition, value);
            }
        }

        private bool _wind;
        public bool Wind
        {
            get
            {
                return _wind;
            }
            set
            {
                SetProperty(ref _wind, value);
            }
        }

        private decimal _weight;
        public decimal Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // A positive weight turns HasWeight on, and zero or a negative weight turns it
                // off. Nothing is recomputed when the same value is set again.
                if (SetProperty(ref _weight, value))
                {
                    if (this.Weight > 0)
                    {
                        this.HasWeight = true;
                    }
                    else
                    {
                        this.HasWeight = false;
                    }
                }
            }
        }

        private decimal _height;
        public decimal Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Same rule for Height and HasHeight.
                if (SetProperty(ref _height, value))
                {
                    if (this.Height > 0)
                    {
                        this.HasHeight = true;
                    }
                    else
                    {
                        this.HasHeight = false;
                    }
                }
            }
        }
        

        
    }
}
