/*
 * Code-behind for the RaceResult 5000 sender settings view; it only loads the XAML, and the sender
 * device sets the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.Transponder.RaceResult5000Sender {
	/// <summary>
	/// Interaction logic for RaceResult5000PassingSenderSetting.xaml
	/// </summary>
	public partial class RaceResult5000PassingSenderSetting : UserControl {
		public RaceResult5000PassingSenderSetting() 
        {			
            this.InitializeComponent();
		}
	}
}
