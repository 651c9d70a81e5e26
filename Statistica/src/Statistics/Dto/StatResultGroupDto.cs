/*
 * Extends a result group with the Event, Class and EventsClasses objects that its text fields ev_n
 * and cls resolve to in a Performancelist. FindEvCl does this matching and copies the three links,
 * plus a Finished state, onto every result in res. Setting any of the three links also raises a
 * change for Name, because Name is computed from them through ToString.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Statistica.Datamodel;
using Statistica.Dto;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Dto.Performances;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistics.Dto {
    public class StatResultGroupDto : ResultGroupDto, INotifyPropertyChanged {
        private Event _event;
        private Class _class;
        private EventsClasses _eventsClasses;

        public ObservableList<StatResultDto> res { get; set; }

        public Event Event {
            get => _event;
            set {
                _event = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Name));
            }
        }

        public Class Class {
            get => _class;
            set {
                _class = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Name));
            }
        }

        public EventsClasses EventsClasses {
            get => _eventsClasses;
            set {
                _eventsClasses = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The most specific data wins: the EventsClasses text first, then the event and class
        /// together, and finally the raw ev_n and cls strings when nothing has been resolved.
        /// </summary>
        public override string ToString() {
            if (EventsClasses != null) return EventsClasses.ToString();
            if (Event != null && Class != null) return $"{Event} {Class}";
            return $"{ev_n} {cls}";
        }

        /// <summary>
        /// Computed on each read. The setters of Event, Class and EventsClasses raise its change
        /// notification.
        /// </summary>
        public string Name => ToString();

        /// <summary>
        /// Splits cls on commas, trims each part, and keeps the classes whose Short matches. No
        /// match returns null, and exactly one match returns that class. With several matches, it
        /// looks for a single class covering them all. The gender is Male or Female only if every
        /// match shares it, otherwise Mixed, and the age range is the lowest Start to the highest
        /// End. For example, two male classes with Start/End 30–34 and 35–39 search for a Male
        /// class with Start 30 and End 39. If none exists, the first match is returned.
        /// </summary>
        private Class FindContainingClass(string clsshort, Performancelist perflist) {
            var contained_classes = new List<Class>();
            foreach (string cs in cls.Split(',')) {
                var ccs = cs.Trim();
                var found = perflist.Classes.FirstOrDefault(e => e.Short == ccs);
                if (found != null)
                    contained_classes.Add(found);
            }

            if (contained_classes == null || contained_classes.Count == 0)
                return null;
            if (contained_classes.Count == 1)
                return contained_classes.FirstOrDefault();

            Gender gender = Gender.Mixed;
            if (contained_classes.All(c => c.Gender == Gender.Male))
                gender = Gender.Male;
            else if (contained_classes.All(c => c.Gender == Gender.Female))
                gender = Gender.Female;

            var minAge = contained_classes.OrderBy(c => c.Start).FirstOrDefault().Start;
            var maxAge = contained_classes.OrderByDescending(c => c.End).FirstOrDefault().End;

            var found_joint_class =
                perflist.Classes.FirstOrDefault(jc =>
                    jc.Gender == gender && jc.Start == minAge && jc.End == maxAge);
            if (found_joint_class != null)
                return found_joint_class;
            if (contained_classes.Count > 0)
                return contained_classes.FirstOrDefault();
            return null;
        }

        /// <summary>
        /// The event is the first whose InternationalShort or Discipline equals ev_n. The
        /// EventsClasses entry is the first whose Event and Class are both equal to the two values
        /// just found.
        /// </summary>
        public void FindEvCl(Performancelist perflist) {
            var ev = perflist.Events.FirstOrDefault(e => e.InternationalShort == ev_n || e.Discipline == ev_n);
            var pCls = FindContainingClass(cls, perflist);
            var evCls = perflist.EventsClasses.FirstOrDefault(ec => ec.Event == ev && ec.Class == pCls);

            Event = ev;
            Class = pCls;
            EventsClasses = evCls;
            // res must be non-null here. Every result's links are overwritten, and only results
            // still in state None or Set are moved to Finished; other states are kept.
            foreach (var item in res) {
                item.Event = ev;
                item.Class = pCls;
                item.EventsClasses = evCls;
                if (item.state == EntryState.None ||
                    item.state == EntryState.Set )
                    item.state = EntryState.Finished;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
