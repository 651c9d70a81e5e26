/*
 * Builds protocol frames and sends them as UDP strings to a configured host and port. Each public
 * send method then raises the same event on ReceiveEvents, which implements ILiveTimeReceiver and
 * ILiveWindReceiver. Code in this process can attach to it and follow what is sent without going
 * through the network. The local event gets the original values, not the text that was put in the
 * frame.
 */
using System;
using System.Globalization;
using System.Net;
using norririo.competition.ExternalDevices.Livetime;
using BRARETEC.Buffer;
using BRARETEC.Communication;
using BRARETEC.Communication.Udp;
using BRARETEC.Serialization;

namespace norririo.competition.LiveCommunicator
{
    public class LiveTimingSender : ILiveTimeSender, ILiveWindSender
    {
        private UdpClient _udpSender;
        /// <summary>
        /// Kept so the hostname and broadcast mode can be changed after construction through the
        /// setters below.
        /// </summary>
        public UdpSettings UdpSettings { get; protected set; }

        private IPEndPoint _udpEndPoint;

        public LiveTimingSenderReceives ReceiveEvents { get; private set; }

        /// <summary>
        /// ipString and port become the remote end point, and the broadcast choice is passed into
        /// the UDP settings unchanged.
        /// </summary>
        public LiveTimingSender(int port, string ipString, bool useAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast)
        {
            this.ReceiveEvents = new LiveTimingSenderReceives();

            UdpSettings = new UdpSettings()
            {
                Enabled = true,
                Name = "LiveTimingSender",
                Serialisation = SerializationMode.Json,
                UseCompression = false,
                UseMultiCastGroup = false,
                Buffer = new ByteBufferSettings()
                {
                    Mode = ByteBufferMode.BlockLengthHeader | ByteBufferMode.UTF8,
                },
            };
            UdpSettings.RemoteEndPoint.Hostname = ipString;
            UdpSettings.RemoteEndPoint.Port = port;
            UdpSettings.UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast = useAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast;

            _udpSender = new UdpClient(UdpSettings);
        }

        /// <summary>
        /// Changes the hostname on the settings object the client was built with; no new client is
        /// made.
        /// </summary>
        public void SetRemoteIP(string ipString)
        {
            UdpSettings.RemoteEndPoint.Hostname = ipString;
        }

        public void SetUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast(bool enabled)
        {
            UdpSettings.UseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast = enabled;
        }

        #region "ILiveTimeSender"
        /// <summary>
        /// Null, empty or whitespace-only data falls back to an id-only frame, which the receiver
        /// sees as null data.
        /// </summary>
        private void Send(string id, string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                Send(id);
                return;
            }

            var toSend = LiveCommunicatorDefinitions.PREFIX +
                         id +
                         LiveCommunicatorDefinitions.HEADERSEPERATOR +
                         data +
                         LiveCommunicatorDefinitions.POSTFIX;
            _udpSender.Send((object)toSend);
        }

        private void Send(string id)
        {
            var toSend = LiveCommunicatorDefinitions.PREFIX +
                         id +
                         LiveCommunicatorDefinitions.POSTFIX;
            _udpSender.Send((object)toSend);
        }

        /// <summary>
        /// The frame is sent before the local event is raised, and both use the same data object;
        /// the other send methods follow the same order.
        /// </summary>
        public void RunningTime(LivetimeData data)
        {
            this.Send(LiveTimePacketIDs.RunningTime, data.ToFixedValueString());
            this.ReceiveEvents.OnRunningTime(data);
        }

        public void SecondaryRunningTime(LivetimeData data)
        {
            this.Send(LiveTimePacketIDs.SecondaryRunningTime, data.ToFixedValueString());
            this.ReceiveEvents.OnSecondaryRunningTime(data);
        }

        public void FinishTime(LivetimeData data)
        {
            this.Send(LiveTimePacketIDs.FinishTime, data.ToFixedValueString());
            this.ReceiveEvents.OnFinishTime(data);
        }

        public void CorrectionTime(LivetimeData data)
        {
            this.Send(LiveTimePacketIDs.CorrectionTime, data.ToFixedValueString());
            this.ReceiveEvents.OnCorrectionTime(data);
        }

        public void Reset(LivetimeData data)
        {
            this.Send(LiveTimePacketIDs.Reset, data.ToFixedValueString());
            this.ReceiveEvents.OnReset(data);
        }

