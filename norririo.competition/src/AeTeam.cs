/*
 * Represents one club team inside an alternative evaluation and computes its score.
 * CountedSingleEntries picks the team's best members, up to the evaluation's Members count. For
 * Rank calculations it orders them by group rank; otherwise it orders them by their Best value.
 * sumPoints then adds up either those members' times or custom ranks (endurance events) or the
 * multi-event points of Entries (any other type). ObjId is derived by hashing, so a rebuilt team
 * keeps the same id.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.jsondata;

namespace norririo.competition {
    [Serializable]
    [NotMapped]
    public class AeTeam
    {
        public AlternativeEvaluation AlternativeEvaluation { get; set; }
        public Club Club { get; set; }

        /// <summary>
        /// Id of the team, the same on every calculation (teams are rebuilt each time): made from the
        /// evaluation, the club and the club order.
        /// </summary>
        public Guid ObjId
        {
            get
            {
                // MD5 yields exactly the 16 bytes Guid(byte[]) needs; a missing evaluation or club
                // adds an empty part, giving a key like "|clubId|1".
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(AlternativeEvaluation?.ObjId + "|" + Club?.ObjId + "|" + ClubOrder)));
            }
        }
        public int ClubOrder { get; set; }
        public List<MultiEntry> Entries { get; set; }
        /// <summary>
        /// Unscored teams (NullablePoints null) read as 0.
        /// </summary>
        public double Points => NullablePoints.GetValueOrDefault();
        public double? NullablePoints { get; set; }
        public int Rank { get; set; }
        public bool RankSecured { get; set; }
        public double BestCasePoints { get; set; }

        public IEnumerable<SingleEntry> CountedSingleEntries
        {
            get
            {
                // Rank mode keeps only ranked entries with no lapped timeline, lowest group rank
                // first; e.g. Members 3 with 5 eligible entries keeps ranks 1, 2, 3.
                if (AlternativeEvaluation.Calculation == Dradetra.Athletics.Enums.EvaluationCalculation.Rank)
                {
                    return SingleEntries
                        .Where(a => a.Grouprank != null)
                        .Where(se => !se.Timelines.Any(t => t.Lapped))
                        .OrderBy(a => a.Grouprank)
                        .Take(AlternativeEvaluation.Members);
                }
                // Other modes need a positive Best, plus the stricter IsValidTimeTeamEntry check
                // for endurance events, and count the smallest values first.
                return SingleEntries
                    .Where(a => a.Best != null && a.Best.Value > 0)
                    .Where(a => AlternativeEvaluation.Type != EvaluationType.Endurance_Event_Competition || IsValidTimeTeamEntry(a))
                    .OrderBy(a => a.Best.Value)
                    .Take(AlternativeEvaluation.Members);
            }
        }

        /// <summary>
        /// Recomputes CountedSingleEntries on each enumeration; LINQ Except also drops duplicate
        /// entries from the result.
        /// </summary>
        public IEnumerable<SingleEntry> UncountedSingleEntries => SingleEntries.Except(CountedSingleEntries);

        public List<SingleEntry> SingleEntries { get; set; }
        public List<Timeline> Timelines { get; set; }

        /// <summary>
        /// A time-team member must have no fail state, must not be lapped and must have a positive
        /// Best.
        /// </summary>
        internal static bool IsValidTimeTeamEntry(SingleEntry entry) =>
            !entry.HasFailState()
            && !entry.IsLapped
            && entry.Best != null
            && entry.Best.Value > 0;

        public List<int> Ranks { get; set; } = new List<int>();

        public double sumPoints() {
            double sumPoints = 0;
            // Only Time sums times, preferring the rounded net finish time over Best, e.g.
            // 35.2 + 36.1 = 71.3.
            if (AlternativeEvaluation.Type == EvaluationType.Endurance_Event_Competition) {
                if (AlternativeEvaluation.Calculation == Dradetra.Athletics.Enums.EvaluationCalculation.Time) {
                    foreach (var singleEntry in CountedSingleEntries) {
                        if (singleEntry.NettoFinishtime != null) {
                            sumPoints += singleEntry.RoundedNettoFinishtime.Value;
                        } else {
                            sumPoints += singleEntry.Best.RoundedValue;
                        }
                    }
                }
                else {
                    // Non-Time endurance calculations add the custom rank stored under this
                    // evaluation's id; entries without one contribute nothing.
                    foreach (var singleEntry in CountedSingleEntries) {
                        if (singleEntry.GetCustomRank(AlternativeEvaluation.Id.ToString()) != null) {
                            sumPoints += singleEntry.GetCustomRank(AlternativeEvaluation.Id.ToString()).Value;
                        }
                    }
                }
            } else {
                // Non-endurance evaluations ignore CountedSingleEntries and add points for every
                // multi entry.
                foreach (MultiEntry multiEntry in Entries) {
                    sumPoints += multiEntry.getMultiPoints(100);
                }
            }
            return sumPoints;

        }

        /// <summary>
        /// Gives the club name followed by the order, e.g. order 2 appends " 2"; without a club it
        /// falls back to the type name.
        /// </summary>
        public override string ToString() {
            if (Club != null) {
                return Club.Name + " " + ClubOrder.ToString();
            } else {
                return base.ToString();
            }
        }
    }
}
