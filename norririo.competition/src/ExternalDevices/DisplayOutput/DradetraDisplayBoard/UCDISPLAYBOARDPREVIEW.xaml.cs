/*
 * Hosts the board preview and exposes the DisplayBoardClient it shows as a dependency property, so
 * the XAML can bind a client in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DisplayBoard.Client;
using norririo.competition.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    /// <summary>
    /// Interaction logic for ucDisplayBoardPreview.xaml
    /// </summary>
    public partial class ucDisplayBoardPreview : UserControl
    {
        public ucDisplayBoardPreview()
        {
            InitializeComponent();
        }

        public DisplayBoardClient DisplayBoardClient
        {
            get { return (DisplayBoardClient)GetValue(DisplayBoardClientProperty); }
            set { SetValue(DisplayBoardClientProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, so the preview has no client until one is set or bound.
        /// </summary>
        public static readonly DependencyProperty DisplayBoardClientProperty =
            DependencyProperty.Register(nameof(DisplayBoardClient), typeof(DisplayBoardClient),
                typeof(ucDisplayBoardPreview), new PropertyMetadata(null));
    }
}
