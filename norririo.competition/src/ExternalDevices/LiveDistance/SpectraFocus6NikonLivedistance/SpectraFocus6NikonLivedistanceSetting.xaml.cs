using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.SpectraFocus6NikonLivedistance
{
	/// <summary>
	/// Interaktionslogik für SpectraFocus6NikonLivedistanceSetting.xaml
	/// </summary>
	public partial class SpectraFocus6NikonLivedistanceSetting : UserControl
	{
		/// <summary>
		/// Code-behind for the Spectra Focus6 Nikon settings view; its constructor only loads the
		/// XAML content.
		/// </summary>
		public SpectraFocus6NikonLivedistanceSetting()
		{
			this.InitializeComponent();
		}
	}
}
