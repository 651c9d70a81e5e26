using System.Windows;
using System.Windows.Controls;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveDistance
{
    /// <summary>
    /// Interaktionslogik für ucHeightCorrection.xaml
    /// </summary>
    public partial class ucHeightCorrection : UserControl
    {
        /// <summary>
        /// Height correction type and device height of a distance device (its DataContext); it only loads the XAML.
        /// </summary>
        public ucHeightCorrection()
        {
            InitializeComponent();
        }
    }
}
