/*
 * Shows fee details for one Competitor and, on save, writes pending database changes before
 * closing.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Interaction logic for wdFeeExplainer.xaml
    /// </summary>
    public partial class wdFeeExplainer : Window
    {
        public static readonly DependencyProperty CompetitorProperty =
          DependencyProperty.Register("Competitor", typeof(Competitor), typeof(wdFeeExplainer),
          new PropertyMetadata(null));



        public Competitor Competitor
        {
            get { return (Competitor)this.GetValue(CompetitorProperty); }
            set { this.SetValue(CompetitorProperty, value); }
        }

        private readonly IDatabaseHost DatabaseHost;


        public wdFeeExplainer()
        {
            // Looked up once from the running application; if the application does not implement
            // IDatabaseHost, the field stays null.
            DatabaseHost = Application.Current  as IDatabaseHost;
            InitializeComponent();
        }


        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // A null host or DataBase skips the save without error, and the window closes either
            // way.
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            this.Close();
        }
    }
}
