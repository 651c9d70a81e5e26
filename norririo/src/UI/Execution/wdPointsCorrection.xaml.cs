/*
 * A WPF window that holds an Entry in a dependency property, so its XAML can bind to it, and
 * closes when its close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Interaction logic for wdPointsCorrection.xaml
    /// </summary>
    public partial class wdPointsCorrection : Window
    {
        /// <summary>
        /// Registered with a null default, so Entry reads null until a caller assigns one.
        /// </summary>
        public static readonly DependencyProperty EntryProperty = DependencyProperty.Register("Entry", typeof(Entry), typeof(wdPointsCorrection), new PropertyMetadata(null));

        public Entry Entry
        {
            get
            {
                return (Entry)GetValue(EntryProperty);
            }

            set
            {
                SetValue(EntryProperty, value);
            }
        }

        public wdPointsCorrection()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the window; Entry is left as it is.
            Close();
        }
    }
}
