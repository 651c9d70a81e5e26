/*
 * Shows, for up to two events, one row per event class with the number of real competing entries
 * in that class, plus a grand total across both lists. Setting either Event dependency property
 * runs the shared EventChanged callback, which calls Refresh to rebuild both lists from scratch.
 * Rows are EventMarkModel objects whose Marked flag lets Selected report the chosen classes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI {
    /// <summary>
    /// Interaction logic for ucEventEntrySummary.xaml
    /// </summary>
    public partial class ucEventEntrySummary : ucNorririoBase {
        /// <summary>
        /// Both visibility properties are registered without a default value, so they would start
        /// false; they are set true here before the XAML loads.
        /// </summary>
        public ucEventEntrySummary() {
            Event1Visible = true;
            Event2Visible = true;
            InitializeComponent();
        }
        public static readonly DependencyProperty Event1Property =
            DependencyProperty.Register("Event1", typeof(Event), typeof(ucEventEntrySummary), new UIPropertyMetadata(EventChanged));
        public static readonly DependencyProperty Event2Property =
            DependencyProperty.Register("Event2", typeof(Event), typeof(ucEventEntrySummary), new UIPropertyMetadata(EventChanged));
        public static readonly DependencyProperty Event1VisibleProperty =
        DependencyProperty.Register("Event1Visible", typeof(bool), typeof(ucEventEntrySummary), new UIPropertyMetadata());
        public static readonly DependencyProperty Event2VisibleProperty =
        DependencyProperty.Register("Event2Visible", typeof(bool), typeof(ucEventEntrySummary), new UIPropertyMetadata());
        private void RegisterEvents(Event newvalue, Event oldvalue) {
        }

        private void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            Refresh();
        }
        /// <summary>
        /// Rebuilds both lists on every call, so it can be run after any change to the events'
        /// classes or entries; a null event clears its list.
        /// </summary>
        public void Refresh() {
            if (Event1 == null)
                lbEvent1.ItemsSource = null;
            else {
                List<EventMarkModel> eventmarklist = new List<EventMarkModel>();
                foreach (EventsClasses evcl in Event1.EventsClasses) {
                    // The count comes from the entries of the class's own Event whose Class
                    // matches this row's class.
                    eventmarklist.Add(new EventMarkModel() { Eventclass = evcl, Count = evcl.Event.RealCompetingEntries.Count(en => en.Class == evcl.Class) });
                }
                lbEvent1.ItemsSource = eventmarklist;
            }
            if (Event2 == null)
                lbEvent2.ItemsSource = null;
            else {
                List<EventMarkModel> eventmarklist = new List<EventMarkModel>();
                foreach (EventsClasses evcl in Event2.EventsClasses) {
                    eventmarklist.Add(new EventMarkModel() { Eventclass = evcl, Count = evcl.Event.RealCompetingEntries.Count(en => en.Class == evcl.Class) });
                }
                lbEvent2.ItemsSource = eventmarklist;
            }
            // The total sums the Count of the rows now in both list boxes; e.g. rows of 3 and 5 in
            // the first list and 4 in the second give 12.
            int count = 0;
            foreach (EventMarkModel m in lbEvent1.Items) {
                count += m.Count;
            }
            foreach (EventMarkModel m in lbEvent2.Items) {
                count += m.Count;
            }
            tbTotal.Text = count.ToString();
        }
        /// <summary>
        /// Shared by Event1 and Event2, so a change to either one refreshes both lists.
        /// </summary>
        private static void EventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ucEventEntrySummary control = (ucEventEntrySummary)d;
            control.RegisterEvents((Event)e.NewValue, (Event)e.OldValue);
            control.Refresh();
        }

        /// <summary>
        /// Built anew on each read from the marked rows of the first event's list only, and returns
        /// an empty list when none are marked.
        /// </summary>
        public List<EventsClasses> Selected {
            get {
                List<EventsClasses> l = new List<EventsClasses>();
                foreach (EventMarkModel m in lbEvent1.Items.Cast<EventMarkModel>().Where(e => e.Marked)) {
                    l.Add(m.Eventclass);
                }
                return l;
            }
        }
        public bool Event1Visible {
            get { return (bool)GetValue(Event1VisibleProperty); }
            set { SetValue(Event1VisibleProperty, value); }
        }
        public bool Event2Visible {
            get { return (bool)GetValue(Event2VisibleProperty); }
            set { SetValue(Event2VisibleProperty, value); }
        }

        public Event Event1 {
            get { return (Event)GetValue(Event1Property); }
            set { SetValue(Event1Property, value); }
        }
        public Event Event2 {
            get { return (Event)GetValue(Event2Property); }
            set { SetValue(Event2Property, value); }
        }
    }

    /// <summary>
    /// One list row: an event class, its entry count as set by Refresh, and whether it is marked.
    /// </summary>
    public class EventMarkModel : BRARETEC.Assorted.EntityBase {
        public EventMarkModel() {
            Marked = false;
            Eventclass = null;
            Count = 0;
        }
        public EventsClasses Eventclass { get; set; }
        public bool Marked { get; set; }
        public int Count { get; set; }
    }
}
