/*
 * Shows the relay competitors of a competition in a filtered, sorted list view and lets the user
 * pick one or create a new one. The view wraps the competition's competitor collection. Search
 * events are handed to a deferred action with a 250 ms delay; the constructor runs the search with
 * zero delay so the relay-only filter is in place from the start. Accepting a selection sets
 * DialogResult, raises RelaySelected and closes the window. The New button opens a details dialog
 * and selects and announces any relay it returns.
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
    /// Interaction logic for wdRelaySelector.xaml
    /// </summary>
    public partial class wdRelaySelector : Window, INotifyPropertyChanged
    {
        #region Public

        /// <summary>
        /// RelaySelected fires only when a relay is selected and accepted, before the window
        /// closes; NewRelay fires with the relay returned by the details dialog.
        /// </summary>
        public event Action<Competitor> RelaySelected;
        public event Action<Competitor> NewRelay;

        public wdRelaySelector(Competition curcomp)
            : this(curcomp, true)
        {
        }

        /// <summary>
        /// Delay passed to the deferred search for search-box events.
        /// </summary>
        readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);

        public wdRelaySelector(Competition curcomp, bool enableNew)
        {
            this.InitializeComponent();

            CurrentCompetition = curcomp;
            EnableNew = enableNew;

            // The view sits directly over the competition's competitor collection, so it shows
            // that collection through the filter, and live sorting keeps the order current.
            RelaysView = new ListCollectionView(CurrentCompetition.Competitors)
            {
                IsLiveSorting = true
            };

            // The search runs first to install the filter, then the club-name sort is set.
            ExecuteRelaySearch(TimeSpan.Zero);
            setStandardSort();
        }

        public static readonly DependencyProperty SelectedRelayProperty = DependencyProperty.Register(
            "SelectedRelay",
            typeof(Competitor),
            typeof(wdRelaySelector),
            new PropertyMetadata(null));

        public Competitor SelectedRelay
        {
            get => (Competitor)GetValue(SelectedRelayProperty);
            set => SetValue(SelectedRelayProperty, value);
        }

        public static readonly DependencyProperty RelaysViewProperty = DependencyProperty.Register(
            "RelaysView",
            typeof(ListCollectionView),
            typeof(wdRelaySelector),
            new PropertyMetadata(null));

        public ListCollectionView RelaysView
        {
            get => (ListCollectionView)GetValue(RelaysViewProperty);
            set => SetValue(RelaysViewProperty, value);
        }

        /// <summary>
        /// The metadata default is false, but the one-argument constructor passes true.
        /// </summary>
        public static readonly DependencyProperty EnableNewProperty = DependencyProperty.Register(
            "EnableNew",
            typeof(bool),
            typeof(wdRelaySelector),
            new PropertyMetadata(false));

        public bool EnableNew
        {
            get => (bool)GetValue(EnableNewProperty);
            set => SetValue(EnableNewProperty, value);
        }

        #endregion

        #region Private

        private readonly Competition CurrentCompetition;

        void ButNew_OnClick(object sender, RoutedEventArgs e)
        {
            // The handler itself also checks EnableNew, so a click does nothing while creation is
            // off.
            if (!EnableNew)
                return;

            var dialog = new wdRelayDetails(this.CurrentCompetition, true) { Owner = this };
            dialog.ShowDialog();

            // A null EditRelay means the dialog produced no relay; otherwise the list scrolls to
            // the relay before selecting it.
            if (dialog.EditRelay != null)
            {
                this.lbRelays.ScrollIntoView(dialog.EditRelay);
                this.lbRelays.SelectedItem = dialog.EditRelay;

                NewRelay?.Invoke(dialog.EditRelay);
            }
        }

        private DeferredAction deferredRelayAction;

        /// <summary>
        /// The deferred action is created on first use and reused, with each call handing it the
        /// new delay.
        /// </summary>
        void ExecuteRelaySearch(TimeSpan delay)
        {
            if (deferredRelayAction == null)
                deferredRelayAction = DeferredAction.Create(ApplyRelaySearchCriteria);

            deferredRelayAction.Defer(delay);
        }

        void SearchTextBox_OnSearch(object sender, RoutedEventArgs e)
        {
            ExecuteRelaySearch(searchDelay);
        }

        void ApplyRelaySearchCriteria()
        {
            var view = RelaysView;
            view.IsLiveSorting = true;
            if (view != null)
            {
                // The search text is lowercased once, not once per item.
                var search = this.stb_Search.Text.ToLowerInvariant();
                view.Filter = item =>
                {
                    // Only Competitor items of type Relay pass, and an empty search lets every
                    // relay through.
                    if (item == null) return false;

                    if (!(item is Competitor competitor)) return false;

                    if (competitor.Type != CompetitorType.Relay) return false;

                    if (string.IsNullOrEmpty(search)) return true;

                    // Name, nation and entries info match anywhere, while bib and code must start
                    // with the search text; for example, "ab" matches bib "ab12" but not bib
                    // "1ab".
                    if (competitor.Name != null && competitor.Name.ToLower().Contains(search)
                        || competitor.Nation != null && competitor.Nation.ToLower().Contains(search)
                        || competitor.Bib != null && competitor.Bib.ToLower().StartsWith(search)
                        || competitor.Code != null && competitor.Code.ToLower().StartsWith(search)
                        || competitor.EntriesInfo != null && competitor.EntriesInfo.ToLower().Contains(search))
                        return true;

                    return false;
                };
            }
        }

        private void setStandardSort()
        {
            if (RelaysView == null) return;
            RelaysView.SortDescriptions.Clear();
            // Clearing first keeps repeated calls from stacking sort descriptions; the path
            // Club.Name sorts by the nested club name.
            RelaysView.SortDescriptions.Add(new SortDescription(@"Club.Name", ListSortDirection.Ascending));
        }

        private void HandleSelectedRelay()
        {
            // A null selection closes with DialogResult false and no event.
            if (SelectedRelay != null)
            {
                this.DialogResult = true;

                if (RelaySelected != null)
                    this.RelaySelected(SelectedRelay);
            }
            else
            {
                this.DialogResult = false;
            }
            Close();
        }
        private void btn_TakeAndClose_Click(object sender, RoutedEventArgs e)
        {
            HandleSelectedRelay();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        private void LbRelays_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click with nothing selected leaves the window open instead of closing it as
            // rejected.
            if (SelectedRelay != null)

                HandleSelectedRelay();
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
