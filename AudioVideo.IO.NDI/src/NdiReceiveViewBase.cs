/*
 * A WPF Viewbox that shows NDI video by registering itself as a frame consumer on an
 * NdiVideoFrameHub and handing each frame lease to a subclass through OnFrameReceived. The hub
 * comes from one of two places. AttachFrameHub supplies one explicitly, and SourceName changes
 * then just retarget that hub's receiver. Otherwise a setting of SourceName acquires a lease from
 * NdiSharedReceiverRegistry keyed by the trimmed name. SetFrameHub is the single place that swaps
 * hubs and keeps Receiver and the consumer registration in step, and Dispose unwinds the
 * registration, any owned hub and the shared lease.
 */
using System.Windows.Controls;
using System.Windows;
using System;

namespace AudioVideo.IO.NDI
{
    public abstract class NdiReceiveViewBase : Viewbox, IDisposable, INdiVideoFrameConsumer
    {
        /// <summary>
        /// The key stays private so only SetFrameHub can assign Receiver, which always mirrors the
        /// current hub's receiver.
        /// </summary>
        private static readonly DependencyPropertyKey ReceiverPropertyKey = DependencyProperty.RegisterReadOnly("Receiver",
            typeof(NdiReceiver), typeof(NdiReceiveViewBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ReceiverProperty = ReceiverPropertyKey.DependencyProperty;

        public static readonly DependencyProperty SourceNameProperty = DependencyProperty.Register("SourceName", 
            typeof(string), typeof(NdiReceiveViewBase), new PropertyMetadata(null, OnSourceNameChanged));

        /// <summary>
        /// Handle returned by RegisterConsumer; disposing it stops frame delivery from the current
        /// hub.
        /// </summary>
        private IDisposable? _consumerRegistration;
        private NdiSharedReceiverRegistry.NdiSharedReceiverLease? _sharedReceiverLease;
        /// <summary>
        /// The trimmed name the current lease was acquired for, compared case-insensitively so an
        /// equivalent name keeps the existing lease.
        /// </summary>
        private string? _sharedSourceName;
        private bool _ownsFrameHub;
        private bool _usesSharedReceiver;

        public NdiVideoFrameHub? FrameHub { get; private set; }

        public NdiReceiver Receiver { get { return (NdiReceiver)GetValue(ReceiverProperty); } private set { SetValue(ReceiverPropertyKey, value); } }
        public string? SourceName { get { return (string?)GetValue(SourceNameProperty); } set { SetValue(SourceNameProperty, value); } }

        /// <summary>
        /// The shared lease is dropped first so the explicit hub replaces it;
        /// HandleSourceNameChange then takes the explicit-hub branch and pushes the current
        /// SourceName into that hub's receiver settings.
        /// </summary>
        public void AttachFrameHub(NdiVideoFrameHub frameHub)
        {
            ReleaseSharedReceiver();
            SetFrameHub(frameHub ?? throw new ArgumentNullException(nameof(frameHub)), false);
            HandleSourceNameChange();
        }

        public void OnVideoFrame(VideoFrameContent.VideoFrameContentLease lease)
        {
            // Frames that arrive after disposal are not passed on, so the lease is released here
            // instead.
            if (IsDisposed)
            {
                lease.Dispose();
                return;
            }

            OnFrameReceived(lease);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Receives ownership of the lease, since OnVideoFrame does not dispose it on this path.
        /// </summary>
        protected abstract void OnFrameReceived(VideoFrameContent.VideoFrameContentLease lease);

        /// <summary>
        /// Read only when SetFrameHub registers, so a changed value affects later registrations
        /// only.
        /// </summary>
        protected virtual NdiVideoFrameConsumerOptions ConsumerOptions => NdiVideoFrameConsumerOptions.LatestOnly;

        protected virtual void OnDisposing()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            // Set before teardown so any frame delivered during disposal is dropped by
            // OnVideoFrame.
            IsDisposed = true;
            OnDisposing();

            if (disposing)
            {
                _consumerRegistration?.Dispose();
                _consumerRegistration = null;

                if (_ownsFrameHub)
                    FrameHub?.Dispose();

                ReleaseSharedReceiver();
            }
        }

        protected bool IsDisposed { get; private set; }

        private static void OnSourceNameChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is NdiReceiveViewBase view)
                view.HandleSourceNameChange();
        }

        private void HandleSourceNameChange()
        {
            // Explicit hub: the receiver is renamed in place, and NdiReceiver reacts through its
            // Settings PropertyChanged handler. With no hub, or a shared one, the shared lease is
            // switched.
            if (FrameHub != null && !_usesSharedReceiver)
            {
                if (Receiver?.Settings != null)
                    Receiver.Settings.SourceName = SourceName;

                return;
            }

            UseSharedSource(SourceName);
        }

        private void UseSharedSource(string? sourceName)
        {
            // Example: " Cam 1 " and "cam 1" both normalize to the same key and reuse one lease.
            string? normalizedSourceName = sourceName?.Trim();

            if (_sharedReceiverLease is NdiSharedReceiverRegistry.NdiSharedReceiverLease && string.Equals(_sharedSourceName, normalizedSourceName, StringComparison.OrdinalIgnoreCase))
                return;

            ReleaseSharedReceiver();

            // A blank name leaves the view with no hub, and Receiver becomes null.
            if (string.IsNullOrWhiteSpace(normalizedSourceName))
            {
                SetFrameHub(null, false);
                return;
            }

            _sharedReceiverLease = NdiSharedReceiverRegistry.Acquire(normalizedSourceName);
            _sharedSourceName = normalizedSourceName;
            _usesSharedReceiver = true;

            // Ownership flag is false because the registry lease, not this view, controls the
            // hub's lifetime.
            SetFrameHub(_sharedReceiverLease!.Hub, false);
        }

        private void SetFrameHub(NdiVideoFrameHub? frameHub, bool ownsFrameHub)
        {
            // The old registration is removed before the old hub is disposed or replaced, and only
            // then is the new one registered.
            _consumerRegistration?.Dispose();
            _consumerRegistration = null;

            if (_ownsFrameHub)
                FrameHub?.Dispose();

            FrameHub = frameHub;
            Receiver = FrameHub?.Receiver!;
            _ownsFrameHub = ownsFrameHub;

            if (FrameHub != null)
                _consumerRegistration = FrameHub.RegisterConsumer(this, ConsumerOptions);
        }

        private void ReleaseSharedReceiver()
        {
            if (_sharedReceiverLease == null)
                return;

            _sharedReceiverLease.Dispose();

            _sharedReceiverLease = null;
            _sharedSourceName = null;
            // Cleared so HandleSourceNameChange no longer treats the view as using a shared
            // receiver.
            _usesSharedReceiver = false;
        }
    }
}
