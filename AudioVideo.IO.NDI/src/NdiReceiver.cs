/*
 * Wraps one native NDI receive instance and turns its captured frames into managed
 * VideoFrameContent and AudioFrameContent events. Start and Stop set IsStarted. Connect builds the
 * native receiver and a background thread that polls recv_capture_v2, and Disconnect stops that
 * thread and destroys the handle. Status-change frames refresh the PTZ, recording and web-control
 * capabilities that gate the PTZ and recording wrappers. An error frame disconnects and queues a
 * thread-pool reconnect whose delay grows until a connect succeeds. Changes to the settings object
 * drive reconnects through its PropertyChanged event, and _connectionLock serializes connect,
 * disconnect and reconnect work.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using NewTek;
using BRARETEC;

namespace AudioVideo.IO.NDI
{
    public class NdiReceiver : SimpleBindableBase, IDisposable
    {
        private NdiReceiverSettings _settings;
        /// <summary>
        /// Native receiver handle; it is zero whenever no connection exists, and every native
        /// wrapper checks it before calling.
        /// </summary>
        protected IntPtr _recvInstancePtr = IntPtr.Zero;
        protected Thread _receiveThread;
        /// <summary>
        /// Loop-exit request for the receive thread, set by Disconnect and reset once the thread is
        /// gone.
        /// </summary>
        protected bool _exitThread;
        private bool _isPtz;
        private bool _canRecord;
        private string _webControlUrl = string.Empty;
        private bool _disposed;
        private bool _isStarted;
        private bool _isConnected;
        private DateTime _lastFrameReceivedAtUtc = DateTime.MinValue;
        private string _lastError = string.Empty;
        /// <summary>
        /// Holds 0 or 1 and is swapped atomically so at most one reconnect is pending at a time.
        /// </summary>
        private int _reconnectScheduled;
        private int _reconnectCount;
        /// <summary>
        /// Zero means no delay has been stored yet, and GetNextReconnectDelayMs then falls back to
        /// the initial delay.
        /// </summary>
        private int _nextReconnectDelayMs;
        /// <summary>
        /// Compared in Connect so that reconnecting to the same source name is a no-op; it starts
        /// as null.
        /// </summary>
        private string _connectedSourceName;
        private readonly object _connectionLock = new object();

        public NdiReceiver() : this(new NdiReceiverSettings()) { }
        public NdiReceiver(NdiReceiverSettings settings)
        {
            // Throws before any state is set if the NDI runtime cannot start.
            EnsureNdiRuntimeInitialized();
            _settings = settings;
            // The field is assigned directly, so no Settings change notification fires;
            // UpdateSettings still subscribes and may auto-start.
            UpdateSettings(null, settings);
        }

        public event Action<VideoFrameContent>? VideoFrameReceived;
        public event Action<AudioFrameContent>? AudioFrameReceived;
        public event Action<Exception>? ReceiveError;
        public event Action<Exception>? ConnectionLost;
        public event Action<int>? ReconnectScheduled;
        public event Action? Reconnected;

        public NdiReceiverSettings Settings
        {
            get { return _settings; }
            set
            {
                // The old instance is captured before SetProperty overwrites the field, and
                // rewiring happens only when the value actually changes.
                NdiReceiverSettings oldSettings = _settings;
                if (SetProperty(ref _settings, value))
                    UpdateSettings(oldSettings, value);
            }
        }

        protected void UpdateSettings(NdiReceiverSettings oldSettings, NdiReceiverSettings newSettings)
        {
            if (oldSettings != null)
                oldSettings.PropertyChanged -= Settings_PropertyChanged;

            if (newSettings != null)
            {
                newSettings.PropertyChanged += Settings_PropertyChanged;

                // Connect returns early when the source name matches the connected one, so
                // swapping in settings with the same source keeps the connection.
                if (IsStarted)
                    Connect();
                else if (newSettings.AutoStart)
                    Start();
            }
            else
            {
                // Null settings disconnect but leave IsStarted as it was.
                Disconnect();
            }
        }

        private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Settings.SourceName))
            {
                if (IsStarted)
                    Connect();
            }
            else if (e.PropertyName == nameof(Settings.ReceiverName))
            {
                // Connect alone would be skipped because the source name is unchanged, so the
                // receiver is torn down first to apply the new name.
                if (IsStarted)
                {
                    Disconnect();
                    Connect();
                }
            }
        }

        [Category("Source Infos")]
        [Description("Does the current source support PTZ functionality?")]
        public bool IsPtz
        {
            get { return _isPtz; }
            protected set { SetProperty(ref _isPtz, value); }
        }

        [Category("Source Infos")]
        [Description("Does the current source support record functionality?")]
        public bool IsRecordingSupported
        {
            get { return _canRecord; }
            protected set { SetProperty(ref _canRecord, value); }
        }

        [Category("Source Infos")]
        [Description("The web control URL for the current device, as a string, or an Empty string if not supported.")]
        public string WebControlUrl
        {
            get { return _webControlUrl; }
            protected set { SetProperty(ref _webControlUrl, value); }
        }
        public bool SetPtzZoom(double value)
        {
            // PTZ wrappers return false without a native call unless the last status change
            // reported PTZ support and a handle exists.
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_zoom(_recvInstancePtr, (float)value);
        }

        public bool SetPtzZoomSpeed(double value)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_zoom_speed(_recvInstancePtr, (float)value);
        }

        public bool SetPtzPanTilt(double pan, double tilt)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_pan_tilt(_recvInstancePtr, (float)pan, (float)tilt);
        }

        public bool SetPtzPanTiltSpeed(double panSpeed, double tiltSpeed)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_pan_tilt_speed(_recvInstancePtr, (float)panSpeed, (float)tiltSpeed);
        }

        public bool PtzStorePreset(int index)
        {
            // Preset slots 0 to 99 are accepted; for example, index 100 returns false.
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero || index < 0 || index > 99)
                return false;

            return NDIlib.recv_ptz_store_preset(_recvInstancePtr, index);
        }

        public bool PtzRecallPreset(int index, double speed)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero || index < 0 || index > 99)
                return false;

            return NDIlib.recv_ptz_recall_preset(_recvInstancePtr, index, (float)speed);
        }

        public bool PtzAutoFocus()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_auto_focus(_recvInstancePtr);
        }

        public bool SetPtzFocusSpeed(double speed)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_focus_speed(_recvInstancePtr, (float)speed);
        }

        public bool PtzWhiteBalanceAuto()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_white_balance_auto(_recvInstancePtr);
        }

        public bool PtzWhiteBalanceIndoor()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_white_balance_indoor(_recvInstancePtr);
        }

        public bool PtzWhiteBalanceOutdoor()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_white_balance_outdoor(_recvInstancePtr);
        }

        public bool PtzWhiteBalanceOneShot()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_white_balance_oneshot(_recvInstancePtr);
        }

        public bool PtzWhiteBalanceManual(double red, double blue)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_white_balance_manual(_recvInstancePtr, (float)red, (float)blue);
        }

        public bool PtzExposureAuto()
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_exposure_auto(_recvInstancePtr);
        }

        public bool PtzExposureManual(double level)
        {
            if (!_isPtz || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_ptz_exposure_manual(_recvInstancePtr, (float)level);
        }

        public bool RecordingStart(string filenameHint = "")
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return false;

            bool result = false;
            // An empty hint passes a null pointer; otherwise a UTF-8 copy is allocated and freed
            // after the call.
            if (string.IsNullOrEmpty(filenameHint))
            {
                result = NDIlib.recv_recording_start(_recvInstancePtr, IntPtr.Zero);
            }
            else
            {
                IntPtr pFilenameHint = NewTek.NDI.UTF.StringToUtf8(filenameHint);
                result = NDIlib.recv_recording_start(_recvInstancePtr, pFilenameHint);
                Marshal.FreeHGlobal(pFilenameHint);
            }
            return result;
        }

        public bool RecordingStop()
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_recording_stop(_recvInstancePtr);
        }

        public bool RecordingSetAudioLevel(double level)
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_recording_set_audio_level(_recvInstancePtr, (float)level);
        }

        public bool IsRecording()
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_recording_is_recording(_recvInstancePtr);
        }

        public string GetRecordingFilename()
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return string.Empty;

            IntPtr filename = NDIlib.recv_recording_get_filename(_recvInstancePtr);
            if (filename == IntPtr.Zero)
                return string.Empty;

            string result = NewTek.NDI.UTF.Utf8ToString(filename);
            // Native strings are copied to managed memory first and then returned to the same
            // receive instance.
            NDIlib.recv_free_string(_recvInstancePtr, filename);
            return result;
        }

        public string GetRecordingError()
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return string.Empty;

            IntPtr filename = NDIlib.recv_recording_get_error(_recvInstancePtr);
            if (filename == IntPtr.Zero)
                return string.Empty;

            string result = NewTek.NDI.UTF.Utf8ToString(filename);
            NDIlib.recv_free_string(_recvInstancePtr, filename);
            return result;
        }

        public bool GetRecordingTimes(ref NDIlib.recv_recording_time_t recordingTimes)
        {
            if (!_canRecord || _recvInstancePtr == IntPtr.Zero)
                return false;

            return NDIlib.recv_recording_get_times(_recvInstancePtr, ref recordingTimes);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NdiReceiver()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the explicit dispose path stops the receive thread; the finalizer path
                    // just destroys the handle.
                    Stop();
                }
                if (_recvInstancePtr != IntPtr.Zero)
                {
                    NDIlib.recv_destroy(_recvInstancePtr);
                    _recvInstancePtr = IntPtr.Zero;
                }

                // shutdown NDI
                NDIlib.destroy();

                _disposed = true;
            }
        }

        public bool IsStarted
        {
            get { return _isStarted; }
            protected set { SetProperty(ref _isStarted, value); }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            protected set { SetProperty(ref _isConnected, value); }
        }

        public DateTime LastFrameReceivedAtUtc
        {
            get { return _lastFrameReceivedAtUtc; }
            protected set { SetProperty(ref _lastFrameReceivedAtUtc, value); }
        }

        public string LastError
        {
            get { return _lastError; }
            protected set { SetProperty(ref _lastError, value); }
        }

        public int ReconnectCount
        {
            get { return _reconnectCount; }
            protected set { SetProperty(ref _reconnectCount, value); }
        }

        public void Start()
        {
            // A second Start is ignored; Stop always disconnects, even when not started.
            if (IsStarted)
                return;

            IsStarted = true;
            Connect();
        }

        public void Stop()
        {
            IsStarted = false;
            Disconnect();
        }

        public string ConnectedSourceName
        {
            get { return _connectedSourceName; }
            protected set { SetProperty(ref _connectedSourceName, value); }
        }

        private static void EnsureNdiRuntimeInitialized()
        {
            if (!NDIlib.initialize())
            {
                // Separates an unsupported CPU from any other initialization failure.
                if (!NDIlib.is_supported_CPU())
                    throw new PlatformNotSupportedException("CPU incompatible with NDI.");

                throw new InvalidOperationException("Unable to initialize NDI.");
            }
        }

        private void Connect()
        {
            lock (_connectionLock)
            {
                var sourceName = Settings?.SourceName;
                // Example: a fresh receiver with default empty SourceName has null here, so it
                // disconnects and returns. Afterwards the name is "", and later calls with ""
                // return immediately.
                if (ConnectedSourceName == sourceName)
                    return;

                Disconnect();

                if (string.IsNullOrEmpty(sourceName))
                    return;

                // Thrown after Disconnect has run, so the receiver is left disconnected; the lock
                // statement still releases the lock.
                if (string.IsNullOrEmpty(Settings?.ReceiverName))
                    throw new ArgumentException($"{nameof(Settings.ReceiverName)} can not be null or empty.", nameof(Settings.ReceiverName));

                var source = new NDIlib.source_t
                {
                    p_ndi_name = NewTek.NDI.UTF.StringToUtf8(sourceName)
                };

                // Frames are requested as 8-bit BGRX/BGRA, at full bandwidth, and without separate
                // fields.
                var recvCreateSettings = new NDIlib.recv_create_v3_t
                {
                    source_to_connect_to = source,
                    color_format = NDIlib.recv_color_format_e.recv_color_format_BGRX_BGRA,
                    bandwidth = NDIlib.recv_bandwidth_e.recv_bandwidth_highest,
                    allow_video_fields = false,
                    p_ndi_recv_name = NewTek.NDI.UTF.StringToUtf8(Settings!.ReceiverName!)
                };

                _recvInstancePtr = NDIlib.recv_create_v3(ref recvCreateSettings);

                // Both UTF-8 buffers are freed right after the create call, whether or not it
                // succeeded.
                Marshal.FreeHGlobal(source.p_ndi_name);
                Marshal.FreeHGlobal(recvCreateSettings.p_ndi_recv_name);

                if (_recvInstancePtr != IntPtr.Zero)
                {
                    // The thread starts only after _recvInstancePtr is set, because its loop exits
                    // at once on a zero handle.
                    _receiveThread = new Thread(ReceiveThreadProc) { IsBackground = true, Name = "NdiReceiveThread" };
                    _receiveThread.Start();
                    ConnectedSourceName = sourceName;
                    IsConnected = true;
                    LastError = string.Empty;
                    // On success, any pending-reconnect mark is cleared and the delay is reset, so
                    // the next failure backs off from the initial delay again. Reconnected also
                    // fires on the very first connect, with the lock held.
                    Interlocked.Exchange(ref _reconnectScheduled, 0);
                    ResetReconnectDelay();
                    Reconnected?.Invoke();
                }
                else
                {
                    IsConnected = false;
                    LastError = "Failed to create NDI receive instance.";
                }
            }
        }

        private void Disconnect()
        {
            // The receive thread stops waiting for the lock once the holder asks it to exit,
            // because that holder is joining it and tears everything down itself.
            if (ReferenceEquals(Thread.CurrentThread, _receiveThread))
            {
                while (!Monitor.TryEnter(_connectionLock))
                {
                    if (Volatile.Read(ref _exitThread))
                        return;
                    Thread.Yield();
                }
            }
            else
            {
                // Monitor is reentrant, so Connect, which already holds the lock, can call
                // Disconnect here.
                Monitor.Enter(_connectionLock);
            }

            try
            {
                // Tally is cleared while the handle is still valid.
                SetTallyIndicators(false, false);
                if (_receiveThread != null)
                {
                    _exitThread = true;
                    // When Disconnect runs on the receive thread, through HandleReceiveError, the
                    // thread cannot join itself and instead returns out of its loop afterwards.
                    if (!ReferenceEquals(Thread.CurrentThread, _receiveThread))
                        _receiveThread.Join();
                }
                _receiveThread = null;
                // Reset so the next receive thread's loop can run.
                _exitThread = false;

                if (_recvInstancePtr != IntPtr.Zero)
                    NDIlib.recv_destroy(_recvInstancePtr);

                _recvInstancePtr = IntPtr.Zero;
                IsConnected = false;
                IsPtz = false;
                IsRecordingSupported = false;
                WebControlUrl = string.Empty;
                ConnectedSourceName = string.Empty;
            }
            finally
            {
                Monitor.Exit(_connectionLock);
            }
        }

        private void SetTallyIndicators(bool onProgram, bool onPreview)
        {
            if (_recvInstancePtr != IntPtr.Zero)
            {
                var t = new NDIlib.tally_t
                {
                    on_program = onProgram,
                    on_preview = onPreview
                };
                NDIlib.recv_set_tally(_recvInstancePtr, ref t);
            }
        }

        private void ReceiveThreadProc()
        {
            // Each pass waits up to ReceiveTimeoutMs, or 1000 without settings, so an exit request
            // is noticed within that time. Frames not forwarded are freed here, and forwarded ones
            // are freed in the finally blocks of the OnNdi*Received methods.
            while (!_exitThread && _recvInstancePtr != IntPtr.Zero)
            {
                NDIlib.video_frame_v2_t videoFrame = new NDIlib.video_frame_v2_t();
                NDIlib.audio_frame_v2_t audioFrame = new NDIlib.audio_frame_v2_t();
                NDIlib.metadata_frame_t metadataFrame = new NDIlib.metadata_frame_t();

                uint timeoutMs = (uint)(Settings?.ReceiveTimeoutMs ?? 1000);

                switch (NDIlib.recv_capture_v2(_recvInstancePtr, ref videoFrame, ref audioFrame, ref metadataFrame, timeoutMs))
                {
                    case NDIlib.frame_type_e.frame_type_video:
                        if (Settings == null || !Settings.IsVideoEnabled || videoFrame.p_data == IntPtr.Zero)
                        {
                            NDIlib.recv_free_video_v2(_recvInstancePtr, ref videoFrame);
                        }
                        else
                        {
                            int height = videoFrame.yres;
                            int width = videoFrame.xres;
                            int stride = videoFrame.line_stride_in_bytes;
                            // Buffer size is rows times stride; for example, 1080 × 7680 bytes
                            // (1920 pixels × 4 bytes) gives 8,294,400 bytes.
                            int size = height * stride;

                            OnNdiVideoFrameReceived(videoFrame, width, height, stride, size, videoFrame.picture_aspect_ratio);
                        }
                        break;
                    case NDIlib.frame_type_e.frame_type_audio:
                        if (Settings == null || !Settings.IsAudioEnabled || audioFrame.p_data == IntPtr.Zero || audioFrame.no_samples == 0)
                        {
                            NDIlib.recv_free_audio_v2(_recvInstancePtr, ref audioFrame);
                        }
                        else
                        {
                            OnNdiAudioFrameReceived(audioFrame);
                        }
                        break;
                    case NDIlib.frame_type_e.frame_type_metadata:
                        NDIlib.recv_free_metadata(_recvInstancePtr, ref metadataFrame);
                        break;
                    case NDIlib.frame_type_e.frame_type_status_change:
                        // These flags gate the PTZ and recording wrappers above.
                        IsPtz = NDIlib.recv_ptz_is_supported(_recvInstancePtr);
                        IsRecordingSupported = NDIlib.recv_recording_is_supported(_recvInstancePtr);
                        IntPtr webUrl = NDIlib.recv_get_web_control(_recvInstancePtr);
                        if (webUrl == IntPtr.Zero)
                        {
                            WebControlUrl = string.Empty;
                        }
                        else
                        {
                            WebControlUrl = NewTek.NDI.UTF.Utf8ToString(webUrl);
                            NDIlib.recv_free_string(_recvInstancePtr, webUrl);
                        }
                        break;
                    case NDIlib.frame_type_e.frame_type_error:
                        HandleReceiveError(new InvalidOperationException("NDI receive error."));
                        // Returning ends this thread, because Disconnect on the receive thread
                        // does not join it.
                        return;
                }
            }
        }

        /// <summary>
        /// Runs on the receive thread. Handler exceptions are swallowed so a failing subscriber
        /// cannot stop the disconnect and reconnect steps, and a reconnect is queued only if the
        /// receiver is still started with a non-blank source.
        /// </summary>
        private void HandleReceiveError(Exception exception)
        {
            LastError = exception.Message;
            IsConnected = false;

            try
            {
                ConnectionLost?.Invoke(exception);
                ReceiveError?.Invoke(exception);
            }
            catch
            {
            }

            Disconnect();

            if (!IsStarted || string.IsNullOrWhiteSpace(Settings?.SourceName))
                return;

            ScheduleReconnect();
        }

        private void ScheduleReconnect()
        {
            // A second failure while a reconnect is pending is ignored here.
            if (Interlocked.Exchange(ref _reconnectScheduled, 1) != 0)
                return;

            int delayMs = GetNextReconnectDelayMs();

            try
            {
                ReconnectScheduled?.Invoke(delayMs);
            }
            catch
            {
            }

            ThreadPool.QueueUserWorkItem(_ =>
            {
                // Sleeps without the lock, then rechecks the conditions under the lock, since Stop
                // or a source change may have happened during the wait.
                Thread.Sleep(delayMs);

                lock (_connectionLock)
                {
                    if (!IsStarted || string.IsNullOrWhiteSpace(Settings?.SourceName))
                    {
                        Interlocked.Exchange(ref _reconnectScheduled, 0);
                        return;
                    }

                    ReconnectCount++;
                    // Cleared before Connect so the retry path below can queue the next attempt.
                    Interlocked.Exchange(ref _reconnectScheduled, 0);
                    try
                    {
                        Connect();
                    }
                    catch (Exception ex)
                    {
                        // Connect can throw, for example on an empty ReceiverName; the message is
                        // kept and the retry below still runs.
                        LastError = ex.Message;
                    }

                    if (!IsConnected && IsStarted && !string.IsNullOrWhiteSpace(Settings?.SourceName))
                    {
                        IncreaseReconnectDelay();
                        ScheduleReconnect();
                    }
                }
            });
        }

        private int GetNextReconnectDelayMs()
        {
            int initialDelayMs = Settings?.ReconnectInitialDelayMs ?? 500;
            int currentDelayMs = Volatile.Read(ref _nextReconnectDelayMs);
            // A stored delay wins; before any has been stored, the initial delay (500 ms without
            // settings) is used.
            return currentDelayMs > 0 ? currentDelayMs : initialDelayMs;
        }

        private void IncreaseReconnectDelay()
        {
            int currentDelayMs = GetNextReconnectDelayMs();
            int maxDelayMs = Settings?.ReconnectMaxDelayMs ?? 5000;
            // Doubling capped at the maximum. Example: with initial 500 and max 5000, the delays
            // run 500, 1000, 2000, 4000, then 5000 from then on.
            int nextDelayMs = Math.Min(maxDelayMs, Math.Max(currentDelayMs + 50, currentDelayMs * 2));
            Volatile.Write(ref _nextReconnectDelayMs, nextDelayMs);
        }

        private void ResetReconnectDelay()
        {
            // Called after each successful connect, so back-off restarts from the initial delay.
            Volatile.Write(ref _nextReconnectDelayMs, Settings?.ReconnectInitialDelayMs ?? 500);
        }

        public virtual void OnNdiVideoFrameReceived(NDIlib.video_frame_v2_t videoFrame, int width, int height, int stride, int size, float aspectRatio)
        {
            try
            {
                // A managed copy is made so the native frame can be freed in finally whatever the
                // subscribers do with the copy. The callback runs on the receive thread and takes
                // ownership of the copy; with no subscriber the copy is disposed at once.
                var frame = VideoFrameContent.GetCopy(videoFrame.p_data, width, height, stride);
                frame.Metadata = new VideoFrameMetadata
                {
                    SourceName = ConnectedSourceName,
                    ReceivedAtUtc = DateTime.UtcNow,
                    Timecode = videoFrame.timecode,
                    Timestamp = videoFrame.timestamp,
                    FrameRateNumerator = videoFrame.frame_rate_N,
                    FrameRateDenominator = videoFrame.frame_rate_D,
                    PictureAspectRatio = videoFrame.picture_aspect_ratio,
                    FrameFormatType = videoFrame.frame_format_type.ToString()
                };

                LastFrameReceivedAtUtc = frame.Metadata.ReceivedAtUtc;

                var callback = VideoFrameReceived;
                if (callback == null)
                    frame.Dispose();
                else
                    callback(frame);
            }
            finally
            {
                // The native frame is freed only while a handle is still set.
                if (_recvInstancePtr != IntPtr.Zero)
                    NDIlib.recv_free_video_v2(_recvInstancePtr, ref videoFrame);
            }
        }

        public virtual void OnNdiAudioFrameReceived(NDIlib.audio_frame_v2_t audioFrame)
        {
            try
            {
                var frame = AudioFrameContent.GetCopy(audioFrame.p_data, audioFrame.sample_rate, audioFrame.no_channels, audioFrame.no_samples, audioFrame.channel_stride_in_bytes);
                // A null copy returns early, and the finally block still frees the native frame.
                if (frame == null)
                    return;

                frame.SourceName = ConnectedSourceName;
                frame.ReceivedAtUtc = DateTime.UtcNow;
                frame.Timecode = audioFrame.timecode;
                frame.Timestamp = audioFrame.timestamp;

                var callback = AudioFrameReceived;
                if (callback == null)
                    frame.Dispose();
                else
                    callback(frame);
            }
            finally
            {
                if (_recvInstancePtr != IntPtr.Zero)
                    NDIlib.recv_free_audio_v2(_recvInstancePtr, ref audioFrame);
            }
        }
    }
}
