/*
 * Dialog that hosts a round settings control for the Round set on the window. Save and close asks
 * the control to Save and then closes, while cancel closes without calling Save.
 */
using System.ComponentModel;
using System.Windows;
using norririo.competition;




namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdRoundSettings.xaml
    /// </summary>
    public partial class wdRoundSettings : Window
    {
        private Round _round;
        // =============================================================================================================
        // c-tor
        // =============================================================================================================
        
        public wdRoundSettings()
        {
            InitializeComponent();
            Closing += WdRoundQualificationSettings_Closing;
        }



        // =============================================================================================================
        // Properties
        // =============================================================================================================

        public Round Round

        {
            get => _round;
            set
            {
                // The round is handed straight to the hosted control, which does the editing and
                // saving; setting it again replaces the control's round.
                _round = value;
                ucroundsettings.Round = _round;
            }
        }
        
        
        // =============================================================================================================
        // Eventhandling
        // =============================================================================================================

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Save is called before Close, while the hosted control is still live.
            ucroundsettings.Save();
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling Save on the hosted control.
            Close();
        }

        private void WdRoundQualificationSettings_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
