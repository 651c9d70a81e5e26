/*
 * Shows a window that edits the application's shared settings object in a property grid and reacts
 * to each change notification from it. Changes to three named properties are forwarded to the
 * broker client or trigger a display-language reload, and after that any change saves the database
 * when it is open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using System.Windows.Threading;

namespace norririo.timingclient
{
    /// <summary>
    /// Interaction logic for wdTimingClientSettings.xaml
    /// </summary>
    public partial class wdTimingClientSettings : Window
    {
        public App app { get; private set; }
        public wdTimingClientSettings(App app)
        {
            this.app = app;

            // Set before InitializeComponent so bindings in the XAML have the app as their source
            // from the start.
            DataContext = app;
            InitializeComponent();

            // Attaching to the shared settings object means edits made through the grid below
            // reach this handler.
            app.Settings.PropertyChanged += Settings_PropertyChanged;
            settings_grid.PropertyGridObject = app.Settings;           
        }


        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AllowAutomaticNetworkDegrade")
            {
                app.BrokerClient.AllowAutomaticDegrade = app.Settings.AllowAutomaticNetworkDegrade;
                // auto Connect "Live" will be done within app.BrokerClient_BrokerDisconnected(object sender, EventArgs e)
            }
            if (e.PropertyName == "Clientname")
            {
                app.BrokerClient.Owner.ClientName = app.Settings.Clientname;
            }

            if (e.PropertyName == "DisplayLanguage")
            {
                app.LoadDisplayLanguage();
            }

            // Runs for every property name, including the three handled above, and needs the
            // database to be non-null and reported open.
            if (app.DataBase != null && app.DatabaseIsOpen)
            {
                app.DataBase.SaveChanges(true, false);
            }
        }




        /// <summary>
        /// Only closes the window; the database save shown here happens per change in
        /// Settings_PropertyChanged.
        /// </summary>
        private void btn_SaveAndClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
