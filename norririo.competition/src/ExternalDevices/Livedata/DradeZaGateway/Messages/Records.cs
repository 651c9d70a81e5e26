using System.Collections.Generic;
using BRARETEC;
using norririo.resources;
using norririo.competition.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;
using System;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// On request this sends the record of a given race
    /// </summary>
    public class Records : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        /// <summary>
        /// Type of entry or events: R (meeting record), N (entry in temporary recordholders list), S (national record), C (continental record), W (world record)
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// r600 (R=Rollstuhl, 600 Wheelchair sport class)
        /// </summary>
        public string SportClass { get; set; }
        
        public string Time { get; set; }
        
        /// <summary>
        /// Sequential number of message in message transmission
        /// </summary>
        public int SeqId { get; set; }

        /// <summary>
        /// total number of sequential messages for one record list
        /// </summary>
        public int TotalSeqId { get; set; }
        
        public bool IsLast => SeqId == TotalSeqId;

        public double? TimeValue { get; set; }

        public int TimeResolution { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Needs ten parts, the content fields from index 4 through 9.
            if (splittedMessage.Length < 10)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            Code = splittedMessage[5];
            SportClass = splittedMessage[6];
            Time = splittedMessage[7];
            SeqId = splittedMessage[8].ToIntInvariant();
            TotalSeqId = splittedMessage[9].ToIntInvariant();

            // Time to computer time
            int resolution = 2;
            int record = norririo.resources.TextHelper.TimestringToMillisecondsInt(Time, ref resolution);
            // A zero or negative result leaves TimeValue null and TimeResolution at 0. Only the
            // raw Time string is kept in that case.
            if (record > 0)
            {
                TimeValue = record;
                TimeResolution = resolution;
            }
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            // The content fields are written in parse order, 4 through 9, and the parsed TimeValue
            // is not sent.
            return ToMessage(typeof(Records), new List<string> { RaceId, Code, SportClass, Time, SeqId.ToString(), TotalSeqId.ToString()});
        }

        /// <summary>
        /// Builds an outgoing record line. A null record or race id yields null, so callers must
        /// skip it. The defaults 0 and 0 make IsLast true.
        /// </summary>
        public static Records FromRecord(Record record, DradeZaHelper.DradeZaRaceId raceId, int seqId = 0, int totalSeqId = 0)
        {
            if (record == null || raceId == null)
            {
                return null;
            }

            // SportClass is always sent empty. Time is formatted with the value format of the
            // event that owns the heat.
            return new Records()
            {
                RaceId = raceId.FullId,
                SportClass = "",
                Code = record.ResolverTracker.PrintCode,
                Time = DisplayHelper.FormartValue(record.OutputValue(raceId.HeatGroup.Round.Event.ValueFormat), true),
                SeqId = seqId,
                TotalSeqId = totalSeqId,
            };
        }
    }
}
