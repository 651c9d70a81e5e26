/*
 * Implements a wizard page where the user marks the events to use, plus a row model that pairs an
 * event with a class. Load fills an observable list with one item per stored event and hands that
 * list to the parent wizard. Its default view is sorted by event order and filtered by the event
 * kind picked in the combo box. The filter is re-run whenever that pick changes. The page lets the
 * wizard go on only once at least one item is marked.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using norririo.resources.Annotations;
using norririo.competition;
using norririo.competition.Helper;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using Event = norririo.jsondata.Event;

namespace norririo.UI {
    /// <summary>
    /// Interaktionslogik für ucWizard_Events.xaml
    /// </summary>
    public partial class ucWizard_Events : Wizard.WizardPage
    {
        /// <summary>
        /// Same list instance as the parent wizard's Events, so marks set here are what the wizard
        /// sees.
        /// </summary>
        private ObservableList<JsonEventItem> _globalevents;
        /// <summary>
        /// Read by FilterEvents on every item; changing it alone does not refresh the view.
        /// </summary>
        public WizardEventType EventType;

        public ucWizard_Events() {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the list each time, so earlier marks are dropped.
        /// </summary>
        public override void Load()
        {
            ucWizard wiz = base.ParentWizard;
            _globalevents = new ObservableList<JsonEventItem>();
            wiz.Events = _globalevents;
            EventType = WizardEventType.SingleEvent;
            wiz.EventType = EventType;

            // Selecting the first entry can raise the selection handler; _globalevents must exist
            // before this, or that handler would fail.
            cb_eventfilter.SelectedIndex = 0;
            foreach (Event evnt in StaticJsonStore.JEvents.Values) {
                _globalevents.Add(new JsonEventItem() { Event = evnt });
            }
            _globalevents.DefaultView.SortDescriptions.Add(new SortDescription("Event.Order", ListSortDirection.Ascending));
            _globalevents.DefaultView.Filter = FilterEvents;
            dgEvents.ItemsSource = _globalevents.DefaultView;
        }

        public override bool isNextAllowed()
        {
            // Checks the whole list, not just the filtered view, so a marked event hidden by the
            // current filter still counts.
            if (_globalevents.Count(gc => gc.IsMarked) == 0) {
                Error = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_event_selected");
                return false;
            }
            Error = "";
            return true;
        }

        private void Cb_UseEvent_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The row comes from the clicked checkbox's data context, so it matches whether or
            // not the click also selected that row.
            JsonEventItem ev = cb?.DataContext as JsonEventItem;
            if (ev != null)
            {
                ev.IsMarked = cb.IsChecked.Value;
            }
        }

        private void Cb_eventfilter_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_eventfilter.SelectedItem == null) return;
            EventType = (WizardEventType)cb_eventfilter.SelectedItem;
            // The predicate itself is unchanged; reassigning it makes the view apply the new
            // EventType.
            _globalevents.DefaultView.Filter = FilterEvents;
        }

        /// <summary>
        /// Any EventType other than the three handled kinds hides every item.
        /// </summary>
        private bool FilterEvents(object item)
        {
            JsonEventItem ei = ((JsonEventItem)item);
            switch (EventType)
            {
                case WizardEventType.SingleEvent:
                    return EventAndEvaluationTypeHelper.IsSingleEventWithoutKiLa(ei.Event.Type, ei.Event.EvaluationType);
                case WizardEventType.MultiEvent:
                    if (EventTypeHelper.isMultiEvent(ei.Event.Type))
                        return true;
                    break;
                case WizardEventType.TeamEvent:
                    if (EventTypeHelper.isTeamEvent(ei.Event.Type))
                        return true;
                    break;
            }
            return false;
        }

    }

    public class EventClassPosition : INotifyPropertyChanged {
        private bool _isMarked;
        private decimal _weightheight;
        public JsonEventItem Event { get; set; }
        public JsonClassItem Class { get; set; }
        public JsonEventClassItem EventEvalClass { get; set; }

        /// <summary>
        /// Example: a marked vertical jump with no EventClass and WeightHeight 1200 shows
        /// "(1200mm)"; a throw with 500 shows "(500g)".
        /// </summary>
        public string WeightHeightString {
            get {
                if (Event.Event.Type == EventType.VerticalJump && EventEvalClass.EventClass == null && _isMarked) {
                    return $"({WeightHeight.ToString()}mm)";
                }
                if (Event.Event.Type == EventType.Throw && EventEvalClass.EventClass == null && _isMarked) {
                    return $"({WeightHeight.ToString()}g)";
                }
                return "";
            }
        }

        public decimal WeightHeight {
            get {
                return (_weightheight);
            }
            set {
                _weightheight = value;
                OnPropertyChanged("WeightHeight");
            }
        }

        /// <summary>
        /// A non-single event without an EvaluationClass can never be marked. Marking a vertical
        /// jump or throw that has no EventClass opens a dialog for the height or weight instead of
        /// taking the value as is.
        /// </summary>
        public bool IsMarked {
            get { return _isMarked; }
            set {
                if (!EventTypeHelper.isSingleEvent(Event.Event.Type) && EventEvalClass.EvaluationClass == null) {
                    _isMarked = false;
                }
                else
                    if (Event.Event.Type == EventType.VerticalJump && EventEvalClass.EventClass == null && value) {
                    wdInputbox inputboxwindow = new wdInputbox {
                        Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:enter_height"),
                    };
                    inputboxwindow.ShowDialog();
                    // TryParse writes straight into the field, skipping the WeightHeight setter
                    // and its notification. Input that is empty or does not parse, such as "abc",
                    // leaves the row unmarked and the field at 0.
                    _isMarked = (!String.IsNullOrEmpty(inputboxwindow.InputText)) && Decimal.TryParse(inputboxwindow.InputText, out _weightheight);
                }
                else
                    if (Event.Event.Type == EventType.Throw && EventEvalClass.EventClass == null && value) {
                    wdInputbox inputboxwindow = new wdInputbox {
                        Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:enter_weight"),
                    };
                    inputboxwindow.ShowDialog();
                    _isMarked = (!String.IsNullOrEmpty(inputboxwindow.InputText)) && decimal.TryParse(inputboxwindow.InputText, out _weightheight);
                }
                else {
                    // Unmarking takes this path for every type and keeps the last entered height
                    // or weight.
                    _isMarked = value;
                }
                OnPropertyChanged("IsMarked");
                // The display text depends on IsMarked, so it is announced too.
                OnPropertyChanged("WeightHeightString");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            
            // Copies the handler so it cannot become null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
