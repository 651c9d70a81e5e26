/*
 * Hosts a settings property grid. On each change to the application settings it saves the database
 * when one exists and is open, then refreshes the grid so it shows the current values.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for UcSettings_Settings.xaml
    /// </summary>
    public partial class ucSettings_Settings : ucNorririoBase
    {
        public ucSettings_Settings()
        {
            InitializeComponent();
            this.App.Settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
        }

        void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.App.DataBase != null)
            {
                if (this.App.DatabaseIsOpen)
                    this.App.DataBase.SaveChanges(true);
            }
            settings_grid.PropertyGrid.Refresh();
        }
    }
}
