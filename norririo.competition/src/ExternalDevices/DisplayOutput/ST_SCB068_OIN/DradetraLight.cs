/*
 * Drives a colour light through the inherited communication link (serial by default) by sending
 * fixed ASCII command strings. Only free-text colour names, the outcome of a try and the judge's
 * validity decision light a colour; every other display request sends the clear command.
 * DisplayResult and CurrentContent record what was last shown, so that UpdateTryValidity only
 * colours the light while the same result is still waiting for its try. ConnectionState follows
 * Status.IsConnected through a PropertyChanged handler and reports changes through DisplayHelper.
 * The one-line preview shows the colour name after a try.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using norririo.competition.Helper;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.Communication;
using BRARETEC.SportTime;

namespace norririo.competition.ExternalDevices.DisplayOutput.ST_SCB068_OIN
{
    [ExternalHardware(DisplayName = "Dradetra Light", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.SettingsDradetraLightExternalDisplay)]
    [Serializable()]
    public class DradetraLight : CommunicationDevice, ITecDisplayOutputDevice
    {
        /// <summary>
        /// The running WPF application, if it implements ISyncHost; otherwise null, and a null
        /// invoker is then handed to DisplayHelper when connection changes are signalled.
        /// </summary>
        ISyncHost syncHost;
        /// <summary>
        /// The Result last passed to ShowBeforeTry or ShowAfterTry, or null after Clear;
        /// UpdateTryValidity compares against it by reference.
        /// </summary>
        private Result DisplayResult;
        private TecDisplayContent CurrentContent;

        public string Name { get; set; }

        [XmlIgnore]
        public UserControl SettingsControl { get; set; }
        public string GivenName { get; set; }
        [XmlIgnore]
        public NorririoModule NeededModule { get; }
        [XmlIgnore]
        public UserControl PreviewControl { get { return preview; } }
        protected ucTextDisplayPreview preview;
        public int ListPageInterval { get; set; }
        /// <summary>
        /// Preview size of one line of ten characters; it only takes effect through the
        /// SetNumLinesAndChars call in the constructor.
        /// </summary>
        protected int NumLineChars = 10;
        protected int NumLines = 1;
        public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

        public DradetraLight()
            : base()
        {
            syncHost = Application.Current as ISyncHost;
            NeededModule = NorririoModule.SettingsDradetraLightExternalDisplay;

            ConnectionState = DisplayConnectionState.NotAvailable;
            CurrentContent = TecDisplayContent.Clear;

            preview = new ucTextDisplayPreview();
            preview.SetNumLinesAndChars(NumLines, NumLineChars);

            SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
            SettingsControl.DataContext = this;

            Name = "Dradetra Light";
            GivenName = "Dradetra Light";

            // The port properties and CommunicatorSettings.Serial are both set to 9600 baud, 8
            // data bits, no parity and one stop bit, so the two sets of serial settings start out
            // in agreement.
            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;

            CommunicatorSettings.Layer = CommunicationLayer.Serial;
            // The TCP port is preset only for the case where the layer is switched away from
            // Serial.
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            // Without this subscription ConnectionState would stay NotAvailable whatever the link
            // does.
            Status.PropertyChanged += Status_PropertyChanged;
        }

        public void SetTimeOfDay(SportTime timeOfDay)
        {
        }

        [XmlIgnore]
        public DisplayConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                // The equality guard stops repeated status notifications carrying the same value
                // from raising ConnectionStateChanged again.
                if (value == _connectionState) return;
                _connectionState = value;
                DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost?.SyncInvoke, this, _connectionState);
            }
        }
        DisplayConnectionState _connectionState;

        protected override void DoProcess()
        {
        }

        private void Status_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other status property are ignored.
            if (e.PropertyName == nameof(CommunicationDeviceStatus.IsConnected))
                ConnectionState = Status.IsConnected ? DisplayConnectionState.Connected : DisplayConnectionState.Disconnected;
        }

        protected void SendClear()
        {
            SendMessage("all00000000");
        }

        protected void SendRed()
        {
            SendMessage("all00000001");
        }

        protected void SendGreen()
        {
            SendMessage("all00000010");
        }

        protected void SendBlue()
        {
            SendMessage("all00000100");
        }

        protected void SendYellow()
        {
            SendMessage("all00000011");
        }

        protected void SendPink()
        {
            SendMessage("all00000101");
        }

        protected void SendCyan()
        {
            SendMessage("all00000110");
        }

        protected void SendWhite()
        {
            SendMessage("all00000111");
        }

        protected void SendMessage(string msg)
        {
            // Encoding.ASCII turns any non-ASCII character into '?', so command strings must stay
            // plain ASCII.
            byte[] msgBuf = LightEncoding.GetBytes(msg);
            Send(msgBuf);
        }

        static readonly Encoding LightEncoding = Encoding.ASCII;

        /// <summary>
        /// Resetting DisplayResult and CurrentContent here means a later UpdateTryValidity no
        /// longer matches, so it leaves the light alone.
        /// </summary>
        public void Clear()
        {
            DisplayResult = null;
            CurrentContent = TecDisplayContent.Clear;
            SendClear();
            preview.Clear();
        }

        public void ShowFreetext(string text)
        {
            CurrentContent = TecDisplayContent.Freetext;

            // The text must not be null. Matching ignores case, so "Green" or "GREEN" sends the
            // green command; any other text, including an empty string, sends the clear command.
            // The preview is not updated here.
            switch (text.ToLowerInvariant())
            {
                case "green":
                    SendGreen();
                    break;
                case "red":
                    SendRed();
                    break;
                case "blue":
                    SendBlue();
                    break;
                case "yellow":
                    SendYellow();
                    break;
                case "cyan":
                    SendCyan();
                    break;
                case "pink":
                    SendPink();
                    break;
                case "white":
                    SendWhite();
                    break;
                default:
                    SendClear();
                    break;
            }
        }

        public void ShowMedia(int ID)
        {
            // The light cannot show media, lists, presentations or results, so each of these
            // requests blanks it through Clear, which also drops the try state.
            Clear();
        }

        public void ShowEventData(HeatGroup hg)
        {
            Clear();
        }

        public void ShowWarmUpCountdown(HeatGroup hg)
        {
            Clear();
        }

        public void ShowStartList(HeatGroup hg, List<SingleEntry> list)
        {
            Clear();
        }

        public void ShowResultList(HeatGroup hg, List<SingleEntry> list)
        {
            Clear();
        }

        public void ShowWinners(HeatGroup hg, List<SingleEntry> list)
        {
            Clear();
        }

        protected void ShowList(TecDisplayContent content, HeatGroup hg, List<string> list)
        {
            Clear();
        }

        public void ShowBeforeTry(Result result, TimeSpan? ts)
        {
            // A null result behaves like Clear. Otherwise the result is remembered under BeforeTry
            // so UpdateTryValidity can colour it later, while the light itself stays dark for now.
            if (result == null)
            {
                Clear();
                return;
            }
            DisplayResult = result;
            CurrentContent = TecDisplayContent.BeforeTry;
            SendClear();
        }

        public void ShowAfterTry(Result result)
        {
            DisplayResult = result;
            CurrentContent = TecDisplayContent.AfteryTry;
            string markResult = "";
            if (result == null) { Clear(); return; }
            // For vertical jumps the last mark in the formatted attempts decides the colour. For
            // example, "XO" ends in O and gives green, "XXX" gives red, and an empty string clears
            // the light.
            if (result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                string s = DisplayHelper.GetHighJumpTriesFormatted(result);
                if (!String.IsNullOrWhiteSpace(s))
                {
                    if (s.ToUpperInvariant().EndsWith("O"))
                    {
                        SendGreen();
                        markResult = "GREEN";
                    }
                    else if (s.ToUpperInvariant().EndsWith("X"))
                    {
                        SendRed();
                        markResult = "RED";
                    }
                    else
                    {
                        SendClear();
                        markResult = "";
                    }
                }
                else
                {
                    SendClear();
                    markResult = "";
                }
            }
            else
            {
                string s = DisplayHelper.GetValueFormatted(result);
                // For other events a positive Value gives green. Otherwise the colour is red only
                // when the result prints as "x" in any case; for example, Value 0 with PrintString
                // "X" gives red, and anything else clears the light.
                if (result.Value > 0) { SendGreen(); markResult = "GREEN"; }
                else
                {
                    if (result.PrintString(false, false).ToLowerInvariant() == "x") { SendRed(); markResult = "RED"; }
                    else
                    {
                        SendClear();
                        markResult = "";
                    }
                }
            }
            // The preview line holds "GREEN", "RED" or an empty string, matching the command that
            // was sent.
            preview.Text(new List<string>() { markResult });
        }

        public void ShowSinglePresentation(SingleEntry entry)
        {
            Clear();
        }


        public void ShowSingleResult(SingleEntry entry)
        {
            Clear();
        }

        public void UpdateConcentrationTime(TimeSpan? ts)
        {
        }

        public void UpdateTryValidity(Result result)
        {
            // The light reacts only while the BeforeTry state set by ShowBeforeTry is still
            // current for this same Result object. A true JudgeValidity gives green and false
            // gives red; a missing decision calls Clear, which resets the state, so any later
            // validity updates are ignored.
            if (CurrentContent == TecDisplayContent.BeforeTry && DisplayResult == result)
            {
                if (result?.JudgeValidity.HasValue == true)
                {
                    if (result.JudgeValidity.Value)
                    {
                        SendGreen();
                    }
                    else
                    {
                        SendRed();
                    }
                }
                else Clear();

            }
        }
    }
}
