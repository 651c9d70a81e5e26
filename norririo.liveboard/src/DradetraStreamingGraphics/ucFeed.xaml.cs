/*
 * WPF user control that works on the Feed set through its dependency property; its two buttons
 * move the preview to the output or clear the feed, and do nothing while no feed is set.
 */
using DisplayBoard.Communication;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using norririo.liveboard;
using norririo.liveboard.DradetraDisplayBoard;

namespace norririo.liveboard.DradetraStreamingGraphics
{
	public partial class ucFeed : UserControl
	{
		/// <summary>
		/// The default is null, so the control can be created before a feed is bound.
		/// </summary>
		public static readonly DependencyProperty FeedProperty = DependencyProperty.Register("Feed", typeof(Feed), typeof(ucFeed), new PropertyMetadata(null));

		public Feed Feed
		{
			get
			{
				return (Feed)GetValue(FeedProperty);
			}
			set
			{
				SetValue(FeedProperty, value);
			}
		}

		public ucFeed()
		{
			InitializeComponent();
		}

		private void btnShowOnOutput_OnClick(object sender, RoutedEventArgs e)
		{
			Feed?.PreviewToOutput();
		}

		private void btnClearAll_OnClick(object sender, RoutedEventArgs e)
		{
			Feed?.Clear();
		}
	}
}
