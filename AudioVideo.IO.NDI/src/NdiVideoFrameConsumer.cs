using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace AudioVideo.IO.NDI;

/// <summary>
/// Specifies how a decoded video frame is delivered to one consumer.
/// </summary>
public enum NdiVideoFrameConsumerDeliveryMode
{
	/// <summary>
	/// Invokes the consumer on the receiver's own decode thread.
	/// </summary>
	Direct,

	/// <summary>
	/// Keeps only the newest pending frame for the consumer.
	/// </summary>
	LatestOnly,

	/// <summary>
	/// Keeps a small FIFO pending-frame queue, discarding the oldest pending frames when full.
	/// </summary>
	BoundedQueue
}

/// <summary>
/// Owns decoded NDI video frames and individually publishes them to multiple consumers.
/// </summary>
/// <remarks>
/// Every consumer receives its own <see cref="VideoFrameContent"/> retain while that frame is
/// pending. The consumer owns and must dispose the DTO after processing or discarding it.
/// The hub owns the retained master frame and must be disposed to release decode buffers and
/// any final pending DTOs.
/// </remarks>
public sealed class NdiVideoFrameHub : IDisposable
{
	private readonly bool _ownsReceiver;
	private readonly object _consumerLock = new();
	private readonly List<ConsumerRegistration> _consumers = [];
	private bool _disposed;

	/// <summary>
	/// Creates a hub with an internally owned receiver using default settings.
	/// </summary>
	public NdiVideoFrameHub() : this(new NdiReceiver(), ownsReceiver: true)
	{
	}

	/// <summary>
	/// Creates a hub that subscribes to a receiver without taking ownership.
	/// </summary>
	public NdiVideoFrameHub(NdiReceiver receiver, bool ownsReceiver = false)
	{
		Receiver = receiver ?? throw new ArgumentNullException(nameof(receiver));
		_ownsReceiver = ownsReceiver;
		Receiver.VideoFrameReceived += Receiver_VideoFrameReceived;
		Receiver.AudioFrameReceived += Receiver_AudioFrameReceived;
	}

	/// <summary>
	/// Receives an independently owned lease of every decoded video frame. The event handler must
	/// dispose the lease after processing or discarding the frame.
	/// </summary>
	public event Action<VideoFrameContent.VideoFrameContentLease>? VideoFrameReceived;

	/// <summary>
	/// Receives an independently owned lease of every decoded audio frame. The event handler must
	/// dispose the lease after processing or discarding the frame.
	/// </summary>
	public event Action<AudioFrameContent.AudioFrameContentLease>? AudioFrameReceived;

	/// <summary>
	/// Occurs when a consumer throws while accepting or processing a video frame.
	/// Other consumers continue receiving independently owned pending frames.
	/// </summary>
	public event EventHandler<NdiVideoFrameConsumerFaultEventArgs>? ConsumerFaulted;

	/// <summary>
	/// Gets the shared receiver owned or subscribed to by this hub.
	/// </summary>
	public NdiReceiver Receiver { get; }

	/// <summary>
	/// Registers a consumer that must be able to process any delivered frame immediately on the
	/// receiver's decode thread.
	/// </summary>
	public IDisposable RegisterConsumer(INdiVideoFrameConsumer consumer)
	{
		return RegisterConsumer(consumer, NdiVideoFrameConsumerOptions.Direct);
	}

	/// <summary>
	/// Registers a consumer using the specified pending-frame delivery policy.
	/// </summary>
	/// <param name="consumer">The consumer that receives retained frames.</param>
	/// <param name="options">The pending-frame delivery policy for this consumer.</param>
	/// <returns>A disposable registration. Disposing it removes the consumer and releases its pending frames.</returns>
	/// <exception cref="ObjectDisposedException">Thrown when this hub has been disposed.</exception>
	public IDisposable RegisterConsumer(INdiVideoFrameConsumer consumer, NdiVideoFrameConsumerOptions options)
	{
		if (consumer == null)
		{
			throw new ArgumentNullException(nameof(consumer));
		}

		if (options == null)
		{
			throw new ArgumentNullException(nameof(options));
		}

		ConsumerRegistration registration = ConsumerRegistration.Create(this, consumer, options);

		lock (_consumerLock)
		{
			if (_disposed)
			{
				registration.Dispose();
				throw new ObjectDisposedException(ToString());
			}

			_consumers.Add(registration);
		}

		return registration;
	}

