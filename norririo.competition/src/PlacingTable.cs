/*
 * Ranks clubs by how many top placings their competitors earned. For each club it counts, at each
 * rank from 1 to ranks, final-round single entries, multi entries of single competitors and,
 * optionally, club teams from alternative evaluations. It weights those counts, sums them, orders
 * the clubs and gives tied clubs a shared rank. PlacingTableEntry holds one club's counts per
 * rank, and PlacingTableRank holds one such cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    public class PlacingTable
    {
        public List<PlacingTableEntry> PlacingTableEntries { get; set; }

        public static PlacingTable CreatePlacingTable(Competition comp, bool onlyOfficialResults = true, int ranks = 8, bool includeAltEvals = true)
        {
            PlacingTable pt = new PlacingTable();
            pt.PlacingTableEntries = new List<PlacingTableEntry>();
            var e = new List<AeTeam>();
            // Team results of club-keyed alternative evaluations are computed once for the whole
            // competition from the first round of each evaluation's first event, then filtered per
            // club below. An evaluation with no events passes a null round.
            if (includeAltEvals)
            {
                foreach (var altEval in comp.AlternativeEvaluations.Where(ae=>ae.Key==EvaluationKeyType.Club))
                {
                    var aes = altEval.GenerateAeTeams(altEval.Events.FirstOrDefault()?.FirstRound);
                    aes = altEval.CalcAePointsAndRanks(aes);
                    e.AddRange(aes);
                }
            }

            foreach (Club compClub in comp.Clubs)
            {
                PlacingTableEntry pte = new PlacingTableEntry(ranks);
                pte.Club = compClub;
                // An entry counts only in its event's last round, that is, the round for which
                // GetNextRound returns null.
                var single = compClub.Competitors.SelectMany(c => c.SingleEntries.Where(se => se.Round.Event.GetNextRound(se.Round) == null)).ToList();
                if (onlyOfficialResults)
                {
                    // Relies on RoundState being ordered, so any state at or after ResultsOfficial
                    // passes.
                    single = single.Where(c => c.Round.State >= RoundState.ResultsOfficial).ToList();
                }

                // Multi entries come only from Single competitors and, unlike single entries, are
                // filtered by neither round nor official state.
                var multis = compClub.Competitors.Where(c => c.Type == CompetitorType.Single)
                    .SelectMany(c => c.MultiEntries).ToList();

                List<AeTeam> aeResults =e.Where(a=>a.Club == compClub).ToList();
                // Rank i is weighted ranks - i + 1. With ranks = 8, first place is worth 8 and
                // eighth place 1, so two firsts and one third give 2*8 + 1*6 = 22 points. Ranks
                // above the limit are not counted.
                for (int i = 1; i <= ranks; i++)
                {
                    var count = single.Count(ce => ce.Roundrank == i) + multis.Count(ce => ce.Roundrank == i) +
                                aeResults.Count(c => c.Rank == i);
                    pte.PlacingTableRanks[ i].Count = count;
                    pte.PlacingTableRanks[ i].Points = count * (ranks - i + 1);
                }

                pte.Points = pte.PlacingTableRanks.Sum(s => s.Value.Points);
                pt.PlacingTableEntries.Add(pte);
            }

            // The ordered query is deferred and enumerated twice, by FirstOrDefault and by the
            // loop. OrderByDescending is stable, so both passes see the same order. With no clubs,
            // temp is null and the loop does not run.
            var ol = pt.PlacingTableEntries.OrderByDescending(r => r.Points);
            int j = 1;
            PlacingTableEntry temp = ol.FirstOrDefault();
            foreach (var placingTableEntry in ol)
            {
                // A club tied with the one before it copies that club's rank, while j keeps
                // counting positions. Points 30, 30, 20, 0 give ranks 1, 1, 3 and null. A club
                // with 0 points gets no rank. The first club always reaches the else branch
                // because temp is that same club.
                if (temp != placingTableEntry && temp.Points == placingTableEntry.Points)
                {
                    placingTableEntry.Rank = temp.Rank;
                }
                else
                {
                    if (placingTableEntry.Points > 0)
                    {
                        placingTableEntry.Rank = j;
                    }
                    else
                    {
                        placingTableEntry.Rank = null;
                    }
                }

                temp = placingTableEntry;
                j++;
            }
            return pt;
        }
    }

    public class PlacingTableEntry 
    {
        /// <summary>
        /// Prefills keys 1 to ranks with zero counts, so the indexing in CreatePlacingTable never
        /// misses. A ranks value below 1 leaves the dictionary empty.
        /// </summary>
        public PlacingTableEntry(int ranks)
        {

            PlacingTableRanks = new Dictionary<int, PlacingTableRank>();
            for (int i = 1; i <= ranks; i++)
            {
                PlacingTableRanks.Add(i, new PlacingTableRank(){Rank = i, Count = 0, Points = 0});
            }
        }

        public Dictionary<int, PlacingTableRank> PlacingTableRanks { get; set; }
        public Club Club { get; set; }
        /// <summary>
        /// Null when the club scored no points or is tied with a club that has no rank.
        /// </summary>
        public int? Rank { get; set; }
        public int Points { get; set; }
    }

    public class PlacingTableRank
    {
        public int Rank { get; set; }
        public int Count { get; set; }
        public int Points { get; set; }
    }
}
