/*
 * Shows the single competitors of a competition in a filterable list sorted by NumericBib and lets
 * the user pick one or, when EnableNew is set, create one. The list is a live-sorting
 * ListCollectionView over the competition's competitor collection. Search events schedule
 * ApplyCompetitorSearchCriteria through a deferred action, which replaces the view's filter.
 * Picking a competitor by button or double click sets DialogResult, raises CompetitorSelected and
 * closes the window. Creating one opens the details window and raises NewCompetitor only when that
 * window still holds a competitor afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using norririo.resources.Annotations;

using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdCompetitorSelector.xaml
    /// </summary>
    public partial class wdCompetitorSelector : INotifyPropertyChanged
    {
        private readonly Competition CurrentCompetition;
        /// <summary>
        /// Delay handed to the deferred search for each search event; the constructor passes zero
        /// for the first filter.
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Created lazily on the first search and reused after that, so every later search goes
        /// through the same deferred action.
        /// </summary>
        private DeferredAction deferredCompetitorAction;


        public wdCompetitorSelector(Competition curcomp):this(curcomp,true)
        {
        }

        public wdCompetitorSelector(Competition curcomp, bool enableNew)
        {
            InitializeComponent();

            CurrentCompetition = curcomp;
            EnableNew = enableNew;

            // Reads curcomp.Competitors directly, so a null competition throws here.
            CompetitorsView = new ListCollectionView(CurrentCompetition.Competitors) { IsLiveSorting = true };

            // Initial refresh
            ExecuteCompetitorSearch(TimeSpan.Zero);
            setStandardSort();
        }


        #region ////////////// P R O P E R T I E S //////////////

        /// <summary>
        /// The selected competitor
        /// </summary>
        public Competitor SelectedCompetitor //- Property
        {
            get { return (Competitor) GetValue(SelectedCompetitorProperty); }
            set
            {
                SetValue(SelectedCompetitorProperty, value);
            }
        }
        public static readonly DependencyProperty SelectedCompetitorProperty =
            DependencyProperty.Register(nameof(SelectedCompetitor), typeof(Competitor), typeof(wdCompetitorSelector), new PropertyMetadata(null));


        /// <summary>
        /// The collection of filtered competitors
        /// </summary>
        public ListCollectionView CompetitorsView //- Property
        {
            get { return (ListCollectionView) GetValue(CompetitorsViewProperty); }
            set
            {
                SetValue(CompetitorsViewProperty, value);
            }
        }
        public static readonly DependencyProperty CompetitorsViewProperty =
            DependencyProperty.Register(nameof(CompetitorsView), typeof(ListCollectionView), typeof(wdCompetitorSelector), new PropertyMetadata(null));


        /// <summary>
        /// Whether new competitors may be created
        /// </summary>
        public bool EnableNew //- Property
        {
            get { return (bool) GetValue(EnableNewProperty); }
            set
            {
                SetValue(EnableNewProperty, value);
            }
        }
        public static readonly DependencyProperty EnableNewProperty =
            DependencyProperty.Register(nameof(EnableNew), typeof(bool), typeof(wdCompetitorSelector), new PropertyMetadata(false));
        #endregion


        #region //////////// E V E N T S /////////////////
        /// <summary>
        /// Gets raised when a competitor has been selected
        /// </summary>
        public event Action<Competitor> CompetitorSelected;

        /// <summary>
        /// Raised after the new-competitor dialog closes with a kept competitor, once that
        /// competitor has been selected in the list.
        /// </summary>
        public event Action<Competitor> NewCompetitor;

        #endregion

        #region ////////////////// M E T H O D S //////////////////////////
        private void ButNew_OnClick(object sender, RoutedEventArgs e)
        {
            if (!EnableNew)
            {
                return;
            }

            // The details window sets its EditCompetitor to null when closed while the competitor
            // is still unsaved, so a non-null value after ShowDialog means a saved competitor that
            // can be scrolled to and selected.
            var w = new wdCompetitorDetails(CurrentCompetition) {Owner = this};
            w.ShowDialog();

            if (w.EditCompetitor != null)
            {
                lbCompetitors.ScrollIntoView(w.EditCompetitor);
                lbCompetitors.SelectedItem = w.EditCompetitor;

                NewCompetitor?.Invoke(w.EditCompetitor);
            }
        }

        private void ExecuteCompetitorSearch(TimeSpan delay)
        {
            if (deferredCompetitorAction == null)
            {
                deferredCompetitorAction = DeferredAction.Create(ApplyCompetitorSearchCriteria);
            }

            // Every search request goes through this call with its own delay: zero from the
            // constructor, searchDelay from the search box.
            deferredCompetitorAction.Defer(delay);
        }

        private void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            ExecuteCompetitorSearch(searchDelay);
        }

        /// <summary>
        /// Builds a new filter on each run and captures the search text, lowercased, as it is at
        /// that moment; later typing needs another run to take effect.
        /// </summary>
        private void ApplyCompetitorSearchCriteria()
        {
            var lview = CompetitorsView;

            // need to reset live sorting manually, something got wrong here
            lview.IsLiveSorting = true;

            if (lview != null)
            {
                var search = stb_Search.Text.ToLowerInvariant();

                lview.Filter = delegate (object item)
                {
                    if (item == null) return false;

                    if (!(item is Competitor ne)) return false;

                    // Only single competitors are listed; teams and any other types are dropped
                    // even when the search is empty.
                    if (ne.Type != CompetitorType.Single) return false;

                    if (string.IsNullOrEmpty(search)) return true;

                    // Names, nation and club name match anywhere, but bib and code match only as a
                    // prefix: search "12" matches bib "123" but not "312".
                    if (ne.Lastname.ToLower().Contains(search)
                        || ne.Firstname.ToLower().Contains(search)
                        || ne.Nation.ToLower().Contains(search)
                        || ne.Bib.ToLower().StartsWith(search)
                        || ne.Code.ToLower().StartsWith(search)
                        || ne.Club != null && ne.Club.Name.ToLower().Contains(search)
                        )
                    {
                        return true;
                    }

                    return false;
                };
            }
        }


        private void setStandardSort()
        {
            // Replaces any existing sort with ascending NumericBib, the only sort description this
            // window sets.
            if (CompetitorsView == null) return;

            CompetitorsView.SortDescriptions.Clear();
            CompetitorsView.SortDescriptions.Add(new SortDescription("NumericBib", ListSortDirection.Ascending));
        }

        /// <summary>
        /// With a selection the dialog result is true and CompetitorSelected is raised before
        /// closing; without one the result is false and no event is raised.
        /// </summary>
        private void HandleSelectedCompetitor()
        {
            if (SelectedCompetitor != null)
            {
                DialogResult = true;

                CompetitorSelected?.Invoke(SelectedCompetitor);
            }
            else
            {
                DialogResult = false;
            }
            Close();
        }

        private void btn_TakeAndClose_Click(object sender, RoutedEventArgs e)
        {
            HandleSelectedCompetitor();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void LbCompetitors_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click with nothing selected does nothing, whereas the take button closes
            // with a false result in that case.
            if (SelectedCompetitor != null)
            {
                HandleSelectedCompetitor();
            }
        }
        
        #endregion

        #region ///////////// N O T I F Y ////////////////////////////////
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