	/// <summary>
	/// Starts receiving when the hub owns its receiver.
	/// </summary>
	public void Start()
	{
		Receiver.Start();
	}

	/// <summary>
	/// Stops the owned receiver without disposing consumer registrations.
	/// </summary>
	public void Stop()
	{
		Receiver.Stop();
	}

	private void Receiver_VideoFrameReceived(VideoFrameContent frame)
	{
		try
		{
			// The invocation list is copied so that handlers added or removed during delivery do
			// not affect this frame.
			Action<VideoFrameContent.VideoFrameContentLease>[]? subscribers = VideoFrameReceived?.GetInvocationList()
				.Cast<Action<VideoFrameContent.VideoFrameContentLease>>()
				.ToArray();
			ConsumerRegistration[] consumers;

			lock (_consumerLock)
			{
				// The consumer list is snapshotted under the lock and then used outside it, so
				// consumers can register or unregister while a frame is delivered.
				consumers = _consumers.ToArray();
			}

			if ((subscribers == null || subscribers.Length == 0) && consumers.Length == 0)
			{
				return;
			}

			if (subscribers != null)
			{
				foreach (Action<VideoFrameContent.VideoFrameContentLease> subscriber in subscribers)
				{
					// Each subscriber gets its own retain; a subscriber that throws has its lease
					// disposed here, and one that returns normally keeps ownership.
					VideoFrameContent.VideoFrameContentLease lease = frame.Retain();

					try
					{
						subscriber(lease);
					}
					catch (Exception ex)
					{
						lease.Dispose();
						OnConsumerFaulted(subscriber, ex);
					}
				}
			}

			foreach (ConsumerRegistration consumer in consumers)
			{
				consumer.Enqueue(frame);
			}
		}
		finally
		{
			// The hub's own reference is always released, whether or not anyone was listening,
			// after every consumer has taken its retain.
			frame.Dispose();
		}
	}

	private void Receiver_AudioFrameReceived(AudioFrameContent frame)
	{
		try
		{
			Action<AudioFrameContent.AudioFrameContentLease>[]? subscribers = AudioFrameReceived?.GetInvocationList()
				.Cast<Action<AudioFrameContent.AudioFrameContentLease>>()
				.ToArray();

			if (subscribers == null || subscribers.Length == 0)
			{
				return;
			}

			foreach (Action<AudioFrameContent.AudioFrameContentLease> subscriber in subscribers)
			{
				AudioFrameContent.AudioFrameContentLease lease = frame.Retain();

				try
				{
					subscriber(lease);
				}
				catch (Exception ex)
				{
					lease.Dispose();
					OnConsumerFaulted(subscriber, ex);
				}
			}
		}
		finally
		{
			frame.Dispose();
		}
	}

	public void Dispose()
	{
		if (_disposed)
		{
			return;
		}

		// Unsubscribing first stops new frames arriving before the consumer registrations are torn
		// down.
		Receiver.VideoFrameReceived -= Receiver_VideoFrameReceived;
		Receiver.AudioFrameReceived -= Receiver_AudioFrameReceived;

		ConsumerRegistration[] consumers;
		lock (_consumerLock)
		{
			consumers = _consumers.ToArray();
			_consumers.Clear();
		}

		foreach (ConsumerRegistration consumer in consumers)
		{
			consumer.Dispose();
		}

		if (_ownsReceiver)
		{
			Receiver.Dispose();
		}

		// The flag is set last and is not read under the lock here, so Dispose is not guarded
		// against two threads calling it at the same time.
		_disposed = true;
	}

