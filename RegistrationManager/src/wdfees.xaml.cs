/*
 * Backs a fee dialog for one entry log item. The constructor fills dependency properties from the
 * application settings and the item's action, and the XAML binds its controls to them. The print
 * button copies the edited values back into that same item and closes with a true result.
 * Cancelling closes with false and leaves the item untouched, so the result tells a caller whether
 * the item was changed. The values are set before InitializeComponent so the bindings start with
 * them.
 */
using System;
using System.Windows;
using norririo.competition.Helper;

namespace RegistrationManager
{
    public partial class wdFees
    {
        /// <summary>
        /// Exposes the application settings to the dialog's XAML bindings; the constructor assigns
        /// it from the running App.
        /// </summary>
        public static readonly DependencyProperty
            SettingsProperty = DependencyProperty.Register("Settings", typeof(RegistrationManagerSettings), typeof(wdFees)
                , new PropertyMetadata(null));

        public RegistrationManagerSettings Settings
        {
            get { return (RegistrationManagerSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Registered under the name ELI, which is the path XAML bindings must use, not
        /// EntryLogItem.
        /// </summary>
        public static readonly DependencyProperty EntryLogItemProperty =
            DependencyProperty.Register("ELI", typeof(EntryLogItem), typeof(wdFees), new PropertyMetadata(null));

        public EntryLogItem ELI
        {
            get { return (EntryLogItem)GetValue(EntryLogItemProperty); }
            set { SetValue(EntryLogItemProperty, value); }
        }

        public static readonly DependencyProperty FeeRemarkFreeProperty =
            DependencyProperty.Register("FeeRemarkFree", typeof(string), typeof(wdFees), new PropertyMetadata(null));

        public string FeeRemarkFree
        {
            get { return (string)GetValue(FeeRemarkFreeProperty); }
            set { SetValue(FeeRemarkFreeProperty, value); }
        }

        /// <summary>
        /// The cash, debit and free flags choose which remark is copied on print; all default to
        /// false, and the constructor turns on the cash one.
        /// </summary>
        public static readonly DependencyProperty UseFreeRemarkProperty =
            DependencyProperty.Register("UseFreeRemark", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool UseFreeRemark
        {
            get { return (bool)GetValue(UseFreeRemarkProperty); }
            set { SetValue(UseFreeRemarkProperty, value); }
        }

        public static readonly DependencyProperty FeeRemarkCashProperty =
            DependencyProperty.Register("FeeRemarkCash", typeof(string), typeof(wdFees), new PropertyMetadata(null));

        public string FeeRemarkCash
        {
            get { return (string)GetValue(FeeRemarkCashProperty); }
            set { SetValue(FeeRemarkCashProperty, value); }
        }

        public static readonly DependencyProperty UseCashRemarkProperty =
            DependencyProperty.Register("UseCashRemark", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool UseCashRemark
        {
            get { return (bool)GetValue(UseCashRemarkProperty); }
            set { SetValue(UseCashRemarkProperty, value); }
        }

        public static readonly DependencyProperty FeeRemarkDebitProperty =
            DependencyProperty.Register("FeeRemarkDebit", typeof(string), typeof(wdFees), new PropertyMetadata(null));

        public string FeeRemarkDebit
        {
            get { return (string)GetValue(FeeRemarkDebitProperty); }
            set { SetValue(FeeRemarkDebitProperty, value); }
        }

        public static readonly DependencyProperty UseDebitRemarkProperty =
            DependencyProperty.Register("UseDebitRemark", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool UseDebitRemark
        {
            get { return (bool)GetValue(UseDebitRemarkProperty); }
            set { SetValue(UseDebitRemarkProperty, value); }
        }

        public static readonly DependencyProperty FeeCurrencyProperty =
            DependencyProperty.Register("FeeCurrency", typeof(string), typeof(wdFees), new PropertyMetadata(null));

        public string FeeCurrency
        {
            get { return (string)GetValue(FeeCurrencyProperty); }
            set { SetValue(FeeCurrencyProperty, value); }
        }

        /// <summary>
        /// Fee is a double; the constructor sets it from the settings by action, and any other
        /// action leaves the default 0.
        /// </summary>
        public static readonly DependencyProperty FeeProperty =
            DependencyProperty.Register("Fee", typeof(double), typeof(wdFees), new PropertyMetadata(0D));

        public double Fee
        {
            get { return (double)GetValue(FeeProperty); }
            set { SetValue(FeeProperty, value); }
        }

        public static readonly DependencyProperty PrintCopyProperty =
            DependencyProperty.Register("PrintCopy", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool PrintCopy
        {
            get { return (bool)GetValue(PrintCopyProperty); }
            set { SetValue(PrintCopyProperty, value); }
        }

        public static readonly DependencyProperty PrintRegistrationCardProperty =
            DependencyProperty.Register("PrintRegistrationCard", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool PrintRegistrationCard
        {
            get { return (bool)GetValue(PrintRegistrationCardProperty); }
            set { SetValue(PrintRegistrationCardProperty, value); }
        }

        /// <summary>
        /// The constructor sets this together with PrintRegistrationCard: a start confirmation
        /// turns both off, while a late submission allows the option and takes its initial choice
        /// from the settings.
        /// </summary>
        public static readonly DependencyProperty CanPrintRegistrationCardProperty =
            DependencyProperty.Register("CanPrintRegistrationCard", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool CanPrintRegistrationCard
        {
            get { return (bool)GetValue(CanPrintRegistrationCardProperty); }
            set { SetValue(CanPrintRegistrationCardProperty, value); }
        }

        public static readonly DependencyProperty PrintReceiptProperty =
            DependencyProperty.Register("PrintReceipt", typeof(bool), typeof(wdFees), new PropertyMetadata(false));

        public bool PrintReceipt
        {
            get { return (bool)GetValue(PrintReceiptProperty); }
            set { SetValue(PrintReceiptProperty, value); }
        }

        /// <summary>
        /// Set in the constructor by casting Application.Current; the cast throws if the running
        /// application is not App.
        /// </summary>
        private App app;

        public wdFees(EntryLogItem eli)
        {
            app = (App)Application.Current;
            Settings = app.Settings;

            ELI = eli;

            // Only these two actions set the fee and the card flags; for any other action Fee
            // stays 0 and both card flags stay false from their metadata defaults.
            switch (eli.Action)
            {
                case EntryLogItem.EntryAction.ConfirmStart:
                    Fee = Settings.Behaviour.LateConfirmationFee;
                    PrintRegistrationCard = false;
                    CanPrintRegistrationCard = false;
                    break;
                case EntryLogItem.EntryAction.LateSubmit:
                    Fee = Settings.Behaviour.EntryFee;
                    PrintRegistrationCard = Settings.Behaviour.PrintRegistrationCard;
                    CanPrintRegistrationCard = true;
                    break;
            }

            // These apply whatever the action; FeeRemarkFree starts as an empty string, so the
            // free remark begins blank rather than null.
            FeeCurrency = Settings.Behaviour.FeeCurrency;
            UseCashRemark = true;
            FeeRemarkFree = "";
            FeeRemarkCash = Settings.Behaviour.FeeRemarkCash;
            FeeRemarkDebit = Settings.Behaviour.FeeRemarkDebit;
            PrintCopy = Settings.Behaviour.PrintReceiptCopy;
            // The receipt itself is always on at first, while the receipt copy follows the
            // settings.
            PrintReceipt = true;

            // Runs after every property is set, so bindings read the prepared values when the
            // controls load.
            InitializeComponent();
        }

        /// <summary>
        /// Copies the edited values into ELI, the same object the caller passed in, then ends the
        /// dialog with a true result.
        /// </summary>
        private void BtnPrintAndClose_Onclick(object sender, RoutedEventArgs e)
        {
            ELI.PrintReceipt = PrintReceipt;
            ELI.FeeCurrency = FeeCurrency;
            ELI.Fee = Fee;
            // The remark is picked by priority cash, then debit, then free: if both the cash and
            // debit flags were true, the cash remark wins; with neither, the free text is used
            // even when UseFreeRemark is false.
            if (UseCashRemark)
            {
                ELI.FeeRemark = FeeRemarkCash;
            }
            else if (UseDebitRemark)
            {
                ELI.FeeRemark = FeeRemarkDebit;
            }
            else
            {
                ELI.FeeRemark = FeeRemarkFree;
            }
            ELI.PrintCopy = PrintCopy;
            ELI.PrintRegistrationCard = PrintRegistrationCard;
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }

        /// <summary>
        /// Writes nothing to ELI, so a cancelled dialog leaves the item exactly as it was.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
