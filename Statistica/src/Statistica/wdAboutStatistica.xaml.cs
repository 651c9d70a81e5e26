using System.Windows;

namespace Statistica
{
    /// <summary>
    /// Shows product name, running version and licence holder of the App.
    /// </summary>
    public partial class wdAboutStatistica : Window
    {
        public wdAboutStatistica()
        {
            InitializeComponent();
            DataContext = Application.Current as App;
        }
    }
}