        /// <summary>
        /// SEPERATOR is removed from the name so the receiver still splits into exactly two fields.
        /// For example "Lap|1" goes out as "Lap1", while the local event gets "Lap|1". A null name
        /// is sent as an empty field.
        /// </summary>
        public void IntermediateTime(LivetimeData data, string name)
        {
            string _name = name == null ? "" : name.Replace(LiveCommunicatorDefinitions.SEPERATOR.ToString(), "");

            string packet = data.ToFixedValueString() + LiveCommunicatorDefinitions.SEPERATOR + _name;
            this.Send(LiveTimePacketIDs.IntermediateTime, packet);
            this.ReceiveEvents.OnIntermediateTime(data, name);
        }

        /// <summary>
        /// A null side becomes an empty field. With both null the data is just SEPERATOR, which
        /// isn't whitespace, so a frame is still sent and the receiver reports two nulls.
        /// </summary>
        public void RoundKM(LivetimeData dataRound, LivetimeData dataKM)
        {
            var toSend = dataRound?.ToFixedValueString() + LiveCommunicatorDefinitions.SEPERATOR + dataKM?.ToFixedValueString();
            this.Send(LiveTimePacketIDs.RoundKM, toSend);
            this.ReceiveEvents.OnRoundKM(dataRound, dataKM);
        }

        /// <summary>
        /// A null id is sent as an id-only frame, which the receiver turns into a null heat id.
        /// </summary>
        public void HeatID(Guid? heatGuid)
        {
            this.Send(LiveTimePacketIDs.HeatID, heatGuid.HasValue ? heatGuid.ToString() : null);
            this.ReceiveEvents.OnHeatID(heatGuid);
        }

        public void LapsToGo(int lapsToGo)
        {
            this.Send(LiveTimePacketIDs.LapsToGo, lapsToGo.ToString());
            this.ReceiveEvents.OnLapsToGo(lapsToGo);
        }
        #endregion "ILiveTimeSender"

        #region "ILiveWindSender"
        /// <summary>
        /// Formats with one decimal and an explicit sign, such as 1.27 as "+1.3", -0.44 as "-0.4"
        /// and zero as "0.0". It uses the invariant culture, as the receiver does when parsing.
        /// </summary>
        public void WindResult(decimal value)
        {
            this.Send(LiveWindPacketIDs.Wind, value.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture));
            this.ReceiveEvents.OnWindResult(value);
        }

        /// <summary>
        /// Sends an id-only frame that carries no data.
        /// </summary>
        public void ResetWind()
        {
            this.Send("ResetWind");
            this.ReceiveEvents.OnResetWind();
        }
        #endregion "ILiveWindSender"


        /// <summary>
        /// Relay whose On methods only raise the matching event; it holds no state and does no
        /// parsing.
        /// </summary>
        public class LiveTimingSenderReceives : ILiveTimeReceiver, ILiveWindReceiver
        {
            public void OnRunningTime(LivetimeData data)
            {
                this.RunningTime?.Invoke(data);
            }

            public void OnSecondaryRunningTime(LivetimeData data)
            {
                this.SecondaryRunningTime?.Invoke(data);
            }

            public void OnFinishTime(LivetimeData data)
            {
                this.FinishTime?.Invoke(data);
            }

            public void OnCorrectionTime(LivetimeData data)
            {
                this.CorrectionTime?.Invoke(data);
            }

            public void OnReset(LivetimeData data)
            {
                this.Reset?.Invoke(data);
            }

            public void OnIntermediateTime(LivetimeData data, string name)
            {
                this.IntermediateTime?.Invoke(data, name);
            }

            public void OnRoundKM(LivetimeData valueRound, LivetimeData valueKM)
            {
                this.RoundKM?.Invoke(valueRound, valueKM);
            }

            public void OnHeatID(Guid? heatGuid)
            {
                this.HeatID?.Invoke(heatGuid);
            }

            public void OnLapsToGo(int lapsToGo)
            {
                this.LapsToGo?.Invoke(lapsToGo);
            }

            #region "Wind"
            public void OnWindResult(decimal value)
            {
                this.Wind?.Invoke(value);
            }

            public void OnResetWind()
            {
                this.ResetWind?.Invoke();
            }
            #endregion "Wind"


            public event Action<LivetimeData> Reset;
            public event Action<LivetimeData> RunningTime;
            public event Action<LivetimeData> SecondaryRunningTime;
            public event Action<LivetimeData, string> IntermediateTime;
            public event Action<LivetimeData, LivetimeData> RoundKM;
            public event Action<LivetimeData> FinishTime;
            public event Action<LivetimeData> CorrectionTime;
            public event Action<Guid?> HeatID;
            public event Action<decimal> Wind;
            public event Action<int> LapsToGo;
            public event Action ResetWind;
        }
    }
}
