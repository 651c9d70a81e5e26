/*
 * Shows the competitions of the currently open performance list in a grid. It builds a new view
 * sorted by name each time the application's current list changes, and it attaches rows the user
 * adds to that list.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.resources.Helper;
using Statistica.Datamodel;

namespace Statistica.UI
{
	/// <summary>
	/// Interaktionslogik für ucCompetitions.xaml
	/// </summary>
	public partial class ucCompetitions : ucPerformanceBase
	{
		public static readonly DependencyProperty Competitions_ViewProperty = DependencyProperty.Register(
			"Competitions_View", typeof(ListCollectionView), typeof(ucCompetitions), new PropertyMetadata(default(ListCollectionView)));

		public ucCompetitions()
		{
			App.PropertyChanged+=App_PropertyChanged;
			InitializeComponent();
		}

		public ListCollectionView Competitions_View
		{
			get { return (ListCollectionView) GetValue(Competitions_ViewProperty); }
			set { SetValue(Competitions_ViewProperty, value); }
		}

		private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "CurrentPerformancelist")
				return;

			if (App.CurrentPerformancelist == null)
				return;
			{
				// Live sorting keeps the Name order as competitions are renamed; the view is
				// rebuilt rather than reused, so it always reflects the newly opened list.
				Competitions_View = new ListCollectionView(App.CurrentPerformancelist.Competitions);
				Competitions_View.IsLiveSorting = true;
				Competitions_View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			}
		}

		/// <summary>A row the user adds belongs to the open list, as in ucClassGroups.</summary>
		private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			// When no list is open, the new competition's Performancelist is set to null.
			if (e.NewItem is Statistica.Datamodel.Competition competition)
				competition.Performancelist = this.App.CurrentPerformancelist;
		}
	}
}
