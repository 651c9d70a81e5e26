/*
 * Shows the current competition's heat groups for the application's current day, through a
 * live-filtering collection view that is exposed as a dependency property so the XAML can bind to
 * it. The view is built in the constructor and built again whenever the current competition
 * changes. The same filter method is assigned again when the current day changes while the control
 * is loaded and visible, and again on Loaded, to pick up day changes made while the control was
 * hidden. Unloading the control saves the database.
 */
using norririo.competition;
using norririo.competition.Events;
using Dradetra.Athletics;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucCallroomTimes.xaml
    /// </summary>
    public partial class ucCallroomTimes : ucNorririoBase
    {
        /// <summary>
        /// Registered as a dependency property so that bindings in the XAML see the new view when a
        /// competition change replaces it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty HeatsViewProperty=System.Windows.DependencyProperty.Register("HeatsView",typeof(AutoRefreshListCollectionView),  typeof(ucCallroomTimes));

        public AutoRefreshListCollectionView HeatsView
        {
            get { return (AutoRefreshListCollectionView)GetValue(HeatsViewProperty); }
            set { SetValue(HeatsViewProperty, value); }
        }

        public ucCallroomTimes()
        {
            // At startup there may be no competition or no heat-group list; in that case HeatsView
            // stays null, and the handlers below check for that.
            if (App.CurrentCompetition != null && App.CurrentCompetition.Serie.HeatGroups != null)
            {
                HeatsView = new AutoRefreshListCollectionView(App.CurrentCompetition.Serie.HeatGroups);
                HeatsView.IsLiveFiltering = true;
                HeatsView.Filter = FilterHeats;
            }
            
            App.CurrentCompetitionChanged += AppOnCurrentCompetitionChanged;
            App.PropertyChanged += App_PropertyChanged;
            InitializeComponent();
        }

        private void App_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Day changes that arrive while the control is unloaded or hidden are dropped here;
            // the Loaded handler assigns the filter again instead.
            if (!IsLoaded) return;
            if (!IsVisible) return;


            if (e.PropertyName == nameof(App.CurrentDay))
            {
                // Assigning the filter again is what makes the view run it against the new
                // App.CurrentDay.
                if(HeatsView != null)
                HeatsView.Filter = FilterHeats;
            }

        }

        private void AppOnCurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            // If the new competition has no heat-group list, the previous view is left in place.
            if (App.CurrentCompetition != null && App.CurrentCompetition.Serie.HeatGroups != null)
            {
                HeatsView = new AutoRefreshListCollectionView(App.CurrentCompetition.Serie.HeatGroups);
                HeatsView.IsLiveFiltering = true;
                HeatsView.Filter = FilterHeats;
            }
        }

        /// <summary>
        /// Accepts a heat group only if it belongs to App.CurrentCompetition and its round's date
        /// equals App.CurrentDay. Any other object is rejected. For example, a heat group of the
        /// current competition whose round is on the following day returns false.
        /// </summary>
        private bool FilterHeats(object obj)
        {
            if (obj is HeatGroup hg)
            {

                // A missing round, event or competition yields null here, which fails the test
                // unless App.CurrentCompetition is null as well.
                if (hg?.Round?.Event?.Competition != App.CurrentCompetition)
                    return false;

                if (hg.Round?.Date == App.CurrentDay)
                    return true;

            }


            return false;
        }
        private void ucNorririoBase_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            // Reapplies the filter in case the day changed while hidden; nothing to do until
            // HeatsView has been created.
            if (HeatsView != null)
                HeatsView.Filter = FilterHeats;
        }
        private void ucNorririoBase_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            App.DataBase.SaveChanges(true, false);

        }
    }
}
