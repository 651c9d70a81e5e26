/*
 * Shows the open performance list's classes in a sorted, searchable grid. Each time App reports a
 * new CurrentPerformancelist, a fresh ListCollectionView over its Classes is built, sorted by
 * Order and published as Classes_View. A search event installs FilterClasses as that view's
 * filter, which rereads the search box text on every evaluation. Rows the user adds are tied to
 * the current list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Statistica.Datamodel;

namespace Statistica.UI
{
    public partial class ucCoreClasses :ucPerformanceBase
    {
        public static readonly DependencyProperty Classes_ViewProperty = DependencyProperty.Register(nameof(Classes_View), typeof(ListCollectionView), typeof(ucCoreClasses), new PropertyMetadata(null));
        public ListCollectionView Classes_View
        {
            get { return (ListCollectionView)GetValue(Classes_ViewProperty); }
            set { SetValue(Classes_ViewProperty, value); }
        }
        public ucCoreClasses()
        {
            App.PropertyChanged += App_PropertyChanged;
            InitializeComponent();
        }

        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(App.CurrentPerformancelist))
            {
                if (App.CurrentPerformancelist != null)
                {
                    // A new view replaces the old one, so any filter set earlier is dropped until
                    // the next search, and the sort description must be added again.
                    Classes_View = new ListCollectionView(App.CurrentPerformancelist.Classes);
                    // Live sorting lets the view move a class when its Order changes, not only
                    // when items are added.
                    Classes_View.IsLiveSorting = true;
                    Classes_View.SortDescriptions.Add(new System.ComponentModel.SortDescription("Order", System.ComponentModel.ListSortDirection.Ascending));
                }
            }
        }

        private void Classes_OnSearch(object sender, RoutedEventArgs e)
        {
            // Searches are ignored while the control is hidden or before any list has been loaded.
            if (!IsVisible) return;
            if (Classes_View == null) return;
            // Setting Filter makes the view refresh, so each search re-evaluates every class even
            // though the same method is assigned again.
            Classes_View.Filter = FilterClasses;
        }

        private bool FilterClasses(object obj)
        {
            var search = stb_ClassSearch.Text.ToLower();
            var cl = (Class)obj;

            // Four or more characters search Short, Name, Gender, Start and End. One to three
            // characters match Short only. Empty text lets every class through, because
            // Contains("") is true. Example: "u16" checks only Short.
            if (search.Length > 3)
            {
                if (cl.Short.ToLower().Contains(search) || cl.Name.ToLower().Contains(search) || cl.Gender.ToString().ToLower().Contains(search) || cl.Start.ToString().Contains(search) || cl.End.ToString().Contains(search))
                    return true;
            }
            else
            {
                if (cl.Short.ToLower().Contains(search))
                    return true;
            }
            return false;
        }

        /// <summary>A row the user adds belongs to the open list, as in ucClassGroups.</summary>
        private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            if (e.NewItem is Statistica.Datamodel.Class cl)
                cl.Performancelist = this.App.CurrentPerformancelist;
        }
    }
}
