/*
 * A WPF control that reads webcam frames through OpenCvSharp with the DirectShow backend, shows
 * them in WebcamImage and keeps the latest frame as a Bitmap for copies and snapshots. The
 * dependency property callbacks copy device, frame size and frame rate into private fields, and
 * restart capture when one changes while capturing. StartCapture opens the device and starts a
 * DispatcherTimer on the UI thread whose ticks replace the stored frame under _frameLock, the same
 * lock that GetCurrentImage and TakeSnapshot take while copying it. Unloading disposes the
 * control, which stops capture and frees the frame. If the native library cannot be called,
 * enumeration returns an empty list and capture never starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DirectShowLib;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using Size = System.Drawing.Size;

namespace norririo.competition.Controls
{
    /// <summary>
    /// Index is the device's position in the DirectShow enumeration, and StartCapture passes it to
    /// VideoCapture as the camera index.
    /// </summary>
    public class WebcamDevice
    {
        public string Name { get; }
        public int Index { get; }

        public WebcamDevice(string name, int index)
        {
            Name = name;
            Index = index;
        }
    }

    public partial class Webcam : UserControl, IDisposable
    {
        // true if the OpenCvSharp native library could be loaded and used.
        private static readonly System.Lazy<bool> _nativeAvailable = new(ProbeNative, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        /// <summary>
        /// The probe runs at most once, even with concurrent callers, and its result is cached, so
        /// a failed load is not retried.
        /// </summary>
        public static bool IsNativeAvailable => _nativeAvailable.Value;

        private static bool ProbeNative()
        {
            try
            {
                // A live API call checks that the native library can actually be called.
                OpenCvSharp.Cv2.GetTickCount();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap creates for each displayed frame.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// Read-only from outside: only the key could change it, and its default is ".mp4".
        /// </summary>
        private static readonly DependencyPropertyKey VideoFileFormatPropertyKey = DependencyProperty.RegisterReadOnly("VideoFileFormat", typeof(string), typeof(Webcam), new PropertyMetadata(".mp4"));

        public string VideoFileFormat => (string)GetValue(VideoFileFormatProperty);

        public static readonly DependencyProperty VideoFileFormatProperty = VideoFileFormatPropertyKey.DependencyProperty;

        public ImageFormat SnapshotFormat
        {
            get => (ImageFormat)GetValue(SnapshotFormatProperty);
            set => SetValue(SnapshotFormatProperty, value);
        }

        /// <summary>
        /// Defaults to JPEG; TakeSnapshot uses this format both to encode the file and, through its
        /// text form, as the file extension.
        /// </summary>
        public static readonly DependencyProperty SnapshotFormatProperty = DependencyProperty.Register("SnapshotFormat", typeof(ImageFormat), typeof(Webcam), new PropertyMetadata(ImageFormat.Jpeg));

        public string VideoDirectory
        {
            get => Convert.ToString(GetValue(VideoDirectoryProperty));
            set => SetValue(VideoDirectoryProperty, value);
        }

        public static readonly DependencyProperty VideoDirectoryProperty = DependencyProperty.Register("VideoDirectory", typeof(string), typeof(Webcam));

        public string ImageDirectory
        {
            get => Convert.ToString(GetValue(ImageDirectoryProperty));
            set => SetValue(ImageDirectoryProperty, value);
        }

        public static readonly DependencyProperty ImageDirectoryProperty = DependencyProperty.Register("ImageDirectory", typeof(string), typeof(Webcam));

        /// <summary>
        /// Frame rate in frames / second
        /// </summary>
        public int FrameRate
        {
            get => Convert.ToInt32(GetValue(FrameRateProperty));
            set => SetValue(FrameRateProperty, value);
        }

        /// <summary>
        /// The change callback copies the value into _frameRate, which stays at 15 until this
        /// property is set.
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty = DependencyProperty.Register("FrameRate", typeof(int), typeof(Webcam), new PropertyMetadata(FrameRateChange));

        /// <summary>
        /// Frame width and height in pixels
        /// </summary>
        public Size FrameSize
        {
            get => (Size)GetValue(FrameSizeProperty);
            set => SetValue(FrameSizeProperty, value);
        }

        /// <summary>
        /// The change callback copies the value into _frameSize, which starts at 320 x 240 until
        /// this property is set.
        /// </summary>
        public static readonly DependencyProperty FrameSizeProperty = DependencyProperty.Register("FrameSize", typeof(Size), typeof(Webcam), new PropertyMetadata(FrameSizeChange));

        public WebcamDevice VideoDevice
        {
            get => (WebcamDevice)GetValue(VideoDeviceProperty);
            set => SetValue(VideoDeviceProperty, value);
        }

        /// <summary>
        /// The change callback ignores null, so clearing this property keeps the previously chosen
        /// device in _videoDevice.
        /// </summary>
        public static readonly DependencyProperty VideoDeviceProperty = DependencyProperty.Register("VideoDevice", typeof(WebcamDevice), typeof(Webcam), new PropertyMetadata(VideoDeviceChange));

        public Webcam()
        {
            InitializeComponent();
            // Removing the control from the visual tree therefore stops capture and frees the
            // stored frame.
            Unloaded += Webcam_Unloaded;
        }

        /// <summary>
        /// Get a list of available VideoInputDevices using directshowlib
        /// </summary>
        /// <returns></returns>
        public static IReadOnlyList<WebcamDevice> EnumerateVideoDevices()
        {
            var l = new List<WebcamDevice>();
            if (!IsNativeAvailable) { return l; }
            var dsInstances = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            for (var i = 0; i < dsInstances.Length; i++)
            {
                l.Add(new WebcamDevice(dsInstances[i].Name, i));
            }
            return l;
        }

        public bool IsCapturing { get; private set; }
        /// <summary>
        /// Guards _lastBitmap between the timer tick that replaces it and the methods that copy it.
        /// </summary>
        private readonly object _frameLock = new object();

        private VideoCapture? _capture;
        private DispatcherTimer? _captureTimer;
        private int _frameRate = 15;
        private Bitmap? _lastBitmap;
        private Size _frameSize = new(320, 240);
        private WebcamDevice? _videoDevice;

        /// <summary>
        /// Always stops any running capture first, so a restart releases the previous device. It
        /// returns with IsCapturing false when no device is set, the native library is missing or
        /// the device fails to open.
        /// </summary>
        public void StartCapture()
        {
            StopCapture();

            if (_videoDevice == null) { return; }
            if (!IsNativeAvailable) { return; }

            _capture = new VideoCapture(_videoDevice.Index, VideoCaptureAPIs.DSHOW);
            _capture.Set(VideoCaptureProperties.FrameWidth, _frameSize.Width);
            _capture.Set(VideoCaptureProperties.FrameHeight, _frameSize.Height);
            _capture.Set(VideoCaptureProperties.Fps, _frameRate);

            if (!_capture.IsOpened())
            {
                _capture.Dispose();
                _capture = null;
                return;
            }

            // Caps the polling at about 30 ticks per second: 15 fps gives 66.7 ms, 60 fps still
            // gives 33 ms. A frame rate of 0 or less also gives 33 ms.
            var captureInterval = TimeSpan.FromMilliseconds(Math.Max(33.0, _frameRate > 0 ? 1000.0 / _frameRate : 0.0));
            _captureTimer = new DispatcherTimer(DispatcherPriority.Render) { Interval = captureInterval };
            _captureTimer.Tick += CaptureTimer_Tick;
            _captureTimer.Start();

            IsCapturing = true;
        }

        /// <summary>
        /// When nothing is running, the null-conditional calls do nothing and only IsCapturing is
        /// reset; _lastBitmap is kept, so the last frame stays available.
        /// </summary>
        public void StopCapture()
        {
            _captureTimer?.Stop();
            _captureTimer = null;

            _capture?.Release();
            _capture?.Dispose();
            _capture = null;

            IsCapturing = false;
        }

        /// <summary>
        /// Runs on the UI thread. A failed or empty read skips the tick and leaves the previous
        /// frame in place.
        /// </summary>
        private void CaptureTimer_Tick(object? sender, EventArgs e)
        {
            if (_capture == null || !_capture.IsOpened()) { return; }

            using var img = new Mat();
            if (!_capture.Read(img) || img.Empty()) { return; }

            var bitmap = img.ToBitmap();

            // The swap is done under the lock, so a copy in progress never sees a disposed bitmap;
            // the replaced frame is disposed here.
            lock (_frameLock)
            {
                _lastBitmap?.Dispose();
                _lastBitmap = bitmap;
            }

            var hBitmap = bitmap.GetHbitmap();
            try
            {
                // The frozen BitmapSource no longer depends on the handle, so the handle can be
                // deleted once it has been created.
                var source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                source.Freeze();
                WebcamImage.Source = source;
            }
            finally
            {
                // Runs even if the conversion throws, so each tick releases its GDI handle.
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Get the current frame as a System.Drawing.Bitmap (your own copy you own / dispose!)
        /// </summary>
        public Bitmap? GetCurrentImage()
        {
            // Returns null before the first frame arrives and after disposal.
            lock (_frameLock)
            {
                if (_lastBitmap == null) { return null; }
                return new Bitmap(_lastBitmap);
            }
        }

        /// <summary>
        /// Throws DirectoryNotFoundException when ImageDirectory is empty or does not exist, and
        /// returns without writing when there is no frame yet. The frame is copied under the lock
        /// and saved outside it, with a file name made from the local time to the second.
        /// </summary>
        public void TakeSnapshot()
        {
            string dir = Convert.ToString(GetValue(ImageDirectoryProperty));
            if (string.IsNullOrEmpty(dir))
                throw new DirectoryNotFoundException("Image directory has not been specified");

            if (!Directory.Exists(dir))
                throw new DirectoryNotFoundException("The specified image directory does not exist");

            Bitmap? bitmap;
            lock (_frameLock)
            {
                bitmap = _lastBitmap != null ? new Bitmap(_lastBitmap) : null;
            }

            if (bitmap == null) { return; }

            var fmt = (ImageFormat)GetValue(SnapshotFormatProperty);
            var ts = DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
            var path = Path.Combine(dir, $"Snapshot {ts}.{fmt}");

            using (bitmap)
            {
                bitmap.Save(path, fmt);
            }
        }

        /// <summary>
        /// Restarting applies the new rate, because the device and the timer interval are set only
        /// in StartCapture.
        /// </summary>
        private static void FrameRateChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var webcam = (Webcam)source;
            webcam._frameRate = Convert.ToInt32(e.NewValue);
            if (webcam.IsCapturing) { webcam.StartCapture(); }
        }

        private static void FrameSizeChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var webcam = (Webcam)source;
            webcam._frameSize = (Size)e.NewValue;
            if (webcam.IsCapturing) { webcam.StartCapture(); }
        }

        private static void VideoDeviceChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var device = (WebcamDevice)e.NewValue;
            if (device == null) { return; }
            var webcam = (Webcam)source;
            webcam._videoDevice = device;
            if (webcam.IsCapturing) { webcam.StartCapture(); }
        }

        private void Webcam_Unloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }

        #region IDisposable Support

        private bool _disposedValue = false;

        /// <summary>
        /// Only the first call has an effect; with disposing false it just marks the object as
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    StopCapture();
                    lock (_frameLock)
                    {
                        _lastBitmap?.Dispose();
                        _lastBitmap = null;
                    }
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }
}
