/*
 * A WPF control that shows the fee breakdown for one payment item and lets the user mark it as
 * paid. Assigning PaymentItem fills the text blocks through the change callback. Entry-fee items
 * that have an entry show the nominal, organisational, reduced, calculated and payable amounts,
 * plus the override field. Any other item shows its single Fee in three places. The pay checkbox
 * calls Pay or UndoPayment on the item in its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.UI.Entries
{
    public partial class ucFeeLine : UserControl
    {
        /// <summary>
        /// The metadata callback rebuilds the texts whenever a different item is assigned to the
        /// property.
        /// </summary>
        public static readonly DependencyProperty PaymentItemProperty = DependencyProperty.Register(nameof(PaymentItem), typeof(competition.Helper.PaymentItem), typeof(ucFeeLine), new FrameworkPropertyMetadata(OnPaymentItemChanged));
        private static void OnPaymentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucFeeLine line)
            {
                // The symbol is appended after each amount. "F" gives fixed-point digits, so 12.5
                // shows as 12.50 in a culture with two decimal digits.
                var symbol = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:currency_symbol");
                if (line.PaymentItem.Type == competition.Helper.PaymentItem.PaymentItemType.EntryFee && line.PaymentItem.Entry != null)
                {
                    line.tb_FeeOverride.Visibility = Visibility.Visible;
                    line.tb_nominalFee.Text = line.PaymentItem.Entry.getNominalFee().ToString("F") + symbol;
                    line.tb_organisationalFee.Text = line.PaymentItem.Entry.getFeeWithOrgPercent().ToString("F") + symbol;
                    competition.FeeReduction red = line.PaymentItem.Entry.getReduction();
                    if (red != null)
                    {
                        // The resource string is picked by which parts of the reduction are
                        // positive. If both are zero, or there is no reduction, tb_reduction keeps
                        // its earlier text.
                        if (red.Absolute > 0 && red.Percentage > 0)
                            line.tb_reduction.Text = string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:reduction_absolut_percentage"), red.EntryCount, red.Absolute, symbol, red.Percentage);
                        else if (red.Absolute > 0)
                            line.tb_reduction.Text = string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:reduction_absolut"), red.EntryCount, red.Absolute, symbol);
                        else if (red.Percentage > 0)
                            line.tb_reduction.Text = string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:reduction_percentage"), red.EntryCount, red.Percentage);
                    }
                    line.tb_finalFee.Text = line.PaymentItem.Entry.getCalculatedFee().ToString("F") + symbol;
                    line.tb_feeToPay.Text = line.PaymentItem.Entry.getFee().ToString("F") + symbol;
                }
                else
                {
                    // On this path, the organisational-fee and reduction blocks are not written.
                    line.tb_FeeOverride.Visibility = Visibility.Collapsed;
                    line.tb_nominalFee.Text = line.PaymentItem.Fee.ToString("F") + symbol;
                    line.tb_finalFee.Text = line.PaymentItem.Fee.ToString("F") + symbol;
                    line.tb_feeToPay.Text = line.PaymentItem.Fee.ToString("F") + symbol;
                }
            }
        }
        public competition.Helper.PaymentItem PaymentItem { get => (competition.Helper.PaymentItem)GetValue(PaymentItemProperty); set => SetValue(PaymentItemProperty, value); }

        public ucFeeLine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both states are handled. The item comes from the checkbox's DataContext, not from
        /// PaymentItem, and IsChecked true means Pay.
        /// </summary>
        private void cB_Pay_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox cb)
            {
                if (cb.DataContext is competition.Helper.PaymentItem item)
                {
                    if (cb.IsChecked.Value) item.Pay();
                    else item.UndoPayment();
                }
            }
        }
    }
}
