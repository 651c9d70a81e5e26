using System;

namespace AudioVideo.IO.NDI;

/// <summary>
/// Configures how a registered consumer receives decoded frames.
/// </summary>
public sealed class NdiVideoFrameConsumerOptions
{
	/// <summary>
	/// Delivers each decoded frame synchronously on the receiver decode thread.
	/// </summary>
	public static NdiVideoFrameConsumerOptions Direct { get; } = new(NdiVideoFrameConsumerDeliveryMode.Direct);

	/// <summary>
	/// Retains only the most recently decoded pending frame.
	/// </summary>
	public static NdiVideoFrameConsumerOptions LatestOnly { get; } = new(NdiVideoFrameConsumerDeliveryMode.LatestOnly);

	/// <summary>
	/// Creates options for a bounded FIFO pending-frame queue.
	/// </summary>
	/// <param name="capacity">Maximum number of pending frames to retain.</param>
	public static NdiVideoFrameConsumerOptions BoundedQueue(int capacity)
	{
		return new NdiVideoFrameConsumerOptions(NdiVideoFrameConsumerDeliveryMode.BoundedQueue, capacity);
	}

	/// <summary>
	/// Initializes consumer delivery options.
	/// </summary>
	/// <param name="deliveryMode">The pending-frame delivery policy.</param>
	/// <param name="capacity">The pending-frame capacity for queued delivery.</param>
	/// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="capacity"/> is less than one.</exception>
	public NdiVideoFrameConsumerOptions(NdiVideoFrameConsumerDeliveryMode deliveryMode, int capacity = 1)
	{
		// A capacity below one would make the bounded queue drop every frame before adding it, so
		// it is rejected here.
		if (capacity < 1)
		{
			throw new ArgumentOutOfRangeException(nameof(capacity), "Capacity must be greater than zero.");
		}

		DeliveryMode = deliveryMode;
		Capacity = capacity;
	}

	/// <summary>
	/// Gets the pending-frame delivery policy.
	/// </summary>
	public NdiVideoFrameConsumerDeliveryMode DeliveryMode { get; }

	/// <summary>
	/// Gets the maximum number of pending frames retained by queued delivery.
	/// Direct and latest-only delivery always use a capacity of one pending frame.
	/// </summary>
	public int Capacity { get; }
}
