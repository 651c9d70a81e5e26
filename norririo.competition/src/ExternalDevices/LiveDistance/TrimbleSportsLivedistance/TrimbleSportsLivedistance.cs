/*
 * Parses newline-terminated serial frames that wrap a reading between a character 2 header and a
 * carriage return. The constructor sets the same serial values on both setting sets, replaces the
 * base separators with a single '\n' and installs DoProcessProtocol. DoProcessProtocol takes the
 * tail of the payload as a decimal distance, and a zero distance is reported as a failed reading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using BRARETEC;

namespace norririo.competition.ExternalDevices.LiveDistance.TrimbleSportsLivedistance
{
    [Serializable]
    [ExternalHardware(DisplayName = "Trimble Sports Livedistance",
        Version = "1.0",
        ShowInManager = true
    )]
    public class TrimbleSportsLivedistance : SerialLivedistanceDevice
    {


        public TrimbleSportsLivedistance()
            : base()
        {
            Name = "Trimble Sports Livedistance";
            GivenName = "Trimble Sports";

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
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

            ProcessProtocol = DoProcessProtocol;

            Separators = new List<byte>() { Convert.ToByte('\n') };


        }


        private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
        {

            string at = Encoding.UTF8.GetString(dataBuffer);
            DateTime captureTime = DateTime.Now;

            if (at.Length < 5)
                return null;

            // Bytes before the first character 2 are dropped, and a frame with no such character
            // yields null.
            if (at[0] != 2)
            {
                int indexOfHeader = at.IndexOf((char)2);
                if (indexOfHeader < 0)
                    return null;

                at = at.Substring(indexOfHeader);
            }


            int indexOfEocString = at.IndexOf((char)13);
            // The header now sits at index 0, so a found carriage return is at 1 or later; a
            // result below 1 means none was found.
            if (indexOfEocString < 1)
                return null;


            // Keeps only the text between header and carriage return, e.g. header, "D 12.34", CR,
            // LF gives "D 12.34".
            at = at.Substring(1, indexOfEocString - 1);

            string at_data = at.TrimEnd().GetLast(6, false).Replace(",", ".");
            decimal d;
            // After commas become dots the value must contain a dot, so "12,34" is accepted as
            // 12.34 but "12" is rejected and yields null.
            if (!string.IsNullOrWhiteSpace(at_data) && at_data.Contains(".") && decimal.TryParse(at_data, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
            {

                LivedistanceData data = new LivedistanceData();
                data.Distance = d;
                data.DistanceHighPrecision = d;
                data.CaptureTimestamp = captureTime;
                // Distance keeps 0 while IsFail makes it display as "x".
                if (d == 0.00M)
                    data.IsFail = true;


                return data;


            }


            return null;

        }




    }
}
