/*
 * Editor window for the extra times of one heat group. Its save button writes pending database
 * changes, pushes the current heat group to the network and then closes, while its submit button
 * closes it with a true DialogResult for ShowDialog callers.
 */
using System.Windows;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Extras
{
    /// <summary>
    /// Interaction logic for wdExtraTimesEditor.xaml
    /// </summary>
    public partial class wdExtraTimesEditor : Window
    {
        public IDatabaseHost DatabaseHost
        {
            get { return (IDatabaseHost)GetValue(DatabaseHostProperty); }
            set { SetValue(DatabaseHostProperty, value); }
        }
        public static readonly DependencyProperty DatabaseHostProperty =
            DependencyProperty.Register("IDatabaseHost", typeof(IDatabaseHost), typeof(wdExtraTimesEditor), new PropertyMetadata(null));

        /// <summary>
        /// Heat group that is sent to the network after saving; when null, only the database save
        /// happens.
        /// </summary>
        public HeatGroup CurrentHeatGroup
        {
            get { return (HeatGroup)GetValue(CurrentHeatGroupProperty); }
            set { SetValue(CurrentHeatGroupProperty, value); }
        }
        public static readonly DependencyProperty CurrentHeatGroupProperty =
            DependencyProperty.Register("CurrentHeatGroup", typeof(HeatGroup), typeof(wdExtraTimesEditor), new PropertyMetadata(null));

        public wdExtraTimesEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: changes are written to the database before the heat group is sent, and
        /// the window closes last. A null host or heat group skips that step only.
        /// </summary>
        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            CurrentHeatGroup?.SendToNetwork(false);
            Close();
        }

        /// <summary>
        /// Closes the window with a true result; valid only when it was shown with ShowDialog.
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
