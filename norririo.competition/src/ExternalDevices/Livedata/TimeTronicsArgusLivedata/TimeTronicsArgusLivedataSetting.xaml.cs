using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livedata.TimeTronicsArgusLivedata
{
    /// <summary>
    /// Interaction logic for TimeTronicsArgusLivedataSetting.xaml
    /// </summary>
    public partial class TimeTronicsArgusLivedataSetting : UserControl
    {
        /// <summary>
        /// Layout only; the device sets it as its settings view with itself as DataContext.
        /// </summary>
        public TimeTronicsArgusLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
