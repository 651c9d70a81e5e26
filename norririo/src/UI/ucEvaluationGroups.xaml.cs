/*
 * Edits the evaluation groups of the current competition. Selecting a group in dgGroups fills two
 * checkbox lists: events that can serve as the base of an alternative evaluation, and alternative
 * evaluations. Each row starts checked if the group already contains that item. Clicking a
 * checkbox, or pressing Enter in a filter box, adds the item to the selected group or removes it.
 * The Enter path also updates the item's own Groups collection. Three text boxes and two "only
 * selected" checkboxes filter the views by case-insensitive substring. The two row lists are
 * created once and refilled in place, so the grids stay bound to the same views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucEvaluationGroups.xaml
    /// </summary>
    public partial class ucEvaluationGroups : ucNorririoBase
    {
        /// <summary>
        /// Rows for the events grid, one per possible base event, rebuilt on each group selection.
        /// The group's actual membership is held in group.Events; IsChecked only mirrors it.
        /// </summary>
        private ObservableList<EventItem> _eventitems;
        /// <summary>
        /// Rows for the evaluations grid, mirroring group.Evaluations in the same way.
        /// </summary>
        private ObservableList<EvaluationItem> _alternativeitems;

        public ucEvaluationGroups()
        {
            _eventitems = new ObservableList<EventItem>();
            _alternativeitems = new ObservableList<EvaluationItem>();
            InitializeComponent();
            // Both grids show DefaultView, so filters later set on these views act directly on
            // what is displayed.
            dgEvents.ItemsSource = _eventitems.DefaultView;
            dgEvaluations.ItemsSource = _alternativeitems.DefaultView;
        }

        /// <summary>
        /// Clears the rows and then adds one row per entry of
        /// PossibleAlternativeEvaluationBaseEvents for the selected group, checking the row if
        /// group.Events contains that event. With no group selected, the list stays empty.
        /// </summary>
        private void generateEventItemSource()
        {
            if (_eventitems == null)
            {
                _eventitems = new ObservableList<EventItem>();
            }
            _eventitems.Clear();
            if (!(dgGroups.SelectedItem is EvaluationGroup))
            {
                return;
            }
            EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
            foreach (Event evt in App.CurrentCompetition.PossibleAlternativeEvaluationBaseEvents)
            {
                EventItem ei = new EventItem(group.Serie)
                {
                    Evt = evt
                };
                _eventitems.Add(ei);
                if (group.Events.Contains(evt))
                {
                    ei.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Builds the evaluation rows the same way, from
        /// App.CurrentCompetition.AlternativeEvaluations and group.Evaluations.
        /// </summary>
        private void generateAlternativeEvaluationSource()
        {
            if (_alternativeitems == null)
            {
                _alternativeitems = new ObservableList<EvaluationItem>();
            }
            _alternativeitems.Clear();
            if (!(dgGroups.SelectedItem is EvaluationGroup))
            {
                return;
            }
            EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
            foreach (AlternativeEvaluation ae in App.CurrentCompetition.AlternativeEvaluations)
            {
                EvaluationItem ei = new EvaluationItem
                {
                    Ae = ae
                };
                _alternativeitems.Add(ei);
                if (group.Evaluations.Contains(ae))
                {
                    ei.IsChecked = true;
                }
            }
        }

        private void txtFilterGroups_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A WPF collection view refuses a refresh during an AddNew or EditItem transaction,
            // and setting Filter triggers a refresh. So typing while a group row is being added or
            // edited leaves the filter unchanged.
            if (!App.CurrentCompetition.EvaluationGroups.DefaultView.IsAddingNew && !App.CurrentCompetition.EvaluationGroups.DefaultView.IsEditingItem)
            {
                App.CurrentCompetition.EvaluationGroups.DefaultView.Filter = FilterGroups;
            }
        }

        private void txtFilterEvents_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning the filter again makes the view run it with the new text.
            _eventitems.DefaultView.Filter = FilterEvents;
        }

        private void txtFilterEvaluations_TextChanged(object sender, TextChangedEventArgs e)
        {
            _alternativeitems.DefaultView.Filter = FilterEvaluations;
        }

        /// <summary>
        /// Matches when the text is a substring of the group's Name or Code, ignoring case; empty
        /// text matches every group. For example, "sen" matches the name "Seniors".
        /// </summary>
        private bool FilterGroups(object obj)
        {
            EvaluationGroup group = (EvaluationGroup)obj;
            return group.Name.ToLower().Contains(txtFilterGroups.Text.ToLower()) || group.Code.ToLower().Contains(txtFilterGroups.Text.ToLower());
        }

        /// <summary>
        /// Matches on the event's Short or Name. If "only selected" is ticked, unchecked rows are
        /// rejected even when they match. For example, with filter "100", an unchecked row "100m"
        /// and the box ticked, the result is false.
        /// </summary>
        private bool FilterEvents(object obj)
        {
            string filter = txtFilterEvents.Text.ToLower();
            EventItem eventItem = obj as EventItem;
            if (eventItem.Evt.Short.ToLower().Contains(filter) || eventItem.Evt.Name.ToLower().Contains(filter))
            {
                if (cb_OnlySelectedEvents.IsChecked.GetValueOrDefault())
                {
                    if (eventItem.IsChecked)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rules as FilterEvents, applied to the evaluation's Code and Name.
        /// </summary>
        private bool FilterEvaluations(object obj)
        {
            string filter = txtFilterEvaluations.Text.ToLower();
            EvaluationItem item = obj as EvaluationItem;
            if (item.Ae.Code.ToLower().Contains(filter) || item.Ae.Name.ToLower().Contains(filter))
            {
                if (cb_OnlySelectedEvaluations.IsChecked.GetValueOrDefault())
                {
                    if (item.IsChecked)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Syncs the clicked checkbox into the group's event set. The checkbox's own row is used,
        /// and the Contains checks stop duplicates.
        /// </summary>
        private void Cb_UseEvent_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked checkbox's DataContext gives its own row, so the row does not need to be
            // the grid's selected row.
            CheckBox cb = sender as CheckBox;
            if (!(dgGroups.SelectedItem is EvaluationGroup))
            {
                return;
            }
            if (!(cb.DataContext is EventItem))
            {
                return;
            }
            EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
            EventItem eventItem = cb.DataContext as EventItem;
            // If the checkbox has no state (null), neither branch runs and the group is left
            // unchanged.
            if (cb.IsChecked.GetValueOrDefault())
            {
                eventItem.IsChecked = true;
                if (!group.Events.Contains(eventItem.Evt))
                {
                    group.Events.Add(eventItem.Evt);
                }
            }

            // Here only group.Events changes; the event's Groups collection is not touched, unlike
            // in the Enter-key path.
            if (cb.IsChecked == false)
            {
                eventItem.IsChecked = false;
                if (group.Events.Contains(eventItem.Evt))
                {
                    group.Events.Remove(eventItem.Evt);
                }
            }
        }

        private void Cb_OnlySelectedEvents_OnClick(object sender, RoutedEventArgs e)
        {
            // Assigning the filter again runs it with the new state of the "only selected"
            // checkbox.
            _eventitems.DefaultView.Filter = FilterEvents;
        }

        /// <summary>
        /// Both lists are rebuilt for the newly selected group. The filters already set on the two
        /// views go on applying to the new rows.
        /// </summary>
        private void DgGroups_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            generateEventItemSource();
            generateAlternativeEvaluationSource();
        }

        /// <summary>
        /// Enter toggles an event's membership in the selected group. If at most one row is
        /// visible, that row is toggled. Otherwise the first visible row whose Short equals the
        /// text, ignoring case, is toggled. For example, if "100m" shows both "100m" and "100mH",
        /// the second branch toggles only "100m".
        /// </summary>
        private void TxtFilterEvents_OnKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                if (!(dgGroups.SelectedItem is EvaluationGroup))
                {
                    return;
                }
                EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
                // A count below 2 includes zero; in that case CurrentItem is null and the method
                // returns.
                if (_eventitems.DefaultView.Count < 2)
                {
                    _eventitems.DefaultView.MoveCurrentToFirst();
                    EventItem ei = (EventItem)_eventitems.DefaultView.CurrentItem;
                    if (ei == null) return;
                    if (group.Events.Contains(ei.Evt))
                    {
                        group.Events.Remove(ei.Evt);
                        // Both sides of the link are updated: the group's Events and the event's
                        // Groups.
                        ei.Evt.Groups.Remove(group);
                        ei.IsChecked = false;
                    }
                    else
                    {
                        group.Events.Add(ei.Evt);
                        ei.Evt.Groups.Add(group);
                        ei.IsChecked = true;
                    }

                    // Clearing the text fires TextChanged, which filters again with empty text, so
                    // all rows show again (subject to "only selected").
                    txtFilterEvents.Text = "";
                }
                else
                {
                    _eventitems.DefaultView.MoveCurrentToFirst();
                    // Moving past the last row makes CurrentItem null, which ends the loop. If no
                    // Short matches, nothing changes and the text stays.
                    while (_eventitems.DefaultView.CurrentItem != null)
                    {

                        if (((EventItem)_eventitems.DefaultView.CurrentItem).Evt.Short.ToLower() == txtFilterEvents.Text.ToLower())
                        {
                            EventItem ei = (EventItem)_eventitems.DefaultView.CurrentItem;
                            if (group.Events.Contains(ei.Evt))
                            {
                                group.Events.Remove(ei.Evt);
                                ei.Evt.Groups.Remove(group);
                                ei.IsChecked = false;

                            }
                            else
                            {
                                group.Events.Add(ei.Evt);
                                ei.Evt.Groups.Add(group);
                                ei.IsChecked = true;
                            }

                            txtFilterEvents.Text = "";
                            break;
                        }

                        _eventitems.DefaultView.MoveCurrentToNext();
                    }
                }
                // The refresh lets the "only selected" filter see the toggled row's new checked
                // state.
                _eventitems.DefaultView.Refresh();
            }
        }

        private void Cb_UseAlternativeEvaluation_OnClick(object sender, RoutedEventArgs e)
        {

            CheckBox cb = sender as CheckBox;
            if (!(dgGroups.SelectedItem is EvaluationGroup))
            {
                return;
            }
            if (!(cb.DataContext is EvaluationItem))
            {
                return;
            }
            EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
            EvaluationItem evaluationItem = cb.DataContext as EvaluationItem;
            // As in the event handler, a null checkbox state changes nothing, and only
            // group.Evaluations is updated.
            if (cb.IsChecked.GetValueOrDefault())
            {
                evaluationItem.IsChecked = true;
                if (!group.Evaluations.Contains(evaluationItem.Ae))
                {
                    group.Evaluations.Add(evaluationItem.Ae);
                }
            }

            if (cb.IsChecked == false)
            {
                evaluationItem.IsChecked = false;
                if (group.Evaluations.Contains(evaluationItem.Ae))
                {
                    group.Evaluations.Remove(evaluationItem.Ae);
                }
            }
        }

        private void Cb_OnlySelectedEvaluations_OnClick(object sender, RoutedEventArgs e)
        {
            _alternativeitems.DefaultView.Filter = FilterEvaluations;
        }

        /// <summary>
        /// Works like TxtFilterEvents_OnKeyDown, but toggles alternative evaluations and uses Code
        /// for the exact match.
        /// </summary>
        private void TxtFilterEvaluations_OnKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                if (!(dgGroups.SelectedItem is EvaluationGroup))
                {
                    return;
                }
                EvaluationGroup group = dgGroups.SelectedItem as EvaluationGroup;
                // Zero visible rows leads to a null CurrentItem and an early return.
                if (_alternativeitems.DefaultView.Count < 2)
                {
                    _alternativeitems.DefaultView.MoveCurrentToFirst();
                    EvaluationItem ei = (EvaluationItem)_alternativeitems.DefaultView.CurrentItem;
                    if (ei == null) return;
                    if (group.Evaluations.Contains(ei.Ae))
                    {
                        group.Evaluations.Remove(ei.Ae);
                        // Keeps the evaluation's Groups collection in step with the group's
                        // Evaluations.
                        ei.Ae.Groups.Remove(group);
                        ei.IsChecked = false;
                    }
                    else
                    {
                        group.Evaluations.Add(ei.Ae);
                        ei.Ae.Groups.Add(group);
                        ei.IsChecked = true;
                    }
                    // Clearing the text resets the evaluations filter through TextChanged.
                    txtFilterEvaluations.Text = "";
                }
                else
                {
                    _alternativeitems.DefaultView.MoveCurrentToFirst();
                    while (_alternativeitems.DefaultView.CurrentItem != null)
                    {
                        // Only an exact Code match counts here; a partial match in Name only keeps
                        // a row visible.
                        if (((EvaluationItem)_alternativeitems.DefaultView.CurrentItem).Ae.Code.ToLower() == txtFilterEvaluations.Text.ToLower())
                        {
                            EvaluationItem ei = (EvaluationItem)_alternativeitems.DefaultView.CurrentItem;
                            if (group.Evaluations.Contains(ei.Ae))
                            {
                                group.Evaluations.Remove(ei.Ae);
                                ei.Ae.Groups.Remove(group);
                                ei.IsChecked = false;

                            }
                            else
                            {
                                group.Evaluations.Add(ei.Ae);
                                ei.Ae.Groups.Add(group);
                                ei.IsChecked = true;
                            }
                            txtFilterEvaluations.Text = "";
                            break;
                        }

                        _alternativeitems.DefaultView.MoveCurrentToNext();
                    }
                }
                // The refresh lets the filters see the changed checked state.
                _alternativeitems.DefaultView.Refresh();
            }
        }
    }

    /// <summary>
    /// Row model for the evaluations grid. Ae is the alternative evaluation shown in the row, and
    /// IsChecked mirrors whether the selected group contains it. Both setters go through
    /// EntityBase.SetProperty and pass the property's name as a string.
    /// </summary>
    public class EvaluationItem : EntityBase
    {

        private bool _isChecked;
        private AlternativeEvaluation _ae;

        public EvaluationItem()
        {
            this.IsChecked = false;
        }

        public AlternativeEvaluation Ae
        {
            get
            {
                return this._ae;
            }
            set
            {
                base.SetProperty<AlternativeEvaluation>(ref this._ae, value, "Ae");
            }
        }

        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }
            set
            {
                base.SetProperty<bool>(ref this._isChecked, value, "IsChecked");
            }
        }
    }
}
