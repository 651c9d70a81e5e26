/*
 * Code-behind for a control that edits the current competition's alternative evaluations: a master
 * grid of evaluations and, for the selected one, a class list, an event list and a list of key
 * values. The master grid's selection drives the detail: it rebuilds the class items and picks the
 * value combo's item source from the evaluation's key. Each checkbox handler keeps a link on both
 * sides, changing the evaluation's collection and the class's, event's or child evaluation's back
 * collection together. Contains checks stop repeated clicks from adding duplicates. Filtering
 * works by assigning predicates to collection views or by refreshing the "eventscollection"
 * resource. Deletion by button or by the Delete command goes through one confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.resources;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using GongSolutions.Wpf.DragDrop;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;
using Class = norririo.competition.Class;

namespace norririo.UI
{
    public partial class ucAlternativeEvaluations
    {
        /// <summary>
        /// One ClassItem per competition class, pairing the class with its checked state for the
        /// selected evaluation. The instance is kept and only cleared and refilled, so the class
        /// grid bound to its DefaultView keeps working across selections.
        /// </summary>
        private ObservableList<ClassItem> _classitems;
        
        public ucAlternativeEvaluations()
        {
            _classitems = new ObservableList<ClassItem>();
            InitializeComponent();
            // The master grid shows the view, not the list, so filter predicates assigned to that
            // view apply to this grid.
            dgClasses.ItemsSource = _classitems.DefaultView;
            ucNewAlternativeEvaluationRow.RowSaved += UcNewAlternativeEvaluationRow_RowSaved;
            // A preview handler runs before the DataGrid's own Delete handling. This lets the
            // control replace the grid's built-in row removal with the confirmed delete below.
            CommandManager.AddPreviewExecutedHandler(dgAlternatives, dgAlternatives_PreviewExecuted);
        }

        private void dgAlternatives_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command != DataGrid.DeleteCommand)
                return;
            // Every DeleteCommand is marked handled, even when the selection is not an evaluation,
            // so the grid never removes a row by itself. Removal happens only through
            // deleteAlternativeEvaluation.
            e.Handled = true;
            AlternativeEvaluation a = ((DataGrid)sender).SelectedItem as AlternativeEvaluation;
            if (a != null)
                deleteAlternativeEvaluation(a);
        }


        private void UcNewAlternativeEvaluationRow_RowSaved(object sender, AlternativeEvaluation e)
        {
            // Clearing the search before the detail filter is reapplied lets that filter accept
            // every evaluation except the excluded type. The saved row is then visible, so
            // scrolling to it and selecting it works.
            stb_Search.Text = "";
            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluationsDetail;
            dgAlternatives.ScrollIntoView(e);
            dgAlternatives.SelectedItem = e;
        }
        
        /// <summary>
        /// generates classitemsource from competition classes
        /// checks, if classes are used in DataGrid selecteditem
        /// </summary>
        private void generateClassItemSource()
        {
            if(_classitems==null)
                _classitems = new ObservableList<ClassItem>();
            _classitems.Clear();
            // With nothing selected, or with the new-item placeholder selected, the list stays
            // empty and the class grid shows no rows.
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                return;
            AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
            foreach (Class c in App.CurrentCompetition.Classes)
            {
                ClassItem ci = new ClassItem { Cls = c };
                // The checked state mirrors current membership: if the evaluation holds classes A
                // and C out of A, B and C, the items for A and C start checked and B starts
                // unchecked.
                if (ae.Classes.Contains(c))
                    ci.IsChecked = true;
                _classitems.Add(ci);
            }
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // This condition is true only when the view is neither adding nor editing. Then the
            // filter is replaced each time the control loads.
            if (!this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsAddingNew &&
                !this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsEditingItem)
            {
                // The filter is set only while the control is visible, matching the visibility
                // check in the search handler.
                if (this.IsVisible)
                    this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluations;
            }
            // Selecting the first row raises SelectionChanged, which fills the class items and the
            // value source for it.
            if (dgAlternatives?.Items != null && dgAlternatives.Items.Count > 0)
                dgAlternatives.SelectedIndex = 0;
        }


        /// <summary>
        /// The clicked checkbox gives the new state, and the item is the checkbox's own row.
        /// </summary>
        private void Cb_UseEvent_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                return;
            if (!(c.DataContext is AeEventItem))
                return;
            AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
            AeEventItem evtitem = c.DataContext as AeEventItem;
            // A row carries either an event or a child evaluation. The event is tested first, and
            // the child evaluation is used only when there is no event.
            if (c.IsChecked == true)
            {
                evtitem.IsChecked = true;
                if (evtitem.Evt != null)
                {
                    // The Contains guard keeps both sides of the link free of duplicates when the
                    // same row is clicked again.
                    if (!ae.Events.Contains(evtitem.Evt))
                    {
                        ae.Events.Add(evtitem.Evt);
                        evtitem.Evt.AlternativeEvaluations.Add(ae);
                        ae.UpdateNavigation();
                    }
                }
                else
                {
                    if (evtitem.AltEval != null)
                    {
                        if (!ae.AeChildren.Contains(evtitem.AltEval))
                        {
                            ae.AeChildren.Add(evtitem.AltEval);
                            evtitem.AltEval.AeParents.Add(ae);
                            ae.UpdateNavigation();
                        }
                    }
                    
                }
            }
            // This is a separate test rather than an else, so an indeterminate (null) checkbox
            // state changes nothing.
            if (c.IsChecked == false)
            {
                evtitem.IsChecked = false;
                if (evtitem.Evt != null)
                {
                    if (ae.Events.Contains(evtitem.Evt))
                    {
                        ae.Events.Remove(evtitem.Evt);
                        evtitem.Evt.AlternativeEvaluations.Remove(ae);
                    }
                }
                else
                {
                    if (evtitem.AltEval != null)
                    {
                        if (ae.AeChildren.Contains(evtitem.AltEval))
                        {
                            ae.AeChildren.Remove(evtitem.AltEval);
                            evtitem.AltEval.AeParents.Remove(ae);
                        }
                    }
                    
                }
            }
        }

        private void Cmb_ValuesSelection_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return adds the typed or selected value to the selected evaluation's value list.
            if (e.Key == Key.Return)
            {
                if (dgAlternatives.SelectedItem == null)
                    return;
                // The DataGrid's new-item placeholder row reports this text from ToString. The
                // guard keeps the cast below from being applied to it.
                if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}")
                    return;
                AlternativeEvaluation ae = (AlternativeEvaluation) dgAlternatives.SelectedItem;
                if (ae != null)
                {
                    // Countries and regions store their code. Any other entry, such as an area,
                    // district or club, or free text, stores what the combo box shows as Text.
                    string value = cmb_ValuesSelection.Text;
                    if (cmb_ValuesSelection.SelectedValue is Country)
                        value = ((Country)cmb_ValuesSelection.SelectedValue).strCode;
                    if (cmb_ValuesSelection.SelectedValue is Region)
                        value = ((Region)cmb_ValuesSelection.SelectedValue).Code;
                    // The duplicate test ignores case: with "GER" already listed, entering "ger"
                    // adds nothing. The text is cleared only when a value was added.
                    if (!ae.Values.Any(av => string.Equals(av.Value, value, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        ae.Values.Add(new AlternativeEvaluationValue(this.App.CurrentCompetition.Serie){Value = value});
                        cmb_ValuesSelection.Text = null;
                    }
                }
            }
        }

        private void cb_CheckAllClasses_Click(object sender, RoutedEventArgs e)
        {
            if (dgAlternatives.SelectedItem == null)
                return;
            if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}")
                return;
            AlternativeEvaluation ae = (AlternativeEvaluation)dgAlternatives.SelectedItem;
            if (ae == null)
                return;
            
            // Applies the header checkbox to every class item, setting each row's state and
            // updating both sides of each link.
            if (cb_CheckAllClasses.IsChecked == true)
            {
                foreach (ClassItem ci in _classitems)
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
                foreach (ClassItem ci in _classitems)
                {
                    ci.IsChecked = false;
                    if (ae.Classes.Contains(ci.Cls))
                    {
                        ae.Classes.Remove(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Remove(ae);
                    }
                }
            }
        }

        private void cb_CheckAllEvents_Click(object sender, RoutedEventArgs e)
        {
            if (dgAlternatives.SelectedItem == null)
                return;
            if (dgAlternatives.SelectedItem.ToString() == "{NewItemPlaceholder}")
                return;
            AlternativeEvaluation ae = (AlternativeEvaluation)dgAlternatives.SelectedItem;
            if (ae == null)
                return;
            
            if (cb_CheckAllEvents.IsChecked == true)
            {
                // dgEvents.Items reflects the events view's filter, so check-all and uncheck-all
                // touch only the rows currently shown.
                foreach (AeEventItem ei in dgEvents.Items)
                {
                    ei.IsChecked = true;
                    if (ei.Evt != null)
                    {
                        if (!ae.Events.Contains(ei.Evt))
                        {
                            ae.Events.Add(ei.Evt);
                            ei.Evt.AlternativeEvaluations.Add(ae);
                            ae.UpdateNavigation();
                        }
                    }
                    else
                    {
                        if (ei.AltEval != null)
                        {
                            if (!ae.AeChildren.Contains(ei.AltEval))
                            {
                                ae.AeChildren.Add(ei.AltEval);
                                ei.AltEval.AeParents.Add(ae);
                                ae.UpdateNavigation();
                            }
                        }
                       
                    }
                }
            }
            else
            {
                foreach (AeEventItem ei in dgEvents.Items)
                {
                    ei.IsChecked = false;
                    if (ei.Evt != null)
                    {
                        if (ae.Events.Contains(ei.Evt))
                        {
                            ae.Events.Remove(ei.Evt);
                            ei.Evt.AlternativeEvaluations.Remove(ae);
                        }
                    }
                    else
                    {
                        if (ei.AltEval != null)
                        {
                            if (ae.AeChildren.Contains(ei.AltEval))
                            {
                                ae.AeChildren.Remove(ei.AltEval);
                                ei.AltEval.AeParents.Remove(ae);
                            }
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Filter event items in detail grid, filter by Short/Code or Name
        /// </summary>
        /// <param name="item">event item
        /// </param>
        /// <returns>true, if event item has to be shown</returns>
        private  bool FilterEventsDetail(object item)
        {
            // Matching is case-insensitive by lowering both sides. An empty search matches every
            // row, because every string contains "".
            string searchstring = stb_Event_Search.Text.ToLower();
            AeEventItem ei = item as AeEventItem;

            if (ei != null)
            {
                // With "only selected" on, unchecked rows are hidden before the text is compared.
                if (cb_OnlySelectedEvents.IsChecked.GetValueOrDefault())
                {
                    if (!ei.IsChecked)
                        return false;
                }
                if (ei.Evt != null)
                {
                    if (ei.Evt.Short.ToLower().Contains(searchstring) ||
                        ei.Evt.Name.ToLower().Contains(searchstring))
                        return true;
                }
                if (ei.AltEval != null)
                {
                    if (ei.AltEval.Code.ToLower().Contains(searchstring) ||
                    ei.AltEval.Name.ToLower().Contains(searchstring))
                        return true;
                }
            }
                
            // A row with neither an event nor a child evaluation is never shown.
            return false;
        }

        private void dgAlternatives_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid d = (DataGrid)sender;
            if (e.Command == DataGrid.DeleteCommand)
            {
                e.Handled = true;
                // The Delete key is enabled only for an evaluation row, so the placeholder row
                // cannot be targeted.
                e.CanExecute = d.SelectedItem is AlternativeEvaluation;
            }
        }

        /// <summary>
        /// Frontend trigger for deleting an Alternative Evaluation
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">eventargs</param>
        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null)
                return;
            // The delete button sits inside a row, so its DataContext is that row's evaluation.
            AlternativeEvaluation ae = (AlternativeEvaluation)b.DataContext;
            if (ae == null)
                return;
            deleteAlternativeEvaluation(ae);
        }


        private void dgAlternatives_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            AlternativeEvaluation ae = e.NewItem as AlternativeEvaluation;
            // New rows get the competition, its series and the Single_Event_Competition type. The
            // type matters because both evaluation filters accept only that type when a search is
            // set.
            ae.Competition = App.CurrentCompetition;
            ae.Type = EvaluationType.Single_Event_Competition;
            ae.Serie = App.CurrentCompetition.Serie;
            ae.UpdateNavigation();
            
        }

        private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            // Searching while hidden does nothing, so a hidden instance does not swap the filter
            // of the shared competition view.
            if (!IsVisible)
                return;
            // Replaces the basic type filter with the search-aware detail filter. The view
            // re-filters on assignment.
            this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterAlternativeEvaluationsDetail;
            return;
        }

        /// <summary>
        /// Accepts only Single_Event_Competition evaluations. The search text does not affect the
        /// result.
        /// </summary>
        private bool FilterAlternativeEvaluations(object item)
        {
            string searchstring = stb_Search.Text.ToLower();
            AlternativeEvaluation ev = item as AlternativeEvaluation;

            if(ev.Type == EvaluationType.Single_Event_Competition)
                return true;
            return false;
        }

        /// <summary>
        /// Filter AEs in detail grid, filtered by Number or Name.
        /// </summary>
        /// <param name="item">AlternativeEvaluation AE</param>
        /// <returns>true, if AE is inside filter</returns>
        private bool FilterAlternativeEvaluationsDetail(object item)
        {
            AlternativeEvaluation ae = item as AlternativeEvaluation;

            if (ae == null)
                return false;

            
            // Kila_Competition evaluations are hidden even when the search box is empty.
            if (ae.Type == EvaluationType.Kila_Competition)
                return false;
            
            string searchstring = stb_Search.Text.ToLower();
            if (string.IsNullOrEmpty(searchstring))
                return true;

            
               
            
                // With search text, only Single_Event_Competition rows can match, by name, code or
                // key name. For example, "reg" matches an evaluation whose Key is Region, since
                // "region" contains "reg".
                if (ae.Type == EvaluationType.Single_Event_Competition)
                {
                    if (ae.Name.ToLower().Contains(searchstring) ||ae.Key.ToString().ToLower().Contains(searchstring) || ae.Code.ToLower().Contains(searchstring))
                        return true;
                }
            

            return false;
        }

        /// <summary>
        /// Same pattern as the event checkbox: the item is the checkbox's own row, and the link
        /// is kept on both the evaluation and the class.
        /// </summary>
        private void Cb_UseClass_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox c = sender as CheckBox;
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                return;
            if (!(c.DataContext is ClassItem))
                return;
            AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
            ClassItem clsitem = c.DataContext as ClassItem;
            // As with events, the checkbox state and the row item are set together, and an
            // indeterminate state falls through both branches.
            if (c.IsChecked == true)
            {
                clsitem.IsChecked = true;
                if (!ae.Classes.Contains(clsitem.Cls))
                {
                    ae.Classes.Add(clsitem.Cls);
                    clsitem.Cls.AlternativeEvaluations.Add(ae);
                }
                    
            }
            if (c.IsChecked == false)
            {
                clsitem.IsChecked = false;
                if (ae.Classes.Contains(clsitem.Cls))
                {
                    ae.Classes.Remove(clsitem.Cls);
                    clsitem.Cls.AlternativeEvaluations.Remove(ae);
                }
            }   


        }

        /// <summary>
        /// Selection in parent grid changed. Regenerate the class items and the source of the value selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgAlternatives_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            generateClassItemSource();
            // Without a selected evaluation, the value combo gets no items.
            if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
            {
                cmb_ValuesSelection.ItemsSource = null;
                return;
            }
            // Each key type chooses its own list. A key type not listed here leaves the previous
            // ItemsSource in place.
            switch ((dgAlternatives.SelectedItem as AlternativeEvaluation).Key)
            {
                case Dradetra.Athletics.Enums.EvaluationKeyType.Area:
                    // Areas are collected across every region of every nation into one flat list.
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions)
                        .SelectMany(r => r.Areas).ToList();
                    break;
                case Dradetra.Athletics.Enums.EvaluationKeyType.District:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions)
                        .SelectMany(r => r.Districts).ToList();
                    break;
                case Dradetra.Athletics.Enums.EvaluationKeyType.NationOfCompetitor:
                    // Both nation key types offer the same country list.
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JCountries.ValuesByName.ToList();
                    break;
                case Dradetra.Athletics.Enums.EvaluationKeyType.NationOfClub:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JCountries.ValuesByName.ToList();
                    break;
                case Dradetra.Athletics.Enums.EvaluationKeyType.Region:
                    cmb_ValuesSelection.ItemsSource = StaticJsonStore.JNations.Values.SelectMany(j => j.Regions)
                        .ToList();
                    break;
                case Dradetra.Athletics.Enums.EvaluationKeyType.Club:
                    // Clubs come from the current competition rather than from the static store.
                    cmb_ValuesSelection.ItemsSource = App.CurrentCompetition.Clubs.ToList();
                    break;
            }
        }

        private bool FilterClassDetail(object item)
        {
            // A class passes if its short code or name contains the lowered search text. Only then
            // does the "only selected" option hide unchecked classes.
            string searchstring = stb_Class_Search.Text.ToLower();
            ClassItem ci = item as ClassItem;

            if (ci.Cls.Short.ToLower().Contains(searchstring) ||
                ci.Cls.Name.ToLower().Contains(searchstring))
            {
                if (cb_OnlySelectedClass.IsChecked.GetValueOrDefault())
                {
                    if (ci.IsChecked)
                        return true;
                    return false;
                }
                return true;
            }
            return false;
        }

        private void FilterClasses()
        {
            // The predicate is assigned only when the view has no pending new item. Setting it
            // again re-runs it over all class items.
            if (!_classitems.DefaultView.IsAddingNew)
                _classitems.DefaultView.Filter = FilterClassDetail;
        }

        private void Cb_OnlySelectedClass_OnClick(object sender, RoutedEventArgs e)
        {
            FilterClasses();
            // The check-all box is reset after the rows change, so its state is not taken to
            // describe the newly shown rows.
            cb_CheckAllClasses.IsChecked = false;
        }

        private void stb_Class_OnSearch(object sender, RoutedEventArgs e)
        {
            FilterClasses();
            cb_CheckAllClasses.IsChecked = false;
        }

        private void TxtFilterClasses_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return in the class search box toggles one class for the selected evaluation without
            // using the mouse.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                if (!(dgAlternatives.SelectedItem is AlternativeEvaluation))
                    return;
                AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
                // With zero or one visible class, that class is toggled whatever the text is.
                if (_classitems.DefaultView.Count < 2)
                {
                    _classitems.DefaultView.MoveCurrentToFirst();
                    // With an empty view, CurrentItem is null and nothing is toggled.
                    ClassItem ci = (ClassItem)_classitems.DefaultView.CurrentItem;
                    if (ci == null)
                        return;
                    if (ae.Classes.Contains(ci.Cls))
                    {
                        ae.Classes.Remove(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Remove(ae);
                        ci.IsChecked = false;

                    } 
                    else
                    {
                        ae.Classes.Add(ci.Cls);
                        ci.Cls.AlternativeEvaluations.Add(ae);
                        ci.IsChecked = true;
                    }
                    
                    // Clearing the search lets the next class be typed straight away.
                    stb_Class_Search.Text = "";
                }
                else
                {
                    // With several visible classes, the view's current pointer walks from the
                    // first row until it passes the end, where CurrentItem becomes null. The first
                    // class whose short code equals the text, ignoring case, is toggled. For
                    // example, "m35" picks M35 even when M35X is also shown.
                    _classitems.DefaultView.MoveCurrentToFirst();

                    // move one by one over the collection to see if we find current score in Clstextbox; stop, if we find.
                    while (_classitems.DefaultView.CurrentItem != null)
                    {
                        if (((ClassItem)_classitems.DefaultView.CurrentItem).Cls.Short.ToLower() ==
                            stb_Class_Search.Text.ToLower())
                        {
                            ClassItem ci = (ClassItem)_classitems.DefaultView.CurrentItem;
                            if (ae.Classes.Contains(ci.Cls))
                            {
                                ae.Classes.Remove(ci.Cls);
                                ci.Cls.AlternativeEvaluations.Remove(ae);
                                ci.IsChecked = false;

                            }
                            else
                            {
                                ae.Classes.Add(ci.Cls);
                                ci.Cls.AlternativeEvaluations.Add(ae);
                                ci.IsChecked = true;
                            }
                            stb_Class_Search.Text = "";
                            break;
                        }

                        _classitems.DefaultView.MoveCurrentToNext();
                    }
                }
                // Refreshing re-runs FilterClassDetail with the new checked state and the cleared
                // search text.
                _classitems.DefaultView.Refresh();
            }
            
        }
        /// <summary>
        /// delete alternativeevaluation after user has confirmed it.
        /// </summary>
        /// <param name="ae">alternative evaluation</param>
        /// <returns>true, if alternative evaluation was deleted</returns>
        private bool deleteAlternativeEvaluation(AlternativeEvaluation ae)
        {
            // Any answer other than OK leaves the evaluation untouched and returns false.
            if (
                    MessageBox.Show(ae.Name + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:AlternativeEvaluation_delete_caption"),
                        MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return false;
            
            // The removal itself is left to DeleteNavigations, and true is returned once it has
            // run.
            ae.DeleteNavigations();
            return true;
        }

        private void Cb_OnlySelectedEvents_OnClick(object sender, RoutedEventArgs e)
        {
            (this.FindResource("eventscollection") as CollectionViewSource).View.Refresh();
            cb_CheckAllEvents.IsChecked = false;
        }

        private void stb_Event_OnSearch(object sender, RoutedEventArgs e)
        {
            (this.FindResource("eventscollection") as CollectionViewSource).View.Refresh();
            cb_CheckAllEvents.IsChecked = false;
        }

        private void Eventscollection_OnFilter(object sender, FilterEventArgs e)
        {
            // Forwards each item to FilterEventsDetail, so both the search box and the "only
            // selected" checkbox apply.
            if (FilterEventsDetail(e.Item))
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        private void Ecb_AeKey_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change of key reruns the selection logic, so the value combo offers items for the
            // new key. The handler does not read its arguments, so null is passed.
            DgAlternatives_OnSelectionChanged(this, null);
        }

        /// <summary>
        /// Deletes a Value from the ListOfValues
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void but_DeleteValueFromList(object sender, RoutedEventArgs e)
        {
            var button = sender as FrameworkElement;
            if (button != null)
            {
                AlternativeEvaluationValue aev = button.DataContext as AlternativeEvaluationValue;
                if (aev != null)
                {
                    //get selected ae
                    AlternativeEvaluation ae = dgAlternatives.SelectedItem as AlternativeEvaluation;
                    // A value is removed only when it belongs to the evaluation currently selected
                    // in the master grid.
                    if (ae!=null 
                        && ae.Values.Contains(aev))
                    {
                        ae.Values.Remove(aev);

                    }

                }

            }
        }
    }
}
