/*
 * Turns serial packets from a Leica TC703 into live distance data at 19200 baud. Space-separated
 * fields 1, 2, 3 and 6 give horizontal angle, vertical angle, length and device height, each after
 * dropping a seven-character prefix. The configured HeightCorrectionType goes into the result and
 * also into DistanceCalculator, which computes a distance only when calibrated. OnConnected sends
 * two SET commands after connecting, and a fixed reply command follows every packet with at least
 * two fields. The file also holds the settings control's code-behind.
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

namespace norririo.competition.ExternalDevices.LiveDistance.LeicaTC703Livedistance
{
    [Serializable]
    [ExternalHardware(DisplayName = "LeicaTC703 Livedistance", Version = "1.0", ShowInManager = true)]
    public class LeicaTC703Livedistance : SerialLivedistanceDevice, ICalcdistanceDevice
    {
        /// <summary>
        /// Defaults to VerticalAngle and is passed to CalculateDistance, so it decides how the
        /// distance is corrected.
        /// </summary>
        public HeightCorrectionType HeightCorrectionType { get; set; }


        public LeicaTC703Livedistance()
            : base()
        {
            this.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;
            Name = "LeicaTC703 Livedistance";
            GivenName = "LeicaTC703 Livedistance";
            this.SettingsControl = new LeicaTC703LivedistanceSetting();
            this.SettingsControl.DataContext = this;
            this.PortName = "COM1";
            this.Baud = 19200;
            this.Parity = Parity.None;
            this.Databits = 8;
            this.StopBits = StopBits.One;
            this.Handshake = Handshake.None;
            // The serial settings are repeated here and must match Baud, Parity, Databits,
            // StopBits and Handshake above.
            this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            this.CommunicatorSettings.Serial.BaudRate = 19200;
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
        /// The two SET commands are sent in this order as CR LF terminated ASCII. A failure is only
        /// logged.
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
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica TC703 Serial: " + ex, GlobalLogLevel.Warning);
            }
        }

       

        /// <summary>
        /// Returns null for fewer than two space-separated fields. Indexes up to 6 are read, so a
        /// shorter packet throws inside the try, is logged, and the partly filled result is still
        /// returned.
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
                // Substring(7, ...) drops the first seven characters, two fewer than the 505 and
                // 509 parsers. A remaining "12345678" gives 12345678 / 100000 = 123.45678.
                double angle = Double.Parse(strs[1].Substring(7, strs[1].Length - 7), CultureInfo.InvariantCulture);
                angle = angle / 100000;
                result.Angle = angle;


                // Length is divided by 1000, so 12345 becomes 12.345. Device height in field 6
                // uses the same scale.
                double length = Double.Parse(strs[3].Substring(7, strs[1].Length - 7), CultureInfo.InvariantCulture);
                length = length / 1000;
                result.Length = length;

                double height = Double.Parse(strs[6].Substring(7, strs[1].Length - 7), CultureInfo.InvariantCulture);
                height = height / 1000;
                result.DeviceHeight = height;


                // The vertical angle comes from the third field and is scaled like the horizontal
                // angle.
                double verticalangle = Double.Parse(strs[2].Substring(7, strs[1].Length - 7), CultureInfo.InvariantCulture);
                verticalangle = verticalangle / 100000;
                result.VerticalAngle = verticalangle;

                GlobalListener.Instance.NotifyGlobalLog(this, "Vertical Angle: " + verticalangle.ToString(), GlobalLogLevel.Warning);

                // Distance values stay null until DistanceCalculator reports calibration.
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
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Leica TC703 Serial: " + ex, GlobalLogLevel.Warning);
            }

            //nach jeder Messung wieder einen CRCR an den Leica-Sensor zurücksenden!
            try
            {
                // The fixed 14-byte command is sent after every packet past the field count check,
                // even after a parse failure.
                byte[] bsent = {0x53, 0x45, 0x54, 0x2f, 0x31, 0x36, 0x30, 0x2f, 0x30, 0x30, 0x30, 0x31, 0x0d, 0x0a};
                Send(bsent);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica TC703 Serial: " + ex, GlobalLogLevel.Warning);
            }


            return result;
        }

       
    }
    /// <summary>
    /// Interaction logic for LeicaTC703LivedistanceSetting.xaml
    /// </summary>
    public partial class LeicaTC703LivedistanceSetting : UserControl
    {
        /// <summary>
        /// InitializeComponent, generated from the XAML, builds the control. The device sets itself
        /// as DataContext afterwards.
        /// </summary>
        public LeicaTC703LivedistanceSetting()
        {
            InitializeComponent();
        }
    }
}
