/*
 * Shows the competitors of the currently open performance list in a grid sorted by name, and
 * builds a new view of them each time the application reports a new current list. A search box
 * attaches a filter to that view, matching either LV_Short plus Code or parts of first and last
 * names. A row button opens a modal club editor and then saves, and rows the user adds are
 * attached to the open list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Statistica.Datamodel;
using norririo.resources.Helper;

namespace Statistica.UI
{
	/// <summary>
	/// Interaktionslogik für ucBaseCompetitors.xaml
	/// </summary>
	public partial class ucBaseCompetitors : ucPerformanceBase
	{
		public static readonly DependencyProperty Competitors_ViewProperty = DependencyProperty.Register(
			"Competitors_View", typeof(ListCollectionView), typeof(ucBaseCompetitors), new PropertyMetadata(default(ListCollectionView)));

		public ucBaseCompetitors()
		{
			App.PropertyChanged+=App_PropertyChanged;
			InitializeComponent();
		}

		public ListCollectionView Competitors_View
		{
			get { return (ListCollectionView) GetValue(Competitors_ViewProperty); }
			set { SetValue(Competitors_ViewProperty, value); }
		}

		private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "CurrentPerformancelist")
				return;

			if (App.CurrentPerformancelist == null)
				return;
			{
				// Each list change replaces the view, so a filter from an earlier search is
				// dropped until the next search; live sorting keeps rows in Name order as names
				// are edited.
				Competitors_View = new ListCollectionView(App.CurrentPerformancelist.Competitors);
				Competitors_View.IsLiveSorting = true;
				Competitors_View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			}
		}

		private void Stb_CompetitorSearch_OnSearch(object sender, RoutedEventArgs e)
		{
			if (IsVisible == false)
				return;

			if (Competitors_View == null)
				return;

			// Assigning the filter makes the view run FilterCompetitors again on each item, so
			// every search refreshes the visible rows.
			Competitors_View.Filter = FilterCompetitors;
		}

		/// <summary>
		/// Filtert die Competitors
		/// Suchwörter kürzer als 3 Zeichen werden ignoriert
		/// Regex sucht nach bis zu 2 Buchstaben & Zahl (LV-Kürzel und Code)
		/// Sonst Suche in Vorname und Nachname
		/// </summary>
		private bool FilterCompetitors(object obj)
		{
			string pSearchtext = stb_CompetitorSearch.Text.ToLower();
			if (string.IsNullOrEmpty(pSearchtext))
			{
				return true;
			}

			Competitor comp = (Competitor) obj;
			List<string> pSearchWords = pSearchtext.Split().ToList();
			if (pSearchWords.Count <= 0)
				return false;

			// Walks backwards so that removing short words does not shift indices still to be
			// visited; if every word is shorter than 3 characters the list ends empty and no
			// competitor matches.
			for (int i = pSearchWords.Count -1; i >= 0; i--)
			{
				if (pSearchWords[i].Length < 3)
				{
					pSearchWords.Remove(pSearchWords[i]);
				}
			}


			var code = new Regex(@"([a-zA-Z]{0,2})(\d+)");



			foreach (string pSearchWord in pSearchWords)
			{
				string pSearch = pSearchWord.ToLowerInvariant();


				// Any word containing a digit matches this unanchored pattern, e.g. "nw123" gives
				// letters "nw" and digits "123", and "12345" gives empty letters; such words are
				// checked only against LV_Short and Code, never against names.
				var m = code.Match(pSearch);
				if (m.Success && m.Groups.Count == 3)
				{
					if (comp.LV_Short == null || string.IsNullOrEmpty(comp.Code))
						continue;
					
					// With letters present, both parts must match: the lowercased LV_Short must
					// equal the letters and Code must start with the digits; without letters, only
					// the Code prefix counts.
					if (!string.IsNullOrEmpty(m.Groups[1].Value))
					{
						if (comp.LV_Short.ToLowerInvariant() != m.Groups[1].Value || !comp.Code.StartsWith(m.Groups[2].Value))
							continue;

						return true;

					
					}
					if (!comp.Code.StartsWith(m.Groups[2].Value))
						continue;

					return true;


				}

				// A competitor is shown as soon as any one word matches, so words act as
				// alternatives rather than all being required.
				if (comp.Firstname.ToLowerInvariant().Contains(pSearch) ||
				    comp.Lastname.ToLowerInvariant().Contains(pSearch))
				{
					return true;
				}
                
			}

			return false;
		}

		private void btn_EditClubs_Click(object sender, RoutedEventArgs eventArgs)
		{
			
			if (sender is FrameworkElement)
			{
				object o = ((FrameworkElement) sender).DataContext;
				if (o is Competitor)
				{
					Competitor pCompetitor = (Competitor) o;

					// The dialog is modal, so the save runs after it closes and stores whatever it
					// changed.
					new wdCompetitorClubsEditor {Competitor = pCompetitor}.ShowDialog();

					App.DataBase.SaveChanges();
				}
			}
		}

		/// <summary>A row the user adds belongs to the open list, as in ucClassGroups.</summary>
		private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			if (e.NewItem is Statistica.Datamodel.Competitor competitor)
				competitor.Performancelist = this.App.CurrentPerformancelist;
		}
	}
}
