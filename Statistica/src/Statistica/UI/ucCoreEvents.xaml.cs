/*
 * Gives events the same handling as classes. Each new CurrentPerformancelist reported by App
 * yields a fresh ListCollectionView over its Events, live-sorted by Order and published as
 * Events_View. The search event sets FilterEvents on that view, which rereads the event search box
 * on every evaluation. Grid rows added by the user are attached to the current list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Statistica.Datamodel;

namespace Statistica.UI
{
    public partial class ucCoreEvents :ucPerformanceBase
    {
        public static readonly DependencyProperty Events_ViewProperty = DependencyProperty.Register(nameof(Events_View), typeof(System.Windows.Data.ListCollectionView), typeof(ucCoreEvents), new PropertyMetadata(null));
        public System.Windows.Data.ListCollectionView Events_View
        {
            get { return (System.Windows.Data.ListCollectionView)GetValue(Events_ViewProperty); }
            set { SetValue(Events_ViewProperty, value); }
        }
        public ucCoreEvents()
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
                    // Replacing the view discards any earlier filter, so the events show
                    // unfiltered until the next search.
                    Events_View = new System.Windows.Data.ListCollectionView(App.CurrentPerformancelist.Events);
                    Events_View.IsLiveSorting = true;
                    Events_View.SortDescriptions.Add(new System.ComponentModel.SortDescription("Order", System.ComponentModel.ListSortDirection.Ascending));
                }
            }
        }

        private void Events_OnSearch(object sender, RoutedEventArgs e)
        {
            // Ignored while hidden or before a list has loaded, so no filter is attached to a
            // missing view.
            if (!IsVisible) return;
            if (Events_View == null) return;

            Events_View.Filter = FilterEvents;

        }

        private bool FilterEvents(object obj)
        {
            var search = stb_EventSearch.Text.ToLower();
            var ev = (Event)obj;
            // With four or more characters, Discipline, InternationalShort and Name are searched.
            // Shorter text checks Discipline only, and an empty box lets every event through.
            // Example: "lon" tests Discipline alone, while "long" also tests names.
            if (search.Length > 3)
            {
                if (ev.Discipline.ToLower().Contains(search) ||
                    ev.InternationalShort.ToLower().Contains(search) || ev.Name.ToLower().Contains(search))
                    return true;
            }
            else
            {
                if (ev.Discipline.ToLower().Contains(search))
                    return true;
            }
            return false;
        }

        /// <summary>A row the user adds belongs to the open list, as in ucClassGroups.</summary>
        private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            if (e.NewItem is Statistica.Datamodel.Event ev)
                ev.Performancelist = this.App.CurrentPerformancelist;
        }
    }
}
