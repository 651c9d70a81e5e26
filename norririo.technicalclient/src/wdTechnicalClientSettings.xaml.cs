/*
 * Window for editing the client settings, with its bindings resolved against App. It watches the
 * settings for changes and passes some of them on to the broker client or reloads the display
 * language, and after every change it saves the open database.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;

namespace norririo.technicalclient
{
    /// <summary>
    /// Interaktionslogik für wdTechnicalClientSettings.xaml
    /// </summary>
    public partial class wdTechnicalClientSettings : Window
    {
        public App app { get; private set; }

        public wdTechnicalClientSettings(App app)
        {
            this.app = app;
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // App as soon as it loads.
            this.DataContext = app;
            InitializeComponent();

            app.Settings.PropertyChanged += Settings_PropertyChanged;

        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AllowAutomaticNetworkDegrade")
            {
                app.BrokerClient.AllowAutomaticDegrade = app.Settings.AllowAutomaticNetworkDegrade;
            }
            if (e.PropertyName == "Clientname")
            {
                app.BrokerClient.Owner.ClientName = app.Settings.Clientname;
            }
            if (e.PropertyName == "DisplayLanguage")
            {
                app.LoadDisplayLanguage();
            }
            // This runs for every property change, not only the three above, and only when the
            // database exists and is open.
            if (app.DataBase != null && app.DatabaseIsOpen)
                app.DataBase.SaveChanges(true, false);
        }

        
        /// <summary>
        /// Closing saves nothing itself; the only save here is the database save in
        /// Settings_PropertyChanged.
        /// </summary>
        private void btn_SaveAndClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
