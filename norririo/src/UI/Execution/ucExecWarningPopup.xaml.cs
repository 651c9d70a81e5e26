/*
 * Warning popup control. Clicking its card-check checkbox flags the clicked entry's heat group as
 * having dirty results.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Interaction logic for ucExecWarningPopup.xaml
    /// </summary>
    public partial class ucExecWarningPopup : UserControl
    {
        public ucExecWarningPopup()
        {
            InitializeComponent();
        }

        private void cb_CardCheck_Click(object sender, RoutedEventArgs e)
        {
            // The entry comes from the checkbox's data context. Entries without a heat group are
            // ignored.
            SingleEntry se = (sender as FrameworkElement)?.DataContext as SingleEntry;
            if (se?.HeatGroup == null)
            {
                return;
            }
            se.HeatGroup.hasDirtyResults = true;

        }
    }
}
