/*
 * Parses wind readings from a serial device whose frames are delimited by '>' and '<'. The
 * constructor sets 9600 baud 8N1 both on the device properties and on the communicator settings,
 * replaces the separators with those two bytes, and hooks DoProcessProtocol. Each frame yields a
 * LivewindData holding just the wind value, or null.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using BRARETEC.Communication;
using BRARETEC.Core;
using norririo.resources.DeviceInterfaces;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.Livewind.FinishLynxOstarLivewind
{
    [Serializable()]
    [ExternalHardwareAttribute(DisplayName = "FinishLynx WG-SA-CTRL Ostar Livewind Beta", Version = "1.0", ShowInManager = true)]
    public class FinishLynxOstarLivewind : SerialLivewindDevice
    {
        readonly System.Text.RegularExpressions.Regex numericRegex = new System.Text.RegularExpressions.Regex("[^0-9.,+-]");

        public FinishLynxOstarLivewind():base ()
        {
            Name = "FinishLynx WG-SA-CTRL Ostar Livewind Beta";
            GivenName = "FinishLynx Wind Beta";
            SettingsControl = new FinishLynxOstarLivewindSettings();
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
            // Both bracket bytes count as separators, replacing whatever the base constructor
            // added.
            Separators.Add(Convert.ToByte('>'));
            Separators.Add(Convert.ToByte('<'));
        }

        /// <summary>
        /// Every path that does not end in a successful parse returns null.
        /// </summary>
        private LivewindData DoProcessProtocol(byte[] dataBuffer)
        {
            string data = ASCIIEncoding.ASCII.GetString(dataBuffer);
            if (string.IsNullOrWhiteSpace(data))
                return null;

            // Only frames that begin with a sign are read: "+0.8<" passes, but "0.8" without a
            // sign does not.
            if (data.StartsWith("-") || data.StartsWith("+"))
            {
                // Removes any '<' still present in the frame.
                string v = data.Replace("<", "");
                if (string.IsNullOrWhiteSpace(v))
                    return null;

                // Keeps only digits, dot, comma and signs, then turns the comma into the decimal
                // point, so "+0,8<" becomes "+0.8" and parses as 0.8.
                string value = numericRegex.Replace(v, "");
                value = value.Replace(",", ".").Trim();

                if (string.IsNullOrWhiteSpace(value))
                    return null;

                LivewindData result = new LivewindData();
                decimal decWind;
                // Invariant culture fixes '.' as the decimal separator; text such as "1.2.3" fails
                // and falls through to null.
                if (Decimal.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decWind))
                {
                    result.Wind = decWind;
                    return result;
                }
            }
            else
                return null;
            return null;
        }
    }
}