	private void OnConsumerFaulted(object consumer, Exception exception)
	{
		try
		{
			ConsumerFaulted?.Invoke(this, new NdiVideoFrameConsumerFaultEventArgs(consumer, exception));
		}
		catch
		{
			// A consumer-fault notification must not compromise receiver delivery to other consumers.
		}
	}

	/// <summary>
	/// Called by a registration's Dispose, so removing a consumer also stops future Enqueue calls
	/// from the hub's snapshot.
	/// </summary>
	private void UnregisterConsumer(ConsumerRegistration consumerRegistration)
	{
		lock (_consumerLock)
		{
			_consumers.Remove(consumerRegistration);
		}
	}

	private abstract class ConsumerRegistration : IDisposable
	{
		private NdiVideoFrameHub? _hub;
		private int _disposed;

		public abstract void Enqueue(VideoFrameContent frame);

		protected ConsumerRegistration(NdiVideoFrameHub hub, INdiVideoFrameConsumer consumer)
		{
			_hub = hub;
			Consumer = consumer;
		}

		public static ConsumerRegistration Create(
			NdiVideoFrameHub hub,
			INdiVideoFrameConsumer consumer,
			NdiVideoFrameConsumerOptions options)
		{
			return options.DeliveryMode switch
			{
				NdiVideoFrameConsumerDeliveryMode.Direct => new DirectConsumerRegistration(hub, consumer),
				NdiVideoFrameConsumerDeliveryMode.LatestOnly => new LatestOnlyConsumerRegistration(hub, consumer),
				NdiVideoFrameConsumerDeliveryMode.BoundedQueue => new QueuedConsumerRegistration(hub, consumer, options.Capacity),
				_ => throw new ArgumentOutOfRangeException(nameof(options))
			};
		}

		protected INdiVideoFrameConsumer Consumer { get; }

		protected void InvokeConsumer(VideoFrameContent.VideoFrameContentLease lease)
		{
			try
			{
				Consumer.OnVideoFrame(lease);
			}
			catch (Exception ex)
			{
				// On a throw the consumer is taken not to have kept the lease, so it is released
				// here to avoid leaking the decode buffer.
				lease.Dispose();
				_hub?.OnConsumerFaulted(Consumer, ex);
			}
		}

		public void Dispose()
		{
			// Exchange makes Dispose run once even when the hub and the owner dispose the same
			// registration concurrently.
			if (Interlocked.Exchange(ref _disposed, 1) != 0)
			{
				return;
			}

			_hub?.UnregisterConsumer(this);
			_hub = null;
			DisposeCore();
		}

		protected virtual void DisposeCore()
		{
		}

		protected bool IsDisposed => Volatile.Read(ref _disposed) != 0;
	}

	private sealed class DirectConsumerRegistration : ConsumerRegistration
	{
		public DirectConsumerRegistration(NdiVideoFrameHub hub, INdiVideoFrameConsumer consumer) : base(hub, consumer)
		{
		}

		public override void Enqueue(VideoFrameContent frame)
		{
			if (IsDisposed)
			{
				return;
			}

			InvokeConsumer(frame.Retain());
		}
	}

	private abstract class WorkerConsumerRegistration : ConsumerRegistration
	{
		private readonly Thread _workerThread;
		private readonly AutoResetEvent _frameAvailable = new(false);

		protected WorkerConsumerRegistration(NdiVideoFrameHub hub, INdiVideoFrameConsumer consumer) : base(hub, consumer)
		{
			_workerThread = new Thread(WorkerThreadProc)
			{
				IsBackground = true,
				Name = "NdiVideoFrameConsumer"
			};
			_workerThread.Start();
		}

		protected abstract VideoFrameContent.VideoFrameContentLease? TakeFrame();

		protected void SignalWorker()
		{
			try
			{
				_frameAvailable.Set();
			}
			catch (ObjectDisposedException)
			{
				// The registration was disposed concurrently; there is no worker left to wake.
			}
		}

