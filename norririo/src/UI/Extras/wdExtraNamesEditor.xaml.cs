/*
 * Editor window for an ExtraNames object that the caller assigns along with a database host. Its
 * save button writes pending database changes and closes the window, while its submit button
 * closes it with a true DialogResult for a caller waiting on ShowDialog.
 */
using System.Windows;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Extras
{
    /// <summary>
    /// Interaction logic for wdExtraNamesEditor.xaml
    /// </summary>
    public partial class wdExtraNamesEditor : Window
    {
        /// <summary>
        /// Source of the database that the save button writes; if it or its DataBase is null,
        /// saving is skipped and the window still closes.
        /// </summary>
        public IDatabaseHost DatabaseHost
        {
            get { return (IDatabaseHost)GetValue(DatabaseHostProperty); }
            set { SetValue(DatabaseHostProperty, value); }
        }
        public static readonly DependencyProperty DatabaseHostProperty =
            DependencyProperty.Register("IDatabaseHost", typeof(IDatabaseHost), typeof(wdExtraNamesEditor), new PropertyMetadata(null));

        public ExtraNames ExtraNames
        {
            get { return (ExtraNames)GetValue(ExtraNamesProperty); }
            set { SetValue(ExtraNamesProperty, value); }
        }
        public static readonly DependencyProperty ExtraNamesProperty =
            DependencyProperty.Register("ExtraNames", typeof(ExtraNames), typeof(wdExtraNamesEditor), new PropertyMetadata(null));

        public wdExtraNamesEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves before closing; the null-conditional chain means a missing host closes the window
        /// without writing anything.
        /// </summary>
        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            Close();
        }

        /// <summary>
        /// Setting DialogResult closes the window, which is only allowed when it was opened with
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
