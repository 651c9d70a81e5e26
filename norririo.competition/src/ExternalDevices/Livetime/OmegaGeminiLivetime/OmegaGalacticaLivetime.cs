using System;
using System.Text;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using BRARETEC.Communication;
using BRARETEC.Core;

namespace norririo.competition.ExternalDevices.Livetime.OmegaGeminiLivetime;

[Serializable]
[ExternalHardware(DisplayName = "Omega Galactica Livetime", Version = "1.0", ShowInManager = true)]
public class OmegaGalacticaLiveTime : SerialLivetimeDevice
{
    protected const char SeparatorAsChar = (char)13;

    public OmegaGalacticaLiveTime()
    {
        Name = "Omega Galactica Livetime";
        GivenName = "Omega Galactica";
        SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
        SettingsControl.DataContext = this;
        PortName = "COM1";
        Baud = 9600;
        Databits = 8;
        Parity = System.IO.Ports.Parity.None;
        StopBits = System.IO.Ports.StopBits.One;
        Handshake = System.IO.Ports.Handshake.None;
        CommunicatorSettings.Layer = CommunicationLayer.Serial;
        CommunicatorSettings.Serial.BaudRate = 9600;
        CommunicatorSettings.Serial.DataBits = 8;
        CommunicatorSettings.Serial.Parity = System.IO.Ports.Parity.None;
        CommunicatorSettings.Serial.StopBits = System.IO.Ports.StopBits.One;
        Separator = Convert.ToByte(13);
        ProcessProtocol = DoProcessProtocol;
    }

    private object? DoProcessProtocol(byte[] dataBuffer)
    {
        var value = Encoding.ASCII.GetString(dataBuffer);
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Only the trailing CR is removed; the remaining text must be 6 to 19 characters long.
        value = value.TrimEnd(SeparatorAsChar);
        if (value.Length < 6)
        {
            //we need to have at least 6 digits
            return null;
        }

        if (value.Length < 20)
        {
            // Lines of 20 or more characters are not treated as times and are ignored.
            return LivetimeDataHelper.TimeTextToLiveTimeData(value.Substring(5));
        }

        return null;
    }
}
