/*
 * Configures a wind gauge that sends readings continuously and decodes each ASCII line, ended by a
 * line feed, into LivewindData with IsRunning true. By default it connects as a TCP client on port
 * 2020; the serial settings are 4800 baud, 8 data bits, no parity and one stop bit. The decoder
 * drops short lines and takes the payload up to the last carriage return. Status lines ending in
 * "O" or "F" yield no value. Otherwise the value comes from the payload's last four characters,
 * rounded with RoundAthleticsWind. Status lines and lines whose tail starts with a space or minus
 * sign update LastReceivedTimeStamp.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using BRARETEC;
using BRARETEC.Core;

namespace norririo.competition.ExternalDevices.Livewind.DaldemexWS2directContinuousWind;

[Serializable]
[ExternalHardware(DisplayName = "Daldemex WS2 direct Continuous Wind", Version = "1.0", ShowInManager = true,
    NeededModule = NorririoModule.JudgesDeviceManager)]
public class DaldemexWS2directContinuousWind : SerialLivewindDevice
{
    /// <summary>
    /// Removes every character except digits, '.', ',', '+' and '-'.
    /// </summary>
    private readonly Regex numericRegex = new Regex("[^0-9.,+-]");

    // WSC_measurement_string = 'F: xxxx.xx Ws' CRLF
    public DateTime LastReceivedTimeStamp = DateTime.MinValue;

    public DaldemexWS2directContinuousWind()
    {
        Name = "Daldemex WS2 direct Continuous Wind";
        GivenName = "Daldemex WS2 Continuous";
        NeededModule = NorririoModule.JudgesDeviceManager;
        SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
        SettingsControl.DataContext = this;
        PortName = "COM1";
        Baud = 4800;
        Databits = 8;
        Parity = System.IO.Ports.Parity.None;
        StopBits = System.IO.Ports.StopBits.One;
        Handshake = System.IO.Ports.Handshake.None;
        CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;
        CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
        CommunicatorSettings.Serial.BaudRate = 4800;
        CommunicatorSettings.Serial.DataBits = 8;
        CommunicatorSettings.Serial.Parity = System.IO.Ports.Parity.None;
        CommunicatorSettings.Serial.StopBits = System.IO.Ports.StopBits.One;

        ProcessProtocol = DoProcessProtocol;
        // Only a line feed ends a frame for this device.
        Separators.Clear();
        Separators.Add(Convert.ToByte('\n'));
        CommunicationEncoding = Encoding.ASCII;
    }

    protected Encoding CommunicationEncoding { get; set; }

    private LivewindData? DoProcessProtocol(byte[] dataBuffer)
    {
        var text = CommunicationEncoding.GetString(dataBuffer);
        if (text.Length == 0)
        {
            return null;
        }

        // Lines shorter than 8 characters, terminators included, yield no reading.
        if (text.Length < 8)
        {
            return null;
        }

        // If no carriage return is found, or it is the first character, the method falls through
        // and returns null.
        var lastIndexOfSeinderator = text.LastIndexOf('\r');

        if (lastIndexOfSeinderator > 0)
        {
            var wscSubstring = text.Substring(0, lastIndexOfSeinderator);
            if (string.IsNullOrWhiteSpace(wscSubstring))
            {
                return null;
            }

            // Lines ending in "O" or "F" still count as received but carry no wind value.
            if (wscSubstring.EndsWith("O"))
            {
                LastReceivedTimeStamp = DateTime.Now;
                return null;
            }

            if (wscSubstring.EndsWith("F"))
            {
                LastReceivedTimeStamp = DateTime.Now;
                return null;
            }

            if (wscSubstring.Length >= 4)
            {
                // Only a tail that starts with a space or minus sign is read as a value, for
                // example " 1.2" or "-2.1"; any other tail yields null and leaves the timestamp
                // unchanged.
                var lastNumeric = wscSubstring.GetLast(4);
                //Also negative windindication is expected to be possible
                //E.g. -2.1
                if (lastNumeric.StartsWithAny(" ", "-"))
                {
                    LastReceivedTimeStamp = DateTime.Now;
                    var windText = numericRegex.Replace(lastNumeric, "");
                    //For some reason we get sometimes , not . and leading or trailing whitespaces
                    windText = windText.Replace(",", ".").Trim();
                    var livewindData = new LivewindData();
                    //We also need to round this to 0.1m/s
                    if (!string.IsNullOrWhiteSpace(windText))
                    {
                        // If parsing fails, the method returns null even though
                        // LastReceivedTimeStamp was already updated.
                        if (decimal.TryParse(windText,
                                System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture,
                                out var windValue))
                        {
                            livewindData.Wind = windValue.RoundAthleticsWind();
                            // IsRunning is true here, whereas the polled variant sets it to false.
                            livewindData.IsRunning = true;
                            return livewindData;
                        }
                    }
                }
            }
        }

        return null;
    }
}
