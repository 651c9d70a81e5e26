/*
 * A WPF control for editing team evaluations of the multi-event competition type. It narrows the
 * competition's shared AlternativeEvaluations view to that type. For the evaluation selected in
 * dgAlternatives, it fills two checkbox lists (_eventitems and _classitems) with candidate events
 * and classes. Checking or unchecking a box updates the link on both sides: the evaluation's
 * Events or Classes, and the event's or class's AlternativeEvaluations. Selecting a new row
 * rebuilds both lists. Auto-assign creates evaluations from the static JSON tables. Deleting goes
 * through a confirmation dialog and then saves to the database.
 */
namespace norririo.UI {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using MoreLinq;
    using WPFLocalizeExtension.Extensions;
    using norririo.competition;
    using norririo.competition.Helper;
    using norririo.jsondata;
    using norririo.resources;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;

    public partial class ucTeamMultiEvaluations : ucNorririoBase
    {
        /// <summary>
        /// Cleared and refilled in place rather than replaced, so the grid stays bound to the
        /// DefaultView set in the constructor.
        /// </summary>
        private ObservableList<ClassItem> _classitems = new ObservableList<ClassItem>();
        private ObservableList<EventItem> _eventitems = new ObservableList<EventItem>();

        public ucTeamMultiEvaluations()
        {
            InitializeComponent();

            dgClasses.ItemsSource = _classitems.DefaultView;

            dgEvents.ItemsSource = _eventitems.DefaultView;
            dgAlternatives.Sorting += DgAlternatives_Sorting;
            this.ucNewMultiTeamEvalRow.RowSaved += UcNewMultiTeamEvalRow_RowSaved;
        }

        /// <summary>
        /// Clearing the search text first makes the detail filter accept every item, so the row
        /// just saved cannot be hidden before it is scrolled to and selected.
        /// </summary>
        private void UcNewMultiTeamEvalRow_RowSaved(object sender, norririo.competition.AlternativeEvaluation e)
        {
            this.txtmultiteamFilter.Text = "";
            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterTeamEvaluationsDetail;
            this.dgAlternatives.ScrollIntoView(e);
            this.dgAlternatives.SelectedItem = e;
        }

        /// <summary>
        /// Only the column whose header is the localized classes label is handled here; other
        /// columns keep the grid's default sorting. The direction toggles: Ascending becomes
        /// Descending, and Descending or unset becomes Ascending.
        /// </summary>
        private void DgAlternatives_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;
            if (column.Header == (object)LocExtension.GetLocalizedValue<string>("norririo.resources:ui:classes"))
            {
                e.Handled = true;
                ListSortDirection direction = (column.SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
                column.SortDirection = direction;

                ((ListCollectionView)CollectionViewSource.GetDefaultView(dgAlternatives.ItemsSource)).CustomSort = new EventsEventClassesComparer(direction);
            }
        }

        /// <summary>
        /// Lists the distinct classes of all the evaluation's events, plus any class already on the
        /// evaluation that no event supplies, sorted by Order. Only classes in ae.Classes are
        /// ticked. Example: events give {A, B} and ae.Classes is {B, C}, so the list is A, B, C
        /// with B and C ticked.
        /// </summary>
        private void generateClassItemSource()
        {
            if (_classitems == null)
                _classitems = new ObservableList<ClassItem>();

            _classitems.Clear();

            // With no evaluation selected, for example on the new-item row, the list stays empty.
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation ae))
                return;

            List<competition.Class> clsses = ae.Events.SelectMany(e => e.Classes).Distinct().ToList();
            foreach (competition.Class cls in ae.Classes)
                if (!clsses.Contains(cls))
                    clsses.Add(cls);

