using System;

namespace AudioVideo.IO.NDI;

/// <summary>
/// Provides information about a non-fatal consumer exception.
/// </summary>
public sealed class NdiVideoFrameConsumerFaultEventArgs(object consumer, Exception exception) : EventArgs
{
	/// <summary>
	/// Gets the consumer that threw the exception. This is the registered consumer for hub
	/// registrations and the event handler for <see cref="NdiVideoFrameHub.VideoFrameReceived"/>.
	/// </summary>
	public object Consumer { get; } = consumer;

	/// <summary>
	/// Gets the exception raised while the consumer accepted or processed a frame.
	/// </summary>
	public Exception Exception { get; } = exception;
}