		protected override void DisposeCore()
		{
			_frameAvailable.Set();

			// A consumer callback may dispose its own registration on the worker thread; joining
			// from that thread would deadlock.
			if (!ReferenceEquals(Thread.CurrentThread, _workerThread))
			{
				_workerThread.Join();
			}

			_frameAvailable.Dispose();
		}

		private void WorkerThreadProc()
		{
			// The event is also set on dispose, so the wait wakes up and the loop can see
			// IsDisposed and exit.
			while (!IsDisposed)
			{
				_frameAvailable.WaitOne();

				VideoFrameContent.VideoFrameContentLease? lease;

				while ((lease = TakeFrame()) != null)
				{
					InvokeConsumer(lease);
				}
			}

			VideoFrameContent.VideoFrameContentLease? remainingLease;

			// Frames enqueued while the loop was exiting are released rather than delivered.
			while ((remainingLease = TakeFrame()) != null)
			{
				remainingLease.Dispose();
			}
		}
	}

	private sealed class LatestOnlyConsumerRegistration : WorkerConsumerRegistration
	{
		private VideoFrameContent.VideoFrameContentLease? _latestFrameLease;

		public LatestOnlyConsumerRegistration(NdiVideoFrameHub hub, INdiVideoFrameConsumer consumer) : base(hub, consumer)
		{
		}

		public override void Enqueue(VideoFrameContent frame)
		{
			if (IsDisposed)
			{
				return;
			}

			// IsDisposed is checked again after Retain, because Dispose may have drained pending
			// frames in between; a lease added now would never be released.
			VideoFrameContent.VideoFrameContentLease lease = frame.Retain();

			if (IsDisposed)
			{
				lease.Dispose();
				return;
			}

			// Swapping in the new lease and disposing the old one keeps at most one pending frame,
			// dropping the stale one.
			Interlocked.Exchange(ref _latestFrameLease, lease)?.Dispose();

			if (IsDisposed)
			{
				Interlocked.Exchange(ref _latestFrameLease, null)?.Dispose();
				return;
			}

			SignalWorker();
		}

		protected override VideoFrameContent.VideoFrameContentLease? TakeFrame()
		{
			return Interlocked.Exchange(ref _latestFrameLease, null);
		}

		protected override void DisposeCore()
		{
			base.DisposeCore();
			// Runs after the worker has joined, so the swap cannot race with TakeFrame.
			Interlocked.Exchange(ref _latestFrameLease, null)?.Dispose();
		}
	}

	private sealed class QueuedConsumerRegistration : WorkerConsumerRegistration
	{
		private readonly int _capacity;
		private readonly BlockingCollection<VideoFrameContent.VideoFrameContentLease> _queue = new();
		private readonly object _queueLock = new();

		public QueuedConsumerRegistration(NdiVideoFrameHub hub, INdiVideoFrameConsumer consumer, int capacity) : base(hub, consumer)
		{
			_capacity = capacity;
		}

		public override void Enqueue(VideoFrameContent frame)
		{
			if (IsDisposed)
			{
				return;
			}

			VideoFrameContent.VideoFrameContentLease lease = frame.Retain();

			lock (_queueLock)
			{
				if (IsDisposed)
				{
					lease.Dispose();
					return;
				}

				// Drops the oldest pending frames until there is room. For example, with capacity 2
				// and two queued, one frame is dropped before the new one is added.
				while (_queue.Count >= _capacity && _queue.TryTake(out VideoFrameContent.VideoFrameContentLease? overwritten))
				{
					overwritten.Dispose();
				}

				_queue.Add(lease);
			}

			SignalWorker();
		}

		protected override VideoFrameContent.VideoFrameContentLease? TakeFrame()
		{
			if (IsDisposed)
			{
				return null;
			}

			return _queue.TryTake(out VideoFrameContent.VideoFrameContentLease? lease) ? lease : null;
		}

		protected override void DisposeCore()
		{
			base.DisposeCore();

			lock (_queueLock)
			{
				while (_queue.TryTake(out VideoFrameContent.VideoFrameContentLease? lease))
				{
					lease.Dispose();
				}

				_queue.Dispose();
			}
		}
	}
}
