/*
 * Builds result and communication documents for an external interface from competition data: a cup
 * ranking for a team event, interview flash quotes, official communications, top-eight placings
 * per single event, and a nations placing table. Each public method creates a root object and sets
 * a fixed or mapped document key. It then walks the competition's events, entries or
 * communications and fills one record per item. Event, heat group and team ranking codes come from
 * the shared OdfEventMapper, and timestamps use one minute-precision format written with the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using MoreLinq;
using norririo.competition.Converter;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    /*
    * 5.5.2.1 FLASHQUOTES
    * 5.5.2.2 PLACINGS
    * 5.5.2.3 RANKINGS-Analysen
    * 5.5.2.4 Part Rankings
    * 5.5.2.5 OFFCOMMS
     */
    public partial class DradeZaGenerator
    {


        /// <summary>
        /// Shared by every generator method to turn events, heat groups and team events into the
        /// codes used as document keys and node ids.
        /// </summary>
        private readonly OdfEventMapper _odfMapper;
        private readonly EntryBestsValueConverter _bestValueConverter = new EntryBestsValueConverter();
        /// <summary>
        /// Minute precision with no seconds or offset, so a time of 14:05 ends in "T14:05"; the
        /// zone is sent separately in VarTimeZone.
        /// </summary>
        private const string API_DATE_FORMAT = "yyyy-MM-ddTHH:mm";

        public DradeZaGenerator()
        {
            _odfMapper = new OdfEventMapper();
            _bestValueConverter = new EntryBestsValueConverter();
        }

        /// <summary>
        /// Throws for non-team events. Related nodes are the child events in their Order, numbered
        /// from 1, and the same numbering is used as the suffix of the per-child Details keys so
        /// both line up.
        /// </summary>
        public RankingRoot GenerateRankingFromTeamEvent(Event teamEvent)
        {
            if (!EventTypeHelper.isTeamEvent(teamEvent.Type))
            {
                throw new Exception(teamEvent.Name + " is not a Team Event");
            }

            RankingRoot rankingDoc = new RankingRoot();
            rankingDoc.DocumentKey = _odfMapper.GetCodeForTeamRanking(teamEvent);
            rankingDoc.DocumentKeyType = DocumentKeyType.Cup;
            rankingDoc.RankingInformation = new RankingInformation();
            rankingDoc.RankingInformation.Of = teamEvent.Children.Count;
            // Of counts all child events and After only those whose last round is Finished or
            // later, so 5 children with 3 finished gives After 3 of Of 5.
            rankingDoc.RankingInformation.After = teamEvent.Children.Count(c => c.Child.LastRound.State >= RoundState.Finished);
            rankingDoc.RelatedNodes = new List<RelatedTournamentNode>();
            // MoreLinq Index pairs each element with its zero-based position as Key, hence the +1.
            foreach (var item in teamEvent.Children.OrderBy(c => c.Order).Index())
            {
                var relatedTournament = new RelatedTournamentNode();
                relatedTournament.Id = _odfMapper.GetCodeForEvent(item.Value.Child);
                relatedTournament.Type = TournamentNodeType.Event;
                relatedTournament.Index = item.Key + 1;
                rankingDoc.RelatedNodes.Add(relatedTournament);
            }


            rankingDoc.RankingResults = new List<RankingResult>();
            var entries = new List<MultiEntry>();
            if (teamEvent.NationsCupMode)
            {
                entries = teamEvent.GetNationsCupEntries().Cast<MultiEntry>().ToList();
            }
            else
            {

                // Sorting on !HasValue puts ranked entries (false) before unranked ones (true);
                // unranked entries all compare equal on Roundrank and so end up ordered by
                // competitor name.
                entries = teamEvent.MultiEntries.OrderBy(r => !r.Roundrank.HasValue).ThenBy(r => r.Roundrank).ThenBy(r => r.Competitor.Name).ToList();
            }

            foreach (var item in entries.Index())
            {

                var entry = item.Value;
                var rankingResult = new RankingResult();
                rankingResult.ParticipantType = ParticipantType.Organization;
                // The participant is the club's nation, which stays null when the competitor has
                // no club.
                rankingResult.ParticipantId = entry.Competitor.Club?.Nation;
                rankingResult.Details = new Dictionary<string, string>();

                List<Entry> countedEntries = new List<Entry>();
                List<Entry> rejectedEntries = new List<Entry>();
                // Returns the counted total and fills both lists through ref; only entries placed
                // in countedEntries show up in the per-child Details below.
                double pointsCounted = entry.getMultiPoints(ref countedEntries, ref rejectedEntries, 100);
                // A rank is printed only when it is positive and some points counted, so rank 3
                // with 0 points gives an empty Rank while RankOrder still holds the position.
                if (entry.Roundrank != null && entry.Roundrank.Value > 0 && pointsCounted > 0)
                {
                    rankingResult.Rank = entry.Roundrank.ToString();
                }
                else
                {
                    rankingResult.Rank = "";
                }

                // RankOrder is the 1-based position in the sorted list, so tied ranks still get
                // distinct RankOrder values.
                rankingResult.RankOrder = item.Key + 1;
                rankingResult.Result = pointsCounted.ToString(CultureInfo.InvariantCulture);

                foreach (var child in teamEvent.Children.OrderBy(c => c.Order).Index())
                {
                    // Takes the first counted child entry whose round belongs to this child event;
                    // with none, no keys are added for this i, so Details can hold _1 and _3
                    // without _2.
                    var counted = entry.Children.Where(c => countedEntries.Contains(c.ChildEntry)).Where(c => c.ChildEntry.Round.Event == child.Value.Child).FirstOrDefault();
                    if (counted != null)
                    {

                        var i = child.Key + 1;
                        rankingResult.Details.Add("ParticipantId_" + i, counted.ChildEntry.Competitor.ObjId.ToString());
                        rankingResult.Details.Add("ParticipantType_" + i, "Athlete");
                        rankingResult.Details.Add("Points_" + i, counted.Points.ToString(CultureInfo.InvariantCulture));
                        // A fail state gives DQ, DNF or DNS as Performance, with both Dns and Can
                        // written as DNS. The Rank key is still added.
                        if (counted.SingleEntry.HasFailState())
                        {
                            // A fail state other than the four listed adds no Performance key for
                            // this i.
                            switch (counted.SingleEntry.State)
                            {
                                case EntryState.Dsq:
                                    rankingResult.Details.Add("Performance_" + i, "DQ");
                                    break;
                                case EntryState.Dnf:
                                    rankingResult.Details.Add("Performance_" + i, "DNF");
                                    break;
                                case EntryState.Dns:
                                case EntryState.Can:
                                    rankingResult.Details.Add("Performance_" + i, "DNS");
                                    break;
                            }
                        }
                        else
                        {
                            // Commas in the printed value become dots to match the
                            // invariant-culture points, so "7,85" is sent as "7.85".
                            rankingResult.Details.Add("Performance_" + i, counted.SingleEntry.GetPrintValue().Replace(",", "."));
                        }

                        // An unranked child entry still gets a Rank key, with an empty value.
                        if (counted.SingleEntry.Roundrank.HasValue)
                        {
                            rankingResult.Details.Add("Rank_" + i, counted.SingleEntry.Roundrank.ToString());
                        }
                        else
                        {
                            rankingResult.Details.Add("Rank_" + i, "");
                        }
                    }
                }

                rankingDoc.RankingResults.Add(rankingResult);
            }
            return rankingDoc;
        }

        /// <summary>
        /// Only interviews with an entry are sent, and ItemNo is the 1-based position after that
        /// filter. CreatedOn must have a value, since reading Value of an empty nullable throws
        /// InvalidOperationException.
        /// </summary>
        public FlashQuotesRoot GenerateFlashQuotes(Competition comp)
        {
            FlashQuotesRoot r = new FlashQuotesRoot();
            r.DocumentKey = "FLASHQUOTES";
            r.DocumentKeyType = DocumentKeyType.StaticCode;
            r.Communications = new List<Model.Communication>();
            foreach (var item in comp.GetInterviews().Where(i => i.Entry != null).Index())
            {
                var i = item.Value;
                var communication = new Model.Communication();
                // Written as the print name followed by the nation in parentheses; with no club
                // the nation is null and concatenates as empty, giving "Name ()".
                communication.IssuedBy = i.Entry.Competitor.ExtraNames.Print.Name + " (" + i.Entry.Competitor.Club?.Nation + ")";
                communication.IssueTime = i.CreatedOn.Value.ToString(API_DATE_FORMAT, CultureInfo.InvariantCulture);
                communication.ItemNo = item.Key + 1;
                communication.ParticipantId = i.Entry.Competitor.ObjId.ToString();
                communication.Summary = i.Content;
                communication.VarTimeZone = comp.Timezone;
                communication.Title2 = i.GetRankText(CultureInfo.InvariantCulture);
                // A single entry takes precedence and links to its heat group; a multi entry links
                // to its event; with neither, TournamentNodeId stays unset.
                if (i.SingleEntry != null)
                {
                    communication.TournamentNodeId = _odfMapper.GetCodeForHeatgroup(i.SingleEntry.HeatGroup);
                }
                else if (i.MultiEntry != null)
                {
                    communication.TournamentNodeId = _odfMapper.GetCodeForEvent(i.MultiEntry.Round.Event);
                }

                r.Communications.Add(communication);
            }

            return r;
        }

        /// <summary>
        /// Only communications of the official type are sent. ItemNo is copied from the stored
        /// ItemNumber rather than the loop position, so its gaps or repeats pass through unchanged.
        /// </summary>
        public CommunicationsRoot GenerateOfficialCommunications(Competition comp)
        {
            CommunicationsRoot r = new CommunicationsRoot();
            r.DocumentKey = "OFFCOMMS";
            r.DocumentKeyType = DocumentKeyType.StaticCode;
            r.Communications = new List<Model.Communication>();
            foreach (var item in comp.Communications.Where(c => c.CommunicationType == Dradetra.Athletics.Enums.CommunicationType.OfficialCommunication).Index())
            {
                var c = item.Value;
                var communication = new Model.Communication();
                communication.IssuedBy = c.Issuer;
                communication.IssueTime = c.CreatedOn.Value.ToString(API_DATE_FORMAT, CultureInfo.InvariantCulture);
                communication.ItemNo = c.ItemNumber;
                communication.Title1 = c.TitleMain;
                communication.Title2 = c.TitleSecondary;
                communication.Summary = c.Content;
                communication.VarTimeZone = comp.Timezone;
                // Every official communication carries the same fixed report code.
                communication.ReportCode = "C67";
                communication.AffectsResults = c.AffectsResults;
                communication.AffectsSchedule = c.AffectsSchedule;
                // AffectsOther is set only when neither results nor schedule are affected;
                // otherwise it keeps its default.
                if(c.AffectsResults == false && c.AffectsSchedule == false)
                    communication.AffectsOther = true;
                r.Communications.Add(communication);
            }

            return r;
        }

        /// <summary>
        /// Covers single events whose last round is Finished or later. Each entry of that last
        /// round ranked 8 or better becomes one athlete record, so ties can yield more than eight
        /// records per event.
        /// </summary>
        public PlacingsRoot GeneratePlacings(Competition comp)
        {
            PlacingsRoot r = new PlacingsRoot();
            r.DocumentKey = "PLACINGS";
            r.DocumentKeyType = DocumentKeyType.StaticCode;
            r.RankingInformation = new RankingInformation();
            r.RankingResults = new List<RankingResult>();
            foreach (var eventItem in comp.Events.Where(e => EventTypeHelper.isSingleEvent(e.Type) && e.LastRound.State >= RoundState.Finished))
            {
                using (var entryItem = eventItem.LastRound.Entries.Where(e => e.Roundrank <= 8 && e.Roundrank != null).GetEnumerator())
                {
                    while (entryItem.MoveNext())
                    {
                        Entry entry = entryItem.Current;
                        var rankingResult = new RankingResult();
                        rankingResult.OrganizationId = entry.Competitor.Club?.Nation;
                        rankingResult.ParticipantType = ParticipantType.Athlete;
                        rankingResult.ParticipantId = entry.Competitor.ObjId.ToString();
                        rankingResult.Rank = entry.Roundrank.ToString();
                        // True when another entry in the same round shares the rank, so two
                        // athletes both on rank 3 are each marked equal.
                        rankingResult.RankIsEqual = entry.Round.Entries.Count(er => er.Roundrank == entry.Roundrank) > 1;
                        // RankOrder comes from the entry's own round order, not from this loop's
                        // position.
                        rankingResult.RankOrder = entry.GetRoundRankOrder();

                        // Each placing carries the event code and the date of the round it was
                        // ranked in.
                        rankingResult.Details = new Dictionary<string, string>()
                    {
                        {"EVENT", _odfMapper.GetCodeForEvent(entry.Round.Event)},
                        {"DATE", entry.Round.Date.ToString("yyy-MM-dd")}
                    };

                        r.RankingResults.Add(rankingResult);
                    }
                }
            }


            return r;
        }




        /// <summary>
        /// Outputs one organization record per ranked placing table entry, ordered by rank and then
        /// club name, with per-rank counts and points for ranks 1 to numRanks.
        /// </summary>
        public PlacingTableRoot GeneratePlacingTable(Competition comp)
        {
            int numRanks = 8;
            PlacingTableRoot r = new PlacingTableRoot();
            r.DocumentKey = "PLACINGTABLE";
            r.DocumentKeyType = DocumentKeyType.StaticCode;
            r.RankingInformation = new RankingInformation();

            // Of counts every single event, After only those whose last round has reached
            // ResultsOfficial.
            List<Event> AllSingleEvents = comp.Events.Where(e => EventTypeHelper.isSingleEvent(e.Type)).ToList();

            r.RankingInformation.Of = AllSingleEvents.Count;
            r.RankingInformation.After = AllSingleEvents.Count(m => m.LastRound.State >= RoundState.ResultsOfficial);

            r.RankingResults = new List<RankingResult>();

            // The table is built with numRanks, so each entry's PlacingTableRanks must be
            // indexable from 1 through numRanks for the detail loop below.
            var ptOriginal = PlacingTable.CreatePlacingTable(comp, true, numRanks, false);

            //enties with rank
            foreach (var entryItem in ptOriginal.PlacingTableEntries.Where(s => s.Rank.HasValue)
                .Where(s => s.Rank.HasValue).OrderByDescending(s => s.Rank.HasValue).ThenBy(s => s.Rank).ThenBy(s => s.Club.Name).Index())
            {
                PlacingTableEntry entry = entryItem.Value;
                var rankingResult = new RankingResult();
                rankingResult.ParticipantId = entry.Club.Nation;
                rankingResult.ParticipantType = ParticipantType.Organization;
                if (entry.Rank != null)
                {
                    rankingResult.Rank = entry.Rank.ToString();
                }
                // Compared against all table entries, so two nations sharing rank 2 are both
                // marked equal.
                rankingResult.RankIsEqual = ptOriginal.PlacingTableEntries.Count(c => c.Rank == entry.Rank) != 1;

                // RankOrder follows the sorted position, so tied nations still get consecutive
                // values.
                rankingResult.RankOrder = entryItem.Key + 1;
                rankingResult.Result = entry.Points.ToString(CultureInfo.InvariantCulture);

                rankingResult.Details = new Dictionary<string, string>();

                // Adds a count and a points key per rank, 16 keys for eight ranks, e.g.
                // Count_Rank_1 and Points_Rank_1 for first places.
                for (int i = 1; i <= numRanks; i++)
                {
                    rankingResult.Details.Add("Count_Rank_" + i, entry.PlacingTableRanks[i].Count.ToString(CultureInfo.InvariantCulture));
                    rankingResult.Details.Add("Points_Rank_" + i, entry.PlacingTableRanks[i].Points.ToString(CultureInfo.InvariantCulture));
                }

                r.RankingResults.Add(rankingResult);
            }

            return r;
        }
    }
}
