/*
 * Window that shows a settings grid control; the constructors optionally set the window title and
 * pass the given object to ucSettingsGrid.PropertyGridObject.
 */
using System.Windows;
using norririo.resources.Controls.Settings;

namespace BRARETEC.WPF.Controls
{
    /// <summary>
    /// Interaction logic for wdSettings.xaml
    /// </summary>
    public partial class wdSettings : Window
    {
        public wdSettings()
        {
            InitializeComponent();
        }

        public wdSettings(object PropertyGridObject)
        {
            // InitializeComponent must run first because it creates ucSettingsGrid; before it the
            // field is null.
            InitializeComponent();
            ucSettingsGrid.PropertyGridObject = PropertyGridObject;
        }

        public wdSettings(string Title, object PropertyGridObject)
        {
            InitializeComponent();
            this.Title = Title;
            ucSettingsGrid.PropertyGridObject = PropertyGridObject;
        }
    }
}
