/*
 * Finds the entry of a heat that a photo-finish submission refers to, matching either by bib or by
 * lane.
 */
using System.Linq;
using norririo.competition;
using norririo.competition.ExternalDevices.Fotofinish;

namespace norririo.competition.ExternalDevices
{
    public static class ExternalDataModelHelper
    {
        /// <summary>
        /// ByBib ignores lane and returns null for an empty bib. In relay events the bib may belong
        /// to any competing relay member of the entry; otherwise it must be the entry's own
        /// competitor. ByLane ignores bib and compares SimplifiedPosition with lane. Only real
        /// competing entries are searched, the first match wins, and any other mode gives null.
        /// </summary>
        public static SingleEntry GetEntryOfHeatGroup(FotofinishSubmissionType mode, HeatGroup hg, string bib, int lane)
        {
            if (hg == null)
            {
                return null;
            }

            SingleEntry se = null;
            switch (mode)
            {
                case FotofinishSubmissionType.ByBib:
                    if (string.IsNullOrEmpty(bib))
                    {
                        se = null;
                    }
                    else
                    {
                        if (hg.Round.Event.IsRelayEvent)
                        {
                            se = hg.RealCompetingSingleEntries.FirstOrDefault(e => e.GetCompetingRelayMembersOrdered().Any(rm => rm.Competitor.Bib == bib));
                        }
                        else
                        {
                            se = hg.RealCompetingSingleEntries.FirstOrDefault(e => e.Competitor.Bib == bib);
                        }
                    }
                    break;
                case FotofinishSubmissionType.ByLane:
                    se = hg.RealCompetingSingleEntries.FirstOrDefault(e => e.SimplifiedPosition == lane);
                    break;
            }
            return se;
        }

        /// <summary>
        /// Three-valued: null when there is no heat to look in, otherwise whether
        /// GetEntryOfHeatGroup found an entry.
        /// </summary>
        public static bool? EntryInHeatGroup(FotofinishSubmissionType mode, HeatGroup hg, string bib, int lane)
        {
            if (hg == null)
            {
                return null;
            }

            return GetEntryOfHeatGroup(mode, hg, bib, lane) != null;
        }
    }
}
