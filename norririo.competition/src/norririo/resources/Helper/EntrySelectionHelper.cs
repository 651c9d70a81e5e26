/*
 * Pairs a competitor entry or a team with a selection flag and a rank source, so candidates can be
 * ranked and listed. SelectedRank reads an explicit Rank first and otherwise the rank that
 * RankSelection names.
 */
using System;
namespace norririo.resources.Helper
{
    public class EntrySelectionHelper
    {
        public competition.Competition Competition { get; set; }
        public competition.Entry Entry { get; set; }
        public competition.AeTeam AeTeam { get; set; }
        public bool Selected { get; set; }
        public string RankSelection { get; set; }
        public competition.AlternativeEvaluation AlternativeEvaluation { get; set; }
        public competition.AlternativeEvaluation SourceAlternativeEvaluation { get; set; }
        public int? Rank { get; set; }
        /// <summary>
        /// An explicit Rank wins. Otherwise "Roundrank", "Classrank" or "Alternativerank" read that
        /// rank from Entry, and "Teamrank" reads AeTeam.Rank; the strings are compared
        /// case-sensitively. A null rank, an unknown selection or any exception gives 0. Example:
        /// Rank null, RankSelection "Classrank" and Entry.Classrank null give 0.
        /// </summary>
        public int SelectedRank {
            get {
                try
                {
                    if (this.Rank != null) { return (int)Rank; }
                    if (this.Entry != null)
                    {
                        if (this.RankSelection == "Roundrank")
                        {
                            return Entry.Roundrank ?? 0;
                        }
                        if (this.RankSelection == "Classrank")
                        {
                            return Entry.Classrank ?? 0;
                        }
                        if (this.RankSelection == "Alternativerank")
                        {
                            return Entry.Alternativerank ?? 0;
                        }
                    }
                    if (this.AeTeam != null && this.RankSelection == "Teamrank")
                    {
                        return this.AeTeam.Rank;
                    }
                    return 0;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Shows the team when AeTeam is set; otherwise it shows the competitor name, which needs
        /// Entry to be non-null.
        /// </summary>
        public override string ToString()
        {
            if (this.AeTeam == null)
            {
                return this.Entry.Competitor.Name;
            }
            return this.AeTeam.ToString();
        }
    }
}
