/*
 * Scans QR codes from a webcam and maps their text to an object of the bound Competition. When the
 * control becomes visible, it builds a fresh webcam control and, on the first load only, fills the
 * device list. The start button begins capture and a 100 ms timer. Each tick moves to the UI
 * thread, decodes the current frame, ignores repeats, and raises EntryFound, CompetitorFound or
 * NoObjectFound through findObjectById. The decoded frame is then drawn on a canvas with a box
 * around the code's result points, and hiding the control stops both the timer and the capture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using norririo.competition;
using norririo.competition.Controls;
using WPFLocalizeExtension.Extensions;
using Int32Rect = System.Windows.Int32Rect;
using Point = System.Windows.Point;
using ZXing;
using norririo.resources;

namespace norririo.UI
{
    public partial class ucCamEntry
    {
        /// <summary>
        /// Registered with a null default; findObjectById reads Competition.Serie, so a scan only
        /// resolves once this property has been set.
        /// </summary>
        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register("Competition", typeof(Competition), typeof(ucCamEntry), new PropertyMetadata(null));
        /// <summary>
        /// One reader instance is reused for every frame the timer decodes.
        /// </summary>
        private readonly BarcodeReader barcodeReader = new BarcodeReader();

        /// <summary>
        /// Fires on a thread-pool thread, so its handler queues all work to the Dispatcher before
        /// touching the camera or the UI.
        /// </summary>
        private readonly Timer webcamTimer;

        /// <summary>
        /// Set true again in the constructor and cleared after the first InitWebCam call, so device
        /// enumeration and its messages happen only once per instance.
        /// </summary>
        private bool firstLoad = true;

        /// <summary>
        /// Text and time of the last accepted scan, used to ignore the same code while it stays in
        /// front of the camera.
        /// </summary>
        private string lastResult = "";
        private DateTime lastResultToD = DateTime.MinValue;
        private List<SingleEntry> allEntries;
        /// <summary>
        /// Replaced by a new instance on every InitWebCam call, that is, each time the control
        /// becomes visible.
        /// </summary>
        private Webcam WebcamCtrl;

        public ucCamEntry()
        {
            firstLoad = true;

            InitializeComponent();

            IsVisibleChanged += ucCamEntry_IsVisibleChanged;


            // 100 ms allows at most ten decode attempts per second, independent of the 16 fps
            // capture rate set in InitWebCam.
            webcamTimer = new Timer(100);
            webcamTimer.Elapsed += webcamTimer_Elapsed;
        }


        public Competition Competition
        {
            get => (Competition) GetValue(CompetitionProperty);
            set => SetValue(CompetitionProperty, value);
        }

        /// <summary>
        /// Exactly one of these three events is raised per accepted scan, chosen in findObjectById.
        /// </summary>
        public event Action<Entry> EntryFound;
        public event Action<Competitor> CompetitorFound;

        public event Action<string> NoObjectFound;


        /// <summary>
        /// Creates a new Webcam and places it in the presenter; capture does not start here but in
        /// btn_StartCam_Click.
        /// </summary>
        private void InitWebCam()
        {
            WebcamCtrl = new Webcam
            {
                FrameRate = 16,
                FrameSize = new System.Drawing.Size(640, 480)
            };
            webcamPresenter.Content = WebcamCtrl;
            if (firstLoad)
            {
                // Without the native module, the whole camera area is hidden and the method
                // returns before enumerating devices. It still clears firstLoad so the message
                // does not appear again.
                if (!Webcam.IsNativeAvailable)
                {
                    MessageBox.Show(
                        "Das Webcam-/QR-Code-Modul (OpenCV) ist nicht installiert. Bitte das Setup erneut ausführen und die Komponente \"Webcam-/QR-Code-Scanning\" aktivieren.");
                    webcamPresenter.Visibility = Visibility.Collapsed;
                    img_Canvas.Visibility = Visibility.Collapsed;
                    sp_CamControlPanel.Visibility = Visibility.Collapsed;
                    firstLoad = false;
                    return;
                }

                IReadOnlyList<WebcamDevice> devices = null;
                // Enumeration failures are only logged; devices stays null and the check below
                // treats it like an empty list.
                try
                {
                    devices = Webcam.EnumerateVideoDevices();
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Webcam Error: " + ex, GlobalLogLevel.Error);
                }

                if (devices == null || devices.Count == 0)
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:camEntry_webcam_not_found"));
                    webcamPresenter.Visibility = Visibility.Collapsed;
                    img_Canvas.Visibility = Visibility.Collapsed;
                    sp_CamControlPanel.Visibility = Visibility.Collapsed;
                }

                VideoDevicesComboBox.ItemsSource = devices;
                // Selecting index 0 preselects the first device, so the start button works without
                // a manual choice.
                VideoDevicesComboBox.SelectedIndex = 0;
            }

            firstLoad = false;
        }

        private void ucCamEntry_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding and showing are both deferred at Background priority, so they run after
            // pending layout and input work. Exceptions from stopping or initialising the camera
            // are swallowed.
            if (!IsVisible)
                Dispatcher.BeginInvoke((Action) (() =>
                {
                    if (webcamTimer != null && webcamTimer.Enabled)
                        webcamTimer.Stop();
                    if (WebcamCtrl != null)
                        try
                        {
                            WebcamCtrl.StopCapture();
                        }
                        catch (Exception ex)
                        {
                        }
                }), DispatcherPriority.Background);

            if (IsVisible)
                Dispatcher.BeginInvoke((Action) (() =>
                {
                    try
                    {
                        InitWebCam();
                    }
                    catch (Exception ex)
                    {
                    }
                }), DispatcherPriority.Background);
            // allEntries is rebuilt from every event's first round on each show, so it reflects
            // the competition as it stands at that moment.
            if (IsVisible)
                if (Competition != null)

                    allEntries = Competition.Events.SelectMany(ev => ev.FirstRound.RealCompetingSingleEntries).ToList();
        }

        /// <summary>
        /// Runs on a timer thread; everything, including reading the frame, is queued to the UI
        /// thread so the canvas can be changed.
        /// </summary>
        private void webcamTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.BeginInvoke((Action) (() =>
            {
                if (WebcamCtrl.IsCapturing)
                    using (var image = WebcamCtrl.GetCurrentImage())
                    {
                        // The frame is disposed when the using block ends, after loadBitmap has
                        // turned it into a BitmapSource for display.
                        if (image == null) return;
                        var result = barcodeReader.Decode(image);

                        // A frame without a code returns before the canvas is cleared, so the last
                        // frame and box stay visible until another QR code is decoded.
                        if (result == null) return;
                        // Other barcode formats play the exclamation sound on every tick they are
                        // seen and are never looked up.
                        if (result.BarcodeFormat != BarcodeFormat.QR_CODE)
                        {
                            System.Media.SystemSounds.Exclamation.Play();
                            return;
                        }

                        // A code is accepted if its text differs from the last one, or if the last
                        // acceptance is more than 5 seconds old. For example, the same code seen
                        // at 0 s and 3 s is looked up once. If it is still in view at 5.1 s, it is
                        // accepted again, and the timestamp moves forward with each acceptance.
                        if (result.Text != lastResult
                            || lastResultToD + TimeSpan.FromSeconds(5) < DateTime.Now)
                        {
                            System.Media.SystemSounds.Beep.Play();
                            lastResult = result.Text;
                            lastResultToD = DateTime.Now;

                            findObjectById(result.Text);
                   
                        }

                        // display
                        img_Canvas.Children.Clear();
                        // With no result points, the canvas stays cleared and no frame is shown.
                        if (result.ResultPoints.Length == 0) return;
                        // Starts from a 1x1 rectangle at the first point and widens it to cover
                        // every point. For example, points (10,20) and (50,60) give a start of
                        // (10,20,1,1). X 50 exceeds Right 11, so Width becomes 40; Y 60 exceeds
                        // Bottom 21, so Height becomes 40, ending at (10,20,40,40).
                        var rect = new Rectangle((int) result.ResultPoints[0].X, (int) result.ResultPoints[0].Y, 1,
                            1);
                        foreach (var resultPoint in result.ResultPoints)
                        {
                            if (resultPoint.X < rect.Left)
                                rect = new Rectangle((int) resultPoint.X, rect.Y, rect.Width + rect.X - (int) resultPoint.X,
                                    rect.Height);
                            if (resultPoint.X > rect.Right)
                                rect = new Rectangle(rect.X, rect.Y, (int) resultPoint.X - rect.X, rect.Height);
                            if (resultPoint.Y < rect.Top)
                                rect = new Rectangle(rect.X, (int) resultPoint.Y, rect.Width, rect.Height + rect.Y - (int) resultPoint.Y);
                            if (resultPoint.Y > rect.Bottom)
                                rect = new Rectangle(rect.X, rect.Y, rect.Width, (int) resultPoint.Y - rect.Y);
                        }


                        var camimage = new System.Windows.Controls.Image();
                        camimage.Source = loadBitmap(image);

                        img_Canvas.Children.Add(camimage);

                        // Sized in frame pixel coordinates and placed over the image with
                        // Canvas.SetLeft/SetTop below.
                        var redRect = new System.Windows.Shapes.Rectangle
                        {
                            Width = rect.Width,
                            Height = rect.Height,
                            Stroke = System.Windows.Media.Brushes.Green,
                            StrokeThickness = 4
                        };

                        img_Canvas.Children.Add(redRect);
                        System.Windows.Controls.Canvas.SetLeft(redRect, rect.X);
                        System.Windows.Controls.Canvas.SetTop(redRect, rect.Y);



                    }
            }), DispatcherPriority.Background);
        }


        private void btn_StopCam_Click(object sender, RoutedEventArgs e)
        {
            // The device list is re-enabled only here, so the device cannot be switched while
            // capturing.
            VideoDevicesComboBox.IsEnabled = true;
            WebcamCtrl.StopCapture();
            webcamTimer.Stop();
        }

        private void btn_StartCam_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selected device.
            if (VideoDevicesComboBox.SelectedItem == null) return;
            try
            {
                // The device has to be assigned before StartCapture. The timer starts and the list
                // is locked only if StartCapture did not throw.
                WebcamCtrl.VideoDevice = VideoDevicesComboBox.SelectedItem as WebcamDevice;
                WebcamCtrl.StartCapture();
                webcamTimer.Start();
                VideoDevicesComboBox.IsEnabled = false;
            }
            catch (Exception)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:client_updatefile_received_text"));
            }
        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// GetHbitmap creates a GDI bitmap handle that the caller must free; the finally block
        /// deletes it even if the conversion throws.
        /// </summary>
        public static BitmapSource loadBitmap(System.Drawing.Bitmap source)
        {
            var ip = source.GetHbitmap();
            BitmapSource bs = null;
            try
            {
                bs = Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(ip);
            }

            return bs;
        }

        /// <summary>
        /// Matches by comparing each object's ObjId.ToString() with the scanned text. It searches
        /// single entries, then multi entries, then competitors; the first match wins, and later
        /// collections are not searched. If nothing matches, NoObjectFound receives the raw text.
        /// </summary>
        private void findObjectById(string objIdString)
        {
            Entry entry = Competition.Serie.SingleEntries.FirstOrDefault(e => e.ObjId.ToString() == objIdString);
            if (entry == null)
                entry = Competition.Serie.MultiEntries.FirstOrDefault(e => e.ObjId.ToString() == objIdString);
            if (entry != null)
            {
                EntryFound?.Invoke(entry);
    

            }
            else
            {
                var comp = Competition.Serie.Competitors.FirstOrDefault(c => c.ObjId.ToString() == objIdString);
                if (comp != null)
                {
                    CompetitorFound?.Invoke(comp);
          
                }
                else
                {
                    NoObjectFound?.Invoke(objIdString);
                }
            }
        }
    }
}
