/*
 * One athlete's row from a false-start file, with a check of whether it finds an entry in its
 * assigned heat group.
 */
using System.Linq;
using norririo.competition.ExternalDevices.Fotofinish;

namespace norririo.competition.ExternalDevices.FailstartFile
{
    public class FailstartSingleResult
    {
        public int Eventnumber { get; set; }
        public int Roundnumber { get; set; }
        public int Heatnumber { get; set; }
        public string Bib { get; set; }
        public int Lane { get; set; }
        public decimal ReactionTime { get; set; }
        public HeatGroup HeatGroup { get; set; }


        /// <summary>
        /// Returns null when no heat group is assigned. Otherwise it returns whether an entry
        /// matches by raw Bib, or by Lane against HeatPosition; any other mode yields false.
        /// </summary>
        public bool? ResultInHg(FotofinishSubmissionType mode)
        {
            if (HeatGroup == null)
                return null;
            Entry entry = null;
            switch (mode)
            {
                case FotofinishSubmissionType.ByBib:
                    entry = HeatGroup.Entries.FirstOrDefault(e => e.Competitor.Bib == Bib);
                    break;
                case FotofinishSubmissionType.ByLane:
                    entry = HeatGroup.Entries.FirstOrDefault(e => e.HeatPosition == Lane);
                    break;
            }
            return (entry == null) ? false : true;
        }
    }
}
