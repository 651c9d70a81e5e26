/*
 * Turns serial measurement packets from a Leica 509 into live distance data, using the vertical
 * angle as well as horizontal angle, length and device height. The constructor sets the serial
 * line, chooses vertical-angle height correction and registers DoProcessProtocol. OnConnected
 * sends two SET commands after connecting. Each packet is split on spaces, fixed fields are cut
 * and scaled, and the configured HeightCorrectionType is copied into the result and also passed to
 * DistanceCalculator. A fixed reply command follows every packet that has at least two fields. The
 * file also holds the code-behind of the WPF settings control bound to the device.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveDistance.Leica509Livedistance
{
    [Serializable]
    [ExternalHardware(DisplayName = "Leica509 Livedistance", Version = "1.0", ShowInManager = true)]
    public class Leica509Livedistance : SerialLivedistanceDevice, ICalcdistanceDevice
    {
        /// <summary>
        /// Defaults to VerticalAngle. This value is passed through to CalculateDistance, so
        /// changing it changes how distances are computed, not only what the result reports.
        /// </summary>
        public HeightCorrectionType HeightCorrectionType { get; set; }

        public Leica509Livedistance()
            : base()
        {
            this.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;
            Name = "Leica509 Livedistance";
            GivenName = "Leica509 Livedistance";
            this.SettingsControl = new Leica509LivedistanceSetting();
            this.SettingsControl.DataContext = this;
            this.PortName = "COM1";
            this.Baud = 38400;
            this.Parity = Parity.None;
            this.Databits = 8;
            this.StopBits = StopBits.One;
            this.Handshake = Handshake.None;
            // The line settings are repeated in CommunicatorSettings.Serial, so both sets must be
            // changed together.
            this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            this.CommunicatorSettings.Serial.BaudRate = 38400;
            this.CommunicatorSettings.Serial.DataBits = 8;
            this.CommunicatorSettings.Serial.Parity = Parity.None;
            this.CommunicatorSettings.Serial.StopBits = StopBits.One;
            this.CommunicatorSettings.Serial.Handshake = Handshake.None;
            this.SendsDeviceHeight = true;
            // Registers the parser with the base class as the buffer-to-LivedistanceData handler.
            this.ProcessProtocol = DoProcessProtocol;

        }

        public bool SendsDeviceHeight { get; set; }

        /// <summary>
        /// The two SET commands are sent in this order as CR LF terminated ASCII. A failure is
        /// logged and swallowed.
        /// </summary>
        protected override void OnConnected()
        {
            //Distanzeinheit auf m setzen //Data\Devices\Leica\Leica32-533d.pdf Seite 40
            try
            {
                byte[] bsent = Encoding.ASCII.GetBytes("SET/40/1\r\n");
                Send(bsent);

                byte[] bsent2 = Encoding.ASCII.GetBytes("SET/41/0\r\n");
                Send(bsent2);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica 505 Serial: " + ex, GlobalLogLevel.Warning);
            }
        }

        /// <summary>
        /// Returns null for fewer than two space-separated fields. Field indexes up to 6 are read,
        /// so a shorter packet throws inside the try, is logged, and the partly filled result is
        /// still returned.
        /// </summary>
        private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
        {
            string currentBytes = Encoding.UTF8.GetString(dataBuffer);
            var result = new LivedistanceData();

           
            result.HeightCorrectionType = HeightCorrectionType;
            string[] strs = currentBytes.Split(' ');
            if (strs.Count() < 2) return null;
            try
            {
                // Each field loses its first nine characters before parsing. Angles are divided by
                // 100000 and lengths by 1000, so a remaining "00012345" for length gives 12.345.
                double angle = Double.Parse(strs[1].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                angle = angle / 100000;
                result.Angle = angle;


                double length = Double.Parse(strs[3].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                length = length / 1000;
                result.Length = length;

                double height = Double.Parse(strs[6].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                height = height / 1000;
                result.DeviceHeight = height;


                // The third field holds the vertical angle, scaled like the horizontal one:
                // 9876543 / 100000 = 98.76543.
                double verticalangle = Double.Parse(strs[2].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                verticalangle = verticalangle / 100000;
                result.VerticalAngle = verticalangle;

                GlobalListener.Instance.NotifyGlobalLog(this, "Vertical Angle: " + verticalangle.ToString(), GlobalLogLevel.Warning);

                // Distance values stay null until DistanceCalculator reports that it is
                // calibrated.
                if (DistanceCalculator.IsCalibrated)
                {
                    decimal distance = DistanceCalculator.CalculateDistance(new Measurepoint()
                    {
                        Angle = result.Angle,
                        MeasureLength = result.Length,
                        VerticalAngle = result.VerticalAngle,
                        Height = result.DeviceHeight,
                        HeightCorrectionType = HeightCorrectionType
                    });

                    result.DistanceHighPrecision = DistanceCalculator.RoundDistanceForHighPrecision(distance);
                    result.Distance = DistanceCalculator.RoundDistance(distance);
                }
                else
                {
                    result.Distance = null;
                    result.DistanceHighPrecision = null;
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Leica 509 Serial: " + ex, GlobalLogLevel.Warning);
            }

            //nach jeder Messung wieder einen CRCR an den Leica-Sensor zurücksenden!
            try
            {
                // The fixed 14-byte command is sent after every packet past the field count check,
                // also after a parse failure.
                byte[] bsent = { 0x53, 0x45, 0x54, 0x2f, 0x31, 0x36, 0x30, 0x2f, 0x30, 0x30, 0x30, 0x31, 0x0d, 0x0a };
                Send(bsent);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica 505 Serial: " + ex, GlobalLogLevel.Warning);
            }


            return result;
        }

       
    }
    /// <summary>
    /// Interaction logic for Leica509LivedistanceSetting.xaml
    /// </summary>
    public partial class Leica509LivedistanceSetting : UserControl
    {
        /// <summary>
        /// InitializeComponent, generated from the XAML, builds the control. The device assigns
        /// itself as DataContext after construction.
        /// </summary>
        public Leica509LivedistanceSetting()
        {
            InitializeComponent();
        }
    }
}
