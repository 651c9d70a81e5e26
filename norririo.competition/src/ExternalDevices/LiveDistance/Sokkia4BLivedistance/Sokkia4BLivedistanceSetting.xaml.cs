/*
 * Code-behind for the Sokkia 4B settings view; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.Sokkia4BLivedistance
{
	/// <summary>
	/// Interaktionslogik für Sokkia4BLivedistanceSetting.xaml
	/// </summary>
	public partial class Sokkia4BLivedistanceSetting : UserControl
	{
		public Sokkia4BLivedistanceSetting()
		{
			this.InitializeComponent();
		}
	}
}
