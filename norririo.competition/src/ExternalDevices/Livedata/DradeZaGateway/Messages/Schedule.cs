/*
 * Describes one scheduled race per message. Incoming fourteen-part frames are parsed into it, and
 * outgoing entries are built from a race id's heat group. A full schedule is sent as a sequence of
 * these messages, numbered by SeqId out of TotalSeqId, and nothing is done on receipt.
 */
using System.Collections.Generic;
using BRARETEC;
using norririo.resources;
using norririo.competition.ExternalDevices.Fotofinish;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Content fields follow the header at indexes 4 to 13, in the same order ToMessage writes
    /// them.
    /// </summary>
    public class Schedule : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public string RSCCode { get; set; }

        /// <summary>
        /// dd.mm.yyyy
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// hh:mm
        /// </summary>
        public string Time { get; set; }

        public int Distance { get; set; }

        public string TitleLong { get; set; }

        public string TitleShort { get; set; }

        public string Sponsor { get; set; }

        /// <summary>
        /// Sequential number of message in message transaction 
        /// </summary>
        public int SeqId { get; set; }

        /// <summary>
        /// Total number of sequential messages for one schedule
        /// </summary>
        public int TotalSeqId { get; set; }

        /// <summary>
        /// A message built with the default sequence 0 of 0 also counts as last.
        /// </summary>
        public bool IsLast => SeqId == TotalSeqId;

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // A frame with fewer than fourteen parts leaves every field at its default.
            if (splittedMessage.Length < 14)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            RSCCode = splittedMessage[5];
            Date = splittedMessage[6];
            Time = splittedMessage[7];
            // Parsed with invariant culture into whole meters.
            Distance = splittedMessage[8].ToIntInvariant();
            TitleLong = splittedMessage[9];
            TitleShort = splittedMessage[10];
            Sponsor = splittedMessage[11];
            SeqId = splittedMessage[12].ToIntInvariant();
            TotalSeqId = splittedMessage[13].ToIntInvariant();
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(Schedule), new List<string> { RaceId, RSCCode, Date, Time, Distance.ToString(), TitleLong, TitleShort, Sponsor, SeqId.ToString(), TotalSeqId.ToString() });
        }

        /// <summary>
        /// Returns null when the race id or its heat group is missing. The default sequence numbers
        /// of 0 and 0 mark a standalone message.
        /// </summary>
        public static Schedule FromHeatGroup(DradeZaHelper.DradeZaRaceId raceId, int seqId = 0, int totalSeqId = 0)
        {
            if (raceId?.HeatGroup == null)
            {
                return null;
            }

            // The date is written as eight digits (year, month, day) and the time as hours and
            // minutes joined by a colon. The cast to int drops any fractional part of the course
            // length.
            return new Schedule()
            {
                RaceId = raceId.FullId,
                RSCCode = "",
                Date = raceId.HeatGroup.Round.Date.ToString("yyyyMMdd"),
                Time = raceId.HeatGroup.Time.ToString(@"hh\:mm"),
                Distance = (int)raceId.HeatGroup.Round.Event.CourseLength,
                TitleLong = FotofinishHelper.GetFullHeatName(raceId.HeatGroup),
                TitleShort = "",
                Sponsor = string.IsNullOrWhiteSpace(raceId.HeatGroup.Round.Event.SponsorName) ? "" : raceId.HeatGroup.Round.Event.SponsorName,
                SeqId = seqId,
                TotalSeqId = totalSeqId,
            };
        }
    }
}
