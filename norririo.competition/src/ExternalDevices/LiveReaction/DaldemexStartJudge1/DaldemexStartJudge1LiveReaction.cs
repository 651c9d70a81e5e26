/*
 * Turns printer-style text lines from a start judge into per-lane reaction times held in
 * HeatResult. Frames end at '\n' or '\r' and are decoded with code page 1252. When the calling
 * thread lacks access to Sync, a frame is handled through Sync.Invoke, so HeatResult is changed on
 * Sync's thread. A line starting with 'S' clears the heat, and lines starting with '-' or 'R' are
 * ignored. Other lines give a two-character lane and a time that updates or creates that lane's
 * entry.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.competition.Converter;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using BRARETEC;
using System.Globalization;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.LiveReaction.DaldemexStartJudge1
{
    [Serializable]
    [ExternalHardware(DisplayName = "Daldemex Start Judge 1 (Printer)",
        Version = "1.0",
        ShowInManager = true
    )]
    public class DaldemexStartJudge1LiveReaction : SerialLiveReactionDevice
    {
        [XmlIgnore]
        private readonly ConcurrentQueue<byte> Buffer;

        private Encoding comEncoding;
        private GenericNumberConverter genericNumberConverter;
        private readonly Regex numericRegex = new Regex("[^0-9.,+-]");

        public DaldemexStartJudge1LiveReaction()
        {
            this.Name = "Daldemex Start Judge 1 (Printer)";
            this.GivenName = "Daldemex Start Judge 1";

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 2400;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            CommunicatorSettings.Serial.BaudRate = 2400;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            comEncoding = Encoding.GetEncoding(1252);
            // Either line ending completes a frame. The second character of a CRLF pair therefore
            // arrives as its own frame, which trims to empty and is dropped.
            Separators.Clear();
            Separators.Add(Convert.ToByte('\n'));
            Separators.Add(Convert.ToByte('\r'));
            ProcessProtocol = DoProcessProtocol;

            genericNumberConverter = new GenericNumberConverter();
        }

        private object DoProcessProtocol(byte[] dataBuffer)
        {
            var content = comEncoding.GetString(dataBuffer);

            // Both paths return HandleContent's result, so the caller gets the same value either
            // way.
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

                if (content == null)
                {
                    return null;
                }

                // Asterisks anywhere in the line are removed before trimming.
                var cleanContent = content.Replace("*", "").Trim();

                if (string.IsNullOrWhiteSpace(cleanContent))
                {
                    return null;
                }

                if (cleanContent[0] == '-' || cleanContent[0] == 'R')
                {
                    return null;
                }

                // Checked before the length test, so a lone "S" also clears the heat.
                if (cleanContent[0] == 'S')
                {
                    HeatResult.SingleResults.Clear();
                    return null;
                }

                if (cleanContent.Length < 3)
                    return null;

                int lane;
                // A lane that fails to parse leaves 0, so all such lines share the lane 0 entry.
                int.TryParse(cleanContent.Substring(0, 2), out lane);

                // A repeated lane overwrites the earlier entry's ReactionTime instead of adding a
                // second entry.
                var singleResult = HeatResult.SingleResults.FirstOrDefault(sr => sr.Lane == lane);

                if (singleResult == null)
                {
                    singleResult = new ReactionSingleResult() { Lane = lane };
                    HeatResult.SingleResults.Add(singleResult);
                }

                var valueOfString = cleanContent.Substring(2, cleanContent.Length - 2);
                // Everything except digits, '.', ',', '+' and '-' is removed, and commas become
                // dots. For example "03 0,145s" gives lane 3 and "0.145".
                var time = numericRegex.Replace(valueOfString, "").Replace(",", ".");

                // When the converter yields no value, ReactionTime is set to null, clearing any
                // earlier time for that lane.
                decimal? inSecondsValue = (decimal?)genericNumberConverter.ConvertBack(time, typeof(decimal?), 3, CultureInfo.InvariantCulture);

                decimal? inSecondsValueRounded = null;

                if (inSecondsValue.HasValue)
                {
                    inSecondsValueRounded = inSecondsValue.Value.RoundToZero(nonZeroDecimalPlaces: 3);
                }

                singleResult.ReactionTime = inSecondsValueRounded;


                return singleResult;
            }
            catch (Exception exc)
            {
                // Any exception is logged with the device name, and the frame yields null.
                GlobalListener.Instance.NotifyGlobalLog(this, "Parsing DALDEMEX SJ1 Error: " + exc?.ToString(), GlobalLogLevel.Error);
            }

            return null;

        }

    }
}
