/*
 * Code-behind for the Spectra Focus6 settings view; the constructor only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.SpectraFocus6Livedistance
{
	/// <summary>
	/// Interaktionslogik für SpectraFocus6LivedistanceSetting.xaml
	/// </summary>
	public partial class SpectraFocus6LivedistanceSetting : UserControl
	{
		public SpectraFocus6LivedistanceSetting()
		{
			this.InitializeComponent();
		}
	}
}
