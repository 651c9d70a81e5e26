using System.Collections.Generic;
using System.Linq;

namespace norririo.competition
{
    public class Medalist
    {
        public Competitor Competitor { get; set; }
        public int? Rank { get; set; }

        public List<MedalistEvent> MedalEvents { get; set; }
        /// <summary>
        /// Only ranks 1 to 3 are counted. A null list gives 0, so Total is 0 as well.
        /// </summary>
        public int Gold => MedalEvents?.Count(me => me.Rank == 1) ?? 0;
        public int Silver => MedalEvents?.Count(me => me.Rank == 2) ?? 0;
        public int Bronze => MedalEvents?.Count(me => me.Rank == 3) ?? 0;
        /// <summary>
        /// Total counts medals only, not every MedalistEvent.
        /// </summary>
        public int Total => Gold + Silver + Bronze;

        public bool RankUnique { get; set; }

        public Medalist() { }

    }

    public class MedalistEvent
    {
        public int Rank { get; set; }
        public Event Event { get; set; }
        public AlternativeEvaluation AlternativeEvaluation { get; set; }
    }
}
