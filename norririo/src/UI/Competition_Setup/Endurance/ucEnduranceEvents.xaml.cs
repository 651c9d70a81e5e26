/*
 * Implements the endurance-events setup screen. A grid lists endurance events and a second grid
 * lists the event classes of the selected one, both fed by XAML collection view sources. The main
 * list is re-filtered through FilterSingleEventsDetail whenever the search text, the class or
 * category filter, visibility or a newly saved row changes it. Button handlers open modal editors
 * for extra names, intermediate times, ceremony settings and category strings, and write the
 * edited values back to the selected event, round or alternative evaluation once the dialog
 * closes. Deletions go through confirmation prompts and end with DeleteNavigations; some paths
 * also save to the database.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;
using norririo.UI.Extras;
using norririo.UI.Helper;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using EntityBase = norririo.resources.EntityBase;
using Event = norririo.competition.Event;

namespace norririo.UI.Competition_Setup.Endurance
{
    public partial class ucEnduranceEvents : ucNorririoBase
    {
        /// <summary>
        /// View source of the events list, looked up by key from the control's XAML resources in
        /// the constructor; its View stays null until the source is bound, so every filter
        /// assignment checks it first.
        /// </summary>
        private readonly CollectionViewSource _enduranceLcv;
        /// <summary>
        /// View source of the alternative evaluations shown as endurance teams, narrowed by
        /// FilterTeams.
        /// </summary>
        private readonly CollectionViewSource _enduranceTeams;

        /// <summary>
        /// Dependency property behind SelectedEvent, registered with default metadata, so it has no
        /// change callback and a null default.
        /// </summary>
        public static readonly DependencyProperty SelectedEventProperty =
            DependencyProperty.Register(nameof(SelectedEvent), typeof(Event),
                typeof(ucEnduranceEvents), new FrameworkPropertyMetadata());

        public ucEnduranceEvents()
        {
            InitializeComponent();
            // The cast throws if the resource key is missing or holds a different type, so the
            // XAML must declare both keys before this runs.
            _enduranceLcv = (CollectionViewSource)FindResource("EnduranceLcv");
            _enduranceTeams = (CollectionViewSource)FindResource("EnduranceTeams");

            dgEvents.Sorting += DgEvents_Sorting;
            ucneweventrow.RowSaved += Ucneweventrow_RowSaved;
        }

        public Event SelectedEvent
        {
            get => (Event)GetValue(SelectedEventProperty);
            set => SetValue(SelectedEventProperty, value);
        }


        private void btn_ExtraNames_Round_Click(object sender, RoutedEventArgs e)
        {
            // The handler does nothing unless an Event is selected in the events grid.
            if (!(dgEvents.SelectedItem is Event ev))
            {
                return;
            }

            // Extra names are edited on the event's first round here, not on the event itself as
            // in btn_ExtraNames_Click.
            Round round = ev.FirstRound;
            // Makes sure the round has an extra-names value before the editor receives it.
            round.EnsureExtraNames(false);

            wdExtraNamesEditor wd = new wdExtraNamesEditor();
            wd.ExtraNames = round.ExtraNames;
            wd.ShowDialog();

            // The editor's value is written back however the dialog was closed, since the
            // ShowDialog result is not checked.
            round.ExtraNames = wd.ExtraNames;
        }

        private void btn_ExtraNames_Click(object sender, RoutedEventArgs e)
        {
            if (!(dgEvents.SelectedItem is Event mev))
            {
                return;
            }

            Event ev = mev;
            ev.EnsureExtraNames(false);

            wdExtraNamesEditor wd = new wdExtraNamesEditor();
            wd.ExtraNames = ev.ExtraNames;
            wd.ShowDialog();

            ev.ExtraNames = wd.ExtraNames;
        }

        private bool FilterTeams(object item)
        {
            // Only alternative evaluations of type Team_Event_Competition keyed by Team pass; any
            // other item, including a non-evaluation, is hidden.
            if (item is AlternativeEvaluation ae
                && ae.Type == EvaluationType.Team_Event_Competition
                && ae.Key == EvaluationKeyType.Team)
            {
                return true;
            }

            return false;
        }

        private void Ucneweventrow_RowSaved(object sender, Event e)
        {
            // Clearing the search and reassigning the filter makes the view re-filter, so a
            // just-saved event is not hidden by the old search text before it is scrolled to and
            // selected.
            stb_Search.Text = "";
            if (_enduranceLcv.View != null)
            {
                _enduranceLcv.View.Filter = FilterSingleEventsDetail;
            }

            dgEvents.ScrollIntoView(e);
            dgEvents.SelectedItem = e;
            // When the new event row has no classes selected, focus moves to the class row so
            // classes can be added to the new event next.
            if (ucneweventrow.mscb_Classes.SelectedItems.Count == 0)
                ucNewSingleEventClassRow.cb_Code.Focus();
        }

        void DgEvents_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn c = e.Column;

            // Only the column whose header equals the localized "classes" text gets custom
            // sorting; every other column uses the grid's default sort.
            if (c.Header == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:classes"))
            {
                e.Handled = true;

                // The direction flips from Ascending to Descending; from Descending or unsorted
                // (null) it becomes Ascending, so the first click sorts ascending.
                ListSortDirection direction =
                    (c.SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
                c.SortDirection = direction;

                ((ListCollectionView)CollectionViewSource.GetDefaultView(dgEvents.ItemsSource)).CustomSort =
                    new EventsEventClassesComparer(direction);
            }
        }


        /// <summary>
        /// Applies the filters only while the control is visible, then resets the class filter to
        /// its first entry.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (_enduranceLcv.View == null)
            {
                return;
            }

            if (this.IsVisible)
            {
                _enduranceLcv.View.Filter = FilterSingleEventsDetail;
                if (_enduranceTeams != null && _enduranceTeams.View != null)
                {
                    _enduranceTeams.View.Filter = FilterTeams;
                }
            }

            // Selecting index 0 can raise CbFilterClassEvents_OnSelectionChanged, which reapplies
            // the same filter if the control is visible.
            cbFilterClassEvents.SelectedIndex = 0;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks a class as official only when both an event and one of its classes are
            // selected.
            if (dgEvents.SelectedItem == null)
            {
                return;
            }

            EventsClasses ec = (EventsClasses)dgEventsClasses.SelectedItem;
            if (ec == null)
            {
                return;
            }

            // Passes the selected event-class row to the JSON event-class store.
            StaticJsonStore.JEventsClasses.SetOfficial(ec);
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Left Alt with E focuses the code box of the new-event row and Left Alt with C the
            // code box of the new-class row; holding both runs both, leaving focus on the class
            // row.
            if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt))
            {
                if (e.KeyboardDevice.IsKeyDown(Key.E))
                {
                    ucneweventrow.cb_Code.Focus();
                }

                if (e.KeyboardDevice.IsKeyDown(Key.C))
                {
                    ucNewSingleEventClassRow.cb_Code.Focus();
                }
            }
        }

        /// <summary>
        /// Filters this control's own view source.
        /// </summary>
        private void CbFilterClassEvents_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsVisible)
            {
                return;
            }

            if (_enduranceLcv.View == null)
            {
                return;
            }

            // Reassigning the same filter delegate makes the view evaluate every item again with
            // the newly selected class or category.
            _enduranceLcv.View.Filter = FilterSingleEventsDetail;
        }

        private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            if (!this.IsVisible)
            {
                return;
            }

            if (_enduranceLcv.View == null)
            {
                return;
            }

            // Same re-filter as the class selection, here driven by the search box text.
            _enduranceLcv.View.Filter = FilterSingleEventsDetail;
        }

        private void IntermediateTimes_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(dgEvents.SelectedItem is Event mev))
            {
                return;
            }

            Event ev = mev;

            // The dialog edits the intermediate-time definition of the selected event and owns
            // itself to the main window.
            wdIntermediateTimesDefinition wd = new wdIntermediateTimesDefinition();
            wd.Owner = App.MainWindow;
            wd.Event = ev;
            wd.ShowDialog();

            // After the dialog closes, every heat group in every round of the event rebuilds its
            // intermediate time values, and the changes are then saved.
            foreach (HeatGroup group in ev.Rounds.SelectMany(r => r.HeatGroups))
            {
                group.CreateIntermediateTimeValues();
            }

            App.DataBase.SaveChanges(true);
        }

        private void cb_Wind_Click(object sender, RoutedEventArgs e)
        {
            if (!(dgEvents.SelectedItem is Event ev))
            {
                return;
            }

            // An event already flagged for wind needs no check.
            if (ev.Wind)
            {
                return;
            }

            bool anyWind = false;
            foreach (EventsClasses evcl in ev.EventsClasses)
            {
                // Looks up the JSON definition matching each class's short code and the event's
                // short code; one match with wind is enough to prompt.
                EventClass jec = StaticJsonStore.JEventsClasses.Values
                    .FirstOrDefault(je => je.ClassCode == evcl.Class.Short && je.EventCode == ev.Short);
                if (jec != null && jec.Wind)
                {
                    anyWind = true;
                }
            }

            if (anyWind)
            {
                // The Wind flag is set to true only when the user answers No to the localized
                // prompt; Yes leaves it false.
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:winddefinition_message_text"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:winddefinition_message_title"),
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    ev.Wind = true;
                }
            }
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button but))
            {
                return;
            }

            // The button's data context is the event row it sits in; a null context does nothing.
            Event ev = (Event)but.DataContext;
            if (ev == null)
            {
                return;
            }

            deleteEvent(ev);
        }

        private void ButRemoveEvcl_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(((FrameworkElement)sender).DataContext is EventsClasses evcl))
            {
                return;
            }

            // Classes that still have entries cannot be removed; the user only sees a message.
            if (evcl.getEntries().Count > 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EventsClasses_delete_has_entries"));
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EventsClasses_delete_text"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EventsClasses_delete_caption"),
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            // Removal runs only after an OK on the confirmation; this path does not call
            // SaveChanges itself.
            evcl.DeleteNavigations();
        }

        private void ButRemoveEnduranceTeam_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button b)
            {
                if (b.DataContext is AlternativeEvaluation ae)
                {
                    if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"),
                            LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_caption"),
                            MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        return;
                    }

                    // Removes the team evaluation after an OK; other senders or data contexts are
                    // ignored.
                    ae.DeleteNavigations();
                }
            }
        }

        private void btn_SetAeCategoryString(object sender, RoutedEventArgs e)
        {
            if (sender is Button b)
            {
                if (b.DataContext is AlternativeEvaluation ae)
                {
                    wdInputbox wd = new wdInputbox();
                    wd.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:event_categoryString");
                    wd.InputText = ae.CategoryString;
                    wd.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:save_and_close");
                    wd.Owner = App.MainWindow;
                    wd.ShowDialog();

                    ae.CategoryString = wd.InputText;
                    // Empty or whitespace-only input is stored as null rather than as blank text.
                    if (string.IsNullOrWhiteSpace(wd.InputText))
                    {
                        ae.CategoryString = null;
                    }
                }
            }
        }

        private void dgEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgEventsClasses == null)
            {
                return;
            }

            // Resets the rounds view of the newly selected event to ascending Order with live
            // sorting, so a change to a round's Order re-sorts it at once.
            if (dgEvents.SelectedItem != null && dgEvents.SelectedItem is Event ev) 
            {
                // Clearing first stops sort descriptions and live properties from piling up each
                // time the same event is selected again.
                ev.Rounds.DefaultView.SortDescriptions.Clear();
                ev.Rounds.DefaultView.LiveSortingProperties.Clear();

                ev.Rounds.DefaultView.IsLiveSorting = true;
                ev.Rounds.DefaultView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
                ev.Rounds.DefaultView.LiveSortingProperties.Add(nameof(Round.Order));

                // Team evaluations are re-filtered for the newly selected event.
                if (_enduranceTeams.View != null)
                {
                    _enduranceTeams.View.Filter = FilterTeams;
                }
            }
        }




        /// <summary>
        /// An item passes only if it is a single endurance event whose short code or name contains
        /// the search text, ignoring case, and whose classes fit the class filter.
        /// </summary>
        private bool FilterSingleEventsDetail(object item)
        {
            string txt = stb_Search.Text.ToLower();
            Event ev = item as Event;

            if (!EventTypeHelper.isSingleEvent(ev.Type))
                return false;

            if (!EventTypeHelper.isEndurance((ev.Type)))
                return false;

            // An empty search matches every event, since every string contains the empty string.
            if (ev.Short.ToLower().Contains(txt) || ev.Name.ToLower().Contains(txt))
            {
                // No filter selection or the "everything" entry lets the event through; a class
                // entry needs that class on the event; a category entry needs any one of its
                // classes on the event; any other entry fails.
                CategoryClass catcl = (CategoryClass)cbFilterClassEvents.SelectedItem;
                if (catcl == null) return true;
                if (catcl.isEverything) return true;
                if (catcl.isClass && ev.Classes.Contains(catcl.cls)) return true;
                if (catcl.isCategory)
                    return catcl.cat.Classes.Any(cc => ev.Classes.Contains(cc));
            }

            return false;
        }

        private bool FilterSingleEvents(object item)
        {
            Event ev = (Event)item;

            // True for Endurance, NonMeasuredEndurance, EnduranceTeam and any type EventTypeHelper
            // treats as a run.
            return (ev.Type == EventType.Endurance || ev.Type == EventType.NonMeasuredEndurance || EventTypeHelper.isRun(ev.Type) || ev.Type == EventType.EnduranceTeam);
        }

        /// <summary>
        /// Returns true only when the event was deleted and saved; every refusal or cancel returns
        /// false.
        /// </summary>
        private bool deleteEvent(Event ev)
        {
            // An event that has parents is a child of another event and is refused with a message.
            if (ev.Parents.Count > 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:event_delete_is_child"));
                return false;
            }

            if (MessageBox.Show(ev.DetailName + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return false;
            }

            // Events with single entries need a second confirmation that shows the entry count,
            // for example "… contains 12 entries!".
            if (ev.SingleEntries.Count > 0)
            {
                if (MessageBox.Show(ev.DetailName + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:contains") + " " + ev.SingleEntries.Count.ToString() + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entries") + "!\r\n" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_shure"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
                        MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return false;
                }
            }
            ev.DeleteNavigations();
            // The null-conditional calls skip saving if the application or its database is not
            // available.
            App?.DataBase?.SaveChanges(true);

            return true;
        }

        private void dgEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;

            if (e.Command == DataGrid.CommitEditCommand)
            {
                DataGridEditingUnit unit = (DataGridEditingUnit)e.Parameter;
            }

            // Handles the grid's Delete command here so the Delete key goes through deleteEvent's
            // checks and prompts instead of the grid removing the row; Handled is set even with
            // nothing selected.
            if (e.Command == DataGrid.DeleteCommand)
            {
                Event ev = grid.SelectedItem as Event;
                if (ev != null)
                    deleteEvent(ev);
                e.Handled = true;
            }
        }

        private void btn_EnduranceTeamCeremony_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement md)
            {
                if (md.DataContext is AlternativeEvaluation ae)
                {
                    // Opens the ceremony settings dialog for the team evaluation that owns the
                    // clicked element.
                    wdCeremonySettings wd = new wdCeremonySettings();
                    wd.AlternativeEvaluation = ae;
                    wd.ShowDialog();
                }
            }
        }

        private void btn_EnduranceTeamExtraNames_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement md)
            {
                if (md.DataContext is AlternativeEvaluation ae)
                {
                    // As with events and rounds, extra names are ensured before editing and the
                    // edited value is written back after the dialog closes.
                    ae.EnsureExtraNames(false);

                    wdExtraNamesEditor wd = new wdExtraNamesEditor();
                    wd.ExtraNames = ae.ExtraNames;
                    wd.ShowDialog();

                    ae.ExtraNames = wd.ExtraNames;
                }
            }
        }
    }
}
