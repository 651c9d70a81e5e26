/*
 * Code-behind for the Topcon settings view; the constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.TopconLivedistance
{
	/// <summary>
	/// Interaktionslogik für TopconLivedistanceSetting.xaml
	/// </summary>
	public partial class TopconLivedistanceSetting : UserControl
	{
		public TopconLivedistanceSetting()
		{
			this.InitializeComponent();
		}
	}
}
