/*
 * Code-behind for a WPF dialog that edits one Event. The constructor stores the Event in a
 * dependency property, and the handlers read it from there. Per-round buttons and combo boxes find
 * their Round through the control's DataContext and open modal sub-dialogs owned by the
 * application's main window. Other handlers add rounds chosen from a round-type combo box, remove
 * rounds after several checks, control the wind flag, and warn when a set mode changes on a round
 * that already has placed entries.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;

namespace norririo.UI
{
    /// <summary>
    /// Interaction for WdEventSettings.xaml
    /// </summary>
    public partial class wdEventSettings : Window
    {
        
        /// <summary>
        /// Backing store for the Event property, with a default of null, so that XAML bindings on
        /// this window can reach the edited event and are notified when it is replaced.
        /// </summary>
        public static readonly DependencyProperty EventProperty = DependencyProperty.Register(
            "Event", typeof(Event), typeof(wdEventSettings), new PropertyMetadata(default(Event)));

        public wdEventSettings(Event ev)
        {
            InitializeComponent();
            // The event is set after InitializeComponent, so bindings created by the markup pick
            // up the value as a property change.
            SetValue(EventProperty, ev);
            Closing += wdEventSettings_Closing;
        }

        public Event Event
        {
            get => (Event)GetValue(EventProperty);
            set { SetValue(EventProperty, value); }
        }

        
        private void IntermediateTimes_OnClick(object sender, RoutedEventArgs e)
        {
            Event ev = Event;
            // The dialog is owned by the main window rather than this one, and it receives the
            // same Event instance.
            wdIntermediateTimesDefinition wdIntermediateTimesDefinition = new wdIntermediateTimesDefinition() { Owner = Application.Current.MainWindow, Event = ev };
            wdIntermediateTimesDefinition.ShowDialog();
            // After the dialog closes, every heat group in every round rebuilds its intermediate
            // time values, so they follow whatever definition the dialog left behind.
            foreach (HeatGroup heatGroup in ev.Rounds.SelectMany(r => r.HeatGroups))
            {
                heatGroup.CreateIntermediateTimeValues();
            }
        }

        private void cb_Wind_Click(object sender, RoutedEventArgs e)
        {
            Event ev = Event;
            if (ev == null) return;

            // When Wind is already true, nothing further happens; the check below runs only when
            // Wind is false.
            if (ev.Wind) return;
            bool applies = false;
            foreach (EventsClasses evcl in ev.EventsClasses)
            {
                // Each class of the event is looked up in the JSON store by class short code plus
                // event short code, and only the first match is taken. A single match with Wind
                // set is enough to raise the prompt.
                EventClass jev = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(je =>
                    je.ClassCode == evcl.Class.Short && je.EventCode == ev.Short);
                if (jev != null && jev.Wind == true)
                {
                    applies = true;
                }
            }

            // Answering No sets Wind back to true, so only a Yes answer, or no wind-relevant class
            // at all, leaves Wind false.
            if (applies && MessageBox.Show(
                    LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:ui:winddefinition_message_text"),
                    LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:ui:winddefinition_message_title"),
                    MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                ev.Wind = true;
            }
        }

        private void udLanes_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

    private void roundType_DropdownClosed(object sender, EventArgs e)
        {
            // A combo box that is bound to an existing Round only renames that round. An unbound
            // combo box appends a new round of the chosen type to the window's Event.
            if (sender is RoundTypeEnumComboBox cbo)
            {
                if (cbo.SelectedItem == null) return;

                if (cbo.SelectedItem is RoundType rt)
                {
                    if (cbo.DataContext is Round rr)
                    {
                        // The name is the localized text under the key "RoundType_" followed by
                        // the enum member's name.
                        string rname = LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:ui:RoundType_" + rt.ToString());
                        rr.Name = rname;
                    }
                    else
                    {
                        Event evr = Event;
                        if (evr != null)
                        {
                            Round newRound = new Round(evr.Serie);
                            newRound.Type = rt;
                            newRound.Event = evr;
                            newRound.Serie = evr.Serie;
                            evr.Rounds.Add(newRound);

                            string n = LocExtension.GetLocalizedValue<string>(
                                "norririo.resources:ui:RoundType_" + newRound.Type.ToString());
                            newRound.Name = n;

                            //kopiert die wichtigsten Eigenschaften der letzten Runde
                            Round maxrnd = evr.Rounds.Where(r => r != newRound)
                                .OrderByDescending(r => r.Time).FirstOrDefault();
                            if (maxrnd != null)
                            {
                                newRound.Date = maxrnd.Date;
                                // The new round is placed one hour after that round, so a round at
                                // 10:30 yields 11:30 on the same Date. With no other round, Date
                                // and Time keep whatever the constructor set.
                                newRound.Time = maxrnd.Time + TimeSpan.FromHours(1);
                            }

                            newRound.Order = 1;
                        }
                    }
                }
            }
        }


        private void butQualificationSettings_Click(object sender, RoutedEventArgs e)
        {
            // The pattern only guards the type; the cast below reads the same DataContext object
            // again.
            if (!(((Button)sender).DataContext is Round r)) return;
            wdRoundQualificationSettings wdRoundSettings = new wdRoundQualificationSettings()
                {WindowStartupLocation = WindowStartupLocation.CenterOwner, 
                    Owner = Application.Current.MainWindow,
                    Round = (Round) ((Button)sender).DataContext};
            wdRoundSettings.ShowDialog();
        }

        private void butRoundSettings_Click(object sender, RoutedEventArgs e)
        {
            if (!(((Button)sender).DataContext is Round r)) return;
            // Vertical jumps are edited in the height dialog instead of the general round
            // settings.
            if (r.Event.Type == EventType.VerticalJump)
            {
                wdHeightEdit we= new wdHeightEdit(r)
                   { WindowStartupLocation = WindowStartupLocation.CenterOwner, 
                       Owner = Application.Current.MainWindow };
                we.ShowDialog();                
                return;
            }

            wdRoundSettings wdRoundSettings = new wdRoundSettings()
                {WindowStartupLocation = WindowStartupLocation.CenterOwner, 
                    Owner = Application.Current.MainWindow,
                    Round = (Round) ((Button)sender).DataContext};
            wdRoundSettings.ShowDialog();
        }
        
        private void ButRemoveRound_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(((Button)sender).DataContext is Round r)) return;
            Event ev = r.Event;
            // Deletion is refused for the event's only round and for a round with any entries, and
            // it also needs an OK confirmation.
            if (r.Event.Rounds.Count == 1)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>(
                    "norririo.resources:ui:Round_no_delete_last"));
                return;
            }

            if (r.Entries != null && r.Entries.Any())
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:ui:Round_delete_has_entries"));
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>(
                                        "norririo.resources:ui:Round_delete_text"),
                                LocExtension.GetLocalizedValue<string>(
                                        "norririo.resources:ui:Round_delete_caption"),
                                MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            
            r.DeleteNavigations();
                
            if (ev != null && ev.Rounds != null && ev.Rounds.Any())
            {
                foreach (Round sr in ev.Rounds)
                {
                    // nameof yields only the simple names, so each remaining Round raises change
                    // notifications for its own MySelf and Order properties, which refreshes views
                    // bound to them.
                    sr.Notify(nameof(Entry.MySelf));
                    sr.Notify(nameof(Entry.Order));
                }
            }
        }


        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void wdEventSettings_Closing(object sender, CancelEventArgs e)
        {
        }

        private void SetMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // A null selection is turned into an explicit SelectedIndex of -1.
            if (cb.SelectedItem == null)
            {
                cb.SelectedIndex = -1;
                return;
            }
            else if(cb.SelectedIndex == -1 || !cb.SelectedItem.Equals(cb.Items[cb.SelectedIndex]))
            {
                int cnt = 0;
                foreach (object item in cb.Items)
                {
                    if (item.Equals(cb.SelectedItem))
                    {
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:ui:setmode_nochange_entries"));
                        cb.SelectedIndex = cnt;
                    }
                    cnt++;
                }
            }
        }

        private void RoundSetMode_OverrideClick(object sender, RoutedEventArgs e)
        {
            WarnIfRoundHasEntries(sender as FrameworkElement);
        }

        private void RoundSetMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is examined, and the warning fires only when it differs
            // from the round's current override value.
            if(e.AddedItems.Count == 0) return;

            if(!(sender is ComboBox comboBox)) return;
            if(!(comboBox.DataContext is Round round)) return;

            if(!(e.AddedItems[0] is SetMode setMode)) return;

            if(round.SetModeOverrideValue != setMode) 
                WarnIfRoundHasEntries(comboBox);
        }

        private void WarnIfRoundHasEntries(FrameworkElement source)
        {
            // The message is only a warning. The selection or click has already happened and is
            // not undone here.
            if(!(source?.DataContext is Round round)) return;
            if(round.HasPlacedEntries)
                MessageBox.Show(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:setmode_round_nochange_entries"));
        }

        private void butRoundTimeslots_Click(object sender, RoutedEventArgs e)
        {
            if(!(((Button)sender).DataContext is Round r)) return;
            // The round-timeslot dialog is shown modally for the clicked round.
            wdRoundTimeslots dlg = new wdRoundTimeslots()
            {Round = r};
            dlg.ShowDialog();
        }
    }
}