            clsses = clsses.OrderBy(ec => ec.Order).ToList();
            foreach (competition.Class cls in clsses)
            {
                ClassItem ci = new ClassItem {Cls = cls};
                _classitems.Add(ci);
                if (ae.Classes.Contains(cls))//We need to check to select all Classes we really have set.
                    ci.IsChecked = true;
            }
        }

        /// <summary>
        /// Candidate events are the competition's possible base events of type MultiTeam. If the
        /// JSON evaluation events map any event to this evaluation's Code, only events whose Short
        /// is among those mappings are kept. With no mapping, every multi-team candidate is shown.
        /// </summary>
        private void generateEventItemSource()
        {
            if (_eventitems == null)
                _eventitems = new ObservableList<EventItem>();

            _eventitems.Clear();

            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation ae))
                return;

            IEnumerable<norririo.jsondata.EvaluationEvent> multichilds = StaticJsonStore.JEvaluationEvents.Values.Where(jee => jee.Multi == ae.Code).DistinctBy(jee => jee.Event);
            IEnumerable<competition.Event> multi_events = new norririo.resources.ObservableList<competition.Event>(this.App.CurrentCompetition.PossibleMultiTeamEventBaseEvents).Where(e => e.Type == EventType.MultiTeam);
            if (multichilds.Count() > 0)
            {
                multi_events = multi_events.Where(e => multichilds.Select(mc => mc.Event).Contains(e.Short));
            }
            foreach (competition.Event e in multi_events)
            {
                EventItem ei = new EventItem {Evt = e};
                _eventitems.Add(ei);
                if (ae.Events.Contains(e))
                    ei.IsChecked = true;
            }
        }

        /// <summary>
        /// The filter is set on the competition's collection view, not on a local one, so it limits
        /// what dgAlternatives shows to multi-event competition entries.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsVisible)
            {
                this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterTeamEvaluations;
            }
        }

        /// <summary>
        /// Handles only base events that have exactly one class. The event and class shorts select
        /// a JSON evaluation event, whose Multi then selects both the multi-team event definition
        /// and the evaluation class. A new team evaluation is created only when both lookups
        /// succeed, taking its code and name from the definition and its member count from the
        /// evaluation class.
        /// </summary>
        private void btn_AutoAssign_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (competition.Event multi in this.App.CurrentCompetition.PossibleMultiTeamEventBaseEvents)
            {
                if (multi.Classes.Count == 1)
                {
                    norririo.jsondata.EvaluationEvent jee = StaticJsonStore.JEvaluationEvents.Values.FirstOrDefault(jeev => jeev.Event == multi.Short && jeev.Class == multi.Classes.FirstOrDefault().Short);
                    if (jee != null)
                    {
                        norririo.jsondata.Event multi_eval = StaticJsonStore.JEvents.MultiTeamEvents.FirstOrDefault(mte => mte.Shortname == jee.Multi);
                        // If multi_eval is null this compares against null; any match is then
                        // discarded by the check below.
                        norririo.jsondata.EvaluationClass ec = StaticJsonStore.JEvaluationClasses.Values.FirstOrDefault(mec => mec.Class == jee.Class && mec.Multi == multi_eval?.Shortname);
                        if (multi_eval != null && ec != null)
                        {
                            // We create a automatic entry
                            norririo.competition.AlternativeEvaluation ae = new norririo.competition.AlternativeEvaluation(multi.Serie);
                            ae.Type = Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition;
                            ae.Key = Dradetra.Athletics.Enums.EvaluationKeyType.Team;
                            ae.Code = multi_eval.Shortname;
                            ae.Name = multi_eval.Longname;
                            ae.Classes.Add(multi.Classes.FirstOrDefault());
                            ae.Events.Add(multi);
                            ae.Members = ec.EvaluatedCompetitors;
                            // Order is the count before adding, so with 3 existing evaluations the
                            // new one gets 3 and lands last.
                            ae.Order = this.App.CurrentCompetition.AlternativeEvaluations.Count;
                            this.App.CurrentCompetition.AlternativeEvaluations.Add(ae);
                        }
                    }
                }
            }

            // One save after the loop covers every evaluation created in it.
            this.App.DataBase.SaveChanges(true, false);
        }

        /// <summary>
        /// The check-all box is reset because it does not reflect the newly selected evaluation's
        /// classes.
        /// </summary>
        private void DgAlternatives_OnSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            generateEventItemSource();
            generateClassItemSource();
            this.cb_CheckAllClasses.IsChecked = false;
        }


        /// <summary>
        /// A three-state null value enters neither branch. The Contains guards keep both sides of
        /// the link free of duplicates.
        /// </summary>
        private void Cb_UseEvent_OnClick(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                return;

            if (!(cb.DataContext is EventItem))
                return;

            AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
            EventItem ei = cb.DataContext as EventItem;

            if (cb.IsChecked == true)
            {
                ei.IsChecked = true;
                if (!ae.Events.Contains(ei.Evt))
                {
                    ae.Events.Add(ei.Evt);
                    ei.Evt.AlternativeEvaluations.Add(ae);
                }
            }

            if (cb.IsChecked == false)
            {
                ei.IsChecked = false;
                if (ae.Events.Contains(ei.Evt))
                {
                    ae.Events.Remove(ei.Evt);
                    ei.Evt.AlternativeEvaluations.Remove(ae);
                }
            }

            #region Auto usage of classes
            // After any event toggle, every class now listed is ticked and added. Classes from an
            // unticked event stay on the evaluation and stay listed, because the class list also
            // includes ae.Classes.
            generateClassItemSource();
            // Iterates the raw list, not the DefaultView, so the class search filter does not
            // limit which classes are added here.
            foreach (ClassItem ci in _classitems)
            {
                ci.IsChecked = true;

                if (!ae.Classes.Contains(ci.Cls))
                {
                    ae.Classes.Add(ci.Cls);
                    ci.Cls.AlternativeEvaluations.Add(ae);
                }
            }
            #endregion
        }

        /// <summary>
        /// Assigning the filter again makes the view re-evaluate it against the current search
        /// text.
        /// </summary>
        private void TxtClassesFilter_OnSearch(Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.IsVisible)
                return;

            _classitems.DefaultView.Filter = FilterClasses;
        }

        private void TxtEventClassesFilter_OnSearch(Object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.IsVisible)
                return;

            _eventitems.DefaultView.Filter = FilterEvents;
        }

        /// <summary>
        /// Case-insensitive substring match on Short or Name. Empty text matches every class,
        /// because Contains("") is true.
        /// </summary>
        private Boolean FilterClasses(Object item)
        {
            String filter = this.txtClassesFilter.Text.ToLower();
            ClassItem cl = item as ClassItem;

            if (cl.Cls.Short.ToLower().Contains(filter) || cl.Cls.Name.ToLower().Contains(filter))
                return true;

            return false;
        }

        /// <summary>
        /// Short must start with the text, while Name only needs to contain it. Items without an
        /// event are hidden.
        /// </summary>
        private Boolean FilterEvents(Object item)
        {
            String filter = this.txtEventClassesFilter.Text.ToLower();
            EventItem evt = item as EventItem;

            if (evt != null && evt.Evt != null)
            {
                if (evt.Evt.Short.ToLower().StartsWith(filter) || evt.Evt.Name.ToLower().Contains(filter))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the user confirms with OK and the evaluation's navigations have
        /// been removed and saved. The message is formatted with the evaluation's ToString.
        /// </summary>
        private Boolean deleteMultiTeamEval(AlternativeEvaluation ae)
        {
            if (ae == null)
                return false;

            if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<String>("norririo.resources:ui:delete_multievent_text"), ae), LocExtension.GetLocalizedValue<String>("norririo.resources:ui:delete_multievent_caption"), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return false;

            ae.DeleteNavigations();
            this.App?.DataBase?.SaveChanges(true, false);

            return true;
        }

        private void ButDelete_OnClick(Object sender, System.Windows.RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null)
                return;

            // The button sits in a row, so its DataContext is that row's evaluation.
            AlternativeEvaluation ae = (AlternativeEvaluation) b.DataContext;
            if (ae == null)
                return;

            deleteMultiTeamEval(ae);
        }
        /// <summary>
        /// Marking the built-in Delete command as handled here stops the grid's own row removal, so
        /// deleting goes through the confirmation dialog instead.
        /// </summary>
        private void DgAlternatives_OnPreviewCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            if (e.Command == DataGrid.DeleteCommand)
            {
                e.Handled = true;
                AlternativeEvaluation ae = dg.SelectedItem as AlternativeEvaluation;
                deleteMultiTeamEval(ae);
            }
        }

        private void cb_CheckAllClasses_Click(object sender, RoutedEventArgs e)
        {
            if (this.dgAlternatives.SelectedItem == null)
                return;
            // The DataGrid's new-item row yields this placeholder object; without this check the
            // cast below would fail on it.
            if (this.dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}")
                return;
            AlternativeEvaluation ae = (AlternativeEvaluation)this.dgAlternatives.SelectedItem;
            if (ae == null)
                return;

            if (this.cb_CheckAllClasses.IsChecked.Value == true)
            {

                // Only classes passing the current class search filter are changed.
                foreach (ClassItem ci in this._classitems.DefaultView.Cast<ClassItem>())
                {
                    ci.IsChecked = true;
                    if (!ae.Classes.Contains(ci.Cls))
                    {
                        ae.Classes.Add(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Add(ae);
                    }
                }
            }
            else
            {
                foreach (ClassItem ci in this._classitems.DefaultView.Cast<ClassItem>())
                {//unchecked
                    ci.IsChecked = false;
                    if (ae.Classes.Contains(ci.Cls))
                    {
                        ae.Classes.Remove(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Remove(ae);
                    }
                }
            }
            // Rebuilding re-derives every tick from ae.Classes. An unticked class that no selected
            // event supplies drops out of the list.
            generateClassItemSource();
        }

        /// <summary>
        /// Same two-sided update as the event checkbox, but without auto-ticking other items. The
        /// list is rebuilt afterwards, as in the check-all handler.
        /// </summary>
        private void Cb_UseClass_OnClick(Object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                return;

            if (!(cb.DataContext is ClassItem))
                return;

            AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
            ClassItem ei = cb.DataContext as ClassItem;

            if (cb.IsChecked == true)
            {
                ei.IsChecked = true;

                if (!ae.Classes.Contains(ei.Cls))
                {
                    ae.Classes.Add(ei.Cls);
                    ei.Cls.AlternativeEvaluations.Add(ae);
                }
            }

            if (cb.IsChecked == false)
            {
                ei.IsChecked = false;
                if (ae.Classes.Contains(ei.Cls))
                {
                    ae.Classes.Remove(ei.Cls);
                    ei.Cls.AlternativeEvaluations.Remove(ae);
                }
            }
            generateClassItemSource();
        }

        #region TeamEvaluations Search

        private void TxtTeamEvalFilter_OnSearch(Object sender, RoutedEventArgs e)
        {
            // A ListCollectionView rejects changing its Filter during an AddNew transaction, so
            // the search is skipped while a new row is being entered.
            if (this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsAddingNew)
                return;

            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterTeamEvaluationsDetail;
        }

        /// <summary>
        /// Keeps only evaluations of the multi-event competition type.
        /// </summary>
        private Boolean FilterTeamEvaluations(Object item)
        {
            norririo.competition.AlternativeEvaluation multi = item as AlternativeEvaluation;

            if (multi.Type == Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition)
                return true;

            return false;
        }

        /// <summary>
        /// With empty text this accepts every evaluation, whatever its type. Otherwise it keeps
        /// only the multi-event type, matched case-insensitively on Name, Code or the Key enum
        /// name; for example, "tea" matches Key Team.
        /// </summary>
        private Boolean FilterTeamEvaluationsDetail(Object item)
        {
            String filter = this.txtmultiteamFilter.Text.ToLower();
            if (String.IsNullOrEmpty(filter))
                return true;

            AlternativeEvaluation altevspec = item as AlternativeEvaluation;

            if (altevspec.Type == Dradetra.Athletics.Enums.EvaluationType.Multi_Event_Competition)
            {
                if (altevspec.Name.ToLower().Contains(filter) || altevspec.Key.ToString().ToLower().Contains(filter) || altevspec.Code.ToLower().Contains(filter))
                    return true;
            }

            return false;
        }

        #endregion
    }
}
