using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.LeicaGSIPolarLivedistance
{
    /// <summary>
    /// Settings view of LeicaGSIPolar2Livedistance (height correction); the device sets itself as
    /// DataContext.
    /// </summary>
    public partial class ucLeicaGSIPolarLivedistance : UserControl
    {
        public ucLeicaGSIPolarLivedistance()
        {
            InitializeComponent();
        }
    }
}
