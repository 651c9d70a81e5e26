/*
 * Export window whose only code behaviour is closing with a true DialogResult when submitted, so a
 * ShowDialog caller can tell submit apart from a plain close.
 */
using System.Windows;
using norririo.resources;

namespace norririo.UI.Files
{
    /// <summary>
    /// Interaction logic for wdFileExport.xaml
    /// </summary>
    public partial class wdFileExport : Window
    {
        private bool wasSubmitted = false;

        public wdFileExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes the window and requires it to have been opened with
        /// ShowDialog.
        /// </summary>
        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
