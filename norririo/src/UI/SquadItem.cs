/*
 * Wraps a squad start for display in a list, showing the localized "all" text instead of the squad
 * name when IsAll is set.
 */
using WPFLocalizeExtension.Extensions;
using norririo.competition;

namespace norririo.UI
{
    public class SquadItem
    {
        public SquadStart Squad { get; set; }
        public bool IsAll { get; set; }

        public override string ToString()
        {
            return IsAll ? LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all") : Squad.Name;
        }
    }
}
