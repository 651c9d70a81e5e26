/*
 * Collects the choices for setting up to three rounds of one event and class: each round's date,
 * start time and round type, with flags that switch the second and third rounds on.
 */
using System;
namespace norririo.resources
{
    public class WizardParameter
    {
        /// <summary>
        /// Only the first round gets a default start time, 09:00. Later rounds start with no time
        /// or date, and FirstRoundDate is also null by default.
        /// </summary>
        public WizardParameter()
        {
            this.FirstRoundTime = new System.TimeSpan(9, 0, 0);
            this.SecondRoundTime = null;
            this.ThirdRoundTime = null;
            this.SecondRoundDate = null;
            this.ThirdRoundDate = null;
        }

        public DateTime? FirstRoundDate { get; set; }
        public DateTime? SecondRoundDate { get; set; }
        public DateTime? ThirdRoundDate { get; set; }
        public norririo.competition.JsonHelper.JsonEventItem JsonEventItem { get; set; }
        public norririo.competition.JsonHelper.JsonClassItem JsonClassItem { get; set; }
        public jsondata.EventClass EventClass { get; set; }
        public jsondata.EvaluationClass EvaluationClass { get; set; }
        public Dradetra.Athletics.Enums.RoundType FirstRoundType { get; set; }
        public TimeSpan? FirstRoundTime { get; set; }
        public bool UseSecondRound { get; set; }
        public Dradetra.Athletics.Enums.RoundType SecondRoundType { get; set; }
        public TimeSpan? SecondRoundTime { get; set; }
        public bool UseThirdRound { get; set; }
        public Dradetra.Athletics.Enums.RoundType ThirdRoundType { get; set; }
        public TimeSpan? ThirdRoundTime { get; set; }
        public bool inUse { get; set; }
        public decimal WeightHeight { get; set; }

        /// <summary>
        /// Needs JsonEventItem and JsonClassItem with Event and Class set, and gives
        /// "eventShort/classShort".
        /// </summary>
        public override string ToString()
        {
            return this.JsonEventItem.Event.Shortname + "/" + this.JsonClassItem.Class.Shortname;
        }
    }
}
