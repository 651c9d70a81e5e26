/*
 * Connects the timing client to a DradeZa gateway, over TCP by default, and exchanges text
 * messages with it in both directions. Incoming bytes are decoded in DoProcessProtocol, parsed by
 * MessageBase.GetMessage and handed back to this device through HandleAfterReceive on the Sync
 * dispatcher. Reaction-time messages fill SingleResultCache, which PublishResultsCache pushes into
 * HeatResult and then into HandleLiveData, and a status message can empty the cache again through
 * ClearResultData. Outgoing schedule, record and start-list messages are built from heat groups,
 * numbered with SeqId/TotalSeqId, concatenated and sent as UTF-8 bytes. Each outgoing path calls
 * DradeZaHelper.SetExportIDs on the current competition before it builds any message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using NLog;
using BRARETEC;
using BRARETEC.Communication;
using norririo.competition.ExternalDevices.Livedata.OmegaStar;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.torrazo;
using Newtonsoft.Json;
using MoreLinq;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway
{
    [Serializable]
    [ExternalHardware(DisplayName = "DradeZa Gateway", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.SERIAL_LIVEDATA)]
    public class DradeZaGatewayLivedata : SerialLivedataDevice
    {
        /// <summary>
        /// Per-lane results for the current race, built up from received messages; the Xml/Json
        /// ignore attributes keep it out of the serialized device settings.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public List<FotofinishSingleResult> SingleResultCache;

        /// <summary>
        /// Null when the running application does not implement IDatabaseHost, so every use below
        /// goes through null-conditional access.
        /// </summary>
        protected IDatabaseHost DbHost;

        /// <summary>
        /// Used to decode received buffers and to encode outgoing strings, so both directions share
        /// one encoding.
        /// </summary>
        protected Encoding MessageEncoding;

        protected string AppVersion;
        protected string AppName;

        public bool IsMain { get; set; }
        public bool UseLiveWind { get; set; }
        public bool UseThousandth { get; set; }
        public bool SendsReactionTimes { get; set; }

        public bool EnableManualSendSchedule { get; set; }
        public bool EnableManualSendStartLists { get; set; }

        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }


        /// <summary>
        /// Konstruktor
        /// </summary>
        public DradeZaGatewayLivedata()
        {
            DbHost = Application.Current as IDatabaseHost;

            AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            AppName = "Dradetra NORRIRIO3 Timing Client";

            Name = GivenName = "DradeZa Gateway";
            SettingsControl = new DradeZaGatewayLivedataSetting();
            SettingsControl.DataContext = this;

            IsMain = true;
            UseLiveWind = false;
            UseThousandth = true;
            SendsReactionTimes = true;

            EnableManualSendSchedule = true;
            EnableManualSendStartLists = true;

            Code_DNF = "DNF";
            Code_DNS = "DNS";
            Code_CAN = "USER1";
            Code_DSQ = "DQ";

            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            Handshake = Handshake.None;

            // The TCP client layer is the default; the serial values below only apply if the layer
            // is switched.
            CommunicatorSettings.Layer = CommunicationLayer.TcpClient;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;

            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            this.Separator = Convert.ToByte('\x4'); // eot
            // Registers DoProcessProtocol as the handler for received data.
            this.ProcessProtocol = new ProtocolProcessingDelegate(this.DoProcessProtocol);

            SingleResultCache = new List<FotofinishSingleResult>();

            MessageEncoding = Encoding.UTF8;
        }

        /// <summary>
        /// Decodes one received buffer and parses it into a message. It returns null in every case,
        /// because the parsed message is handled through the dispatcher instead of through the
        /// return value.
        /// </summary>
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            if (dataBuffer == null || dataBuffer.Length == 0) return null;

            var dataString = MessageEncoding.GetString(dataBuffer);
            if (dataString.Length == 0) return null;

            // Anything before the first \x1 is dropped, so a buffer that starts with leftover
            // bytes still parses from the message start; a buffer without \x1 is ignored entirely.
            if (dataString[0] != '\x1')
            {
                int p = dataString.IndexOf('\x1');
                if (p < 0) return null;

                dataString = dataString.Substring(p);
            }

            if (string.IsNullOrWhiteSpace(dataString)) return null;

            // GetMessage receives this device as a parameter; a null result means nothing is
            // dispatched.
            MessageBase result = MessageBase.GetMessage(dataString, this);

            if (result != null)
            {
                // Queued at Background priority, so HandleAfterReceive, and with it every change
                // to the result cache, runs later on the Sync dispatcher instead of inside the
                // receive call.
                Sync.BeginInvoke(new Action(() =>
                {
                    result.HandleAfterReceive(this);
                }), DispatcherPriority.Background);
            }

            return null;
        }

        /// <summary>
        /// Returns the first cached result for the lane, or creates one with status Finished and
        /// the current SendsReactionTimes flag and adds it to the cache. For example, a first call
        /// for lane 3 adds an entry, and later calls return that same object.
        /// </summary>
        public FotofinishSingleResult SearchOrCreateSingleResult(int lane)
        {
            FotofinishSingleResult result = SingleResultCache.FirstOrDefault(sr => sr.Lane == lane);
            if (result == null)
            {
                result = new FotofinishSingleResult()
                {
                    Lane = lane,
                    ContainsReactionTime = this.SendsReactionTimes,
                    Status = EntryState.Finished
                };

                SingleResultCache.Add(result);
            }

            return result;
        }

        /// <summary>
        /// Bib-aware variant: a cached entry matches when the lane agrees and its bib is either
        /// equal or still blank. For example, if lane 4 is cached without a bib, a call with (4,
        /// "123") returns it and fills in "123"; a later call with (4, "456") no longer matches and
        /// adds a second lane-4 entry.
        /// </summary>
        public FotofinishSingleResult SearchOrCreateSingleResult(int lane, string bib)
        {
            FotofinishSingleResult result = SingleResultCache.FirstOrDefault(sr => sr.Lane == lane && (sr.Bib == bib || string.IsNullOrWhiteSpace(sr.Bib)));
            if (result == null)
            {
                result = new FotofinishSingleResult()
                {
                    Bib = bib,
                    Lane = lane,
                    ContainsReactionTime = this.SendsReactionTimes,
                    Status = EntryState.Finished
                };

                SingleResultCache.Add(result);
            }
            else if (string.IsNullOrWhiteSpace(result.Bib))
            {
                result.Bib = bib;
            }

            return result;
        }

        /// <summary>
        /// Resolves a full race id string against the current competition's series, or against null
        /// when no competition is loaded.
        /// </summary>
        public DradeZaHelper.DradeZaRaceId GetRaceId(string raceId)
        {
            return DradeZaHelper.DradeZaRaceId.FromFullId(raceId, DbHost?.CurrentCompetition?.Serie);
        }

        /// <summary>
        /// Empties both the published heat result and the cache, so results from the next race
        /// start from scratch.
        /// </summary>
        public void ClearResultData()
        {
            this.HeatResult.SingleResults.Clear();

            this.HeatResult.ContainsReactionTimes = this.SendsReactionTimes;

            this.SingleResultCache.Clear();
        }

        /// <summary>
        /// Republishes the entire cache rather than a single changed entry, so each call reports
        /// the current state of every lane.
        /// </summary>
        public void PublishResultsCache()
        {
            this.HeatResult.SingleResults.Clear();
            this.HeatResult.SingleResults.Add(this.SingleResultCache);

            this.HeatResult.ContainsReactionTimes = this.SendsReactionTimes;

            this.HandleLiveData(this.HeatResult);
        }

        /// <summary>
        /// When EnableManualSendSchedule is set, the full schedule batch goes out before the base
        /// class update runs.
        /// </summary>
        public override void SendDataUpdate(HeatGroup hg, Competition competition, bool isAutomatic)
        {
            if (EnableManualSendSchedule)
            {
                SendSchedule(EnableManualSendStartLists, EnableManualSendStartLists);
            }

            base.SendDataUpdate(hg, competition, isAutomatic);
        }

        public void SendStartList(string raceId)
        {
            var stid = GetRaceId(raceId);

            SendStartList(stid);
        }

        public void SendStartList(HeatGroup hg)
        {
            if (hg == null) return;

            var stid = DradeZaHelper.DradeZaRaceId.FromHeatGroup(hg);

            SendStartList(stid);
        }

        /// <summary>
        /// Sends one Schedule message, then that race's records, then its start-list entries as a
        /// single batch.
        /// </summary>
        public void SendStartList(DradeZaHelper.DradeZaRaceId raceId)
        {
            if (raceId?.HeatGroup == null) return;

            DradeZaHelper.SetExportIDs(DbHost?.CurrentCompetition);

            List<MessageBase> l = new List<MessageBase>();

            var s = Messages.Schedule.FromHeatGroup(raceId);

            l.Add(s);

            var r = GetRecords(raceId);
            
            l.AddRange(r);

            var sl = GetStartListEntries(raceId);

            // When the heat has no entries, nothing is sent, not even the schedule and records
            // that were already built.
            if (!(sl?.Any() ?? false)) return;

            l.AddRange(sl);

            Send(l);
        }

        /// <summary>
        /// Entries are ordered by heat position and then by sub-position, and each is numbered i +
        /// 1 of the total. For example, 8 entries become sequence 1 through 8 of 8.
        /// </summary>
        protected List<Messages.StartList> GetStartListEntries(DradeZaHelper.DradeZaRaceId raceId)
        {
            List<Messages.StartList> result = new List<Messages.StartList>();

            if (raceId?.HeatGroup == null) return result;
            
            List<SingleEntry> entries = raceId.HeatGroup.Entries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();

            for(int i = 0; i < entries.Count; i++)
            {
                var sl = Messages.StartList.FromSingleEntry(entries[i], raceId, i + 1, entries.Count);
                result.Add(sl);
            }

            return result;
        }

        public void SendRecords(string raceId)
        {
            var stid = GetRaceId(raceId);

            SendRecords(stid);
        }

        public void SendRecords(HeatGroup hg)
        {
            if (hg == null) return;

            var stid = DradeZaHelper.DradeZaRaceId.FromHeatGroup(hg);

            SendRecords(stid);
        }

        /// <summary>
        /// Unlike SendStartList, this sends only the records, and it sends nothing when the race
        /// has none.
        /// </summary>
        public void SendRecords(DradeZaHelper.DradeZaRaceId raceId)
        {
            if (raceId?.HeatGroup == null) return;

            DradeZaHelper.SetExportIDs(DbHost?.CurrentCompetition);

            var r = GetRecords(raceId);

            if (!(r?.Any() ?? false)) return;

            List<MessageBase> l = new List<MessageBase>();

            l.AddRange(r);

            Send(l);
        }

        protected List<Messages.Records> GetRecords(DradeZaHelper.DradeZaRaceId raceId)
        {
            List<Messages.Records> result = new List<Records>();

            if (raceId?.HeatGroup == null) return result;

            // Records valid at the heat's start time; DistinctBy keeps only the first record for
            // each code.
            List<Record> records = raceId.HeatGroup.Round.GetRecordsList(raceId.HeatGroup.StartDateTime, RecordTrackCaller.Other, false).DistinctBy(r => r.Code).ToList();

            for(int i = 0; i < records.Count; i++)
            {
                var r = Records.FromRecord(records[i], raceId, i + 1, records.Count);
                result.Add(r);
            }

            return result;
        }

        /// <summary>
        /// Sends a schedule for every running event's heat groups in the window from
        /// StartlistOfficial up to, but not including, ResultsOfficial. Heats are ordered by round
        /// date and then by heat time. Requires a loaded series; otherwise it returns without
        /// sending.
        /// </summary>
        public void SendSchedule(bool includeStartLists, bool includeRecords)
        {
            if (DbHost?.CurrentCompetition?.Serie == null) return;

            DradeZaHelper.SetExportIDs(DbHost?.CurrentCompetition);

            List<Schedule> sch = new List<Schedule>();

            List<Records> records = new List<Records>();
            List<StartList> startLists = new List<StartList>();

            var allHeats = DbHost.CurrentCompetition.Serie.Events
                .Where(e => EventTypeHelper.isRun(e.Type))
                .SelectMany(r => r.Rounds)
                .SelectMany(h => h.HeatGroups)
                .OrderBy(h => h.Round.Date)
                .ThenBy(h => h.Time);
            
            foreach (var hg in allHeats)
            {
                // The RoundState comparisons rely on the enum's numeric order.
                if (hg.RoundSquadState >= RoundState.StartlistOfficial && hg.RoundSquadState < RoundState.ResultsOfficial)
                {
                    var raceId = DradeZaHelper.DradeZaRaceId.FromHeatGroup(hg);

                    var s = Messages.Schedule.FromHeatGroup(raceId);

                    sch.Add(s);

                    if (includeRecords)
                    {
                        records.AddRange(GetRecords(raceId));
                    }

                    if (includeStartLists)
                    {
                        startLists.AddRange(GetStartListEntries(raceId));
                    }
                }
            }

            List<MessageBase> mbl = new List<MessageBase>();

            // Numbering is redone per message type across the whole batch, which replaces the
            // per-race numbering from GetRecords and GetStartListEntries. For example, two heats
            // with 8 and 6 entries give start-list sequence 1 through 14 of 14.
            for (int i = 0; i < sch.Count; i++)
            {
                sch[i].SeqId = i + 1;
                sch[i].TotalSeqId = sch.Count;
            }

            mbl.AddRange(sch);

            // The batch order is all schedules first, then all records, then all start lists.
            if (includeRecords)
            {
                for (int i = 0; i < records.Count; i++)
                {
                    records[i].SeqId = i + 1;
                    records[i].TotalSeqId = records.Count;
                }

                mbl.AddRange(records);
            }

            if (includeStartLists)
            {
                for (int i = 0; i < startLists.Count; i++)
                {
                    startLists[i].SeqId = i + 1;
                    startLists[i].TotalSeqId = startLists.Count;
                }
                mbl.AddRange(startLists);
            }

            if (mbl.Any())
            {
                Send(mbl);
            }
        }

        /// <summary>
        /// Replies to the gateway with this client's assembly version and fixed application name.
        /// </summary>
        public void SendKeepAlive()
        {
            var ka = new Messages.KeepAlive();
            ka.Version = AppVersion;
            ka.Name = AppName;

            Send(ka);
        }

        /// <summary>
        /// Concatenates every message's ToMessage text and sends it in one transmission; a null or
        /// empty list sends nothing.
        /// </summary>
        protected void Send(List<MessageBase> mbl)
        {
            if (mbl == null || !mbl.Any()) return;

            StringBuilder sb = new StringBuilder();

            foreach(var mb in mbl)
            {
                sb.Append(mb.ToMessage());
            }

            Send(sb.ToString());
        }

        protected void Send(MessageBase mb)
        {
            if (mb == null) return;
            Send(mb.ToMessage());
        }

        /// <summary>
        /// Whitespace-only text is dropped; anything else is encoded with MessageEncoding and
        /// handed to the byte-array Send.
        /// </summary>
        protected void Send(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg)) return;

            byte[] dataToSend = MessageEncoding.GetBytes(msg);
            Send(dataToSend);
        }
    }
}
