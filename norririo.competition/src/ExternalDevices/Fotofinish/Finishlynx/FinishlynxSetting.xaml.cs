/*
 * Settings panel whose DataContext the Finishlynx constructor sets to the device; the constructor
 * here only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Fotofinish.Finishlynx
{
    /// <summary>
    /// Interaction logic for FinishlynxSetting.xaml
    /// </summary>
    public partial class FinishlynxSetting : UserControl
    {
        public FinishlynxSetting()
        {
            InitializeComponent();
        }
    }
}
