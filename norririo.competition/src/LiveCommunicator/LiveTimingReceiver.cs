/*
 * Listens on a UDP port for text frames. It cuts one frame out of each received string, splits it
 * into packet id and data, and turns the data into typed values raised through the
 * ILiveTimeReceiver and ILiveWindReceiver events. Strings without a frame, ids with no case in
 * ProcessPacket and data that fails to parse raise nothing, except HeatID, which reports null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
using BRARETEC.Buffer;
using BRARETEC.Communication;
using BRARETEC.Communication.Udp;
using BRARETEC.Serialization;

namespace norririo.competition.LiveCommunicator
{
    public class LiveTimingReceiver : ILiveTimeReceiver, ILiveWindReceiver
    {
        private UdpClient _udpClient;

        /// <summary>
        /// With this constructor the sync object also goes to the UDP client, set after the other
        /// constructor has already connected it.
        /// </summary>
        private ISynchronizeInvoke Sync;
        public LiveTimingReceiver(int port, ISynchronizeInvoke sync)
            : this(port)
        {
            Sync = sync;
            _udpClient.Sync = sync;
        }

        /// <summary>
        /// Binds to every local address on the given port and connects right away, so data may
        /// arrive as soon as construction ends.
        /// </summary>
        public LiveTimingReceiver(int port)
        {
            UdpSettings udpSettings = new UdpSettings()
            {
                Enabled = true,
                LocalEndPoint = new NetEndPoint(IPAddress.Any, port),
                Serialisation = SerializationMode.Json,
                UseCompression = false,
                Name = "LiveTimingReceiver"
            };
            _udpClient = new UdpClient(udpSettings);
            _udpClient.DataReceived += _udpClient_DataReceived;
            _udpClient.Connect();
        }

        // receive data ==============================================
        private void _udpClient_DataReceived(UdpClient client, object o, NetEndPoint from)
        {
            string incoming = o as string;
            if (incoming == null)
                return;
            DoProcessProtocol(incoming);
        }

        /// <summary>
        /// Returns -1 when there is no PREFIX, 0 when no POSTFIX follows it, and otherwise the
        /// length from PREFIX through POSTFIX. Text before the PREFIX and after the POSTFIX is
        /// dropped, so only the first frame of a string is handled. Example: PREFIX, "LapsToGo",
        /// HEADERSEPERATOR, "5", POSTFIX puts POSTFIX at 11, leaves "LapsToGo", separator and "5",
        /// splits at 8 into id "LapsToGo" and data "5", and returns 12.
        /// </summary>
        int DoProcessProtocol(string content)
        {
            if (content == null || content.Length == 0)
                return -1;
            if (content[0] != LiveCommunicatorDefinitions.PREFIX)
            {
                int pos = content.IndexOf(LiveCommunicatorDefinitions.PREFIX);
                if (pos < 0)
                    return -1;
                content = content.Substring(pos);
            }

            int endPos = content.IndexOf(LiveCommunicatorDefinitions.POSTFIX);
            if (endPos < 1)
                return 0;
            // Strips PREFIX and POSTFIX; a frame with nothing between them gives an empty id.
            content = content.Substring(1, endPos - 1);


            int sepPos = content.IndexOf(LiveCommunicatorDefinitions.HEADERSEPERATOR);
            // A frame without a header separator is all id and is passed on with null data.
            if (sepPos < 0)
            {
                ProcessPacket(content, null);
                return endPos + 1;
            }

            string id = content.Substring(0, sepPos);
            string data = "";
            // A separator at the very end leaves data as an empty string, not null.
            if (content.Length > sepPos + 1)
                data = content.Substring(sepPos + 1, content.Length - sepPos - 1);

            ProcessPacket(id, data);
            return endPos + 1;
        }

        void ProcessPacket(string id, string content)
        {
            switch (id)
            {
                case LiveTimePacketIDs.Reset:
                    LivetimeData dataReset = LivetimeData.FromFixedValueString(content);
                    dataReset.IsReset = true;
                    this.Reset?.Invoke(dataReset);
                    break;

                case LiveTimePacketIDs.RunningTime:
                    var dataRunningTime = LivetimeData.FromFixedValueString(content);
                    dataRunningTime.IsRunning = true;
                    this.RunningTime?.Invoke(dataRunningTime);
                    break;

                case LiveTimePacketIDs.SecondaryRunningTime:
                    var dataSecondaryRunningTime = LivetimeData.FromFixedValueString(content);
                    dataSecondaryRunningTime.IsRunning = true;
                    this.SecondaryRunningTime?.Invoke(dataSecondaryRunningTime);
                    break;

                case LiveTimePacketIDs.IntermediateTime:
                    // Exactly two fields are required, which holds for the sender because it
                    // strips SEPERATOR from names.
                    var splitsI = content.Split(LiveCommunicatorDefinitions.SEPERATOR);
                    if (splitsI.Length != 2)
                        break;
                    var dataIntermediate = LivetimeData.FromFixedValueString(splitsI[0]);
                    dataIntermediate.IsRunning = false;
                    var name = splitsI[1];
                    this.IntermediateTime?.Invoke(dataIntermediate, name);
                    break;

                case LiveTimePacketIDs.RoundKM:
                    var splitsR = content.Split(LiveCommunicatorDefinitions.SEPERATOR);
                    if (splitsR.Length != 2)
                        break;
                    LivetimeData dataRound = null;
                    LivetimeData dataKM = null;
                    // An empty field gives null instead of a parsed value, so either side may be
                    // missing.
                    if (!string.IsNullOrEmpty(splitsR[0]))
                    {
                        dataRound = LivetimeData.FromFixedValueString(splitsR[0]);
                        dataRound.IsRunning = false;
                    }
                    if (!string.IsNullOrEmpty(splitsR[1]))
                    {
                        dataKM = LivetimeData.FromFixedValueString(splitsR[1]);
                        dataKM.IsRunning = false;
                    }
                    this.RoundKM?.Invoke(dataRound, dataKM);
                    break;

                case LiveTimePacketIDs.FinishTime:
                    var dataFinishTime = LivetimeData.FromFixedValueString(content);
                    dataFinishTime.IsRunning = false;
                    this.FinishTime?.Invoke(dataFinishTime);
                    break;

                case LiveTimePacketIDs.CorrectionTime:
                    var dataCorrectionTime = LivetimeData.FromFixedValueString(content);
                    dataCorrectionTime.IsRunning = false;
                    this.CorrectionTime?.Invoke(dataCorrectionTime);
                    break;

                case LiveTimePacketIDs.HeatID:
                    // Anything that isn't a Guid, including null or empty data, is reported as a
                    // null heat id.
                    if (!string.IsNullOrEmpty(content) && Guid.TryParse(content, out Guid heatGuid))
                        this.HeatID?.Invoke(heatGuid);
                    else
                        this.HeatID?.Invoke(null);
                    break;

                case LiveTimePacketIDs.LapsToGo:
                    // A laps count that fails to parse raises nothing.
                    if (int.TryParse(content, NumberStyles.Any, CultureInfo.InvariantCulture, out int lapsToGo))
                        this.LapsToGo?.Invoke(lapsToGo);
                    break;

                case LiveWindPacketIDs.Wind:
                    // NumberStyles.Any with the invariant culture accepts the sender's signed wind
                    // text such as "+1.3"; a value that fails to parse raises nothing.
                    if (decimal.TryParse(content, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal val))
                        this.Wind?.Invoke(val);
                    break;
            }
        }


        public event Action<LivetimeData> Reset;
        public event Action<LivetimeData> RunningTime;
        public event Action<LivetimeData> SecondaryRunningTime;
        public event Action<LivetimeData, string> IntermediateTime;
        public event Action<LivetimeData, LivetimeData> RoundKM;
        public event Action<LivetimeData> FinishTime;
        public event Action<LivetimeData> CorrectionTime;
        public event Action<Guid?> HeatID;
        public event Action<int> LapsToGo;
        public event Action<decimal> Wind;
    }
}
