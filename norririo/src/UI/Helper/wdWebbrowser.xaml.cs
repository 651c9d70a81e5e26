/*
 * Window whose code adds only a settable Url string to the components built by
 * InitializeComponent.
 */
using System.Windows;

namespace norririo.UI.Helper
{
	/// <summary>
	/// Interaktionslogik für wdWebbrowser.xaml
	/// </summary>
	public partial class wdWebbrowser : Window
	{
		public wdWebbrowser()
        {
            this.InitializeComponent();
        }

        public string Url { get; set; }        
    }
}
