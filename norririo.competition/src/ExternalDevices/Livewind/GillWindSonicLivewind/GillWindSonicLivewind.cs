/*
 * Collects wind samples and reports one averaged value per measurement window. DoProcessProtocol
 * stores each parsed sample with its arrival time in ReceivedValues and never returns a reading
 * itself. Start5Seconds marks the start of a window. The one-second timer started in the
 * constructor waits until five seconds have passed, averages the samples inside the window, rounds
 * the result, and passes it to SignalLiveWindReceived, then prunes old samples. The sample list
 * and the start time are shared by the frame handler, Start5Seconds and the timer callback.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using BRARETEC.Communication;
using BRARETEC.Core;
using BRARETEC.WPF;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Livewind.GillWindSonicLivewind
{
    [Serializable()]
    [ExternalHardwareAttribute(DisplayName = "Gill WindSonic Livewind", Version = "1.0", ShowInManager = true, NeededModule = norririo.torrazo.NorririoModule.T55)]
    public class GillWindSonicLivewind : SerialLivewindDevice, IControllableLivewindDevice
    {
        /// <summary>
        /// Timestamped samples; DoProcessProtocol appends to it, and the timer reads and prunes it.
        /// </summary>
        protected ObservableList<Tuple<DateTime, decimal>> ReceivedValues;

        protected System.Timers.Timer RequestTimer;

        readonly System.Text.RegularExpressions.Regex numericRegex = new System.Text.RegularExpressions.Regex("[^0-9.,+-]");

        /// <summary>
        /// Start of the current window; DateTime.MinValue means no window is open.
        /// </summary>
        protected DateTime Start5SecondsToD = DateTime.MinValue;
        /// <summary>
        /// Samples older than this are dropped. 25 s is well above the 5 s window plus the 1 s
        /// tick, so a window's samples are still present when it is evaluated.
        /// </summary>
        protected TimeSpan DeleteTime = TimeSpan.FromSeconds(25);
        protected TimeSpan Duration5Seconds = TimeSpan.FromSeconds(5);

        public GillWindSonicLivewind(): base ()
        {
            Name = "Gill WindSonic Livewind";
            GivenName = "Gill WindSonic Livewind";
            NeededModule = norririo.torrazo.NorririoModule.T55;
            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;

            CommunicatorSettings.Layer = CommunicationLayer.Serial;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            ProcessProtocol = DoProcessProtocol;

            Separators.Clear();
            Separators.Add(Convert.ToByte('\u0003'));

            ControlEnabled = true;

            ReceivedValues = new ObservableList<Tuple<DateTime, decimal>>();

            // Ticks every second from construction on, independent of whether a window is open.
            RequestTimer = new System.Timers.Timer();
            RequestTimer.Interval = 1000;
            RequestTimer.AutoReset = true;
            RequestTimer.Elapsed += RequestTimer_Elapsed;
            RequestTimer.Start();
        }

        /// <summary>
        /// Always returns null; values reach callers only through the averaged result the timer
        /// signals.
        /// </summary>
        private LivewindData DoProcessProtocol(byte[] dataBuffer)
        {
            string raw = System.Text.Encoding.ASCII.GetString(dataBuffer);
            if (raw.Length == 0)
                return null;

            string[] data = null;
            // Bytes before the first STX are skipped, and frames with no STX are ignored.
            if (raw[0] != '\u0002')
            {
                int stx = raw.IndexOf('\u0002');
                if (stx < 0)
                    return null;

                raw = raw.Substring(stx);

                data = raw.Split(new char[] { ',' });
            }
            else
                data = raw.Split(new char[] { ',' });

            if (data.Length < 2)
                return null;

            // The second comma-separated field holds the sample: STX "A,+1.25,M" gives "+1.25" and
            // stores 1.25. Unparseable fields are skipped without a log entry.
            string valueStr = data[1];
            decimal value;
            if (string.IsNullOrWhiteSpace(valueStr) == false && decimal.TryParse(valueStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
                ReceivedValues.Add(new Tuple<DateTime, decimal>(DateTime.Now, value));

            return null;
        }

        public bool ControlEnabled { get; set; }

        /// <summary>
        /// Calling again while a window is open restarts the window at the new time; only the log
        /// text differs.
        /// </summary>
        public void Start5Seconds()
        {
            DateTime oldStart = this.Start5SecondsToD;
            this.Start5SecondsToD = DateTime.Now;
            if (oldStart > DateTime.MinValue)
                GlobalListener.Instance.NotifyGlobalLog(this, "Re-Start Wind: " + this.Start5SecondsToD.ToString("HH:mm:ss.ffff"), GlobalLogLevel.Debug);
            else
                GlobalListener.Instance.NotifyGlobalLog(this, "Start Wind: " + this.Start5SecondsToD.ToString("HH:mm:ss.ffff"), GlobalLogLevel.Debug);
        }

        void RequestTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DateTime now = DateTime.Now;
            // Fires on the first tick more than 5 s after the start, so evaluation lags the window
            // end by up to about one second.
            if (Start5SecondsToD > DateTime.MinValue && now - Start5SecondsToD > Duration5Seconds)
            {
                DateTime s = Start5SecondsToD;
                DateTime end = s + Duration5Seconds;
                // The start is cleared before averaging so that each window is reported only once.
                Start5SecondsToD = DateTime.MinValue;
                // Only samples stamped within [start, start + 5 s] count, even though the tick
                // runs later.
                List<Tuple<DateTime, decimal>> temp = ReceivedValues.Where(t => t.Item1 >= s && t.Item1 <= end).ToList();

                GlobalListener.Instance.NotifyGlobalLog(this, "Stop Wind: " + end.ToString("HH:mm:ss.ffff"), GlobalLogLevel.Debug);

                if (temp.Any())
                {
                    // Example: samples 1.0, 1.4 and 1.6 average to 1.33333 before rounding. With
                    // no samples in the window, nothing is signalled.
                    decimal avg = temp.Sum(t => t.Item2) / (decimal)temp.Count;
                    decimal rounded = WindHelper.RoundAthleticsWind(avg);
                    LivewindData data = new LivewindData() { CaptureTimestamp = end, Wind = rounded, IsRunning = false };
                    GlobalListener.Instance.NotifyGlobalLog(this, "Wind: " + rounded.ToString("#0.0") + " Avg: " + avg.ToString("#0.00000"), GlobalLogLevel.Debug);

                    SignalLiveWindReceived(data);
                }
            }

            // Runs on every tick, window or not, keeping the list to roughly the last 25 s.
            ReceivedValues.RemoveAll(i => now - i.Item1 > DeleteTime, true);
        }
    }
}
