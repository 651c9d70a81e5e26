using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.Converter;
using norririo.resources.Helper;

namespace norririo.UI.Execution.ExecutionGrid.HeaderElements
{
    /// <summary>
    /// Interaction logic for ucExecLeftHeader.xaml
    /// </summary>
    public partial class ucExecLeftHeader : UserControl
    {
        /// <summary>
        /// The heat's name and, for runs with wind, the heat's wind.
        /// </summary>
        public ucExecLeftHeader()
        {
            InitializeComponent();
            tb_Wind.SetBinding(TextBox.TextProperty, new Binding(nameof(HeatGroup.Wind))
            {
                Converter = new DoubleToWindConverter(), ConverterParameter = tb_Wind, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus
            });
            DataContextChanged += (s, e) =>
            {
                var ev = (DataContext as HeatGroup)?.Round?.Event;
                sp_Wind.Visibility = ev != null && ev.Wind && ev.Type.isRun() ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        /// <summary>The heat's wind goes out with its results.</summary>
        private void tb_Wind_LostFocus(object sender, RoutedEventArgs e)
        {
            if (DataContext is HeatGroup hg)
                hg.hasDirtyResults = true;
        }
    }
}
