/*
 * Dialog that lists a competition's clubs, each with a check box, and lets the user choose clubs,
 * a club order and a competitor order. The constructor wraps every club in an unchecked ClubItem,
 * binds that list to the grid and selects the first entry of both combo boxes. Clicking a check
 * box copies its state into that row's item. The club sort reorders ClubItems in place and
 * refreshes the grid. OK closes the dialog with DialogResult true and Cancel with false; callers
 * then read ClubItems and CompetitorSorting.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdClubselection.xaml
    /// </summary>
    public partial class wdClubselection
    {
        public wdClubselection(Competition competition)
        {
            InitializeComponent();

            // Built before the grid is bound and before the combo selections below, whose sort
            // handler works on this list.
            ClubItems = new List<ClubItem>();

            foreach (var club in competition.Clubs)
            {
                ClubItems.Add(new ClubItem{Club = club, IsChecked = false });
            }

            // Binds the list itself rather than a copy, so in-place sorts change what the grid
            // shows once it refreshes.
            dg_Clubs.ItemsSource = ClubItems;
            // Set after ClubItems exists, because a selection change here runs the sort handler,
            // which uses ClubItems.
            cmb_ClubSort.SelectedIndex = 0;
            cmb_CompetitorSort.SelectedIndex = 0;
        }

        public List<ClubItem> ClubItems { get; set; }

        public ClubSorting ClubSorting { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }


        private void Btn_SelAll_OnClick(object sender, RoutedEventArgs e)
        {
            // Marks every club, including rows that are not currently visible in the grid.
            ClubItems.ForEach(ci => ci.IsChecked = true);
        }

        private void Btn_Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Btn_OK_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cb_UseClub_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the clicked box's row, whether or not that row is selected in the grid.
            var cb = sender as CheckBox;
            var item = cb?.DataContext as ClubItem;
            if(item == null)
                return;
            // IsChecked is a nullable bool, so an indeterminate (null) state leaves the item
            // unchanged.
            if (cb.IsChecked == true)
                item.IsChecked = true;
            if (cb.IsChecked == false)
                item.IsChecked = false;
        }

        private void Cmb_ClubSort_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cmb_ClubSort.SelectedItem == null)
                return;

            // The cast assumes the combo box's items are ClubSorting values.
            switch ((ClubSorting)cmb_ClubSort.SelectedItem)
            {
                case ClubSorting.City:
                    // Orders by town, then by club name within the same town.
                    ClubItems.Sort((p1, p2) =>
                    {
                        var tmp = String.Compare(p1.Club.Town, p2.Club.Town);
                        if (tmp != 0)
                            return tmp;
                        return String.Compare(p1.Club.Name, p2.Club.Name);
                        
                    });
                    break;

                case ClubSorting.Clubname:
                    // List.Sort is not stable, so clubs with equal names may end up in any order.
                    ClubItems.Sort((x, y) => String.Compare(x.Club.Name, y.Club.Name));
                    break;

                case ClubSorting.SecondaryClubname:
                    ClubItems.Sort((x, y) => String.Compare(x.Club.SecondaryName, y.Club.SecondaryName));
                    break;

                case ClubSorting.RegionCity:
                    ClubItems.Sort((p1, p2) =>
                    {
                        var tmp = String.Compare(p1.Club.Region, p2.Club.Region);
                        // Compares by region, then by town only when the regions are equal, then
                        // by name; for example, two clubs in the same region with towns A and B
                        // put the town-A club first, whatever their names.
                        var tmpx = tmp == 0 ? String.Compare(p1.Club.Town, p2.Club.Town) : tmp;
                        if (tmpx != 0)
                            return tmpx;
                        return String.Compare(p1.Club.Name, p2.Club.Name);

                    });
                    break;


                case ClubSorting.RegionClubname:
                    ClubItems.Sort((p1, p2) =>
                    {
                        var tmp = String.Compare(p1.Club.Region, p2.Club.Region);
                        if (tmp != 0)
                            return tmp;
                        return String.Compare(p1.Club.Name, p2.Club.Name);
                    });
                    break;

            }

            // Needed because List<T> raises no change notifications, so the grid would not show
            // the new order on its own.
            dg_Clubs.Items.Refresh();
        }

        private void Cmb_CompetitorSort_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cmb_CompetitorSort.SelectedItem == null)
                return;

            // Only records the choice; no competitors are sorted here.
            CompetitorSorting = (CompetitorSorting)cmb_CompetitorSort.SelectedItem;
        }


    }
}
