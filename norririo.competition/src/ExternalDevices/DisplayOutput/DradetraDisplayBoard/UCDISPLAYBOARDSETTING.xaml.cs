/*
 * A settings panel whose bindings resolve against the object passed to the constructor, which is
 * assigned as DataContext after InitializeComponent.
 */
using System.Windows.Controls;
using norririo.competition.Converter;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    /// <summary>
    /// Interaction logic for ucDisplayBoardSetting.xaml
    /// </summary>
    public partial class ucDisplayBoardSettings : UserControl
    {
        public ucDisplayBoardSettings(object dataContext)
        {
            InitializeComponent();
            base.DataContext = dataContext;
        }
    }
}
