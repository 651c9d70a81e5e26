/*
 * Manages the fee items and fee reductions of a competition: it creates them from the entry
 * fields, deletes them, and sorts the reductions by entry count. New records are built from
 * App.CurrentCompetition after their input text is checked. Each failed check shows a localized
 * message and leaves the typed text in place. Deletion runs from two places: the row delete button
 * and the grid's Delete command. Both use the same helper. For a fee item, that helper first
 * removes the links from competitors and entries, then removes the item itself.
 */
using System.ComponentModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    public partial class ucFeeItems : ucNorririoBase
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with CompetitionChanged as its change callback, so every new Competition gets
        /// its fee reduction view sorted by entry count.
        /// </summary>
        public static readonly DependencyProperty CompetitionProperty = DependencyProperty.Register("Competition", typeof(Competition), typeof(ucFeeItems), new FrameworkPropertyMetadata(CompetitionChanged));

        #endregion

        #region Properties

        public Competition Competition { get { return (Competition)GetValue(CompetitionProperty); } set { SetValue(CompetitionProperty, value); } }

        #endregion

        #region Control Events

        public ucFeeItems()
        {
            InitializeComponent();
        }

        #region FeeItems 

        private void btn_NewFeeItem_Click(object sender, RoutedEventArgs e)
        {
            GenerateNewFeeItem();
        }

        /// <summary>
        /// Catches the grid's Delete command during the CanExecute query and deletes the selected
        /// fee item here. Marking the event handled stops the routed query at this point; a
        /// selected row of another type is ignored but still handled.
        /// </summary>
        private void dgFeeItems_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            if (e.Command == DataGrid.CommitEditCommand)
            {
                DataGridEditingUnit ed = (DataGridEditingUnit)e.Parameter;
            }

            if (e.Command == DataGrid.DeleteCommand)
            {
                FeeItem f = dataGrid.SelectedItem as FeeItem;
                if (f != null) deleteFeeItem(f);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Removes the dependent records before the fee item itself: each competitor's link, then
        /// the extra fee of each single entry and each multi entry. Only the first match per
        /// competitor or entry is touched, since FirstOrDefault is used. The method returns true on
        /// every path.
        /// </summary>
        private bool deleteFeeItem(FeeItem fi)
        {
            foreach (Competitor c in fi.Competition.Competitors)
            {
                CompetitorFeeItem cFi = c.CompetitorFeeItems.FirstOrDefault(f => f.FeeItem == fi);
                if (cFi != null) cFi.DeleteNavigations();
            }

            foreach (SingleEntry e in fi.Competition.Serie.SingleEntries)
            {
                EntryExtraFee f = e.EntryExtraFees.FirstOrDefault(f2 => f2.ExtraFee.FeeItem == fi);
                if (f != null) f.DeleteNavigations();
            }

            foreach (MultiEntry me in fi.Competition.Serie.MultiEntries)
            {
                EntryExtraFee f = me.EntryExtraFees.FirstOrDefault(f2 => f2.ExtraFee.FeeItem == fi);
                if (f != null) f.DeleteNavigations();
            }

            fi.DeleteNavigations();

            return true;

        }

        /// <summary>
        /// Removes fee item from competition.
        /// </summary>
        private void ButDeleteFeeItem_OnClick(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            // A direct cast: a DataContext of any other type throws, while a null one falls
            // through to the return below.
            FeeItem f = (FeeItem)b.DataContext;
            if (f == null) return;

            deleteFeeItem(f);

        }

        /// <summary>
        /// Checks run in a fixed order: name, value text, numeric value, then type. The first
        /// failure shows its message and returns, and the fields keep what was typed.
        /// </summary>
        private void GenerateNewFeeItem()
        {
            if (String.IsNullOrEmpty(tb_NewFeeItem_Name.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }
            if (String.IsNullOrEmpty(tb_NewFeeItem_Value.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_value_entered"));
                return;
            }
            double cPoints;
            // Double.TryParse uses the current culture, so whether "12,5" or "12.5" is read as
            // twelve and a half depends on the system locale.
            if (!Double.TryParse(tb_NewFeeItem_Value.Text, out cPoints))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_value_entered"));
                return;
            }
            if (ecb_NewFeeItem_Type.SelectedItem == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_type_entered"));
                return;
            }
            // Builds the item from App.CurrentCompetition rather than the bound Competition
            // property. UpdateNavigation runs before GenerateExtraFees.
            EntityBase f = new FeeItem(App.CurrentCompetition.Serie) { Competition = App.CurrentCompetition, Name = tb_NewFeeItem_Name.Text, Value = cPoints, FeeItemType = (FeeItemType)ecb_NewFeeItem_Type.SelectedItem };
            f.UpdateNavigation();

            ((FeeItem)f).GenerateExtraFees(false);

            // Clears both fields and puts focus back on the name box, ready for the next entry.
            tb_NewFeeItem_Name.Text = "";
            tb_NewFeeItem_Value.Text = "";
            tb_NewFeeItem_Name.Focus();
        }
        /// <summary>
        /// On Return with an empty name or value, Handled stays false and the key keeps routing.
        /// The type is not checked here; GenerateNewFeeItem reports a missing one.
        /// </summary>
        private void gd_NewFeeItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //In den Feldern war etwas eingegeben
                if (String.IsNullOrEmpty(tb_NewFeeItem_Name.Text))
                {
                    e.Handled = false;
                    return;
                }
                if (String.IsNullOrEmpty(tb_NewFeeItem_Value.Text))
                {
                    e.Handled = false;
                    return;
                }
                // Creation only goes ahead when the running application is the App type.
                if (Application.Current is not App a) return;

                GenerateNewFeeItem();

                e.Handled = true;
            }
        }

        #endregion
        #region Fee Reductions 

        private void btn_NewFeeReduction_Click(object sender, RoutedEventArgs e)
        {
            GenerateNewFeeReduction();
        }

        /// <summary>
        /// Same pattern as the fee item grid: Delete on a selected reduction deletes it here, and
        /// the query is marked handled.
        /// </summary>
        private void dgFeeReductions_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            if (e.Command == DataGrid.CommitEditCommand)
            {
                DataGridEditingUnit ed = (DataGridEditingUnit)e.Parameter;
            }

            if (e.Command == DataGrid.DeleteCommand)
            {
                FeeReduction f = dataGrid.SelectedItem as FeeReduction;
                if (f != null) deleteFeeReduction(f);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A reduction has no dependent records to clear first, so only its own navigations are
        /// removed. The method always returns true.
        /// </summary>
        private bool deleteFeeReduction(FeeReduction fi)
        {
            fi.DeleteNavigations();

            return true;

        }

        /// <summary>
        /// Removes fee reduction from competition.
        /// </summary>
        private void ButDeleteFeeReduction_OnClick(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b == null) return;
            FeeReduction f = (FeeReduction)b.DataContext;
            if (f == null) return;

            deleteFeeReduction(f);

        }

        /// <summary>
        /// Needs an entry count plus a percentage or an absolute amount, or both. The count must be
        /// an integer above 1 that no existing reduction of the current competition already uses.
        /// </summary>
        private void GenerateNewFeeReduction()
        {
            if (String.IsNullOrEmpty(tb_NewReduction_Count.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_reduction_entry_count_entered"));
                return;
            }
            if (String.IsNullOrEmpty(tb_NewReduction_Percentage.Text) && String.IsNullOrEmpty(tb_NewReduction_Absolute.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_reduction_percentage_or_absolute_entered"));
                return;
            }
            int eCount;
            if (!int.TryParse(tb_NewReduction_Count.Text, out eCount))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_reduction_entry_count_entered"));
                return;
            }
            // Rejects a count of 0 or 1, so "1" is refused and "2" is the smallest accepted count.
            if (eCount <= 1)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:count_under1_entered"));
                return;
            }
            // At most one reduction per entry count: entering 3 when a reduction for 3 already
            // exists is refused.
            if (App.CurrentCompetition.FeeReductions.Any(f => f.EntryCount == eCount))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:count_already_exists"));
                return;
            }

            // A blank percentage stays 0, and so does a blank absolute amount below. Text that
            // does not parse ends the method without a message.
            int cPercentage = 0;
            if (!string.IsNullOrWhiteSpace(tb_NewReduction_Percentage.Text))
            {
                if (!int.TryParse(tb_NewReduction_Percentage.Text, out cPercentage)) return;
            }
            
            decimal cAbsolute= 0;
            if (!string.IsNullOrWhiteSpace(tb_NewReduction_Absolute.Text))
            {
                if (!decimal.TryParse(tb_NewReduction_Absolute.Text, out cAbsolute)) return;
            }
            EntityBase f = new FeeReduction(App.CurrentCompetition.Serie) { Competition = App.CurrentCompetition, EntryCount = eCount, Absolute = cAbsolute, Percentage = cPercentage };
            f.UpdateNavigation();


            // Clears all three fields and refocuses the count box.
            tb_NewReduction_Count.Text = "";
            tb_NewReduction_Absolute.Text = "";
            tb_NewReduction_Percentage.Text = "";
            tb_NewReduction_Count.Focus();
        }
        /// <summary>
        /// Return goes to GenerateNewFeeReduction only when a percentage or an absolute amount is
        /// present; that method then checks the count.
        /// </summary>
        private void gd_NewFeeReduction_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //In den Feldern war etwas eingegeben
                if (String.IsNullOrEmpty(tb_NewReduction_Percentage.Text) && String.IsNullOrEmpty(tb_NewReduction_Absolute.Text))
                {
                    e.Handled = false;
                    return;
                }
                if (Application.Current is not App a) return;

                GenerateNewFeeReduction();

                e.Handled = true;
            }
        }

        #endregion
        #endregion
        #region Support / Helper Methods

        /// <summary>
        /// Applies to the new Competition value only. It replaces any earlier sort with EntryCount
        /// ascending, so reductions for 2, 3, 5 entries list in that order.
        /// </summary>
        private static void CompetitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucFeeItems ucFeeItemsInstance)
            {
                if (ucFeeItemsInstance.Competition != null && ucFeeItemsInstance.Competition.FeeReductions != null)
                {
                    // DeferRefresh batches the clear and the add into one refresh of the view when
                    // the using block ends.
                    using (ucFeeItemsInstance.Competition.FeeReductions.DefaultView.DeferRefresh())
                    {
                        ucFeeItemsInstance.Competition.FeeReductions.DefaultView.SortDescriptions.Clear();
                        ucFeeItemsInstance.Competition.FeeReductions.DefaultView.SortDescriptions.Add(new SortDescription("EntryCount", ListSortDirection.Ascending));
                    }
                }
            }
        }
        #endregion
    }
}
