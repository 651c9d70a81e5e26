using System.Windows;
using norririo.competition;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Opened from the main menu for the current competition after the database was saved.
    /// </summary>
    public partial class wdToolbox : Window
    {
        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register(nameof(Competition), typeof(Competition), typeof(wdToolbox), new PropertyMetadata(null));

        public wdToolbox()
        {
            InitializeComponent();
        }

        public Competition Competition
        {
            get { return (Competition)GetValue(CompetitionProperty); }
            set { SetValue(CompetitionProperty, value); }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
