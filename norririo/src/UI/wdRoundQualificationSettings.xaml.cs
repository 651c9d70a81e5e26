/*
 * Dialog that hosts a round qualification settings control and passes it the Round set on the
 * window. Save and close calls the control's Save before closing, while cancel closes without
 * saving.
 */
using System.ComponentModel;
using System.Windows;
using norririo.competition;




namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for wdRoundQualificationSettings.xaml
    /// </summary>
    public partial class wdRoundQualificationSettings : Window
    {
        private Round _round;

        
        // =============================================================================================================
        // c-tor
        // =============================================================================================================
        
        public wdRoundQualificationSettings()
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
                // The round is forwarded straight to the hosted control, which does the editing;
                // the window only keeps the reference.
                _round = value;
                ucroundqualificationsettings.Round = _round;
            }
        }
        
        
        // =============================================================================================================
        // Eventhandling
        // =============================================================================================================

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Save runs before Close, so the hosted control stores its edits while the window is
            // still open.
            ucroundqualificationsettings.Save();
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
