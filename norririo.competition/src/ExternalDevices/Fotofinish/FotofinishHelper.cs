/*
 * Static helpers for photo-finish data: one reorders a result list in place, the other builds a
 * readable heat title from a HeatGroup's event, classes, parents, squad and round or heat name.
 */
using System.Linq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.Fotofinish
{
    using resources;
    using resources.Enums;
    public class FotofinishHelper
    {
        /// <summary>
        /// Every key sorts descending. Live results come first; then come results that have a heat
        /// group, by name; then results with filename output and no time, by filename; after that
        /// time, event, round and heat numbers, and filename. The list is then cleared and refilled
        /// from the sorted copy, so its observers see the whole list replaced.
        /// </summary>
        public static void SortFotofinishHeatResultList(ObservableList<FotofinishHeatResult> fotofinishHeatResults)
        {
            if (fotofinishHeatResults == null)
            {
                return;
            }

            // sort after heat
            var sorted = fotofinishHeatResults.OrderByDescending(r => r.IsLive)
                .ThenByDescending(r => r.HeatGroup == null ? string.Empty : r.Name)
                .ThenByDescending(r => r.UseFilenameForOutput == true && r.UseTimeWhenFilenameOutput == false ? r.Filename : string.Empty)
                .ThenByDescending(r => r.Time)
                .ThenByDescending(r => r.Eventnumber)
                .ThenByDescending(r => r.Roundnumber)
                .ThenByDescending(r => r.Heatnumber)
                .ThenByDescending(r => r.Filename)
                .ToList();

            fotofinishHeatResults.Clear();
            fotofinishHeatResults.Add(sorted);
        }

        /// <summary>
        /// hg.Round and its Event must be set. Only a speed-trap round with a single heat group
        /// under an event without a parent gets " - " plus the round name; every other case, except
        /// a speed trap with one group under a parented event, gets " - " plus the heat name.
        /// Example: that speed-trap case with event "100m" gives "100m &lt;classes&gt; - &lt;round
        /// name&gt;".
        /// </summary>
        public static string GetFullHeatName(HeatGroup hg)
        {
            if (hg == null)
            {
                return "";
            }
            bool useHeatName = true;
            bool useEventName = true;
            string heatname = "";
            if (hg.Round.Type == RoundType.SpeedTrap && hg.Round.HeatGroups.Count == 1)
            {
                useHeatName = false;
                useEventName = true;
            }
            else
            {
                useHeatName = true;
                useEventName = false;
            }
            if (!hg.Round.Event.HasNoParent) useEventName = false;

            heatname = hg.Round.Event.Name + " " + hg.Round.Event.getClassesString(false, true, true);
            // The parent list is appended without a separating space.
            if (!hg.Round.Event.HasNoParent)
                heatname += hg.Round.Event.ParentsShortList;
            if (hg.Squad != null)
                heatname += " " + hg.Squad.Name;
            if (useEventName)
                heatname = heatname + " - " + hg.Round.Name;
            if (useHeatName)
                heatname = heatname + " - " + hg.Name;

            return heatname;
        }
    }
}
