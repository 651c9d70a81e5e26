/*
 * Bindable receiver configuration with defaults and clamped numeric ranges. NdiReceiver reads
 * these values when it connects, captures and schedules reconnects. It also listens to
 * PropertyChanged on this object, so a change to SourceName or ReceiverName reconnects a started
 * receiver.
 */
using System;
using BRARETEC;
using System.ComponentModel;

namespace AudioVideo.IO.NDI
{
    [Serializable]
    public class NdiReceiverSettings : SimpleBindableBase
    {
        private bool _autoStart;
        private string _receiverName = string.Empty;
        private string _sourceName = string.Empty;
        private bool _audioEnabled = true;
        private bool _videoEnabled = true;
        private float _volume = 1.0F;
        private int _receiveTimeoutMs = 1000;
        private int _reconnectInitialDelayMs = 500;
        private int _reconnectMaxDelayMs = 5000;

        /// <summary>
        /// The constructor routes the defaults through the setters so their clamps apply.
        /// ReceiverName gets a non-empty default, which satisfies the check in NdiReceiver.Connect.
        /// ReconnectMaxDelayMs is set after ReconnectInitialDelayMs because its lower bound reads
        /// that value.
        /// </summary>
        public NdiReceiverSettings()
        {
            AutoStart = false;
            ReceiverName = "Dradetra NDI Receiver";
            IsVideoEnabled = true;
            IsAudioEnabled = true;
            ReceiveTimeoutMs = 1000;
            ReconnectInitialDelayMs = 500;
            ReconnectMaxDelayMs = 5000;
            Volume = 1.0f;
        }

        [Description("Automatically start receiving after creating the receiver or setting the settings object.")]
        public bool AutoStart
        {
            get { return _autoStart; }
            set { SetProperty(ref _autoStart, value); }
        }

        [Category("NDI")]
        [Description("The name of this receiver channel. Required or else an invalid argument exception will be thrown.")]
        public string ReceiverName
        {
            get { return _receiverName; }
            set { SetProperty(ref _receiverName, value); }
        }

        [Category("NDI")]
        [Description("The NDI source to connect to. An empty Name will disconnect.")]
        public string SourceName
        {
            get { return _sourceName; }
            set { SetProperty(ref _sourceName, value); }
        }

        [Category("NDI")]
        [Description("If true (default) received audio will be sent to the default Windows audio playback device.")]
        public bool IsAudioEnabled
        {
            get { return _audioEnabled; }
            set { SetProperty(ref _audioEnabled, value); }
        }

        [Category("NDI")]
        [Description("If true (default) received video will be sent to the screen.")]
        public bool IsVideoEnabled
        {
            get { return _videoEnabled; }
            set { SetProperty(ref _videoEnabled, value); }
        }

        [Category("NDI")]
        [Description("Set or get the current audio volume. Range is 0.0 to 1.0")]
        public float Volume
        {
            get { return _volume; }
            set
            {
                // Clamped to 0..1; for example, 1.5 is stored as 1.0 and -0.2 as 0.0.
                float ratio = Math.Max(0.0f, Math.Min(1.0f, value));
                SetProperty(ref _volume, ratio);
            }
        }

        [Category("NDI")]
        [Description("Timeout in milliseconds used by the receive thread while waiting for frames.")]
        public int ReceiveTimeoutMs
        {
            get { return _receiveTimeoutMs; }
            // Clamped to 50..5000; for example, 10 becomes 50 and 10000 becomes 5000.
            set { SetProperty(ref _receiveTimeoutMs, Math.Max(50, Math.Min(5000, value))); }
        }

        [Category("NDI")]
        [Description("Initial reconnect delay in milliseconds after a receive error.")]
        public int ReconnectInitialDelayMs
        {
            get { return _reconnectInitialDelayMs; }
            // Clamped to 50..60000, which keeps every back-off step in NdiReceiver at 50 ms or
            // more.
            set { SetProperty(ref _reconnectInitialDelayMs, Math.Max(50, Math.Min(60000, value))); }
        }

        [Category("NDI")]
        [Description("Maximum reconnect delay in milliseconds after repeated receive errors.")]
        public int ReconnectMaxDelayMs
        {
            get { return _reconnectMaxDelayMs; }
            // The lower bound is the initial delay at the time of assignment. For example, with an
            // initial delay of 2000, setting 1000 stores 2000. Raising the initial delay later
            // does not raise a stored maximum, and the upper bound is 120000.
            set { SetProperty(ref _reconnectMaxDelayMs, Math.Max(ReconnectInitialDelayMs, Math.Min(120000, value))); }
        }
    }
}
