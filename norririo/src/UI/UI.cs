/*
 * Code-behind for a WPF window and three user controls, each paired with XAML markup that
 * InitializeComponent loads in its constructor. The window only closes itself from a click
 * handler. Two controls each expose one dependency property, an ExtraNames object or a HeatGroup,
 * which starts as null until it is set or bound.
 */
using System.Windows;
using System.Windows.Controls;

using norririo.competition;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdWeather.xaml
    /// </summary>
    public partial class wdWeather : Window
    {
        public wdWeather()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the window with no return value, so a caller opening it with ShowDialog gets no
        /// result set here.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }


    public partial class ucExtraNamesEditor : UserControl
    {
        /// <summary>
        /// Reads and writes go through the registered dependency property, so code and bindings
        /// share one stored value.
        /// </summary>
        public ExtraNames ExtraNames
        {
            get { return (ExtraNames)GetValue(ExtraNamesProperty); }
            set { SetValue(ExtraNamesProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ExtraNames.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ExtraNamesProperty =
            DependencyProperty.Register("ExtraNames", typeof(ExtraNames), typeof(ucExtraNamesEditor), new PropertyMetadata(null));

        public ucExtraNamesEditor()
        {
            InitializeComponent();
        }
    }

    public partial class ucExtraTimesEditor : UserControl
    {
        /// <summary>
        /// Holds null until a caller or binding supplies a HeatGroup, because its metadata default
        /// is null.
        /// </summary>
        public HeatGroup CurrentHeatGroup
        {
            get { return (HeatGroup)GetValue(CurrentHeatGroupProperty); }
            set { SetValue(CurrentHeatGroupProperty, value); }
        }

        public static readonly DependencyProperty CurrentHeatGroupProperty =
            DependencyProperty.Register("CurrentHeatGroup", typeof(HeatGroup), typeof(ucExtraTimesEditor), new PropertyMetadata(null));

        public ucExtraTimesEditor()
        {
            InitializeComponent();
        }
    }

    public partial class ucAllFees : ucNorririoBase
    {
        /// <summary>
        /// Takes its other behaviour from ucNorririoBase and adds only the XAML loaded here.
        /// </summary>
        public ucAllFees()
        {
            InitializeComponent();
        }

    }


}
