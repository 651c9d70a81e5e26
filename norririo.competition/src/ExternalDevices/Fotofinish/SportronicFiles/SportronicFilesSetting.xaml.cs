/*
 * Code-behind for the Sportronic settings panel, which the device binds to itself as DataContext;
 * the constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.SportronicFiles
{
    /// <summary>
    /// Interaction logic for SportronicFilesSetting.xaml
    /// </summary>
    public partial class SportronicFilesSetting : UserControl
    {
        public SportronicFilesSetting()
        {
            InitializeComponent();
        }
    }
}
