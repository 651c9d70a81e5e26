/*
 * Code-behind for the Sokkia 630 settings view; its constructor only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.Sokkia630Livedistance
{
	/// <summary>
	/// Interaktionslogik für Sokkia630LivedistanceSetting.xaml
	/// </summary>
	public partial class Sokkia630LivedistanceSetting : UserControl
	{
		public Sokkia630LivedistanceSetting()
		{
			this.InitializeComponent();
		}
	}
}
