/*
 * Code-behind for the RaceResult 5000 decoder settings view; it only loads the XAML, and the
 * decoder sets the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.Transponder.RaceResult5000 {
	/// <summary>
	/// Interaction logic for RaceResult5000Setting.xaml
	/// </summary>
	public partial class RaceResult5000Setting : UserControl {
		public RaceResult5000Setting() 
        {			
            this.InitializeComponent();
		}
	}
}
