/*
 * Shows the current competition's classes next to a list of global and custom class templates.
 * Templates can be copied into the competition, and both lists can be filtered by text.
 * GlobalClasses is fed by a MultiBinding over the global store, the custom store, the current
 * competition and its ContainsParaAthletics flag, so a change in any of them re-runs the
 * converter. Competition classes are removed through DeleteNavigations, and only when they have no
 * events. When the main window closes, the custom templates are written back into the custom
 * store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.JsonHelper;
using norririo.Converter;
using norririo.resources.Controls;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
	/// <summary>
	/// Interaktionslogik für ucClasses.xaml
	/// </summary>
	public partial class ucClasses : ucNorririoBase
	{
		/// <summary>
		/// Has no default value and is filled only by the MultiBinding set in the constructor, so
		/// code that reads it before the binding resolves can see null.
		/// </summary>
		public static readonly DependencyProperty GlobalClassesProperty = DependencyProperty.Register(nameof(GlobalClasses), typeof(resources.ObservableList<JsonClassItem>), typeof(ucClasses), new PropertyMetadata(null));
		
		public ucClasses()
		{
			InitializeComponent();

			// The converter receives the bound values in the order the bindings are added below:
			// global values, custom values, current competition, ContainsParaAthletics.
			var cvsbinding = new MultiBinding()
			{
				Converter = new MultiJClassToItemConverter()
			};
			var b = new Binding()
			{
				Source = StaticJsonStore.JGlobalClasses,
				Path = new PropertyPath(nameof(StaticJsonStore.JGlobalClasses.Values))
			};
			var b2 = new Binding()
			{ 
				Source = StaticJsonStore.JCustomClasses, 
				Path = new PropertyPath(nameof(StaticJsonStore.JCustomClasses.Values))
			};
			cvsbinding.Bindings.Add(b);
			cvsbinding.Bindings.Add(b2);
			
			//Base.App-> Competition change, paraathletics change
			var b3 =
				new Binding()
				{
					Source = App,
					Path = new PropertyPath(nameof(norririo.App.CurrentCompetition))
				};

			cvsbinding.Bindings.Add(b3);
			
			// Uses a string path so that changing the flag on the existing competition
			// re-evaluates the binding, not only replacing the competition.
			var b4 =
				new Binding()
				{
					Source = App,
					Path = new PropertyPath("CurrentCompetition.ContainsParaAthletics")
				};

			cvsbinding.Bindings.Add(b4);
			
			// The binding is set on the control itself; calling the GlobalClasses setter later
			// would replace it with a local value.
			this.SetBinding(GlobalClassesProperty, cvsbinding);
			
			ucNewClassRow.RowSaved += (UcNewClassRow_RowSaved);
			
		}

		/// <summary>
		/// Clears the search text and reassigns the filter, which refreshes the view, so the new
		/// class cannot be hidden by an old search before it is scrolled into view and selected.
		/// </summary>
		private void UcNewClassRow_RowSaved(object sender, Class e)
		{
			stb_CompClassSearch.Text = "";
			App.CurrentCompetition.Classes.DefaultView.Filter = FilterCompetitionClasses;
			this.dgClasses.ScrollIntoView(e);
			this.dgClasses.SelectedItem = e;
		}

		/// <summary>
		/// Get/Set globalClasses; when GlobalClasses loading finished, set Select the row
		/// </summary>
		public resources.ObservableList<JsonClassItem> GlobalClasses
		{
			get => (resources.ObservableList<JsonClassItem>)GetValue(GlobalClassesProperty);
			set => SetValue(GlobalClassesProperty, value);
		}
		
		/// <summary>
		/// Sorts competition classes by Order and subscribes to the main window's Closing event so
		/// that custom templates are saved. If rows exist, it selects the first one.
		/// </summary>
		private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
		{
			App.CurrentCompetition.Classes.DefaultView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
			App.wdMain.Closing += wdMain_Closing;
			
			if (this.dgClasses?.Items != null && this.dgClasses.Items.Count > 0)
			{
				this.dgClasses.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Clears the store first, so that templates no longer marked IsCustom drop out, then adds
		/// the Class of each custom item from GlobalClasses.
		/// </summary>
		private void wdMain_Closing(object sender, CancelEventArgs e)
		{
			//Custom classes take the shape of custom.date.classes.json
			StaticJsonStore.JCustomClasses.Values.Clear();
			foreach (JsonClassItem i in GlobalClasses.Where(c => c.IsCustom))
			{
				StaticJsonStore.JCustomClasses.Values.Add(i.Class);
			}
		}

		private void ButRemoveAll_OnClick(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_deleteall_text"),
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_deleteall_caption"),
					MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;

			// Refuses the whole operation if any class has events, so nothing is deleted in that
			// case.
			if (App.CurrentCompetition.Classes.Any(c => c.Events.Count > 0))
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_registered"));
				return;
			}

			// ReSharper disable once AssignNullToNotNullAttribute
			App.CurrentCompetition.Classes.DefaultView.MoveCurrentToFirst();
			
			while (App.CurrentCompetition.Classes.DefaultView.Count > 1)
			{
				if(App.CurrentCompetition.Classes.DefaultView.CurrentItem is Class cl) cl.DeleteNavigations();
				
				GlobalClasses.DefaultView.MoveCurrentToNext();
			}

			App.CurrentCompetition.Classes.DefaultView.Refresh();
		}

		private void ButRemoveMarked_OnClick(object sender, RoutedEventArgs e)
		{
			//Check if action would affect events/heats and stop
			foreach (var o in this.dgClasses.SelectedItems)
			{
				// Checks every selected row before asking for confirmation; a single row with
				// events aborts the deletion for all of them.
				if (o is Class selected && selected.Events.Count > 0)
				{
					MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_registered"));
					return;
				}
			}

			//Yes
			if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_caption"), MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;

			// Copies the selection into a list first, because DeleteNavigations can change the
			// grid's source and therefore SelectedItems while the loop runs.
			foreach (Class c in dgClasses.SelectedItems.Cast<Class>().ToList())
			{
				c.DeleteNavigations();
			}
		}

		private void Cb_UseClass_OnClick(object sender, RoutedEventArgs e)
		{
			if (!(sender is CheckBox a))
			{
				return;
			}

			if (!(a.DataContext is JsonClassItem c))
			{
				return;
			}

			// Can be the whole itemlist, that has to be temporarily marked
			c.IsMarked = a.IsChecked.Value;
		}

		private void ButDelete_OnClick(object sender, RoutedEventArgs e)
		{
			// Button, that cotains BtnDelete in its control template 
			if (!(sender is Button a)) return;

			// Only Classes can be deleted
			if (!(a.DataContext is Class c)) return;
			// Same rule as the other delete paths: a class that still has events is never removed.
			if (c.Events.Count > 0)
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_registered"));
				return;
			}

			if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_caption"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				c.DeleteNavigations();
			}
		}

		/// <summary>
		/// Filter competition classes for classnames
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private bool FilterCompetitionClasses(object item)
		{
			// Matching ignores case. For example, the search "u1" matches a class whose Short is
			// "U14". An empty search accepts every item, including items that are not Class.
			var filterString = stb_CompClassSearch.Text.ToLower();
			if (string.IsNullOrEmpty(filterString)) return true;

			if (!(item is Class c)) return false;

			if (c.Short.ToLower().Contains(filterString) || c.Name.ToLower().Contains(filterString)) return true;

			return false;
		}

		/// <summary>
		/// Filter global classes for classnames
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private bool FilterGlobalClasses(object item)
		{
			// Has no empty-text shortcut, but Contains("") is true, so empty text accepts every
			// JsonClassItem. Items of any other type are always rejected.
			var filterString = stb_GlobalClassSearch.Text.ToLower();

			if (!(item is JsonClassItem jci)) return false;

			if (jci.Class.Shortname.ToLower().Contains(filterString) || jci.Class.Longname.ToLower().Contains(filterString))
				return true;

			return false;
		}

		private void search_CompetitionClasses(object sender, RoutedEventArgs e)
		{
			// Both search handlers do nothing while the control is hidden. Otherwise, assigning
			// Filter refreshes the view with the new text.
			if (!IsVisible) return;

			App.CurrentCompetition.Classes.DefaultView.Filter = FilterCompetitionClasses;
		}

		private void search_AvailableClasses(object sender, RoutedEventArgs e)
		{
			if (!IsVisible) return;

			GlobalClasses.DefaultView.Filter = FilterGlobalClasses;
		}

		private void butMarked_Click(object sender, RoutedEventArgs e)
		{
			var ccs = GlobalClasses.Where(cc => cc.IsMarked);
			foreach (var classItem in ccs)
			{
				// Each template is copied into a new Class for the competition's Serie. It is
				// attached only if no existing class has the same Short, so copying "M35" twice
				// leaves one class.
				Class cl = new Class(App.CurrentCompetition.Serie);
				classItem.Class.Copy(cl);
				if (App.CurrentCompetition.Classes.Count(ccc => ccc.Short == cl.Short) == 0)
				{
					cl.Competition = App.CurrentCompetition;
					cl.UpdateNavigation();
				}
			}

			App.CurrentCompetition.Classes.DefaultView.Refresh();
		}

		private void butAll_Click(object sender, RoutedEventArgs e)
		{
			// Walks the view's current position rather than the list, so only templates passing
			// the current filter are copied, in view order. MoveCurrentToNext past the last item
			// makes CurrentItem null and ends the loop.
			GlobalClasses.DefaultView.MoveCurrentToFirst();
			while (GlobalClasses.DefaultView.CurrentItem != null)
			{
				Class cl = new Class(App.CurrentCompetition.Serie);
				((JsonClassItem)GlobalClasses.DefaultView.CurrentItem).Class.Copy(cl);
				if (App.CurrentCompetition.Classes.Count(ccc => ccc.Short == cl.Short) == 0)
				{
					cl.Competition = App.CurrentCompetition;
					cl.UpdateNavigation();
				}

				GlobalClasses.DefaultView.MoveCurrentToNext();
			}

			App.CurrentCompetition.Classes.DefaultView.Refresh();
		}
		private void cmbOfficialFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (GlobalClasses == null) return;
			// The view does not allow Filter to be set during an AddNew or EditItem transaction,
			// hence the guard.
			if (!GlobalClasses.DefaultView.IsAddingNew && !GlobalClasses.DefaultView.IsEditingItem) GlobalClasses.DefaultView.Filter = GlobalFilter;
		}

		private bool GlobalFilter(object item)
		{
			var filterString = "";
			if (!(item is JsonClassItem c)) return false;

			// A filter longer than 3 characters also matches gender, From and To. A shorter one
			// matches only Shortname.
			if (filterString.Length > 3)
			{
				// only include the longer filters
				if (c.Class.Shortname.ToLower().Contains(filterString) ||
				    c.Class.Longname.ToLower().Contains(filterString) ||
				    c.Class.Gender.ToString().ToLower().Contains(filterString) ||
				    c.Class.From.ToString().Contains(filterString) || c.Class.To.ToString().Contains(filterString))
					return true;
			}
			else
			{
				// only include the shortname
				if (c.Class.Shortname.ToLower().Contains(filterString))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Takes over DataGrid.DeleteCommand for competition classes. Every path sets Handled, so
		/// the grid does not process the command itself, and a confirmed delete goes through
		/// DeleteNavigations. Only the single SelectedItem is considered.
		/// </summary>
		private void dgClasses_PreviewCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			if (!(sender is System.Windows.Controls.DataGrid dg))
			{
				return;
			}

			// If you are trying to delete a row, do a show a message box and ask for confirmation.  
			//If no is selected set Handled to true and return to stop the deletion.  
			if (e.Command == System.Windows.Controls.DataGrid.DeleteCommand)
			{
				// A selection that is not a Class, such as a new-row placeholder, blocks the
				// delete.
				if (!(dg.SelectedItem is Class selected))
				{
					e.Handled = true;
					return;
				}

				if (selected.Events.Count > 0)
				{
					MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_registered"));
					e.Handled = true;
					return;
				}

				if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_caption"), MessageBoxButton.OKCancel) ==
				    MessageBoxResult.OK)
				{
					selected.DeleteNavigations();
					e.Handled = true;
				}
				else
				{
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Lets the grid's own delete run only for custom templates. After confirmation, non-custom
		/// items are deselected and Handled stays false. For example, selecting three rows with one
		/// custom row shows the message, deselects two rows, and deletes only the custom one.
		/// </summary>
		private void dgGlobalClasses_PreviewCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			if (!(sender is System.Windows.Controls.DataGrid dg))
			{
				return;
			}

			// If you are trying to delete a row, do a show a message box and ask for confirmation.  
			//If no is selected set Handled to true and return to stop the deletion.  
			if (e.Command == System.Windows.Controls.DataGrid.DeleteCommand)
			{
				if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_deleteglobal_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_delete_caption"), MessageBoxButton.OKCancel) !=
				    MessageBoxResult.OK)
				{
					e.Handled = true;
					return;
				}

				//Removing would break the binding to selecteditems
				List<JsonClassItem> preselected = new List<JsonClassItem>();
				foreach (JsonClassItem kc in dgGlobalClasses.SelectedItems)
				{
					if (kc.IsCustom) continue;
					preselected.Add(kc);
				}

				// Warns once that non-custom items are skipped, while the remaining custom items
				// are still deleted.
				if (preselected.Count > 0)
				{
					MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Classes_only_delete_custom"));
				}

				foreach (JsonClassItem kc in preselected)
				{
					dgGlobalClasses.SelectedItems.Remove(kc);
				}

			}
		}
	}
}
