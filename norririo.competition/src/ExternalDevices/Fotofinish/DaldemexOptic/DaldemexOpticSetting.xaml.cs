/*
 * Code-behind for the WPF settings panel; DaldemexOptic sets itself as DataContext, so the
 * bindings edit its properties.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOptic
{
    /// <summary>
    /// Interaction logic for DaldemexOpticSetting.xaml
    /// </summary>
    public partial class DaldemexOpticSetting : UserControl
    {
        public DaldemexOpticSetting()
        {
            InitializeComponent();
        }
    }
}
