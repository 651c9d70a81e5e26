using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using norririo.competition.ExternalDevices.Printer;

namespace RegistrationManager
{
    public partial class wdRegistrationManagerSettings
    {
        public static readonly DependencyProperty
            SettingsProperty = DependencyProperty.Register("Settings", typeof(RegistrationManagerSettings), typeof(wdRegistrationManagerSettings)
                , new PropertyMetadata(null));

        public RegistrationManagerSettings Settings
        {
            get { return (RegistrationManagerSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public static readonly DependencyProperty PrintersProperty =
            DependencyProperty.Register("Printers", typeof(List<string>), typeof(wdRegistrationManagerSettings), new PropertyMetadata(null));

        public List<string> Printers
        {
            get { return (List<string>)GetValue(PrintersProperty); }
            set { SetValue(PrintersProperty, value); }
        }

        private App app;

        /// <summary>
        /// The fee fields and grids bind straight into app.Settings, so edits change the shared
        /// settings object at once with no save or undo step. wdFees reads these values every time
        /// it is constructed.
        /// </summary>
        public wdRegistrationManagerSettings()
        {
            app = (App)Application.Current;
            Settings = app.Settings;
            // The printer list is read once when the window opens; a printer installed later shows
            // only after reopening.
            Printers = ESCPOSPrinter.GetInstalledPrinters();

            InitializeComponent();

            // The grids edit the live settings objects, like the fee fields. The behaviour flags
            // are split by their category between the Registration and New entry tabs.
            psCommon.PropertyGridObject = Settings;
            psPrinter.PropertyGridObject = Settings.Printer;
            psRegistration.PropertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute("Registration"));
            psRegistration.PropertyGridObject = Settings.Behaviour;
            psNewEntry.PropertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute("New entry"));
            psNewEntry.PropertyGridObject = Settings.Behaviour;
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The window does no printing itself. The owner subscribes and runs the test; with no
        /// subscriber the button does nothing.
        /// </summary>
        public event Action PrintTest;

        private void btnPrinterTest_OnClick(object sender, RoutedEventArgs e)
        {
            PrintTest?.Invoke();
        }
    }
}
