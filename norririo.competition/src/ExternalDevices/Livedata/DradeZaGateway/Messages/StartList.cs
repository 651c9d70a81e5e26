/*
 * Carries one start list line per competitor. Incoming fourteen-part frames are parsed into it,
 * and outgoing lines are built from an entry in a race. Lines of one start list are numbered by
 * SeqId out of TotalSeqId, and nothing is done on receipt.
 */
using System.Collections.Generic;
using System.Linq;
using BRARETEC;
using norririo.resources;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// startlist of a define race
    /// </summary>
    public class StartList : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public int StartOrder { get; set; }

        public string Bib { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string PhotoFinishName { get; set; }

        public string Nation { get; set; }

        /// <summary>
        /// example r600 (R=Rollstuhl, 600 wheelchair sport class)
        /// </summary>
        public string SportClass { get; set; }
        
        /// <summary>
        /// sequential number of message in message transaction
        /// </summary>
        public int SeqId { get; set; }

        /// <summary>
        /// total number of sequential message for one startlist
        /// </summary>
        public int TotalSeqId { get; set; }
        
        /// <summary>
        /// Sequence 0 of 0, the default from FromSingleEntry, also counts as last.
        /// </summary>
        public bool IsLast => SeqId == TotalSeqId;

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Fourteen parts are needed for content indexes 4 to 13. A shorter frame leaves all
            // fields at their defaults.
            if (splittedMessage.Length < 14)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            // The start order is read as an integer with invariant culture; the bib stays text.
            StartOrder = splittedMessage[5].ToIntInvariant();
            Bib = splittedMessage[6];
            LastName = splittedMessage[7];
            FirstName = splittedMessage[8];
            PhotoFinishName = splittedMessage[9];
            Nation = splittedMessage[10];
            SportClass = splittedMessage[11];
            SeqId = splittedMessage[12].ToIntInvariant();
            TotalSeqId = splittedMessage[13].ToIntInvariant();
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(StartList), new List<string> { RaceId, StartOrder.ToString(), Bib, LastName, FirstName, PhotoFinishName, Nation, SportClass, SeqId.ToString(), TotalSeqId.ToString() });
        }

        /// <summary>
        /// Returns null when the entry or race id is missing. The competitor and its relay members
        /// are dereferenced without checks, so they must be set.
        /// </summary>
        public static StartList FromSingleEntry(SingleEntry entry, DradeZaHelper.DradeZaRaceId raceId, int seqId = 0, int totalSeqId = 0)
        {
            if (entry == null || raceId == null)
            {
                return null;
            }

            // The photo-finish name reuses the last name. Sport class and short fields stay empty,
            // because they have no source on the entry.
            StartList sl = new StartList()
            {
                RaceId = raceId.FullId,
                StartOrder = entry.SimplifiedPosition,
                LastName = entry.Competitor.Lastname,
                FirstName = entry.Competitor.Type == CompetitorType.Single ? entry.Competitor.Firstname : "",
                PhotoFinishName = entry.Competitor.Lastname,
                Nation = NationText.ToSelectedNationText(entry.Competitor),
                SportClass = "",
                SeqId = seqId,
                TotalSeqId = totalSeqId,
            };

            // The bib defaults to empty, which remains for competitor types other than single and
            // relay, and for a relay with no members.
            string bib = "";
            if (entry.Competitor.Type == CompetitorType.Single)
            {
                bib = entry.Competitor.NumericBib.ToString();
            }
            else if (entry.Competitor.Type == CompetitorType.Relay)
            {
                // The relay member with the highest Order supplies the bib. Since OrderBy is
                // stable, a tie goes to the member that comes last in the source.
                RelayMember lastMember = entry.RelayMembers.OrderBy(rm => rm.Order).LastOrDefault();
                if (lastMember != null)
                {
                    bib = lastMember.Competitor.NumericBib.ToString();
                }
            }

            sl.Bib = bib;

            return sl;
        }
    }
}
