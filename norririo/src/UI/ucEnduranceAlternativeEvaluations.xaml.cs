/*
 * Drives a user control for editing endurance alternative evaluations of the current competition.
 * The competition's AlternativeEvaluations view is filtered to the Endurance_Event_Competition
 * type, excluding FreeEval keys, with optional text search. Selecting a row in dgAlternatives
 * rebuilds the class checklist in _classitems and loads the value combo's choices according to the
 * evaluation's Key. Checkbox handlers keep links updated on both sides: evaluation.Classes with
 * class.AlternativeEvaluations, evaluation.Events with event.AlternativeEvaluations, and
 * evaluation.AeChildren with child.AeParents. Deletion always goes through a confirmation box and
 * then DeleteNavigations on the evaluation.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;

namespace norririo.UI
{
    public partial class ucEnduranceAlternativeEvaluations
    {
        /// <summary>
        /// Rows behind dgClasses, one per competition class. The list is refilled on every
        /// selection change and narrowed through its DefaultView by FilterClassDetail.
        /// </summary>
        private ObservableList<ClassItem> _classitems;

        public ucEnduranceAlternativeEvaluations()
        {
            // The list is created before InitializeComponent, but the grid is bound only
            // afterwards, because dgClasses exists only once InitializeComponent has built the
            // XAML.
            _classitems = new ObservableList<ClassItem>();
            InitializeComponent();
            dgClasses.ItemsSource = _classitems.DefaultView;
            // When the new-row editor saves an evaluation, the handler below makes it visible and
            // selects it.
            ucNewAlternativeEvaluationRow.RowSaved += UcNewAlternativeEvaluationRow_RowSaved;
        }

        /// <summary>
        /// Clearing stb_Search and then reassigning the detail filter re-filters the whole list
        /// with no search text, so the saved evaluation e is in the view before ScrollIntoView and
        /// selection run. Selecting it raises the grid's SelectionChanged, which rebuilds the class
        /// list and the value choices for e.
        /// </summary>
        private void UcNewAlternativeEvaluationRow_RowSaved(object sender, AlternativeEvaluation e)
        {
            stb_Search.Text = "";
            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluationsDetail;
            dgAlternatives.ScrollIntoView(e);
            dgAlternatives.SelectedItem = e;
        }

        /// <summary>
        /// Refills _classitems with every class of the current competition and checks those already
        /// in the selected evaluation's Classes. For example, with classes A, B and C and an
        /// evaluation linked only to B, it makes three rows with only B checked.
        /// </summary>
        private void generateClassItemSource()
        {
            if (_classitems == null) _classitems = new ObservableList<ClassItem>();
            // The list is cleared before the selection test, so with no evaluation selected, or
            // with the new-item row selected, the class grid ends up empty.
            _classitems.Clear();

            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation)) return;
            AlternativeEvaluation alterEval = (AlternativeEvaluation)dgAlternatives.SelectedItem;
            foreach (Class c in this.App.CurrentCompetition.Classes)
            {
                ClassItem ci = new ClassItem() { Cls = c };
                if (alterEval.Classes.Contains(c)) ci.IsChecked = true;
                _classitems.Add(ci);
            }
        }

        /// <summary>
        /// Applies the base filter when the control loads. It skips the step while hidden, and
        /// while the view is in an AddNew or EditItem transaction, because WPF does not allow
        /// setting a collection view's Filter during one.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.IsVisible) return;
            if (this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsAddingNew || this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsEditingItem) return;
            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluations;
        }

        /// <summary>
        /// Links or unlinks one row of the events grid with the selected evaluation. A row wraps
        /// either an event (Evt) or another alternative evaluation (AltEval). Evt is tested first,
        /// so a row with both set acts only on the event.
        /// </summary>
        private void Cb_UseEvent_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox cbUse = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation)) return;
            if (!(cbUse.DataContext is AeEventItem)) return;
            AlternativeEvaluation alternativeEvaluation = dgAlternatives.SelectedItem as AlternativeEvaluation;
            AeEventItem eventItem = cbUse.DataContext as AeEventItem;

            // IsChecked is a nullable bool. The two explicit comparisons mean an indeterminate
            // (null) state changes nothing.
            if (cbUse.IsChecked == true)
            {
                eventItem.IsChecked = true;
                if (eventItem.Evt != null)
                {
                    // The Contains test on the evaluation side alone decides whether both sides
                    // get the link, so repeated clicks do not add duplicates.
                    if (!alternativeEvaluation.Events.Contains(eventItem.Evt))
                    {
                        alternativeEvaluation.Events.Add(eventItem.Evt);
                        eventItem.Evt.AlternativeEvaluations.Add(alternativeEvaluation);
                        // Navigation data is refreshed only after a link is added. The removal
                        // branches below do not call UpdateNavigation.
                        alternativeEvaluation.UpdateNavigation();
                    }
                }
                else
                {
                    // A checked AltEval row nests that evaluation as a child of the selected one
                    // and records the selected one among the child's parents.
                    if (eventItem.AltEval != null)
                        if (!alternativeEvaluation.AeChildren.Contains(eventItem.AltEval))
                        {
                            alternativeEvaluation.AeChildren.Add(eventItem.AltEval);
                            eventItem.AltEval.AeParents.Add(alternativeEvaluation);
                            alternativeEvaluation.UpdateNavigation();
                        }
                }
            }

            if (cbUse.IsChecked == false)
            {
                eventItem.IsChecked = false;
                if (eventItem.Evt != null)
                {
                    if (alternativeEvaluation.Events.Contains(eventItem.Evt))
                    {
                        alternativeEvaluation.Events.Remove(eventItem.Evt);
                        eventItem.Evt.AlternativeEvaluations.Remove(alternativeEvaluation);
                    }
                }
                else
                {
                    if (eventItem.AltEval != null)
                        if (alternativeEvaluation.AeChildren.Contains(eventItem.AltEval))
                        {
                            alternativeEvaluation.AeChildren.Remove(eventItem.AltEval);
                            eventItem.AltEval.AeParents.Remove(alternativeEvaluation);
                        }
                }
            }
        }


        /// <summary>
        /// On Enter, adds the combo's current value to the selected evaluation's Values. Typed text
        /// is used as it stands. A selected Country contributes its strCode and a selected Region
        /// its Code.
        /// </summary>
        private void Cmb_ValuesSelection_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (dgAlternatives.SelectedItem == null) return;
                // The DataGrid's new-item placeholder row has this ToString text and is not an
                // AlternativeEvaluation, so the cast below would fail on it.
                if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}") return;
                AlternativeEvaluation alternativeEvaluation = (AlternativeEvaluation)dgAlternatives.SelectedItem;
                if (alternativeEvaluation != null)
                {
                    string ValueString = cmb_ValuesSelection.Text;
                    if (cmb_ValuesSelection.SelectedValue is Country) ValueString = ((Country)cmb_ValuesSelection.SelectedValue).strCode;
                    if (cmb_ValuesSelection.SelectedValue is Region) ValueString = ((Region)cmb_ValuesSelection.SelectedValue).Code;

                    // Duplicates are detected ignoring case, so "abc" is not added when "ABC" is
                    // already present. The combo text is cleared only when a value was really
                    // added.
                    if (!alternativeEvaluation.Values.Any(av => String.Equals(av.Value, ValueString, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // The new value receives the competition's Serie through its constructor.
                        AlternativeEvaluationValue ae = new AlternativeEvaluationValue(this.App.CurrentCompetition.Serie)
                        {
                            Value = ValueString
                        };
                        alternativeEvaluation.Values.Add(ae);

                        cmb_ValuesSelection.Text = null;
                    }
                }
            }
        }

        /// <summary>
        /// Checks or unchecks every row in _classitems and adds or removes the matching links on
        /// both sides. Contains guards keep the lists free of duplicates.
        /// </summary>
        private void cb_CheckAllClasses_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dgAlternatives.SelectedItem == null) return;
            if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}") return;
            AlternativeEvaluation alternativeEvaluation = (AlternativeEvaluation)dgAlternatives.SelectedItem;
            if (alternativeEvaluation == null) return;

            if (cb_CheckAllClasses.IsChecked.Value == true)
            {
                foreach (ClassItem item in _classitems)
                {
                    item.IsChecked = true;
                    if (!alternativeEvaluation.Classes.Contains(item.Cls))
                    {
                        alternativeEvaluation.Classes.Add(item.Cls);
                        item.Cls.AlternativeEvaluations.Add(alternativeEvaluation);
                    }
                }
            }
            else
            {
                foreach (ClassItem item in _classitems)
                {
                    item.IsChecked = false;
                    if (alternativeEvaluation.Classes.Contains(item.Cls))
                    {
                        alternativeEvaluation.Classes.Remove(item.Cls);
                        item.Cls.AlternativeEvaluations.Remove(alternativeEvaluation);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same for events. dgEvents.Items enumerates the grid's current view, so only
        /// rows that pass the event search and the only-selected filter are changed.
        /// </summary>
        private void cb_CheckAllEvents_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (dgAlternatives.SelectedItem == null) return;
            if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}") return;
            AlternativeEvaluation alternativeEvaluation = (AlternativeEvaluation)dgAlternatives.SelectedItem;
            if (alternativeEvaluation == null) return;


            if (cb_CheckAllEvents.IsChecked.Value == true)
            {
                foreach (AeEventItem item in dgEvents.Items)
                {
                    item.IsChecked = true;
                    if (item.Evt != null)
                    {
                        if (!alternativeEvaluation.Events.Contains(item.Evt))
                        {
                            alternativeEvaluation.Events.Add(item.Evt);
                            item.Evt.AlternativeEvaluations.Add(alternativeEvaluation);
                            // As in Cb_UseEvent_OnClick, navigation is refreshed after each added
                            // link but not after removals.
                            alternativeEvaluation.UpdateNavigation();
                        }
                    }
                    else
                    {
                        if (item.AltEval != null)
                            if (!alternativeEvaluation.AeChildren.Contains(item.AltEval))
                            {
                                alternativeEvaluation.AeChildren.Add(item.AltEval);
                                item.AltEval.AeParents.Add(alternativeEvaluation);
                                alternativeEvaluation.UpdateNavigation();
                            }
                    }
                }
            }
            else
            {
                foreach (AeEventItem item in dgEvents.Items)
                {
                    item.IsChecked = false;
                    if (item.Evt != null)
                    {
                        if (alternativeEvaluation.Events.Contains(item.Evt))
                        {
                            alternativeEvaluation.Events.Remove(item.Evt);
                            item.Evt.AlternativeEvaluations.Remove(alternativeEvaluation);
                        }
                    }
                    else
                    {
                        if (item.AltEval != null)
                            if (alternativeEvaluation.AeChildren.Contains(item.AltEval))
                            {
                                alternativeEvaluation.AeChildren.Remove(item.AltEval);
                                item.AltEval.AeParents.Remove(alternativeEvaluation);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each row the grid creates the current competition and Serie. Type is fixed to
        /// Endurance_Event_Competition so the new row passes both filters of this control.
        /// </summary>
        private void dgAlternatives_InitializingNewItem(object sender, System.Windows.Controls.InitializingNewItemEventArgs e)
        {
            AlternativeEvaluation newR = e.NewItem as AlternativeEvaluation;

            newR.Competition = this.App.CurrentCompetition;
            newR.Type = EvaluationType.Endurance_Event_Competition;
            newR.Serie = this.App.CurrentCompetition.Serie;
            newR.UpdateNavigation();
        }

        /// <summary>
        /// Re-filters the evaluation list with the search text. Reassigning Filter makes the view
        /// evaluate every item again.
        /// </summary>
        private void SearchTextBox_OnSearch(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.IsVisible) return;

            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluationsDetail;
        }

        /// <summary>
        /// Base filter for the evaluation view. Items that are not AlternativeEvaluation, such as
        /// the placeholder, pass; evaluations of another type or with the FreeEval key are hidden.
        /// </summary>
        private bool FilterAlternativeEvaluations(object item)
        {
            if (!(item is AlternativeEvaluation alternativeEvaluation)) return true;

            if (alternativeEvaluation.Type != EvaluationType.Endurance_Event_Competition) return false;
            if (alternativeEvaluation.Key == EvaluationKeyType.FreeEval) return false;

            return true;
        }

        /// <summary>
        /// Same rules as FilterAlternativeEvaluations, plus a case-insensitive substring match of
        /// the search text against Name, the Key's enum name and Code. For example, "reg" keeps any
        /// evaluation whose Key is Region.
        /// </summary>
        private bool FilterAlternativeEvaluationsDetail(object item)
        {
            if (!(item is AlternativeEvaluation alternativeEvaluation)) return true;

            if (alternativeEvaluation.Type != EvaluationType.Endurance_Event_Competition) return false;
            if (alternativeEvaluation.Key == EvaluationKeyType.FreeEval) return false;

            string filter = stb_Search.Text.ToLower();
            // An empty search box keeps every endurance evaluation that passed the rules above.
            if (String.IsNullOrEmpty(filter)) return true;
            if (alternativeEvaluation.Type == EvaluationType.Endurance_Event_Competition)
            {
                if (alternativeEvaluation.Name.ToLower().Contains(filter) || alternativeEvaluation.Key.ToString().ToLower().Contains(filter) || alternativeEvaluation.Code.ToLower().Contains(filter))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Filter for the events CollectionViewSource. When only-selected is on, unchecked rows
        /// drop out first. A row then passes if the lower-cased search text occurs in the event's
        /// Short or Name, or in the nested evaluation's Code or Name. An empty search matches every
        /// row, because Contains("") is true. Items that are not AeEventItem are rejected.
        /// </summary>
        private bool FilterEventsDetail(object item)
        {
            string filter = stb_Event_Search.Text.ToLower();
            if (item is AeEventItem ei)
            {
                if (cb_OnlySelectedEvents.IsChecked == true)
                    if (!ei.IsChecked) return false;

                if (ei.Evt != null)
                {
                    if (ei.Evt.Short.ToLower().Contains(filter) || ei.Evt.Name.ToLower().Contains(filter)) return true;
                }

                if (ei.AltEval != null)
                {
                    if (ei.AltEval.Code.ToLower().Contains(filter) || ei.AltEval.Name.ToLower().Contains(filter)) return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Links or unlinks one class with the selected evaluation on both sides, like
        /// Cb_UseEvent_OnClick but without a navigation refresh.
        /// </summary>
        private void Cb_UseClass_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckBox cbUse = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation)) return;
            if (!(cbUse.DataContext is ClassItem)) return;
            AlternativeEvaluation alternativeEvaluation = dgAlternatives.SelectedItem as AlternativeEvaluation;
            ClassItem classItem = cbUse.DataContext as ClassItem;

            if (cbUse.IsChecked == true)
            {
                classItem.IsChecked = true;
                if (!alternativeEvaluation.Classes.Contains(classItem.Cls))
                {
                    alternativeEvaluation.Classes.Add(classItem.Cls);
                    classItem.Cls.AlternativeEvaluations.Add(alternativeEvaluation);
                }
            }
            if (cbUse.IsChecked == false)
            {
                classItem.IsChecked = false;
                if (alternativeEvaluation.Classes.Contains(classItem.Cls))
                {
                    alternativeEvaluation.Classes.Remove(classItem.Cls);
                    classItem.Cls.AlternativeEvaluations.Remove(alternativeEvaluation);
                }
            }
        }

        /// <summary>
        /// Rebuilds the class list and then picks the value combo's choices by the evaluation's
        /// Key. Areas, districts and regions are collected across all nations in StaticJsonStore.
        /// Both nation keys list countries ordered by name, and clubs come from the current
        /// competition sorted by Name.
        /// </summary>
        private void DgAlternatives_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.generateClassItemSource();

            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation ae))
            {
                // With no evaluation selected the combo has no choices. Keys not covered by the
                // switch below leave the previous ItemsSource in place.
                cmb_ValuesSelection.ItemsSource = null;
                return;
            }

            switch (ae.Key)
            {
                case EvaluationKeyType.Area:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions).SelectMany(r => r.Areas).ToList();
                    return;
                case EvaluationKeyType.District:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions).SelectMany(r => r.Districts).ToList();
                    return;
                case EvaluationKeyType.NationOfCompetitor:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JCountries.ValuesByName.ToList();
                    return;
                case EvaluationKeyType.NationOfClub:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JCountries.ValuesByName.ToList();
                    return;
                case EvaluationKeyType.Region:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions).ToList();
                    return;
                case EvaluationKeyType.Club:
                    cmb_ValuesSelection.ItemsSource = this.App.CurrentCompetition.Clubs.OrderBy(c => c.Name).ToList();
                    return;
            }
        }

        /// <summary>
        /// A class row passes when the lower-cased search text occurs in its Short or Name and, if
        /// only-selected is ticked, the row is also checked. For example, with search "m4" and
        /// only-selected on, an unchecked "M45" is hidden.
        /// </summary>
        private bool FilterClassDetail(object item)
        {
            string filter = stb_Class_Search.Text.ToLower();
            ClassItem ci = item as ClassItem;
            if (ci.Cls.Short.ToLower().Contains(filter) || ci.Cls.Name.ToLower().Contains(filter))
            {
                if (cb_OnlySelectedClass.IsChecked == true)
                {
                    if (ci.IsChecked) return true; else return false;
                }
                else return true;
            }
            else return false;
        }

        /// <summary>
        /// Reassigns the class filter, which re-evaluates every row. The step is skipped while the
        /// view is adding a new item, because WPF rejects a Filter change during AddNew.
        /// </summary>
        private void FilterClasses()
        {
            if (_classitems.DefaultView.IsAddingNew == false)
                _classitems.DefaultView.Filter = this.FilterClassDetail;
        }
        private void Cb_OnlySelectedClass_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.FilterClasses();
            // Check-all is reset to unchecked whenever the visible set of classes changes.
            cb_CheckAllClasses.IsChecked = false;
        }

        private void stb_Class_OnSearch(object sender, System.Windows.RoutedEventArgs e)
        {
            this.FilterClasses();
            cb_CheckAllClasses.IsChecked = false;
        }

        /// <summary>
        /// Enter in the class search toggles one class's link with the selected evaluation. If at
        /// most one row is visible, that row is toggled; if none is visible, nothing happens.
        /// Otherwise the first visible row whose Short equals the search text, ignoring case, is
        /// toggled. For example, "M40" among M40 and M45 toggles M40, while "M4" toggles neither
        /// and keeps the text.
        /// </summary>
        private void TxtFilterClasses_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (!(dgAlternatives.SelectedItem is AlternativeEvaluation alternativeEvaluation)) return;


                if (_classitems.DefaultView.Count < 2)
                {
                    // In this branch the view holds at most one row, so CurrentItem is either that
                    // row or null.
                    _classitems.DefaultView.MoveCurrentToFirst();
                    ClassItem ci = (ClassItem)_classitems.DefaultView.CurrentItem;
                    if (ci == null) return;
                    if (alternativeEvaluation.Classes.Contains(ci.Cls))
                    {
                        alternativeEvaluation.Classes.Remove(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Remove(alternativeEvaluation);
                        ci.IsChecked = false;
                    }
                    else
                    {
                        alternativeEvaluation.Classes.Add(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Add(alternativeEvaluation);
                        ci.IsChecked = true;
                    }
                    stb_Class_Search.Text = "";
                }
                else
                {
                    _classitems.DefaultView.MoveCurrentToFirst();
                    // MoveCurrentToNext past the last row sets CurrentItem to null, which ends the
                    // loop when no Short matches.
                    do
                    {
                        if (((ClassItem)_classitems.DefaultView.CurrentItem).Cls.Short.ToLower() == stb_Class_Search.Text.ToLower())
                        {
                            ClassItem ci = (ClassItem)_classitems.DefaultView.CurrentItem;
                            if (alternativeEvaluation.Classes.Contains(ci.Cls))
                            {
                                alternativeEvaluation.Classes.Remove(ci.Cls);
                                ci.Cls.AlternativeEvaluations.Remove(alternativeEvaluation);
                                ci.IsChecked = false;
                            }
                            else
                            {
                                alternativeEvaluation.Classes.Add(ci.Cls);
                                ci.Cls.AlternativeEvaluations.Add(alternativeEvaluation);
                                ci.IsChecked = true;
                            }
                            stb_Class_Search.Text = "";
                            break;
                        }
                        else
                            _classitems.DefaultView.MoveCurrentToNext();
                    }
                    while (_classitems.DefaultView.CurrentItem != null);
                }
                // Refresh runs the filter again with the now-empty search text and the new check
                // states, so the full list returns and only-selected reflects the toggle. The
                // early return on an empty view skips this step.
                _classitems.DefaultView.Refresh();
            }
        }

        /// <summary>
        /// Intercepts the grid's Delete command. Marking the query handled without setting
        /// CanExecute keeps the grid's own row removal from running; instead the selected
        /// evaluation goes through the confirmation below.
        /// </summary>
        private void dgAlternatives_PreviewCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            DataGrid tmp = (DataGrid)sender;
            if (e.Command == DataGrid.DeleteCommand)
            {
                e.Handled = true;
                AlternativeEvaluation alternativeEvaluation = tmp.SelectedItem as AlternativeEvaluation;
                if (alternativeEvaluation != null)
                    deleteAlternativeEvaluation(alternativeEvaluation);
            }
        }

        /// <summary>
        /// Asks for confirmation using the evaluation's name and localized texts. On OK it calls
        /// DeleteNavigations and returns true. On Cancel, or any other result, it returns false and
        /// nothing is changed.
        /// </summary>
        private bool deleteAlternativeEvaluation(AlternativeEvaluation ae)
        {
            string textToDisplay = ae.Name + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text");
            if (System.Windows.MessageBox.Show(textToDisplay,
                                           LocExtension.GetLocalizedValue<string>("norririo.resources:ui:AlternativeEvaluation_delete_caption"),
                                           System.Windows.MessageBoxButton.OKCancel) != System.Windows.MessageBoxResult.OK) return false;
            ae.DeleteNavigations();

            return true;
        }

        private void ButDelete_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Button but = sender as Button;
            if (but == null) return;
            // The row's DataContext is the evaluation shown on that row, which need not be the
            // selected one.
            var ae = (AlternativeEvaluation)but.DataContext;
            if (ae == null) return;

            this.deleteAlternativeEvaluation(ae);
        }

        /// <summary>
        /// Refreshing the CollectionViewSource's view runs Eventscollection_OnFilter again with the
        /// new checkbox state. Check-all is then reset for the new visible set.
        /// </summary>
        private void Cb_OnlySelectedEvents_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((CollectionViewSource)this.FindResource("eventscollection")).View.Refresh();
            cb_CheckAllEvents.IsChecked = false;
        }

        /// <summary>
        /// Same refresh for a new event search text, because the events filter reads
        /// stb_Event_Search on each call.
        /// </summary>
        private void stb_Event_OnSearch(object sender, System.Windows.RoutedEventArgs e)
        {
            ((CollectionViewSource)this.FindResource("eventscollection")).View.Refresh();
            cb_CheckAllEvents.IsChecked = false;
        }

        /// <summary>
        /// Hands the events CollectionViewSource's filter over to FilterEventsDetail.
        /// </summary>
        private void Eventscollection_OnFilter(object sender, FilterEventArgs e)
        {
            if (this.FilterEventsDetail(e.Item))
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        /// <summary>
        /// A change of Key needs a different value list, so the selection handler runs again. Its
        /// event arguments are not read, which makes null acceptable here. The class list is
        /// rebuilt as a side effect.
        /// </summary>
        private void Ecb_AeKey_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DgAlternatives_OnSelectionChanged(this, null);
        }

        /// <summary>
        /// Removes the clicked value from the Values of the currently selected evaluation. A value
        /// whose evaluation is not selected is left alone.
        /// </summary>
        private void but_DeleteValueFromList(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.FrameworkElement fe = sender as System.Windows.FrameworkElement;
            if (fe != null)
            {
                AlternativeEvaluationValue aev = fe.DataContext as AlternativeEvaluationValue;
                if (aev != null)
                {
                    AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
                    if (ae != null)
                        if (ae.Values.Contains(aev)) ae.Values.Remove(aev);

                }
            }
        }

        /// <summary>
        /// Same confirm-then-DeleteNavigations path as deleteAlternativeEvaluation, but with
        /// generic localized texts and without the evaluation's name in the message.
        /// </summary>
        private void ButRemoveEnduranceAltEvalTeam_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Button but = sender as Button;
            if (but != null)
            {
                AlternativeEvaluation alterEval = but.DataContext as AlternativeEvaluation;
                if (alterEval != null)
                {
                    string text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text");
                    string caption = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_caption");
                    var t = System.Windows.MessageBox.Show(text, caption, System.Windows.MessageBoxButton.OKCancel);
                    if (t != System.Windows.MessageBoxResult.OK) return;
                    alterEval.DeleteNavigations();
                }
            }
        }

        /// <summary>
        /// Edits the evaluation's CategoryString in a modal input box owned by the main window and
        /// prefilled with the current value.
        /// </summary>
        private void btn_SetAeCategoryString(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is Button but)
            {
                AlternativeEvaluation item = but.DataContext as AlternativeEvaluation;
                if (item != null)
                {
                    //Input Box to get the Category String 
                    var _id = new Helper.wdInputbox();
                    _id.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:event_categoryString");
                    _id.InputText = item.CategoryString;
                    _id.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:save_and_close");
                    _id.Owner = this.App.MainWindow;
                    _id.ShowDialog();

                    // Write back the category String
                    item.CategoryString = _id.InputText;

                    // InputText is copied back once ShowDialog returns. Empty or whitespace-only
                    // input is stored as null instead of a blank string.
                    if (string.IsNullOrWhiteSpace(_id.InputText))
                        item.CategoryString = null;
                }
            }
        }
    }
}
