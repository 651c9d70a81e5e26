/*
 * A bindable statistics result row that extends ResultDto with nested child rows, display strings
 * and change notification. ValueString formats the best value by the event's measurement type.
 * ChildString joins either relay members or child rows, each child with its value and wind, into
 * one comma-separated line. GroupString and WindHeightWeight build labels. AttachChildren and the
 * Use setter raise PropertyChanged for ChildString so a bound view re-reads the derived text.
 */
using Statistica.Datamodel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.resources.Annotations;
using norririo.resources.Dto.Performances;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources;
using Newtonsoft.Json;

namespace Statistica.Dto
{
    public class StatResultDto :  ResultDto, INotifyPropertyChanged
    {
        /// <summary>
        /// Nested rows that ChildString renders. The constructor creates the list, so it is empty
        /// rather than null unless a caller replaces it.
        /// </summary>
        public List<StatResultDto> Children { get; set; }
        private bool _use;

        public StatResultDto()
        {
            Children = new List<StatResultDto>();
            // Creating the inherited members list here means ChildString's relay branch sees an
            // empty list, not null, and falls through to Children.
            members = new List<RelayMemberDto>();
        }

        public string ValueString
        {
            get
            {
                string s = "";
                if (Event != null)
                {
                    // Hours and Minutes share one formatter and Seconds uses another. Distance
                    // uses fixed-point with the culture's default decimals. Any other measurement
                    // leaves the string empty.
                    switch (Event.Measurement)
                    {
                        case MeasurementType.Hours:
                            s += TextHelper.GetTimeNormalString((double)bestvalue, 2, -1);
                            break;
                        case MeasurementType.Minutes:
                            s += TextHelper.GetTimeNormalString((double)this.bestvalue, 2, -1);
                            break;
                        case MeasurementType.Seconds:
                            s += TextHelper.GetTimeSecondsString((double)this.bestvalue, 2, -1, null);
                            break;
                        case MeasurementType.Distance:
                            s += bestvalue.ToString("F");
                            break;
                        case MeasurementType.Points:
                            s += bestvalue.ToString();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // With no Event there is no measurement type, so the raw value's default text
                    // is used.
                    s += this.bestvalue;
                }
                
                return s;
            }
        }

        public void AttachChildren(List<StatResultDto> children)
        {
            // Clearing and then copying means repeated calls replace the children rather than
            // append, and later changes to the passed list are not seen.
            Children.Clear();
            foreach (var child in children)
            {
                Children.Add(child);
            }
            OnPropertyChanged("ChildString");
        }

        public Event Event { get; set; }

        public object GroupString
        {
            get
            {
                // A linked EventsClasses takes precedence over the cls and ev_n fields.
                if (EventsClasses != null)
                { return EventsClasses.Class.Name + " " + EventsClasses.Event.Name; }
                else
                {
                    string s = "";
                    if (!string.IsNullOrEmpty(cls))
                    {
                        s += (cls);
                    }
                    // For example, cls "U18" and ev_n "100m" give "U18 100m", while ev_n alone
                    // gives " 100m" with a leading space.
                    if (!string.IsNullOrEmpty(ev_n))
                    {
                        s = s + " " + ev_n;
                    }
                    return s;
                }
            }
        }

        private EventsClasses _eventsClasses;
        public EventsClasses EventsClasses
        {
            get { return _eventsClasses; }
            set { _eventsClasses = value; }
        }

        public Class Class { get; set; }

        public string ChildString
        {
            get
            {
                string s = "";
                // Relay members win over Children. Each name gets ", " appended and the last two
                // characters are cut, so A and B give "A, B".
                if (members != null && members.Count > 0)
                {
                    foreach (var rel in members)
                    {
                        s += rel.NameSeparated + ", ";
                    }
                    s = s.Substring(0, s.Length - 2);
                    return s;
                }
                if (Children != null && Children.Count > 0)
                {
                    foreach (var child in Children)
                    {
                        // Child names are prefixed only when the Event is known and is not an
                        // athlete event. With a null Event, only values appear.
                        if (Event != null)
                        {
                            if (!Event.IsAthleteEvent)
                            {
                                s += child.NameSeparated + " ";
                            }
                        }
                        s += child.ValueString;
                        // The sign-aware format turns 1.2 into "+1.2", -0.5 into "-0.5" and zero
                        // into "0.0".
                        if (child.bestwind.HasValue)
                            s += child.bestwind.Value.ToString("+0.0;-0.0;0.0");
                                
                        s += ", ";
                    }
                    s = s.Substring(0, s.Length - 2);
                    return s;
                }

                else { return ""; }
            }
        }

        public bool Use
        {
            get { return _use; }
            // ChildString is notified as well, so views bound to it refresh when selection
            // changes.
            set
            { _use = value; OnPropertyChanged("Use"); OnPropertyChanged("ChildString"); }
        }

        [JsonIgnore]
        public string WindHeightWeight
        {
            get
            {
                string s = "";
                if (bestwind.HasValue)
                    s += bestwind.Value.ToString("+0.0;-0.0;0.0");
                if (weihei.HasValue)
                {
                    string sp = "";
                    if (Event != null)
                    {
                        if (Event.Type == EventType.Throw)
                        {
                            // For throws the value is treated as grams: 7260 becomes "7.26kg" and
                            // 800 becomes "800g".
                            if (weihei.Value >= 1000)
                                sp = string.Format("{0:0.0###}", weihei.Value / 1000.0m) + "kg";
                            else
                                sp = string.Format("{0:0.#}", weihei.Value) + "g";
                        }
                        else if (Event.Type == EventType.VerticalJump)
                        {
                            // Vertical jumps use the same scaling with millimetres: 1500 becomes
                            // "1.5m" and 950 becomes "950mm".
                            if (weihei.Value >= 1000)
                                sp = string.Format("{0:0.0###}", weihei.Value / 1000.0m) + "m";
                            else
                                sp = string.Format("{0:0.#}", weihei.Value) + "mm";
                        }
                    }
                    else
                    {
                        // Without an Event the bare number is shown, with no unit.
                        sp = weihei.ToString();
                    }

                    s += " (" + sp + ")";
                }
                return s;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising the event a no-op when nothing is
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
