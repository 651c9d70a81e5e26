/*
 * Publishes try and result-list data as UTF-8 JSON in UDP datagrams, sent to TargetIP on Port, or
 * to the broadcast address when TargetIP is blank. ShowBeforeTry and ShowAfterTry build one flat
 * object per try through SendTry, and ShowResultList builds an array of entries; the other display
 * calls send nothing. No connection is opened: StartListening and StopListening only change
 * ConnectionState, which raises ConnectionStateChanged through DisplayHelper. Send failures are
 * logged and never reach the caller.
 */
using GongSolutions.Wpf.DragDrop.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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

namespace norririo.competition.ExternalDevices.DisplayOutput.UdpDataOut
{
    [ExternalHardware(DisplayName = "UDP Data Out (JSON)", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.UdpDataOut)]
    [Serializable]
    public class UdpDataOut : ITecDisplayOutputDevice
    {
        /// <summary>
        /// A single unbound client with broadcast enabled serves every send, so an empty TargetIP
        /// can go to the broadcast address.
        /// </summary>
        private readonly UdpClient udpClient;
        private readonly ISyncHost syncHost;
        private DisplayConnectionState _connectionState;

        public UdpDataOut()
        {
            Name = "UdpDataOut";
            GivenName = "UDP Data Out";
            NeededModule = NorririoModule.UdpDataOut;
            Port = 4460;
            syncHost = Application.Current as ISyncHost;
            udpClient = new UdpClient
            {
                EnableBroadcast = true
            };
            SettingsControl = new UdpDataOutSetting
            {
                DataContext = this
            };
        }

        public string Name { get; set; }
        public string GivenName { get; set; }
        /// <summary>
        /// Trimmed and parsed again on every send. A value that cannot be parsed makes that send
        /// fail and be logged, and nothing is transmitted.
        /// </summary>
        public string TargetIP { get; set; }
        public int Port { get; set; }

        [XmlIgnore]
        public NorririoModule NeededModule { get; protected set; }

        [XmlIgnore]
        public UserControl SettingsControl { get; set; }

        [XmlIgnore]
        public UserControl PreviewControl { get { return null; } }

        public void AfterCreation()
        {
        }

        public event DisplayConnectionStateChangedDelegate ConnectionStateChanged;

        [XmlIgnore]
        public DisplayConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                if (value == _connectionState) return;
                _connectionState = value;
                DisplayHelper.SignalConnectionStateChanged(ConnectionStateChanged, syncHost?.SyncInvoke, this, _connectionState);
            }
        }

        public bool StartListening()
        {
            // No socket work happens here, so this always reports success.
            ConnectionState = DisplayConnectionState.Connected;
            return true;
        }

        public void StopListening()
        {
            ConnectionState = DisplayConnectionState.Disconnected;
        }

        public void ShowBeforeTry(Result result, TimeSpan? ts)
        {
            SendTry("BeforeTry", result, false);
        }

        public void ShowAfterTry(Result result)
        {
            SendTry("AfterTry", result, true);
        }

        public void ShowResultList(HeatGroup hg, List<SingleEntry> list)
        {
            // A null list sends an empty entries array. Missing competitors or values become empty
            // strings, so every key is always present.
            var dto = new
            {
                type = "ResultList",
                entries = (list ?? new List<SingleEntry>()).Select(se => new
                {
                    bib = se.Competitor?.Bib ?? "",
                    firstName = se.Competitor?.Firstname ?? "",
                    lastName = se.Competitor?.InfixLastname ?? "",
                    result = DisplayHelper.GetValue(se) ?? "",
                    rank = GetRank(se)
                }).ToList()
            };

            Send(dto);
        }

        private void SendTry(string type, Result result, bool withResult)
        {
            // A null result, or a result without an Entry, sends nothing.
            var entry = result?.Entry;
            if (entry == null) return;

            var evt = entry.Round?.Event;
            bool isHighJump = evt?.Type == EventType.VerticalJump;

            string markResult = "";
            string markWind = "";

            // ShowBeforeTry passes false, so its message carries an empty result and wind. Wind is
            // added only for events that are not vertical jumps and have Wind set.
            if (withResult)
            {
                markResult = isHighJump ? DisplayHelper.GetHighJumpTriesFormatted(result) : DisplayHelper.GetValueFormatted(result);
                if (!isHighJump && evt?.Wind == true)
                {
                    markWind = DisplayHelper.GetWindFormatted(result);
                }
            }

            var dto = new
            {
                type = type,
                bib = entry.Competitor?.Bib ?? "",
                firstname = entry.Competitor?.Firstname ?? "",
                lastname = entry.Competitor?.InfixLastname ?? "",
                result = markResult ?? "",
                rank = GetRank(entry),
                changeSample = (isHighJump ? DisplayHelper.GetHeightFormatted(result) : DisplayHelper.GetTryFormatted(result)) ?? "",
                markWind = markWind ?? ""
            };

            Send(dto);
        }

        private static string GetRank(Entry entry)
        {
            // Uses the rank of interest chosen for the entry; the result is an empty string when
            // no rank exists.
            int? rank = RankOfInterestHelper.GetRank(entry, RankOfInterestHelper.GetRankOfInterest(entry));

            return rank?.ToString() ?? "";
        }

        private void Send(object message)
        {
            try
            {
                IPAddress target = string.IsNullOrWhiteSpace(TargetIP)
                    ? IPAddress.Broadcast
                    : IPAddress.Parse(TargetIP.Trim());

                // Newtonsoft uses the anonymous type's property names as the JSON keys, so
                // renaming a property changes the message format.
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
                // Each message goes out as one datagram, with no splitting or acknowledgement.
                udpClient.Send(bytes, bytes.Length, new IPEndPoint(target, Port));
            }
            catch (Exception ex)
            {
                // Catching every exception here keeps network and address errors away from the
                // display calls.
                GlobalListener.Instance.NotifyGlobalLog(this, "UdpDataOut send error: " + ex, GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Display calls from here on send no datagram and change no state.
        /// </summary>
        public void ShowEventData(HeatGroup hg)
        {
        }

        public void ShowWarmUpCountdown(HeatGroup hg)
        {
        }

        public void ShowStartList(HeatGroup hg, List<SingleEntry> list)
        {
        }

        public void ShowWinners(HeatGroup hg, List<SingleEntry> list)
        {
        }

        public void UpdateTryValidity(Result result)
        {
        }

        public void UpdateConcentrationTime(TimeSpan? ts)
        {
        }

        public void ShowSinglePresentation(SingleEntry entry)
        {
        }

        public void ShowSingleResult(SingleEntry entry)
        {
        }

        public void ShowFreetext(string text)
        {
        }

        public void ShowMedia(int ID)
        {
        }

        public void Clear()
        {
        }

        public void SetTimeOfDay(BRARETEC.SportTime.SportTime timeOfDay)
        {
        }
    }
}
