/*
 * Parses fixed-position text frames from a serial measuring instrument into a LivedistanceData
 * with angles, slope length and, when the calculator is calibrated, a computed distance. The
 * constructor puts the same 9600 baud, 8 data bits, no parity, one stop bit values on both the
 * port properties and CommunicatorSettings.Serial. It also binds the settings control and installs
 * DoProcessProtocol as the base class parser. DoProcessProtocol rejects frames whose mode,
 * distance unit or angle unit character doesn't match, then converts fields through
 * DistanceCalculator, which must be assigned before frames arrive.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveDistance.TopconLivedistance
{
    [Serializable]
    [ExternalHardware(DisplayName = "Topcon/Gowin Livedistance",
        Version = "1.0",
        ShowInManager = true
    )]
    public class TopconLivedistance : SerialLivedistanceDevice,ICalcdistanceDevice
    {
        public HeightCorrectionType HeightCorrectionType { get; set; }

        public TopconLivedistance()
            : base()
        {
            HeightCorrectionType = HeightCorrectionType.VerticalAngle;
            Name = "Topcon/Gowin Livedistance";
            GivenName = "Topcon/Gowin Livedistance";

            // The settings view binds to this device as its DataContext.
            SettingsControl = new TopconLivedistanceSetting();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 9600;
            Parity = Parity.None;
            Databits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;
            CommunicatorSettings.Serial.Handshake = Handshake.None;

            SendsDeviceHeight = false;

            ProcessProtocol = DoProcessProtocol;


        }

        public bool SendsDeviceHeight { get; set; }

        protected override void OnConnected()
        { 
           
        }

        private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
        {
            string at = Encoding.UTF8.GetString(dataBuffer);

            LivedistanceData data = new LivedistanceData();
            data.HeightCorrectionType = HeightCorrectionType;

            // The fields sit at fixed offsets. Mode is at 0, distance at 2 to 9 and distance unit
            // at 10. The vertical angle takes 11 to 17 as 3+2+2 characters, the horizontal angle
            // takes 18 to 25 as 4+2+2, and the angle unit sits at 26. A frame shorter than 27
            // characters makes Substring throw here, outside the try block, so the exception
            // reaches DoProcess.
            string mode_setting = at.Substring(0, 1);
            string distance = at.Substring(2, 8);

            string distance_unit = at.Substring(10, 1);
            string angle_unit = at.Substring(26, 1);

            string angle_degree_part_1 = at.Substring(11, 3);
            string angle_degree_part_2 = at.Substring(14, 2);
            string angle_degree_part_3 = at.Substring(16, 2);


            string angle_horizontal_degree = at.Substring(18, 4);
            string angle_horizontal_part_2 = at.Substring(22, 2);
            string angle_horizontal_part_3 = at.Substring(24, 2);



            // Each check logs an error naming the device setting to change and returns null, so no
            // event is raised for that frame.
            if (mode_setting != "R")
            {
                GlobalListener.Instance.NotifyGlobalLog(this, $"Mode Setting is {mode_setting}, Expected R. Switch Device to HD Mode", GlobalLogLevel.Error);
                return null;
            }

            if (distance_unit != "m")
            {
                GlobalListener.Instance.NotifyGlobalLog(this, $"Distance Unit is {distance_unit}, Expected m. Switch Device to Meter Mode", GlobalLogLevel.Error);
                return null;
            }

            if (angle_unit != "d")
            {
                GlobalListener.Instance.NotifyGlobalLog(this, $"Angle Unit is {angle_unit}, Expected d. Switch Device to Degree Mode", GlobalLogLevel.Error);
                return null;
            }

            double horizontal_angle, vertical_angle, distance_length;
            // Converted outside the try block, so a failure here also reaches DoProcess instead of
            // being logged below.
            vertical_angle = DistanceCalculator.DegreeAngleToDouble(angle_degree_part_1, angle_degree_part_2, angle_degree_part_3);

            try
            {
                horizontal_angle = DistanceCalculator.DegreeAngleToDouble(angle_horizontal_degree, angle_horizontal_part_2, angle_horizontal_part_3);
                data.Angle = horizontal_angle;

                // Invariant culture keeps '.' as the decimal separator on any system locale, e.g.
                // 12.5 parses and becomes 0.0125 below.
                distance_length = Double.Parse(distance, CultureInfo.InvariantCulture.NumberFormat);
                distance_length = distance_length / 1000; // distance is always in metere => need to convert in kilometer because the distance calculation needs the dinstance to be in kilometres
                data.Length = distance_length;
                data.VerticalAngle = vertical_angle;

                GlobalListener.Instance.NotifyGlobalLog(this, $"Vertical Angle: {vertical_angle}", GlobalLogLevel.Error);

                // Without calibration the reading is still returned with its angles and length but
                // no distance, so listeners see "n/a".
                if (DistanceCalculator.IsCalibrated)
                {
                    var result = DistanceCalculator.CalculateDistance(new Measurepoint
                    {
                        Angle = data.Angle,
                        MeasureLength = data.Length,
                        VerticalAngle = data.VerticalAngle,
                        Height = data.DeviceHeight,
                        HeightCorrectionType = HeightCorrectionType.VerticalAngle
                    });
                    // Both values come from one calculated result; only the rounding applied by
                    // DistanceCalculator differs.
                    data.DistanceHighPrecision = DistanceCalculator.RoundDistanceForHighPrecision(result);
                    data.Distance = DistanceCalculator.RoundDistance(result);
                }
                else
                {
                    data.Distance = null;
                    data.DistanceHighPrecision = null;
                }

            }
            catch (Exception exc)
            {
                // The data object is still returned after a failure, carrying whatever fields were
                // set before the exception.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Topcon Serial: " + exc?.ToString(), GlobalLogLevel.Error);
            }

            return data;
        }
    }
}
