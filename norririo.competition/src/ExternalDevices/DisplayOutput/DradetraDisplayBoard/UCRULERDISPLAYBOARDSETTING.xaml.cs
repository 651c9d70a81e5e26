/*
 * A settings panel for the ruler board. The constructor loads the XAML and then binds it to the
 * given object through DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition.Converter;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    /// <summary>
    /// Interaction logic for ucRulerDisplayBoardSetting.xaml
    /// </summary>
    public partial class ucRulerDisplayBoardSetting : UserControl
    {
        public ucRulerDisplayBoardSetting(object dataContext)
        {
            InitializeComponent();
            base.DataContext = dataContext;
        }
    }
}
