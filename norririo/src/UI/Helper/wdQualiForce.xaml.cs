/*
 * Offers three qualification choices and stores a short code for the chosen one in QualiMode
 * before closing. The caller reads QualiMode after the window closes, where null means cancel or a
 * close without any button.
 */
using System.Windows;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Interaktionslogik für wdQualiForce.xaml
    /// </summary>
    public partial class wdQualiForce
    {
        public wdQualiForce()
        {
            QualiMode = null;

            InitializeComponent();
        }

        /// <summary>
        /// Stays null unless one of the three choice buttons was clicked.
        /// </summary>
        public string QualiMode { get; set; }

        private void btn_QualifiedDraw(object sender, RoutedEventArgs e)
        {
            QualiMode = "qD";
            Close();
        }

        private void btn_QualifiedJury(object sender, RoutedEventArgs e)
        {
            QualiMode = "qJ";
            Close();
        }

        private void btn_QualifiedReferee(object sender, RoutedEventArgs e)
        {
            QualiMode = "qR";
            Close();
        }

        private void btn_Cancel(object sender, RoutedEventArgs e)
        {
            QualiMode = null;
            Close();
        }
    }
}
