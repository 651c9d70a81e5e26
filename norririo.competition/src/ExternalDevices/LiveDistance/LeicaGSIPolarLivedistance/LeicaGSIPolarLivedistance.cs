/*
 * Parses Leica GSI word telegrams from a serial line into horizontal angle, vertical angle and
 * length and, when calibrated, into a distance. Each space-separated word is split at '+' into an
 * identifier and a value. The identifier's first two characters pick the quantity, and its sixth
 * character must name the expected unit. Height correction is always vertical-angle based and no
 * word sets DeviceHeight, so SendsDeviceHeight is false. A distance is computed only if both
 * horizontal angle and length were accepted, and a fixed reply command is sent after each packet
 * of at least two words.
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

namespace norririo.competition.ExternalDevices.LiveDistance.LeicaGSIPolarLivedistance
{
    /// <summary>
    /// Implements ICalcdistanceDevice without a HeightCorrectionType property. The parser
    /// hard-codes VerticalAngle instead.
    /// </summary>
    [Serializable]
    [ExternalHardware(DisplayName = "Leica GSI Polar Livedistance", Version = "1.0", ShowInManager = true)]
    public class LeicaGSIPolarLivedistance : SerialLivedistanceDevice, ICalcdistanceDevice
    {
        

        public LeicaGSIPolarLivedistance()
            : base()
        {
            Name = "Leica GSI Polar Livedistance";
            GivenName = "Leica GSI Polar Livedistance";
            this.SettingsControl = new LeicaGSIPolarLivedistanceSetting();
            this.SettingsControl.DataContext = this;
            this.PortName = "COM1";
            this.Baud = 38400;
            this.Parity = Parity.None;
            this.Databits = 8;
            this.StopBits = StopBits.One;
            this.Handshake = Handshake.None;
            // The line settings are repeated in CommunicatorSettings.Serial and must be kept equal
            // to the values above.
            this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            this.CommunicatorSettings.Serial.BaudRate = 38400;
            this.CommunicatorSettings.Serial.DataBits = 8;
            this.CommunicatorSettings.Serial.Parity = Parity.None;
            this.CommunicatorSettings.Serial.StopBits = StopBits.One;
            this.CommunicatorSettings.Serial.Handshake = Handshake.None;
            // No word in the parser fills DeviceHeight, so it stays at its default in each result.
            this.SendsDeviceHeight = false;

            this.ProcessProtocol = DoProcessProtocol;

        }

        public bool SendsDeviceHeight { get; set; }

        /// <summary>
        /// Sends both SET commands in this order after connecting. A send failure is logged, not
        /// rethrown.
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
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica GSI Serial: " + ex, GlobalLogLevel.Warning);
            }
        }

        /// <summary>
        /// Returns null for fewer than two words. hasAngle and hasLength record which required
        /// quantities passed their unit check; the vertical angle is optional.
        /// </summary>
        private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
        {
            string currentBytes = Encoding.UTF8.GetString(dataBuffer);
            var result = new LivedistanceData();
            bool hasAngle = false;
            bool hasLength = false;

            
            result.HeightCorrectionType = HeightCorrectionType.VerticalAngle;

            string[] strs = currentBytes.Split(' ');
            if (strs.Count() < 2) return null;
            try
            {

                // Words are handled independently, so their order does not matter, and a later
                // word with the same prefix overwrites an earlier value.
                foreach (var s in strs)
                {
                    string[] wordParts = s.Split('+');

                    // Words that do not split into exactly two parts, such as ones with no '+' or
                    // an empty word from doubled spaces, are logged and skipped.
                    if (wordParts.Length == 2) //prüfen ob es sich um ein standardtelegramm handelt, sonst überspringen. 
                    {
                        if (wordParts[0].StartsWith("21")) //Winkel
                        {

                            // The value is parsed before the unit check, so a non-numeric value
                            // throws even where the unit would be rejected. An identifier shorter
                            // than six characters also throws at [5]. Either way the catch
                            // abandons the remaining words.
                            var d = Double.Parse(wordParts[1], CultureInfo.InvariantCulture);
                            // Only unit code '3' is accepted for angles; with any other code the
                            // angle stays at its default and no distance is computed.
                            if (wordParts[0][5] == '3') //nachsehen ob die Daten im GON vorliegen - basistelegram sonst nicht korrekt 
                            {
                                // Scaled by 100000, so 12345678 gives 123.45678.
                                result.Angle = d / 100000;
                                hasAngle = true;
                            }
                            else
                            {
                                GlobalListener.Instance.NotifyGlobalLog(this, "Leica is angle not sending in Degrees: " + s, GlobalLogLevel.Warning);
                            }
                        }

                        if (wordParts[0].StartsWith("22")) //VerticalWinkel
                        {
                            var vw = Double.Parse(wordParts[1], CultureInfo.InvariantCulture);
                            // A vertical angle with the wrong unit is only logged. It does not
                            // block the distance, which is then computed with VerticalAngle at its
                            // default.
                            if (wordParts[0][5] == '3')  //nachsehen ob die Daten im GON vorliegen - basistelegram sonst nicht korrekt 
                            {
                                result.VerticalAngle = vw / 100000;
                            }
                            else
                            {
                                GlobalListener.Instance.NotifyGlobalLog(this, "Leica is angle not sending in Degrees: " + s, GlobalLogLevel.Warning);
                            }
                        }

                        if (wordParts[0].StartsWith("31")) //distanz
                        {
                            var l = Double.Parse(wordParts[1], CultureInfo.InvariantCulture);
                            // Length needs unit code '0' at index 5 and is scaled by 1000, so a
                            // value of 00012345 becomes 12.345.
                            if (wordParts[0][5] == '0') // nachsehen ob die daten in Meter vorliegen - basistelegram sonst nicht korrekt
                            {
                                result.Length = l / 1000;
                                hasLength = true;
                            }
                            else
                            {
                                GlobalListener.Instance.NotifyGlobalLog(this, "Leica is distance not sending in meters: " + s, GlobalLogLevel.Warning);
                            }
                        }
                    }
                    else
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Parse Error in Leica-Packet: " + s, GlobalLogLevel.Warning);
                    }
                }

                // Without a valid angle and length no distance is calculated.
                if (DistanceCalculator.IsCalibrated && hasAngle && hasLength)
                {
                    decimal distance = DistanceCalculator.CalculateDistance(new Measurepoint()
                    {
                        Angle = result.Angle,
                        MeasureLength = result.Length,
                        VerticalAngle = result.VerticalAngle,
                        Height = result.DeviceHeight,
                        HeightCorrectionType = HeightCorrectionType.VerticalAngle

                    });

                    // Stores two roundings of the same computed value.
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
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Leica GSI8 Serial: " + ex, GlobalLogLevel.Warning);
            }

            //nach jeder Messung wieder einen CRCR an den Leica-Sensor zurücksenden!
            try
            {
                // The fixed 14-byte command goes out after every packet of at least two words,
                // even after a parse error. The early null return skips it.
                byte[] bsent = {0x53, 0x45, 0x54, 0x2f, 0x31, 0x36, 0x30, 0x2f, 0x30, 0x30, 0x30, 0x31, 0x0d, 0x0a};
                Send(bsent);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write CRCR to Leica GSI8 Serial: " + ex, GlobalLogLevel.Warning);
            }


            return result;
        }
    }
        /// <summary>
    /// Interaction logic for LeicaGSIPolarLivedistanceSetting.xaml
    /// </summary>
    public partial class LeicaGSIPolarLivedistanceSetting : UserControl
    {
        /// <summary>
        /// InitializeComponent, generated from the XAML, builds the control. The device sets itself
        /// as DataContext afterwards.
        /// </summary>
        public LeicaGSIPolarLivedistanceSetting()
        {
            InitializeComponent();
        }
    }
}
