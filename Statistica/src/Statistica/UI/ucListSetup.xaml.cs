using System.Windows;

namespace Statistica.UI
{
    /// <summary>
    /// List setup panel: the settings of the current performance list, its class groups and its
    /// markings.
    /// </summary>
    public partial class ucListSetup : ucPerformanceBase
    {
        public ucListSetup()
        {
            InitializeComponent();
        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            App.DataBase?.SaveChanges();
        }
    }
}
