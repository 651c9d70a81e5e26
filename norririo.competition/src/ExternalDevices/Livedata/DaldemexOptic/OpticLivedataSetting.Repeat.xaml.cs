/*
 * Code-behind for the Optic live-data settings view; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.resources;

namespace norririo.competition.ExternalDevices.Livedata.DaldemexOptic
{
    public partial class OpticLivedataSetting : UserControl
    {
        public OpticLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
