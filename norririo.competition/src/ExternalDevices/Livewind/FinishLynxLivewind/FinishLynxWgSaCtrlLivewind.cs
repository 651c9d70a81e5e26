/*
 * Reads wind readings from a serial device. The constructor sets 9600 baud 8N1 both on the device
 * properties and on the communicator settings, makes ETX the only separator, and hooks
 * DoProcessProtocol as the frame handler. Each frame becomes a LivewindData holding only the wind
 * value, or null when it carries none.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using BRARETEC.Communication;
using BRARETEC.Core;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Livewind.FinishLynxLivewind
{
    [Serializable()]
    [ExternalHardwareAttribute(DisplayName = "FinishLynx WG-SA-CTRL Livewind", Version = "1.0", ShowInManager = true)]
    public class FinishLynxWgSaCtrlLivewind : SerialLivewindDevice
    {
        /// <summary>
        /// Matches every character other than digits, dot, comma, plus and minus, so Replace keeps
        /// only a signed number.
        /// </summary>
        readonly System.Text.RegularExpressions.Regex numericRegex = new System.Text.RegularExpressions.Regex("[^0-9.,+-]");

        public FinishLynxWgSaCtrlLivewind():base ()
        {
            Name = "FinishLynx WG-SA-CTRL Livewind";
            GivenName = "FinishLynx Wind";
            SettingsControl = new ucFinishLynxWgSaCtrlLivewindSettings();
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

            // Clearing first leaves ETX (0x03) as the only separator; anything the base
            // constructor added is dropped.
            Separators.Clear();
            Separators.Add(Convert.ToByte('\u0003'));
        }

        private LivewindData DoProcessProtocol(byte[] dataBuffer)
        {
            string data = ASCIIEncoding.ASCII.GetString(dataBuffer);
            if (string.IsNullOrWhiteSpace(data))
                return null;

            // Frames may carry leading bytes, so everything before the first ESC is cut and the
            // fixed offsets below count from it. Frames without any ESC are rejected.
            if (data[0] != '\u001B')
            {
                int esc = data.IndexOf('\u001B');
                if (esc < 0)
                    return null;

                data = data.Substring(esc);
            }

            int len = data.IndexOf('\u0003');
            // The value starts at offset 9, so ETX must lie after it. A missing ETX gives -1 and
            // is rejected as well.
            if (len <= 9)
                return null;

            // This check and the next scan the whole frame, header included.
            if (data.Contains("/")) // Date has day seperator
                return null;

            if (data.Contains(":")) // Time has hour seperator
                return null;

            // Example: ESC, eight header characters, then "+1.2" and ETX puts ETX at index 13, so
            // v is the four characters "+1.2".
            string v = data.Substring(9, len - 9);
            if (string.IsNullOrWhiteSpace(v))
                return null;

            string value = numericRegex.Replace(v, "");
            // The comma becomes the decimal point, so "1,2" parses as 1.2. Text like "1.2.3" fails
            // TryParse below and yields null.
            value = value.Replace(",", ".").Trim();

            if (string.IsNullOrWhiteSpace(value))
                return null;

            LivewindData result = new LivewindData();
            decimal decWind;
            if (Decimal.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decWind))
            {
                result.Wind = decWind;
                return result;
            }
            return null;
        }
    }
}
