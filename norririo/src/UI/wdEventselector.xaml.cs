/*
 * Modal picker for choosing one event from a list. The Events property holds the choices and
 * SelectedEvent holds the chosen event. Double-clicking while an item is selected sets
 * DialogResult to true and closes the window, so a caller checks the ShowDialog result before
 * using SelectedEvent. The constructors differ only in how the list is supplied, and the name
 * passed as multiname appears in the prompt text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    ///     Interaction logic for wdEventselector.xaml
    /// </summary>
    public partial class wdEventselector : Window
    {
        public static readonly DependencyProperty EventsProperty =
            DependencyProperty.Register("Events", typeof(ObservableList<Event>), typeof(wdEventselector));

        public static readonly DependencyProperty SelectedEventProperty =
            DependencyProperty.Register("SelectedEvent", typeof(Event), typeof(wdEventselector));

        public ObservableList<Event> Events
        {
            get => (ObservableList<Event>)GetValue(EventsProperty);
            set => SetValue(EventsProperty, value);
        }

        public Event SelectedEvent
        {
            get => (Event)GetValue(SelectedEventProperty);
            set => SetValue(SelectedEventProperty, value);
        }

        private void lst_Events_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with nothing selected leaves the dialog open.
            if (lst_Events.SelectedItem != null)
            {
                DialogResult = true;
                Close();
            }
        }

        public wdEventselector()
        {
            InitializeComponent();
        }

        public wdEventselector(List<Event> events, string multiname = "Multievent")
        {
            InitializeComponent();
            // A plain List is wrapped in a new ObservableList so it can be assigned to the Events
            // property.
            Events = new ObservableList<Event>(events);
            tb_Multiname.Text = "Please choose for \"" + multiname + "\"";
        }

        public wdEventselector(ObservableList<Event> events, string multiname = "Multievent")
        {
            InitializeComponent();
            // The caller's ObservableList instance itself is assigned, so changes the caller makes
            // to it later show in the window.
            Events = events;
            tb_Multiname.Text = "Please choose for \"" + multiname + "\"";
        }
    }
}
