/*
 * Exposes the current performance list's class groups as a name-sorted view for binding, and links
 * rows added in the data grid to that list. The constructor subscribes to application property
 * changes, and each time a non-null current performance list is set, the handler builds a fresh
 * view over its ClassGroups. Setting the list to null keeps the previous view.
 */
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Statistica.Datamodel;
using System.ComponentModel;

namespace Statistica.UI
{
    /// <summary>
    /// Interaktionslogik für ucClassGroups.xaml
    /// </summary>
    public partial class ucClassGroups
    {
        public ListCollectionView ClassGroups_View
        {
            get => (ListCollectionView)GetValue(ClassGroups_ViewProperty);
            set => SetValue(ClassGroups_ViewProperty, value);
        }

        /// <summary>
        /// Because the view is a dependency property, bindings pick up each new view. It stays null
        /// until a list is first set.
        /// </summary>
        public static readonly DependencyProperty ClassGroups_ViewProperty =
            DependencyProperty.Register("ClassGroups_View", typeof(ListCollectionView), typeof(ucClassGroups), new PropertyMetadata(null));


        public ucClassGroups() : base()
        {
            this.App.PropertyChanged += App_PropertyChanged;

            InitializeComponent();

        }

        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(App.CurrentPerformancelist))

                if (this.App.CurrentPerformancelist != null)
                {
                    ClassGroups_View = new ListCollectionView(this.App.CurrentPerformancelist.ClassGroups)
                    {
                        IsLiveSorting = true
                    };

                    // With live sorting on, rows are ordered again by Name when a name changes,
                    // not only when items are added.
                    ClassGroups_View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

                }

        }

        /// <summary>
        /// Runs when the grid creates a new row, before the user edits it, so the new group is
        /// linked to whichever list is current at that moment.
        /// </summary>
        private void DataGrid_OnInitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            // Connect item to parent
            if (e.NewItem is Statistica.Datamodel.ClassGroup classgroup)
                classgroup.Performancelist = this.App.CurrentPerformancelist;
        }
    }
}
