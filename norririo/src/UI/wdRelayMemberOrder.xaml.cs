using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using norririo.competition;
using norririo.resources;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace norririo.UI
{
    /// <summary>
    /// Dialog for configuring the relay member order
    /// </summary>
    public partial class wdRelayMemberOrder : Window
    {
        private readonly INetworkApp _brokerApp;
        private readonly IDatabaseHost DatabaseHost;

        public wdRelayMemberOrder(SingleEntry singleEntry)
        {
            SingleEntry = singleEntry;
            DataContext = singleEntry;

            // Initialize access to broker and database
            _brokerApp = Application.Current as INetworkApp;
            DatabaseHost = Application.Current as IDatabaseHost;

            InitializeComponent();
            
            // Create the collection view for sorting
            SetupCollectionView();

            Title = $"Relay Members for {singleEntry?.Competitor?.Name ?? ""}";
        }

        public SingleEntry SingleEntry { get; set; }

        private void SetupCollectionView()
        {
            // The sort is set on the default view, the same one the ItemsControl binding uses, so
            // the list appears in Order sequence.
            if (SingleEntry?.RelayMembers != null)
            {
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(SingleEntry.RelayMembers);
                if (collectionView != null && collectionView.CanSort)
                {
                    // Clear any existing sort descriptions
                    collectionView.SortDescriptions.Clear();
            
                    // Add sorting by Order
                    collectionView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
                }
            }
        }

        /// <summary>
        /// Moves the selected relay member one position up in order
        /// </summary>
        private async void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is RelayMember currentMember)
            {
                // Orders are treated as starting at 1; a member at 1 or below has nothing above it
                // to swap with.
                if (currentMember.Order <= 1)
                    return; // Already at top
                
                await SwapRelayMembers(currentMember, currentMember.Order - 1);
            }
        }

        /// <summary>
        /// Moves the selected relay member one position down in order  
        /// </summary>
        private async void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is RelayMember currentMember)
            {
                if (SingleEntry?.RelayMembers == null) return;
                
                // The bottom is the largest Order present, not the member count, so numbering that
                // does not start at 1 still stops correctly.
                int maxOrder = SingleEntry.RelayMembers.Max(rm => rm.Order);
                if (currentMember.Order >= maxOrder)
                    return; // Already at bottom
                
                await SwapRelayMembers(currentMember, currentMember.Order + 1);
            }
        }

        /// <summary>
        /// Swaps two relay members' order numbers and sends them via the broker
        /// </summary>
        private async Task SwapRelayMembers(RelayMember currentMember, int targetOrder)
        {
            // Swaps Order values with the member whose Order equals targetOrder; nothing moves if
            // no member has that number, so gaps in the numbering stop the move.
            if (SingleEntry?.RelayMembers == null) return;

            // Find the member to swap with
            var targetMember = SingleEntry.RelayMembers.FirstOrDefault(rm => rm.Order == targetOrder);
            if (targetMember == null) return;

            // Store original values
            int originalOrder = currentMember.Order;
            int targetOriginalOrder = targetMember.Order;

            // Swap the orders
            currentMember.Order = targetOriginalOrder;
            // Both members are changed before sending, so the broker always receives the two as a
            // consistent pair, e.g. 2 and 3 become 3 and 2.
            targetMember.Order = originalOrder;

            // Prepare entities to send
            List<EntityBase> entitiesToSave = new List<EntityBase> { currentMember, targetMember };
            
            // Send via broker if available
            if (_brokerApp != null)
            {
                // Local orders are already changed when this is awaited; an exception here leaves
                // the swap in memory but skips the view refresh below.
                await _brokerApp.SendDataAsync(entitiesToSave);
            }

            // Refresh the collection view
            var collectionView = CollectionViewSource.GetDefaultView(SingleEntry.RelayMembers);
            // Changing Order does not re-sort the view by itself, so Refresh is needed for the
            // list to show the new sequence.
            collectionView?.Refresh();
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Changes made by the move buttons are only written to the database here; closing the
            // window another way does not save them.
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            
            Close();
        }
    }
}
