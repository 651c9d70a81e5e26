/*
 * Links an alternative evaluation to one AeTeam with an optional overall rank and class rank; the
 * class is not mapped to a table. ToString shows the team when one is set. UpdateNavigation adds
 * the link to the evaluation's AeTeams list. DeleteNavigations removes it from that list and
 * clears the evaluation reference, leaving the AeTeam reference as it is.
 */
namespace norririo.competition
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using resources;

    [Serializable]
    [NotMapped]
    public class AlternativeEvaluationAeTeam : EntityBase
    {
        public AlternativeEvaluation AlternativeEvaluation { get; set; }

        public int? Rank { get; set; }

        public int? Classrank { get; set; }

        public AeTeam AeTeam { get; set; }

        public override string ToString()
        {
            if (this.AeTeam != null)
            {
                return AeTeam.ToString();
            }

            return base.ToString();
        }

        #region ctor
        public AlternativeEvaluationAeTeam()
        { }

        #endregion ctor

        public override void UpdateNavigation()
        {
            this.AlternativeEvaluation?.AeTeams.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            this.AlternativeEvaluation?.AeTeams.Remove(this);
            this.AlternativeEvaluation = null;
            return true;
        }
    }
}
