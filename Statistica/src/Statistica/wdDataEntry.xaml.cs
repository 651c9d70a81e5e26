/*
 * Code-behind for a data-entry window; it only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Statistica
{
    /// <summary>
    /// Interaktionslogik für wdDataEntry.xaml
    /// </summary>
    public partial class wdDataEntry : Window
    {
        public wdDataEntry()
        {
            InitializeComponent();
        }
    }
}
