/*
 * Exposes the current performance list's markings as a view sorted by name. The view is rebuilt
 * each time the application reports a new non-null current performance list. The subscription is
 * made in the constructor, and setting the list to null leaves the previous view bound.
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
    /// Interaktionslogik für ucMarkingSetup.xaml
    /// </summary>
    public partial class ucMarkingSetup
    {

        public ListCollectionView Markings_View
        {
            get => (ListCollectionView)GetValue(Markings_ViewProperty);
            set => SetValue(Markings_ViewProperty, value);
        }

        public static readonly DependencyProperty Markings_ViewProperty =
            DependencyProperty.Register("Markings_View", typeof(ListCollectionView), typeof(ucMarkingSetup), new PropertyMetadata(null));


        public ucMarkingSetup() : base()
        {
            this.App.PropertyChanged += App_PropertyChanged;

            InitializeComponent();
        }

        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(App.CurrentPerformancelist))

                if (this.App.CurrentPerformancelist != null)
                {
                    // A new view is built because each performance list has its own Markings
                    // collection to wrap.
                    Markings_View = new ListCollectionView(this.App.CurrentPerformancelist.Markings)
                    {
                        IsLiveSorting = true
                    };

                    // Live sorting by Name keeps renamed markings in order without rebuilding the
                    // view.
                    Markings_View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

                }

        }
    }
}
