/*
 * Code-behind for the WPF settings panel; the device sets itself as DataContext, so the XAML
 * bindings edit its properties.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet
{
    /// <summary>
    /// Interaction logic for DaldemexOPTIcNetSetting.xaml
    /// </summary>
    public partial class DaldemexOPTIcNetSetting : UserControl
    {
        public DaldemexOPTIcNetSetting()
        {
            InitializeComponent();
        }
    }
}
