/*
 * Drives a wind gauge that measures on command and decodes its reply lines into LivewindData with
 * IsRunning false. Start5Seconds, running on a worker task, sends the 5-second start command. It
 * then arms a one-shot timer, which sends the measurement request 5.5 s later. The reply passes
 * through DoProcessProtocol, which parses it the same way as the continuous variant: status lines
 * ending in "O" or "F" give no value, and a tail starting with a space or minus is parsed and
 * rounded. Connection defaults are a TCP client on port 2020, or 4800 baud, 8 data bits, no
 * parity, one stop bit over serial.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using Timer = System.Timers.Timer;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using BRARETEC;
using BRARETEC.Core;

namespace norririo.competition.ExternalDevices.Livewind.DaldemexWS2directLiveWind;

[Serializable]
[ExternalHardware(DisplayName = "Daldemex WS2 direct Livewind", Version = "1.0", ShowInManager = true,
    NeededModule = NorririoModule.JudgesDeviceManager)]
public class DaldemexWS2directLiveWind : SerialLivewindDevice, IControllableLivewindDevice
{
    /// <summary>
    /// Every command is ASCII text ending in CR LF; this class sends only the 5-second start
    /// command and the measurement request.
    /// </summary>
    protected static readonly string Start1SecondCommand = "99999N\r\n";

    protected static readonly string Start5SecondsCommand = "99999W\r\n";

    protected static readonly string Start10SecondsCommand = "99999L\r\n";

    protected static readonly string Start13SecondsCommand = "99999H\r\n";

    protected static readonly string RequestMeasurementCommand = "99999R\r\n";

    /// <summary>
    /// The timer is one-shot, so each Start5Seconds sends a single measurement request.
    /// </summary>
    protected Timer RequestTimer;

    //WSC_measurement_string = 'F: xxxx.xx Ws' CRLF
    protected DateTime LastReceivedTimeStamp;

    private readonly Regex numericRegex = new Regex("[^0-9.,+-]");

    public DaldemexWS2directLiveWind()
    {
        Name = "Daldemex WS2 direct Livewind";
        GivenName = "Daldemex WS2";
        NeededModule = NorririoModule.JudgesDeviceManager;
        SettingsControl = new ucControllableLivewindDeviceSetting();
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
        Separators.Clear();
        Separators.Add(Convert.ToByte('\n'));

        ControlEnabled = true;

        // The 5 ms interval is replaced by 5500 before each start; the Elapsed handler is attached
        // only once, here.
        RequestTimer = new Timer(5);
        RequestTimer.AutoReset = false;
        RequestTimer.Elapsed += RequestTimer_Elapsed;
        ControlEnabled = true;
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

        if (text.Length < 8)
        {
            return null;
        }

        // The payload ends at the last carriage return, before the line feed that closed the
        // frame.
        var lastIndexOfSeinderator = text.LastIndexOf('\r');

        if (lastIndexOfSeinderator > 0)
        {
            var wscSubstring = text.Substring(0, lastIndexOfSeinderator);
            if (string.IsNullOrWhiteSpace(wscSubstring))
            {
                return null;
            }

            // A status ending in "O" or "F" refreshes LastReceivedTimeStamp and yields nothing.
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
                // For example, a tail of "-2.1" is accepted and parsed, while "+2.1" yields null.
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
                        if (decimal.TryParse(windText,
                                System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture,
                                out var windValue))
                        {
                            livewindData.Wind = windValue.RoundAthleticsWind();
                            // IsRunning is false for this polled reading, whereas the continuous
                            // variant sets it to true.
                            livewindData.IsRunning = false;
                            return livewindData;
                        }
                    }
                }
            }
        }

        return null;
    }

    #region ILivewindDevice Members

    public bool ControlEnabled { get; set; }


    public void Start5Seconds()
    {
        // Running on the thread pool keeps the caller from waiting on the 50 ms pause or the send.
        Task.Run(() =>
        {
            // A request still pending from an earlier start is cancelled, so only one request
            // follows the latest start command.
            if (RequestTimer.Enabled)
            {
                RequestTimer.Stop();
                Thread.Sleep(50);
            }

            Send(CommunicationEncoding.GetBytes(Start5SecondsCommand));
            // The request goes out 5.5 s after the start command, half a second past the 5-second
            // window.
            RequestTimer.Interval = 5500;
            RequestTimer.Start();
        });
    }

    private void RequestTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
        // The device's reply comes back as a frame decoded by DoProcessProtocol, which
        // ProcessProtocol points to.
        Send(CommunicationEncoding.GetBytes(RequestMeasurementCommand));
    }
    #endregion ILivetimeDevice Members
}
