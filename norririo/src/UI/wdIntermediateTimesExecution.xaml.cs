/*
 * A window for entering intermediate times of one heat group. The group is held in the HeatGroup
 * dependency property, and the window acts as its own DataContext so the XAML can bind to it. The
 * save button only closes the window.
 */
using norririo.competition;
using System.Windows;
using System.Windows.Controls;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdIntermediateTimesExecution.xaml
    /// </summary>
    public partial class wdIntermediateTimesExecution : Window
    {

        /// <summary>
        /// Leaves HeatGroup null and sets no DataContext.
        /// </summary>
        public wdIntermediateTimesExecution()
        {
            InitializeComponent();


        }

        public static readonly DependencyProperty HeatGroupProperty =
         DependencyProperty.Register("HeatGroup", typeof(HeatGroup), typeof(wdIntermediateTimesExecution), new PropertyMetadata(null));
        public HeatGroup HeatGroup
        {
            get { return (HeatGroup)GetValue(HeatGroupProperty); }
            set { SetValue(HeatGroupProperty, value); }
        }
        /// <summary>
        /// Sets the group and DataContext before InitializeComponent, so bindings to HeatGroup find
        /// this instance when the XAML loads.
        /// </summary>
        public wdIntermediateTimesExecution(HeatGroup hg)
        {
            HeatGroup = hg;
            DataContext = this;
            InitializeComponent();
        }


        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
