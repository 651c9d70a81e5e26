/*
 * Code-behind for a settings user control; the constructor only calls InitializeComponent to load
 * the layout declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices
{
    /// <summary>
    /// Interaction logic for ucCommunicationDeviceSettings.xaml
    /// </summary>
    public partial class ucCommunicationDeviceSettings : UserControl
    {
        public ucCommunicationDeviceSettings()
        {
            InitializeComponent();
        }
    }
}
