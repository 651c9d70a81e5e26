/*
 * Code-behind for the MacFinish settings panel; its constructor only loads the XAML-defined
 * layout, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.TimeTronics
{
    /// <summary>
    /// Interaction logic for MacFinishSetting.xaml
    /// </summary>
    public partial class MacFinishSetting : UserControl
    {
        public MacFinishSetting()
        {
            InitializeComponent();            
        }
    }
}
