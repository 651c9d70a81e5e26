/*
 * Lists the clubs of the current competition and lets the user search, sort, add and delete them,
 * with save and reset passed on to the ucclubdetails control. Each competition change replaces
 * ClubsView with a new view over that competition's clubs, then clears the search, reapplies the
 * sort and selects the first club. Search input is delayed through a single lazily created
 * DeferredAction, which then assigns a text filter to the current ClubsView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.ComponentModel;
using norririo.competition;
using norririo.resources;
using norririo.competition.Events;
using norririo.resources.Helper;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucClubs.xaml
    /// </summary>
    public partial class ucClubs : ucNorririoBase
    {
        #region Fields (1) 

        /// <summary>
        /// Created on the first filter request and reused afterwards, so successive requests share
        /// one pending action.
        /// </summary>
        private DeferredAction deferredClubAction;

        public static readonly DependencyProperty ClubsViewProperty =
            DependencyProperty.Register
            (
            "ClubsView",
            typeof(ListCollectionView),
            typeof(ucClubs),
            new PropertyMetadata(null));

        #endregion Fields 

        #region Constructors (1) 

        public ucClubs()
        {
            this.InitializeComponent();
            // The view must exist before the combo selection is set, because setting SelectedIndex
            // can raise the sort handler, which works on ClubsView.
            ClubsView = new ListCollectionView(new List<Club>());
            cmb_SortClubs.SelectedIndex = 0;

            // Until this event is raised, the list shows the empty view created above.
            App.CurrentCompetitionChanged += App_CurrentCompetitionChanged;
        }

        #endregion Constructors 

        #region Properties (1) 

        public ListCollectionView ClubsView
        {
            get => (ListCollectionView)GetValue(ClubsViewProperty);
            set => SetValue(ClubsViewProperty, value);
        }

        #endregion Properties 

        #region Methods (12) 

        // Private Methods (10) 

        private void App_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            // With no competition, an empty view is shown and no filter or sort is applied.
            if (App.CurrentCompetition == null)
            {
                ClubsView = new ListCollectionView(new List<Club>());
                return;
            }
            // A fresh view starts with no filter or sort, so both are applied here; the search box
            // is cleared and the filter is requested without delay.
            ClubsView = new ListCollectionView(App.CurrentCompetition.Clubs);
            this.FilterClubs(DeferredAction.NoDelay, true);
            this.SortClubs();
            if (this.lbClubs.Items.Count > 0)
            {
                this.lbClubs.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles the Click event of the butDelete control: Deletes the club of the row
        /// after confirmation, unless it still has competitors.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private async void butDelete_Click(object sender, RoutedEventArgs e)
        {
            Club deleteClub = (sender as Button)?.DataContext as Club;
            if (deleteClub == null)
            {
                return;
            }

            // A club that still has competitors is refused with a message before any confirmation
            // is asked.
            if (deleteClub.Competitors != null && deleteClub.Competitors.Count > 0)
            {
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:cant_delete_club_contains_competitors"));
                return;

            }

            // delete it
            if (MessageBox.Show(String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_club_text"), deleteClub), WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_club_caption"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;


            // Removes the club from the collection and clears its navigation links, then saves,
            // and only after that sends the delete over the network.
            this.App.CurrentCompetition.Clubs.Remove(deleteClub);
            deleteClub.DeleteNavigations();
            this.App.DataBase.SaveChanges(true, false);
            await this.NetworkApp.SendDataAsync(deleteClub,
                NetworkChangeHandleType.Delete);
        }

        /// <summary>
        /// Waits for the detail control to finish its own save.
        /// </summary>
        public async void Save(object sender, ExecutedRoutedEventArgs e)
        {
            await ucclubdetails.Save(sender, e);
        }

        public void Reset(object sender, ExecutedRoutedEventArgs e)
        {
            ucclubdetails.Reset(sender, e);
        }

        public void New(object sender, ExecutedRoutedEventArgs e)
        {
            // The new club is tied to the competition's serie and competition and added to its
            // clubs. It is then made current, selected and scrolled into view before the detail
            // control starts its own new entry.
            Club t = new Club (this.App.CurrentCompetition.Serie) { Competition = this.App.CurrentCompetition };
            this.App.CurrentCompetition.Clubs.Add(t);
            t.UpdateNavigation();
            this.ClubsView.MoveCurrentTo(t);
            this.lbClubs.SelectedItem = t;
            this.lbClubs.ScrollIntoView(t);
            ucclubdetails.New(sender, e);
        }

        /// <summary>
        /// Delay for search input. For example, three keys typed within 200 ms lead to a single
        /// filter run 250 ms after the last key.
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250.0);
        private void txtFilterClubs_OnSearch(object sender, RoutedEventArgs e)
        {
            this.FilterClubs(searchDelay, resetSearch: false);
        }

        private void FilterClubs(TimeSpan delay, bool resetSearch = false)
        {
            if (resetSearch)
            {
                this.txtFilterClubs.Clear();
            }

            // Throttle the search request until some delay expired after the last
            // keyup event. With a delay of 0, the search starts with every key up.
            this.deferredClubAction ??= DeferredAction.Create(this.ApplyClubSearchCriteria);

            this.deferredClubAction.Defer(delay);
        }

        private void ApplyClubSearchCriteria()
        {
            // Apply filtering to club list view.
            ListCollectionView clubView = this.ClubsView;
            if (clubView != null)
            {
                // The search text is read once, when the filter is assigned; the predicate keeps
                // that value until the filter is applied again.
                string search = this.txtFilterClubs.Text.ToLowerInvariant();
                clubView.Filter = (object item) =>
                {
                    if (item == null)
                    {
                        return false;
                    }
                    Club club = item as Club;

                    // Empty search criteria: all items are accepted.
                    if (string.IsNullOrEmpty(search))
                    {
                        return true;
                    }

                    // Accepts a club when the lowercased search occurs in its name, code, town,
                    // street or nation; for example, "ber" matches a town named Berlin.
                    if ((club.Name).ToLower().Contains(search)
                        || (club.Code).ToLower().Contains(search)
                        || (club.Town).ToLower().Contains(search)
                        || (club.Street).ToLower().Contains(search)
                        || (club.Nation).ToLower().Contains(search))
                    {
                        return true;
                    }

                    return false;
                };
            }
        }

        private void Cmb_SortClubs_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SortClubs();
        }

        private void SortClubs()
        {
            // DeferRefresh makes clearing and adding sort descriptions cause only one refresh of
            // the view.
            using (this.ClubsView.DeferRefresh())
            {
                this.ClubsView.SortDescriptions.Clear();
                // The selected value must be a ComboBoxItem whose Tag is a string. An unknown tag
                // leaves no sort description, so the clubs appear in collection order.
                switch ((string)((ComboBoxItem)(this.cmb_SortClubs.SelectedValue)).Tag)
                {
                    case "name":
                        this.ClubsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                        break;
                    case "region":
                        this.ClubsView.SortDescriptions.Add(new SortDescription("Region", ListSortDirection.Ascending));
                        break;
                    case "town":
                        this.ClubsView.SortDescriptions.Add(new SortDescription("Town", ListSortDirection.Ascending));
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Methods 
    }
}
