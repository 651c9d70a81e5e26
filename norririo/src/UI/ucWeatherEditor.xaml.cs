/*
 * Code-behind for a weather editor control derived from ucNorririoBase; it only loads its XAML,
 * and its Loaded and Unloaded handlers are empty.
 */
using norririo.competition;
using System.Windows;
using System.Windows.Controls;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucWeatherEditor.xaml
    /// </summary>
    public partial class ucWeatherEditor : ucNorririoBase
    {
        public ucWeatherEditor()
        {
            InitializeComponent();
        }

        

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {


        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
