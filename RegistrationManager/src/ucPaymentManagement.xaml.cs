/*
 * Code-behind for a WPF control that collects fee payment items for a competition's clubs and
 * competitors, pays them, can print a receipt, and can undo payments. Setting CurrentCompetition
 * rebuilds ClubsView from the competition's clubs, clears the search, sorts the clubs by name and
 * selects the first one. Fee checkboxes and the full-club button fill the pending PaymentItems
 * list. The pay buttons copy that list, call Pay on each item, send the changed entities through
 * the application's INetworkApp, and then empty the list. Undo menu items send reversed changes
 * the same way, and club filtering runs through one lazily created DeferredAction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Helpers;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Helper;
using norririo.UI;
using WPFLocalizeExtension.Extensions;

namespace RegistrationManager
{
    public partial class ucPaymentManagement
    {
        /// <summary>
        /// Pending items chosen for payment. The default value is null, so the constructor gives
        /// each control its own empty list.
        /// </summary>
        public static readonly DependencyProperty PaymentItemsProperty = DependencyProperty.Register("PaymentItems", typeof(ObservableList<PaymentItem>),
        typeof(ucPaymentManagement), new PropertyMetadata(default(ObservableList<PaymentItem>)));

        public static readonly DependencyProperty ClubsViewProperty = DependencyProperty.Register("ClubsView", typeof(ListCollectionView),
        typeof(ucPaymentManagement), new PropertyMetadata(default(ListCollectionView)));

        public static readonly DependencyProperty SelectedCompetitorProperty = DependencyProperty.Register("SelectedCompetitor", typeof(Competitor),
        typeof(ucPaymentManagement), new PropertyMetadata(default(Competitor)));

        public static readonly DependencyProperty SelectedClubProperty = DependencyProperty.Register("SelectedClub", typeof(Club),
        typeof(ucPaymentManagement), new PropertyMetadata(default(Club)));

        /// <summary>
        /// This is the only property with a change callback, and setting it rebuilds the club view.
        /// </summary>
        public static readonly DependencyProperty CurrentCompetitionProperty = DependencyProperty.Register("CurrentCompetition", typeof(Competition),
        typeof(ucPaymentManagement), new FrameworkPropertyMetadata(default(Competition), OnCurrentCompetitionChanged));

        public static readonly DependencyProperty IsPrintLicensedProperty = DependencyProperty.Register("IsPrintLicensed", typeof(bool),
        typeof(ucPaymentManagement), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty UseExternalPrintProperty = DependencyProperty.Register("UseExternalPrint", typeof(bool),
        typeof(ucPaymentManagement), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Delay used when the search box raises its search event. A competition change uses
        /// DeferredAction.NoDelay instead.
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// Created on the first filter request and reused afterwards, so every filter request goes
        /// through the same deferred action.
        /// </summary>
        private DeferredAction deferredClubAction;

        /// <summary>
        /// Both values are assigned before InitializeComponent, so the XAML it loads finds an empty
        /// list and an empty view rather than null.
        /// </summary>
        public ucPaymentManagement()
        {
            this.PaymentItems = new ObservableList<PaymentItem>();
            this.ClubsView = new ListCollectionView(new List<Club>());

            this.InitializeComponent();
        }

        public ObservableList<PaymentItem> PaymentItems
        {
            get { return (ObservableList<PaymentItem>)GetValue(PaymentItemsProperty); }
            set { SetValue(PaymentItemsProperty, value); }
        }
        
        public ListCollectionView ClubsView
        {
            get { return (ListCollectionView)GetValue(ClubsViewProperty); }
            set
            {
                SetValue(ClubsViewProperty, value);
            }
        }
        public Competitor SelectedCompetitor
        {
            get { return (Competitor)GetValue(SelectedCompetitorProperty); }
            set { SetValue(SelectedCompetitorProperty, value); }
        }
        public Club SelectedClub
        {
            get { return (Club)GetValue(SelectedClubProperty); }
            set { SetValue(SelectedClubProperty, value); }
        }
        public Competition CurrentCompetition
        {
            get { return (Competition)GetValue(CurrentCompetitionProperty); }
            set { SetValue(CurrentCompetitionProperty, value); }
        }
        public bool IsPrintLicensed
        {
            get { return (bool)GetValue(IsPrintLicensedProperty); }
            set { SetValue(IsPrintLicensedProperty, value); }
        }
        public bool UseExternalPrint
        {
            get { return (bool)GetValue(UseExternalPrintProperty); }
            set { SetValue(UseExternalPrintProperty, value); }
        }

        public event Action<List<PaymentItem>> ExternalPrintRequested;

        /// <summary>
        /// Static callback required by the property metadata. It forwards to the instance, and the
        /// as-cast with ?. ignores any sender that is not this control.
        /// </summary>
        private static void OnCurrentCompetitionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as ucPaymentManagement)?.HandleCurrentCompetitionChanged();
        }
        
        protected void HandleCurrentCompetitionChanged()
        {
            // With no competition, an empty view replaces the old one so the club list empties,
            // and filtering, sorting and selection are skipped.
            if (CurrentCompetition == null)
            {
                this.ClubsView = new ListCollectionView(new List<Club>());
                return;
            }
            
            // A new view starts without the old filter and sort, so both are applied again.
            // ApplyClubSearchCriteria reads ClubsView when it runs, so it filters this new view.
            this.ClubsView = new ListCollectionView(CurrentCompetition.Clubs);
            // resetSearch clears the search text, so the new competition first shows all of its
            // clubs.
            this.FilterClubs(DeferredAction.NoDelay, true);
            this.SortClubs();

            // Guarded so a competition without clubs leaves nothing selected. Otherwise index 0 is
            // the first club by name after sorting.
            if(this.cbClubSelection.Items.Count > 0)
            {
                this.cbClubSelection.SelectedIndex = 0;
            }
        }

        private void SortClubs()
        {
            // DeferRefresh batches the Clear and the Add, so the view refreshes once when the
            // block is disposed rather than after each change.
            using(this.ClubsView.DeferRefresh())
            {
                this.ClubsView.SortDescriptions.Clear();
                this.ClubsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }
        }
        
        private void txtFilterClubs_OnSearch(object sender, RoutedEventArgs e)
        {
            this.FilterClubs(this.searchDelay);
        }
        private void FilterClubs(TimeSpan delay, bool resetSearch = false)
        {
            if (resetSearch)
            {
                this.txtFilterClubs.Clear();
            }

            if (this.deferredClubAction == null)
            {
                this.deferredClubAction = DeferredAction.Create(this.ApplyClubSearchCriteria);
            }

            this.deferredClubAction.Defer(delay);
        }
        /// <summary>
        /// Runs when the deferred action fires. The search text is lowercased once and captured by
        /// the predicate, so text typed later has no effect until the filter is rebuilt. Assigning
        /// Filter makes the view refresh.
        /// </summary>
        private void ApplyClubSearchCriteria()
        {
            var view = this.ClubsView;
            if (view != null)
            {
                var search = this.txtFilterClubs.Text.ToLowerInvariant();
                view.Filter = item =>
                {
                    // Null items are always hidden.
                    if (item == null)
                    {
                        return false;
                    }
                    var club = item as Club;

                    // An empty search shows every club.
                    if (string.IsNullOrEmpty(search))
                    {
                        return true;
                    }
                    // A case-insensitive substring test over five fields. For example, the search
                    // text "Ab" becomes "ab" and matches a club whose town is "Cabo".
                    if (club.Name.ToLower().Contains(search) ||
                        club.Code.ToLower().Contains(search) ||
                        club.Town.ToLower().Contains(search) ||
                        club.Street.ToLower().Contains(search) ||
                        club.Nation.ToLower().Contains(search))
                    {
                        return true;
                    }
                    return false;
                };
            }
        }
        
        /// <summary>
        /// Handler for a row's fee checkbox: checking adds the row's item and unchecking removes
        /// matching items. Rows whose item is already paid are ignored.
        /// </summary>
        private void cbPayFee_OnClick(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                var pi = cb.DataContext as PaymentItem;
                if (pi == null || pi.IsPayed)
                {
                    return;
                }

                if (cb.IsChecked.Value)
                {
                    this.PaymentItems.Add(pi);
                }
                else
                {
                    // Matches on entry, fee item and extra fee rather than on reference, so an
                    // equal item created elsewhere, such as by the full-club button, is removed
                    // too.
                    this.PaymentItems.RemoveAll(p => p.Entry == pi.Entry && p.CompetitorFeeItem == pi.CompetitorFeeItem && p.EntryExtraFee == pi.EntryExtraFee, true);
                }
            }
        }
        /// <summary>
        /// Adds an entry-fee item for each unpaid fee-relevant entry of each competitor in the
        /// selected club.
        /// </summary>
        private void btnPayFeeFullClub_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.SelectedClub == null)
            {
                return;
            }

            foreach (var entry in this.SelectedClub.Competitors.SelectMany(c => c.PayableFeeRelevantEntries))
            {
                if (entry.FeePayed)
                {
                    continue;
                }

                // Skips entries that already have an EntryFee item pending, so repeated clicks add
                // no duplicates. Pending items of other types for the same entry do not block the
                // add.
                if (this.PaymentItems.Any(p => p.Type == PaymentItem.PaymentItemType.EntryFee && p.Entry == entry))
                {
                    continue;
                }

                var pi = PaymentItem.CreateEntryFee(entry);
                this.PaymentItems.Add(pi);
            }
        }

        private void BtnLogClear_OnClick(object sender, RoutedEventArgs e)
        {
            this.ClearLog();
        }
        private async void BtnPayOnly_OnClick(object sender, RoutedEventArgs e)
        {
            // The snapshot keeps the list being paid fixed even if PaymentItems changes during the
            // await. The pending list is cleared after payment.
            var itemsToPay = this.PaymentItems.ToList();
            await this.ExecutePayment(itemsToPay);

            this.ClearLog();
        }
        private async void BtnPayAndPrintReceipt_OnClick(object sender, RoutedEventArgs e)
        {
            var itemsToPay = this.PaymentItems.ToList();
            // An empty list returns before printing. The pay-only button has no such check because
            // ExecutePayment returns on an empty list itself.
            if (!itemsToPay.Any())
            {
                return;
            }
            await this.ExecutePayment(itemsToPay);

            // External printing hands the same snapshot to subscribers. Otherwise the receipt is
            // printed through the application when it implements IPrintHost.
            if (this.UseExternalPrint)
            {
                this.ExternalPrintRequested?.Invoke(itemsToPay);
            }
            else
            {
                try
                {
                    var host = Application.Current as IPrintHost;
                    if (host != null)
                    {
                        host.Printings.printPaymentList(this.CurrentCompetition, itemsToPay, false, null);
                    }
                }
                catch (Exception printExc)
                {
                    // The exception is passed as the format argument of the localized printer
                    // error message.
                    MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:printer_error_exception"), printExc));
                }
            }
            // Reached even after a print failure, because the catch handles it, so the pending
            // list is cleared in either case.
            this.ClearLog();
        }
        private void ClearLog()
        {
            // The guard is needed because PaymentItems is a dependency property that outside code
            // can set to null.
            if (this.PaymentItems != null )
            {
                this.PaymentItems.Clear();
            }
        }
        /// <summary>
        /// Each item's Pay returns the entities it changed, and null or empty results are skipped.
        /// All changes are sent in one SendDataAsync call, only when there are changes and the
        /// application implements INetworkApp. Otherwise the payment stays local.
        /// </summary>
        private async Task ExecutePayment(List<PaymentItem> itemsToPay)
        {
            if (itemsToPay == null || !itemsToPay.Any())
            {
                return;
            }
            var changes = new List<EntityBase>();
            foreach(var pi in itemsToPay)
            {
                var piChanges = pi.Pay();
                if (piChanges != null && piChanges.Any())
                {
                    changes.AddRange(piChanges);
                }
            }
            if (changes.Any())
            {
                var networkApp = Application.Current as INetworkApp;
                if (networkApp != null)
                {
                    await networkApp.SendDataAsync(changes);
                }
            }
        }
        /// <summary>
        /// Mirror of ExecutePayment that calls UndoPayment on each item and sends the collected
        /// changes in one call.
        /// </summary>
        private async Task UndoPayment(List<PaymentItem> itemsToUndoPayment)
        {
            if (itemsToUndoPayment == null || !itemsToUndoPayment.Any())
            {
                return;
            }
            var changes = new List<EntityBase>();
            foreach (var pi in itemsToUndoPayment)
            {
                var piChanges = pi.UndoPayment();
                if (piChanges != null && piChanges.Any())
                {
                    changes.AddRange(piChanges);
                }
            }
            if (changes.Any())
            {
                var networkApp = Application.Current as INetworkApp;
                if (networkApp != null)
                {
                    await networkApp.SendDataAsync(changes);
                }
            }
        }

        /// <summary>
        /// Removes the row's item from the pending list without paying it.
        /// </summary>
        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var pi = button.DataContext as PaymentItem;
                {
                    if (pi != null)
                    {
                        this.PaymentItems.Remove(pi);
                    }
                }
            }
        }

        /// <summary>
        /// Context-menu undo works on a PaymentItem row or on an Entry row. For an Entry row, it
        /// builds a fresh entry-fee item so UndoPayment has an item to act on.
        /// </summary>
        private async void miUndoPayment_OnClick(object sender, RoutedEventArgs e)
        {
            var fwe = sender as FrameworkElement;
            if (fwe != null)
            {
                PaymentItem pi = null;
                var pit = fwe.DataContext as PaymentItem;
                if (pit != null)
                {
                    pi = pit;
                }
                else
                {
                    var entry = fwe.DataContext as Entry;
                    if (entry != null)
                    {
                        pi = PaymentItem.CreateEntryFee(entry);
                    }
                }
                if (pi != null)
                {
                    await this.UndoPayment(new List<PaymentItem> { pi });
                }
            }
        }
        /// <summary>
        /// Undoes every paid fee-relevant entry of the competitor. If none are paid, the list stays
        /// empty and UndoPayment returns without sending.
        /// </summary>
        private async void miUndoAllCompetitorPayments_OnClick(object sender, RoutedEventArgs e)
        {
            var fwe = sender as FrameworkElement;
            if (fwe != null)
            {
                var c = fwe.DataContext as Competitor;
                if (c != null)
                {
                    var itemsToUndoPayment = new List<PaymentItem>();
                    foreach (var entry in c.PayableFeeRelevantEntries)
                    {
                        if (entry.FeePayed)
                        {
                            var pi = PaymentItem.CreateEntryFee(entry);
                            itemsToUndoPayment.Add(pi);
                        }
                    }
                    await this.UndoPayment(itemsToUndoPayment);
                }
            }
        }

        /// <summary>
        /// Opens a modal competitor selector. Only a true dialog result with a selected competitor
        /// moves the view to that competitor.
        /// </summary>
        private void btnAthleteSearch_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.CurrentCompetition == null)
            {
                return;
            }

            var win = new wdCompetitorSelector(this.CurrentCompetition, false);
            WindowHelper.SetDefaultWindowStartupLocation(win, false);
            win.ShowDialog();
            if (win.DialogResult.HasValue)
            {
                if (win.DialogResult.Value && win.SelectedCompetitor != null)
                {
                    this.ShowCompetitor(win.SelectedCompetitor);
                }
            }
        }
        /// <summary>
        /// Public so other code can jump to a competitor. It does nothing without a competition or
        /// a competitor. The club is selected before the competitor, and then lbCompetitors is
        /// scrolled so the competitor is visible.
        /// </summary>
        public void ShowCompetitor(Competitor competitor)
        {
            if (this.CurrentCompetition == null || competitor == null)
            {
                return;
            }

            this.SelectedClub = competitor.Club;
            this.SelectedCompetitor = competitor;

            this.lbCompetitors.ScrollIntoView(competitor);
        }
    }
}
