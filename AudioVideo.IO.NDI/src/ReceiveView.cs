namespace AudioVideo.IO.NDI;

using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

/// <summary>
/// Displays NDI frames in WPF via an Image control, marshaling to the UI thread.
/// </summary>
public class ReceiveView : NdiReceiveViewBase
{
	private readonly Image _videoSurface;

	public ReceiveView()
	{
		_videoSurface = new Image();
		Child = _videoSurface;
	}

	protected override void OnFrameReceived(VideoFrameContent.VideoFrameContentLease lease)
	{
		// WPF must touch DependencyObjects and create the BitmapSource on the Dispatcher thread.
		// The posted callback owns the lease, so even a disposed-window callback releases it once.
		Dispatcher.BeginInvoke(new Action(() =>
		{
			try
			{
				if (!IsDisposed && _videoSurface != null)
				{
					BitmapSource source = lease.Frame.ToBitmapSource(false);
					_videoSurface.Source = source;
				}
			}
			finally
			{
				lease.Dispose();
			}
		}));
	}
}
