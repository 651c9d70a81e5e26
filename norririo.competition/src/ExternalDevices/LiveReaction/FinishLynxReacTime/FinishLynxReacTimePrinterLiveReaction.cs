/*
 * Turns printer-style text lines from a reaction time system into per-lane reaction times held in
 * HeatResult, and declares the athletics module as needed. Frames end at '\n' or '\r' and are
 * decoded with code page 1252. When the calling thread lacks access to Sync, a frame is handled
 * through Sync.Invoke. Lines starting with '-' or 'L' clear the heat. Other lines of at least
 * three characters give a two-character lane and a time that updates or creates that lane's entry.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.competition.Converter;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.DeviceInterfaces;
using System.Globalization;
using BRARETEC;

namespace norririo.competition.ExternalDevices.LiveReaction.FinishLynxReacTime
{
    [Serializable]
    [ExternalHardware(DisplayName = "FinishLynx ReacTime (Printer)",
        Version = "1.0",
        ShowInManager = true, NeededModule = norririo.torrazo.NorririoModule.NORRIRIO_Athletics
    )]
    public class FinishLynxReacTimePrinterLiveReaction : SerialLiveReactionDevice
    {
        [XmlIgnore]
        private readonly ConcurrentQueue<byte> Buffer;

        private Encoding comEncoding;
        private GenericNumberConverter genericNumberConverter;
        private readonly Regex numericRegex = new Regex("[^0-9.,+-]");

        public FinishLynxReacTimePrinterLiveReaction()
        {
            this.Name = "FinishLynx ReacTime (Printer)";
            this.GivenName = "ReacTime";
            this.NeededModule = norririo.torrazo.NorririoModule.NORRIRIO_Athletics;

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 1200;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            CommunicatorSettings.Serial.BaudRate = 1200;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            comEncoding = Encoding.GetEncoding(1252);
            // Either line ending completes a frame. The second character of a CRLF pair arrives as
            // its own frame and is dropped as whitespace.
            Separators.Clear();
            Separators.Add(Convert.ToByte('\n'));
            Separators.Add(Convert.ToByte('\r'));

            ProcessProtocol = DoProcessProtocol;

            genericNumberConverter = new GenericNumberConverter();
        }

        private object DoProcessProtocol(byte[] dataBuffer)
        {

            var content = comEncoding.GetString(dataBuffer);

            // HandleContent then runs on Sync's thread, where HeatResult is changed, and its
            // result is returned either way.
            if (Sync != null && !Sync.CheckAccess())
            {
                return Sync.Invoke(() => HandleContent(content));
            }

            return HandleContent(content);
        }


        private object HandleContent(string content)
        {
            try
            {

                // Empty or whitespace-only frames, such as a lone line-end byte, yield null before
                // any cleaning.
                if (string.IsNullOrWhiteSpace(content))
                {
                    return null;
                }

                var cleanContent = content.Replace("*", "").Trim();

                if (string.IsNullOrWhiteSpace(cleanContent))
                    return null;

                // Such a line starts a fresh heat: all entries are removed, and the line itself
                // gives no result.
                if (cleanContent[0] == '-' || cleanContent[0] == 'L')
                {
                    HeatResult.SingleResults.Clear();
                    return null;
                }

                if (cleanContent.Length < 3)
                    return null;

                int lane;
                // A non-numeric lane leaves 0, so all such lines update the lane 0 entry.
                int.TryParse(cleanContent.Substring(0, 2), out lane);

                // An existing entry for the lane is updated in place, so a later line for the same
                // lane overwrites its time.
                var singleResult = HeatResult.SingleResults.FirstOrDefault(sr => sr.Lane == lane);

                if (singleResult == null)
                {
                    singleResult = new ReactionSingleResult() { Lane = lane };
                    HeatResult.SingleResults.Add(singleResult);
                }

                var inputString = cleanContent.Substring(2);

                // Only digits, '.', ',', '+' and '-' survive, and commas become dots. For example
                // "04  0,167" gives lane 4 and "0.167".
                var valueOfString = numericRegex.Replace(inputString, "").Replace(",", ".");

                decimal? time = (decimal?)genericNumberConverter.ConvertBack(valueOfString, typeof(decimal?), 3, CultureInfo.InvariantCulture);

                decimal? inSecondsValue = null;

                if (time.HasValue)
                {
                    inSecondsValue = time.Value.RoundToZero(nonZeroDecimalPlaces: 3);
                }

                // Set to null when the converter yields no value, clearing any earlier time for
                // that lane.
                singleResult.ReactionTime = inSecondsValue;


                return singleResult;
            }
            catch (Exception exc)
            {
                // Any exception is logged with the device name, and the frame yields null.
                GlobalListener.Instance.NotifyGlobalLog(this, "Parsing FinishLynx ReacTime (Printer) Error: " + exc?.ToString(), GlobalLogLevel.Error);
            }

            return null;

        }

    }
}
