/*
 * Builds the parameter grid for the event–class pairings of the open performance list. The
 * event-type combo box and the two search boxes narrow the Events and Classes lists, and after
 * each change msg_Parameters.GenerateGrid rebuilds the grid. The selected type also sets the wind
 * and weight/height display flags and the visibility of the radio buttons. The mass-edit button
 * writes one value into every selected intersection, choosing the field by type, radio button and
 * whether all selections are relays. Sub-event edits are saved to App.DataBase when their dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using Statistica.Datamodel;
using norririo.resources.Controls.MultiSelectGrid;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.UI
{
    public partial class ucCoreParameters : ucPerformanceBase
    {
        /// <summary>
        /// ShowWind and ShowWeightHeight are display flags set from the chosen event type in
        /// Cmb_EventType_OnSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty ShowWindProperty = DependencyProperty.Register(nameof(ShowWind), typeof(bool), typeof(ucCoreParameters), new PropertyMetadata(default(bool)));
        public static readonly DependencyProperty ShowWeightHeightProperty = DependencyProperty.Register(nameof(ShowWeightHeight), typeof(bool), typeof(ucCoreParameters), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Classes and Events hold lists built by filterClasses and filterEvents with ToList, so
        /// later changes to the performance list appear only after the next filter run.
        /// </summary>
        public static readonly DependencyProperty ClassesProperty = DependencyProperty.Register(nameof(Classes), typeof(List<Class>), typeof(ucCoreParameters), new PropertyMetadata(null));
        public static readonly DependencyProperty EventsProperty = DependencyProperty.Register(nameof(Events), typeof(List<Event>), typeof(ucCoreParameters), new PropertyMetadata(null));

        public bool ShowWind
        {
            get { return (bool)GetValue(ShowWindProperty); }
            set { SetValue(ShowWindProperty, value); }
        }

        public bool ShowWeightHeight
        {
            get { return (bool)GetValue(ShowWeightHeightProperty); }
            set { SetValue(ShowWeightHeightProperty, value); }
        }

        public List<Class> Classes
        {
            get { return (List<Class>)GetValue(ClassesProperty); }
            set { SetValue(ClassesProperty, value); }
        }

        public List<Event> Events
        {
            get { return (List<Event>)GetValue(EventsProperty); }
            set { SetValue(EventsProperty, value); }
        }

        public ucCoreParameters()
        {
            App.PropertyChanged += App_PropertyChanged;
            InitializeComponent();
            // Wind is the default display until an event type selection changes it.
            ShowWind = true;
        }

        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(App.CurrentPerformancelist))
            {
                if (App.CurrentPerformancelist != null)
                {
                    // Events are filtered before classes, and both before the grid is rebuilt.
                    // Each filter returns early while no event type is selected.
                    filterEvents();
                    filterClasses();
                    msg_Parameters.GenerateGrid();
                }
            }
        }

        /// <summary>
        /// Chooses a cell template by the pairing's event type. Hurdles, throws and multi-events
        /// have their own resources, and every other type goes to getEmptyContent.
        /// </summary>
        private FrameworkElement findContentTemplate(EventsClasses evcl)
        {
            DataTemplate dt = null;
            if (evcl.Event.Type == EventType.HurdleRun)
                dt = (DataTemplate) FindResource("HurdleTemplate");
            else if (evcl.Event.Type == EventType.Throw)
                dt = (DataTemplate) FindResource("ThrowTemplate");
            else if (evcl.Event.Type == EventType.Multi)
                dt = (DataTemplate) FindResource("MultiTemplate");
            // LoadContent builds a fresh element tree on each call, so every cell gets its own
            // instance.
            if (dt != null)
                return (FrameworkElement) dt.LoadContent();
            else
                return getEmptyContent(evcl.Event, evcl.Class);
        }

        /// <summary>
        /// Supplies the content for pairings without a type-specific template. The text block
        /// combining Discipline and Short is built only when the lookup yields null.
        /// </summary>
        private FrameworkElement getEmptyContent(Event oevt, Class ocls)
        {
            DataTemplate dt = null;


            dt = (DataTemplate) FindResource("EmptyTemplate");
            if (dt != null)
                return (Grid) dt.LoadContent();
            else
                // ReSharper disable once ArrangeObjectCreationWhenTypeNotEvident
                return new TextBlock { Text = oevt.Discipline + " " + ocls.Short };
        }


        private void filterEvents()
        {
            if (cmb_EventType.SelectedItem == null) return;
            if (App.CurrentPerformancelist == null) return;

            // Events with no EventsClasses entry are never listed.
            var events = App.CurrentPerformancelist.Events.Where(ev => ev.EventsClasses.Count > 0);

            // A selection that is not an EventType value leaves the event type unrestricted.
            if (cmb_EventType.SelectedItem is EventType)
            {
                var et = (EventType)cmb_EventType.SelectedItem;
                events = events.Where(ev => ev.Type == et);
            }

            var search = stb_EventSearch.Text.ToLower();
            // Four or more characters search Discipline, InternationalShort and Name. One to three
            // characters search Discipline only. Empty text adds no filter. Example: "hoch" checks
            // all three fields.
            if (search.Length > 3)
                events = events.Where(ev =>
                    ev.Discipline.ToLower().Contains(search) || ev.InternationalShort.ToLower().Contains(search) ||
                    ev.Name.ToLower().Contains(search));
            else if (search.Length > 0)
                events = events.Where(ev => ev.Discipline.ToLower().Contains(search));
            // SetCurrentValue changes Events without removing a binding on it, and ToList fixes
            // the query result at this moment.
            SetCurrentValue(EventsProperty, events.ToList());
        }


        private void filterClasses()
        {
            if (cmb_EventType.SelectedItem == null) return;
            if (App.CurrentPerformancelist == null) return;


            // If the selection is not an EventType, et stays 0, and a class is kept only when some
            // pairing's event type equals that value.
            EventType et = 0;
            if (cmb_EventType.SelectedItem is EventType)
                et = (EventType)cmb_EventType.SelectedItem;


            // A class qualifies only if at least one of its pairings has an event of the selected
            // type. A null EventsClasses excludes the class before Any runs.
            var classes = App.CurrentPerformancelist.Classes
                .Where(cl => cl.EventsClasses != null && cl.EventsClasses.Count > 0 &&
                             cl.EventsClasses.Any(ec => ec.Event.Type == et));
            var search = stb_ClassSearch.Text.ToLower();
            // Whatever the text length, a class is kept when its lowercased Short starts with the
            // search text, and empty text keeps all. Example: "m" keeps classes whose Short begins
            // with m.
            if (search.Length > 3)
                classes = classes.Where(cl => cl.Short.ToLower().StartsWith(search));
            else if (search.Length > 0)
                classes = classes.Where(cl => cl.Short.ToLower().StartsWith(search));
            SetCurrentValue(ClassesProperty, classes.ToList());
        }

        private void Cmb_EventType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Radio buttons are hidden and the wind display restored first, so settings from a
            // previous type never carry over. Only the type checks below turn them back on.
            rb_Wind.Visibility = Visibility.Collapsed;
            rb_WeightHeight.Visibility = Visibility.Collapsed;
            ShowWind = true;
            ShowWeightHeight = false;


            // Filtering must come before the relay check below, which reads the Events list built
            // here.
            filterEvents();
            filterClasses();

            // The null check skips the rebuild if this handler runs before msg_Parameters exists.
            if (msg_Parameters != null)
                msg_Parameters.GenerateGrid();

            if (cmb_EventType.SelectedItem is EventType)
            {
                var et = (EventType)cmb_EventType.SelectedItem;
                // Hurdles are the only type where the radio buttons let the user pick between wind
                // and weight/height. Wind is preselected.
                if (et == EventType.HurdleRun)
                {
                    rb_Wind.Visibility = Visibility.Visible;
                    rb_WeightHeight.Visibility = Visibility.Visible;
                    ShowWind = true;
                    ShowWeightHeight = false;
                }

                if (et == EventType.Throw)
                {
                    ShowWind = false;
                    ShowWeightHeight = true;
                }

                // Relays (IsRelayEvent, as Converter.cs tells them) reuse the weight/height display
                // flag; mass edit writes EvaluatedMembers for them.
                if (Events != null && Events.Any(ev => ev.IsRelayEvent))
                {
                    ShowWind = false;
                    ShowWeightHeight = true;
                }
            }
        }

        /// <summary>
        /// Class search refilters only Classes and leaves the event list as it is.
        /// </summary>
        private void Stb_ClassSearch_OnSearch(object sender, RoutedEventArgs e)
        {
            filterClasses();
            if (msg_Parameters != null)
                msg_Parameters.GenerateGrid();
        }


        private void Stb_EventSearch_OnSearch(object sender, RoutedEventArgs e)
        {
            filterEvents();
            if (msg_Parameters != null)
                msg_Parameters.GenerateGrid();
        }

        private void Msg_Parameters_OnOnIntersectionsChanged()
        {
        }

        private void btn_EditMultiChilds_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement)
            {
                // The button's DataContext is expected to be an EventsClasses pairing. Otherwise
                // el is null and is passed to the dialog as such.
                var el = (sender as FrameworkElement).DataContext as EventsClasses;

                var dlg = new wdSubeventEditor {EventsClasses = el};
                // ShowDialog blocks until the editor closes, and the save then runs whatever the
                // dialog result.
                dlg.ShowDialog();
                App.DataBase.SaveChanges(true);
            }
        }

        private void btn_MassEdit(object sender, RoutedEventArgs e)
        {
            if (cmb_EventType.SelectedItem is EventType)
            {
                var et = (EventType)cmb_EventType.SelectedItem;
                // relays is true only when something is selected and every selection resolves to
                // an EventsClasses whose event is a relay. An empty selection gives false because
                // Any fails first.
                bool relays = msg_Parameters.Intersections.Any() && msg_Parameters.Intersections.All(i => (i.ResolvedObject as EventsClasses)?.Event?.IsRelayEvent == true);
                // Wind applies to sprint, generic run, horizontal jump and endurance types, and to
                // hurdles only with the wind radio button checked. Relay selections never take
                // this branch.
                if (!relays && (et == EventType.SprintRun || et == EventType.GenericRun ||
                     et == EventType.HorizontalJump ||
                     et == EventType.Endurance || et == EventType.HurdleRun && rb_Wind.IsChecked == true))
                {
                    // Toggles the selection as a group: if every selection already has Wind, all
                    // are cleared, otherwise all are set. Example: three cells, two with wind,
                    // become three with wind, and pressing again clears all three.
                    if (msg_Parameters.Intersections.All(i => i.ResolvedObject is EventsClasses && ((EventsClasses) i.ResolvedObject).Wind))
                        foreach (Intersection i in msg_Parameters.Intersections)
                            ((EventsClasses) i.ResolvedObject).Wind = false;
                    else
                        foreach (Intersection i in msg_Parameters.Intersections)
                            if (i.ResolvedObject is EventsClasses)
                                ((EventsClasses) i.ResolvedObject).Wind = true;
                }
                else if (et == EventType.Throw || (et == EventType.HurdleRun && rb_WeightHeight.IsChecked == true))
                {
                    // Throw is tested before relays, so a Throw selection writes WeightHeight even
                    // when relays is true.
                    int res;
                    // Text that is not a whole number leaves every selection unchanged.
                    if (int.TryParse(tb_massedit.Text, out res))
                    {
                        foreach (Intersection i in msg_Parameters.Intersections)
                            if (i.ResolvedObject is EventsClasses)
                          ((EventsClasses)i.ResolvedObject).WeightHeight = res;
                    }
                }
                else if (relays)
                {
                    // Relay selections that reach this branch receive the typed number as
                    // EvaluatedMembers. Non-numeric text again changes nothing.
                    int res;
                    if (int.TryParse(tb_massedit.Text, out res))
                    {
                        foreach (Intersection i in msg_Parameters.Intersections)
                            if (i.ResolvedObject is EventsClasses)
                                ((EventsClasses) i.ResolvedObject).EvaluatedMembers = res;
                    }
                }
            }
        }
    }
}
