/*
 * Lists the clubs of the currently open performance list in a grid sorted by name, and rebuilds
 * the view whenever the application's current list changes. A search box filters by a
 * case-insensitive substring of the club name, and a nation combo box writes the club's nation. A
 * row button saves and then opens a modal editor for the club's child clubs, and new rows are
 * attached to the open list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Statistica.Datamodel;
using norririo.resources.Helper;

namespace Statistica.UI
{
	/// <summary>
	/// Interaktionslogik für ucBaseClubs.xaml
	/// </summary>
	public partial class ucBaseClubs : ucPerformanceBase
	{
		public static readonly DependencyProperty Clubs_ViewProperty = DependencyProperty.Register(
			"Clubs_View", typeof(ListCollectionView), typeof(ucBaseClubs), new PropertyMetadata(default(ListCollectionView)));

		public ucBaseClubs()
		{
			App.PropertyChanged+=App_PropertyChanged;
			InitializeComponent();
		}

		public ListCollectionView Clubs_View
		{
			get { return (ListCollectionView) GetValue(Clubs_ViewProperty); }
			set { SetValue(Clubs_ViewProperty, value); }
		}

		private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "CurrentPerformancelist")
				return;

			if (App.CurrentPerformancelist == null)
				return;
			{
				// Each list change produces a new view, so a filter set by an earlier search is
				// not carried over.
				Clubs_View = new ListCollectionView(App.CurrentPerformancelist.Clubs);
				Clubs_View.IsLiveSorting = true;
				Clubs_View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			}
		}

		private void Stb_ClubSearch_OnSearch(object sender, RoutedEventArgs e)
		{
			if (IsVisible == false)
				return;

			if (Clubs_View == null)
				return;

			Clubs_View.Filter = FilterClubs;
		}

		private bool FilterClubs(object obj)
		{
			string pSearchtext = stb_ClubSearch.Text.ToLower();
			Club pClub = (Club) obj;

			if (string.IsNullOrEmpty(pSearchtext))
			{
				return true;
			}

			if (pClub.Name.ToLower().Contains(pSearchtext.ToLower()))
			{
				return true;
			}

			return false;
		}

		private void btn_ClubChildren_Click(object sender, RoutedEventArgs pArgs)
		{
			// Saving runs before the dialog opens, so pending grid edits are stored before the
			// child-club editor works on the club.
			App.DataBase.SaveChanges();
			if (!(sender is FrameworkElement))
				return;

			var pClub = (sender as FrameworkElement).DataContext as Club;
			new wdClubChildrenEditor { Club = pClub }.ShowDialog();
		}

		private void CmbNations_OnSelectionChanged(object sender, SelectionChangedEventArgs pArgs)
		{
			var cb = sender as ComboBox;

			var pCompetitor = cb.DataContext as Club;
			if (pCompetitor == null)
				return;


			// Equal added and removed counts, as when one nation replaces another, overwrite the
			// club's nation. Otherwise, as on an initial selection with one added and none
			// removed, the value is filled in only when the club has no nation yet, so an existing
			// one is kept.
			if (pArgs.AddedItems.Count == pArgs.RemovedItems.Count)
			{
				pCompetitor.Nation = (string) cb.SelectedValue;
			}
			else if (cb.SelectedValue != null)
			{
				if (string.IsNullOrEmpty(pCompetitor?.Nation))
				{
					pCompetitor.Nation = (string) cb.SelectedValue;
				}
			}
		}

		/// <summary>A row the user adds belongs to the open list, as in ucClassGroups.</summary>
		private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			if (e.NewItem is Statistica.Datamodel.Club club)
				club.Performancelist = this.App.CurrentPerformancelist;
		}
	}
}
