/*
 * Two setup rows turn a selected JSON template item and a typed name into a new Event for the
 * current competition. Each row copies the template's event into a fresh Event, applies
 * competition defaults and adds a first round when there are none. It then finds a class by
 * competition short code or in the global KiLa team class list, and links event and class through
 * an EventsClasses record. The plain row then derives team parameters, while the sub-event row
 * attaches the event as a Subevent of ParentEvent and broadcasts the changed entities. After a
 * successful save the bound item is cleared and RowSaved fires; if no class matches, nothing is
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources;
using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;
using Event = norririo.competition.Event;

namespace norririo.UI.Competition_Setup
{
    /// <summary>
    /// Interaction logic for ucNewKiLaEventRow.xaml
    /// </summary>
    public partial class ucNewKiLaEventRow : UserControl
    {
        /// <summary>
        /// Holds the template the row builds from; it starts null and is set back to null after a
        /// successful save, which empties the row for the next entry.
        /// </summary>
        public static readonly DependencyProperty JsonEventAndEventClassItemProperty = DependencyProperty.Register("JsonEventAndEventClassItem", typeof(JsonEventAndEventClassItem), typeof(ucNewKiLaEventRow), new PropertyMetadata(default(JsonEventAndEventClassItem)));

        public ucNewKiLaEventRow()
        {
            App app = (App)Application.Current;
            // Both service references come from the running application object; either is null
            // when the application does not implement that interface, and the short-ID and save
            // steps then skip themselves.
            DataBaseHost = Application.Current as IDatabaseHost;
            NetApp = Application.Current as INetworkApp;

            InitializeComponent();
        }

        public IDatabaseHost DataBaseHost { get; set; }

        public INetworkApp NetApp { get; set; }

        public JsonEventAndEventClassItem JsonEventAndEventClassItem
        {
            get => (JsonEventAndEventClassItem)GetValue(JsonEventAndEventClassItemProperty);
            set => SetValue(JsonEventAndEventClassItemProperty, value);
        }

        /// <summary>
        /// Raised with the new Event only after the save; no early return raises it.
        /// </summary>
        public event EventHandler<Event> RowSaved;

        /// <summary>
        /// Builds, links and saves one event; it shows a message only for a missing name and
        /// otherwise stops silently when the application is not an App or the template lacks an
        /// event or a class code.
        /// </summary>
        private void GenerateNewEvent()
        {
            if (string.IsNullOrWhiteSpace(txt_Name.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }
            if (!(Application.Current is App app)) return;

            var je = JsonEventAndEventClassItem?.Event;
            var officialClassClassCode = JsonEventAndEventClassItem?.Class?.ClassCode;
            if (je == null || string.IsNullOrWhiteSpace(officialClassClassCode))
                return;

            // The event is created in the competition's Serie before the template is copied onto
            // it, and the typed name then overrides any copied name.
            var ev = new Event(app.CurrentCompetition.Serie);
            je.Copy(ev);
            ev.Name = txt_Name.Text;

            ev.Competition = app.CurrentCompetition;
            // Competition is assigned before UpdateNavigation; the call is repeated below once
            // rounds and team definitions have been added.
            ev.UpdateNavigation();

            ev.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            ev.SetDefaultLanes();
            ev.SetCallroomTime();
            ev.SetIntermediateDefininitions();
            ev.PointtableId = "1";
            // A default round is created only when the copied template brought no rounds, and the
            // competition's single rounds are then regenerated.
            if (ev.Rounds.Count == 0)
            {
                ev.CreateDefaultRound(); //create the first, TF only round.
                app.CurrentCompetition.GenerateSingleRounds(); // Update the Rounds...
            }

            ev.SetDefaultTeamDefinitions();
            ev.UpdateNavigation();

            //try match from existing class first
            Class cls = app.CurrentCompetition.Classes.FirstOrDefault(cl => cl.Short == officialClassClassCode);

            // When no competition class has this short code, a new Class is built from the global
            // KiLa team class with the same short name; if neither matches, cls stays null.
            if (cls == null)
            {
                //try match from official class shortname into
                var jcls = StaticJsonStore.JGlobalClasses.KiLaTeamClasses.FirstOrDefault(jc => jc.Shortname == officialClassClassCode);
                if (jcls != null)
                {
                    cls = new Class(ev.Serie);
                    jcls.Copy(cls);
                    cls.Competition = ev.Competition;
                    cls.UpdateNavigation();
                }
            }

            // The link is created in the event's Serie, filled from the JSON events-classes store
            // and marked official before the event's team parameters are derived from it.
            if (cls != null)
            {
                var evcls = new EventsClasses(ev.Serie);
                evcls.Competition = ev.Competition;
                evcls.Event = ev;
                evcls.Class = cls;

                StaticJsonStore.JEventsClasses.Copy(evcls);
                StaticJsonStore.JEventsClasses.SetOfficial(evcls);
                evcls.UpdateNavigation();

                ev.SetTeamParameters(evcls);
            }
            else
            {
                // No class was found, so the event's navigations are removed and the method
                // returns before the reset and save, leaving the template item bound for another
                // try.
                ev.DeleteNavigations();
                return;
            }

            //Notify next adds are not single KiLa anymore
            ev.Notify(nameof(ev.KiLaMultiEventsAllowed));

            //reset
            SetValue(JsonEventAndEventClassItemProperty, null);

            // Short IDs are generated with this client's number only when running as a network
            // app, and before the save so they are stored with it.
            if (NetApp != null) DataBaseHost?.CurrentCompetition?.Serie.GenerateAllShortIDs(NetApp.ClientShortNumber);
            DataBaseHost?.DataBase?.SaveChanges(true);
            RowSaved?.Invoke(this, ev);
        }


        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        /// <summary>
        /// create a row when pressing return (enter)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            // Return with an empty name is left unhandled so it keeps routing; a whitespace-only
            // name passes this check and reaches GenerateNewEvent, which shows the no-name
            // message.
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(txt_Name.Text))
                {
                    e.Handled = false;
                    return;
                }

                if (!(Application.Current is App)) return;

                GenerateNewEvent();

                // Marked handled after the attempt, whether or not an event was actually created.
                e.Handled = true;
            }
        }

    }
    public partial class ucNewKiLaSubEventRow : UserControl
    {
        /// <summary>
        /// Same template property as the event row; ParentEvent below is the event that receives
        /// the new sub-event.
        /// </summary>
        public static readonly DependencyProperty JsonEventAndEventClassItemProperty = DependencyProperty.Register("JsonEventAndEventClassItem", typeof(JsonEventAndEventClassItem), typeof(ucNewKiLaSubEventRow), new PropertyMetadata(default(JsonEventAndEventClassItem)));

        public static readonly DependencyProperty ParentEventProperty = DependencyProperty.Register("ParentEvent", typeof(Event), typeof(ucNewKiLaSubEventRow), new PropertyMetadata(default(Event)));

        public ucNewKiLaSubEventRow()
        {
            App app = (App)Application.Current;
            DataBaseHost = Application.Current as IDatabaseHost;
            NetApp = Application.Current as INetworkApp;

            InitializeComponent();
        }

        public IDatabaseHost DataBaseHost { get; set; }

        public INetworkApp NetApp { get; set; }

        public JsonEventAndEventClassItem JsonEventAndEventClassItem
        {
            get => (JsonEventAndEventClassItem)GetValue(JsonEventAndEventClassItemProperty);
            set => SetValue(JsonEventAndEventClassItemProperty, value);
        }

        public Event ParentEvent
        {
            get => (Event)GetValue(ParentEventProperty);
            set => SetValue(ParentEventProperty, value);
        }

        /// <summary>
        /// Raised with the created Subevent, and only when AddSubevent returned one.
        /// </summary>
        public event EventHandler<Subevent> RowSaved;

        private void GenerateNewEvent()
        {
            if (string.IsNullOrWhiteSpace(txt_Name.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }
            if (!(Application.Current is App app)) return;

            var je = JsonEventAndEventClassItem?.Event;
            var officialClassClassCode = JsonEventAndEventClassItem?.Class?.ClassCode;


            // Only the template event is required here; a missing class code is allowed because
            // the class can come from the parent event.
            if (je == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_definition_found"));
                return;
            }

            // Collects every entity created or touched so they can be sent to the network after
            // the save.
            var changed = new List<EntityBase>();

            var ev = new Event(app.CurrentCompetition.Serie);
            je.Copy(ev);
            ev.Name = txt_Name.Text;
            ev.Competition = app.CurrentCompetition;
            ev.UpdateNavigation();

            // Same defaults as the event row plus SetFalseStart, but no fixed point table and no
            // team definitions.
            ev.BreakToAwardCeremony = app.CurrentCompetition.BreakToAwardCeremony;
            ev.SetDefaultLanes();
            ev.SetCallroomTime();
            ev.SetIntermediateDefininitions();
            ev.SetFalseStart();
            if (ev.Rounds.Count == 0)
            {
                ev.CreateDefaultRound(); //create the first, TF only round.
                app.CurrentCompetition.GenerateSingleRounds(); // Update the Rounds...
            }

            ev.UpdateNavigation();
            changed.Add(ev);
            changed.AddRange(ev.Rounds);

            //try match from existing subevent's class first
            Class cls = ParentEvent.Classes.FirstOrDefault();

            //nope, try match from existing class in comp
            cls = cls ?? app.CurrentCompetition.Classes.FirstOrDefault(cl => cl.Short == officialClassClassCode);

            // Lookup order is the parent's first class, then a competition class with the
            // template's code, then a new class from the global KiLa team list; if the parent
            // already has a class, the code is never consulted.
            if (cls == null)
            {
                //try match from official class shortname into
                var jcls = StaticJsonStore.JGlobalClasses.KiLaTeamClasses.FirstOrDefault(jc => jc.Shortname == officialClassClassCode);
                if (jcls != null)
                {
                    cls = new Class(ev.Serie);
                    jcls.Copy(cls);
                    cls.Competition = ev.Competition;
                    cls.UpdateNavigation();
                }
            }
            changed.Add(cls);

            if (cls != null)
            {
                var evcls = new EventsClasses(ev.Serie);
                evcls.Competition = ev.Competition;
                evcls.Event = ev;
                evcls.Class = cls;

                StaticJsonStore.JEventsClasses.Copy(evcls);
                StaticJsonStore.JEventsClasses.SetOfficial(evcls);
                evcls.UpdateNavigation();
                changed.Add(evcls);
            }
            else
            {
                ev.DeleteNavigations();
                return;
            }

            // A single-competitor KiLa event is also attached as a sub-event to each of the
            // parent's related multi events before being attached to the parent itself; every call
            // appends to changed.
            if (ev.IsKiLaSingleCompetitorEvent)
            {
                foreach (var e in ParentEvent.RelatedKiLaMultiEvents)
                    SubEventHelper.AddSubevent(e, ev, ref changed);
            }
            Subevent s = SubEventHelper.AddSubevent(ParentEvent, ev, ref changed);

            //send distinct to server..
            changed = changed.Distinct().ToList();

            if (NetApp != null) DataBaseHost?.CurrentCompetition?.Serie.GenerateAllShortIDs(NetApp.ClientShortNumber);
            DataBaseHost?.DataBase?.SaveChanges(true);

            // The network is notified only after the local save, with the de-duplicated list of
            // changed entities.
            GlobalListener.Instance.NotifyNetwork("this", changed);
            SetValue(JsonEventAndEventClassItemProperty, null);
            if (s != null)
                RowSaved?.Invoke(this, s);
        }

        private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void btn_AddClick(object sender, RoutedEventArgs e)
        {
            GenerateNewEvent();
        }

        /// <summary>
        /// create a row when pressing return (enter)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gd_Events_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(txt_Name.Text))
                {
                    e.Handled = false;
                    return;
                }

                if (!(Application.Current is App)) return;

                GenerateNewEvent();

                e.Handled = true;
            }
        }

    }
}
