/*
 * Dialog window that exposes an Entry as a dependency property, so its XAML can bind to the entry
 * the caller sets. The close button simply closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.competition;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Interaktionslogik für wdApplyRule.xaml
    /// </summary>
    public partial class wdApplyRule : Window
    {
        /// <summary>
        /// Registered without metadata, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty EntryProperty = DependencyProperty.Register(nameof(Entry), typeof(Entry), typeof(wdApplyRule));
        public Entry Entry
        {
            get { return (Entry)GetValue(EntryProperty); }
            set { SetValue(EntryProperty, value); }
        }

        public wdApplyRule()
        {
            InitializeComponent();
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
