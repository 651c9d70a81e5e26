/*
 * Reads polar measurement packets from a Leica 505 over a serial line and turns them into live
 * distance data. The constructor sets the serial line, picks device-height correction and
 * registers DoProcessProtocol as the packet handler. OnConnected sends two SET commands once a
 * link is up. Each packet is split on spaces, fixed fields are cut and scaled into angle, length
 * and device height, and a distance is computed only when DistanceCalculator is calibrated. A
 * fixed command is written back to the device after every packet with at least two fields.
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

namespace norririo.competition.ExternalDevices.LiveDistance.Leica505Livedistance
{
    /// <summary>
    /// Serial live distance device that also implements ICalcdistanceDevice. SendsDeviceHeight is
    /// set true, and the seventh space-separated field of each packet is read as the device height.
    /// </summary>
    [Serializable]
    [ExternalHardware(DisplayName = "Leica505 Livedistance", Version = "1.0", ShowInManager = true)]
    public class Leica505Livedistance : SerialLivedistanceDevice, ICalcdistanceDevice
    {
        

        public Leica505Livedistance()
            : base()
        {
            Name = "Leica505 Livedistance";
            GivenName = "Leica505 Livedistance";
            this.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.DeviceHeight; 
            this.SettingsControl = new Leica505LivedistanceSetting();
            this.SettingsControl.DataContext = this;
            this.PortName = "COM1";
            this.Baud = 38400;
            this.Parity = Parity.None;
            this.Databits = 8;
            this.StopBits = StopBits.One;
            this.Handshake = Handshake.None;
            // The same line settings are written a second time into CommunicatorSettings.Serial. A
            // change to baud rate or framing has to be made in both places, or the two sets
            // disagree.
            this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            this.CommunicatorSettings.Serial.BaudRate = 38400;
            this.CommunicatorSettings.Serial.DataBits = 8;
            this.CommunicatorSettings.Serial.Parity = Parity.None;
            this.CommunicatorSettings.Serial.StopBits = StopBits.One;
            this.CommunicatorSettings.Serial.Handshake = Handshake.None;
            this.SendsDeviceHeight = true;

            // Hands DoProcessProtocol to the base class as the handler that converts a raw buffer
            // into LivedistanceData.
            this.ProcessProtocol = DoProcessProtocol;

        }

        /// <summary>
        /// Copied into every result, but the distance calculation below always passes DeviceHeight
        /// whatever this value is.
        /// </summary>
        public HeightCorrectionType HeightCorrectionType { get; set; }

        public bool SendsDeviceHeight { get; set; }

        /// <summary>
        /// Both commands go out in this order, each as ASCII text ending in CR LF. A send failure
        /// is only logged as a warning, not rethrown.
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
        /// Returns null when the buffer has fewer than two space-separated fields. Otherwise it
        /// always returns a result, which keeps whatever fields were filled before a parse error.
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
                
                //für den 505 - müssen weitaus mehr charaktere in Strs[1] gelöscht werden! - und zwar am Anfang des Strings. 
               
                double angle = Double.Parse(strs[1].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                // Substring(9, ...) drops the first nine characters of the field. A remaining text
                // of "12345678" gives 12345678 / 100000 = 123.45678.
                angle = angle / 100000;
                result.Angle = angle;


                // Length comes from the fourth field divided by 1000, so a raw 12345 becomes
                // 12.345. A field index past the array end throws, and the catch below logs it.
                double length = Double.Parse(strs[3].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                length = length / 1000;
                result.Length = length;

                double height = Double.Parse(strs[6].Substring(9, strs[1].Length - 9), CultureInfo.InvariantCulture);
                height = height / 1000;
                result.DeviceHeight = height;


                // While the calculator is not calibrated, both distance values stay null, so only
                // the raw angle, length and height are reported.
                if (DistanceCalculator.IsCalibrated)
                {
                    decimal distance = DistanceCalculator.CalculateDistance(new Measurepoint()
                    {
                        Angle = result.Angle,
                        MeasureLength = result.Length,
                        Height = result.DeviceHeight,
                        HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.DeviceHeight

                    });

                    // The same computed value is stored twice with two different roundings: once
                    // for high precision and once as Distance.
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
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Leica 505 Serial: " + ex, GlobalLogLevel.Warning);
            }

            //nach jeder Messung wieder einen CRCR an den Leica-Sensor zurücksenden!
            try
            {
                // A fixed 14-byte command is written after every packet that passed the field
                // count check, even when parsing failed above. The early null return skips it.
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
}
