/*
 * Settings control for the DALDEMEX livedata device; it only loads its XAML and takes the device
 * as DataContext.
 */
using System.Windows;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace norririo.competition.ExternalDevices.Livedata.DaldemexOptic
{
    /// <summary>
    /// Interaction logic for OpticLivedataSetting.xaml
    /// </summary>
    public partial class OpticLivedataSetting : System.Windows.Controls.UserControl
    {
        public OpticLivedataSetting()
        {
            InitializeComponent();
        }

    }
}
