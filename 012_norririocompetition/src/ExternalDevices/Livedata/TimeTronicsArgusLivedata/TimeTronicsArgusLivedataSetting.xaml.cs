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
        /// Has no controls of its own; the device sets it as its settings view with itself as
        /// DataContext.
        /// </summary>
        public TimeTronicsArgusLivedataSetting()
        {
            InitializeComponent();
        }
    }
}
