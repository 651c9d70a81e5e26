/*
 * Shows a RegCardFilter as list text: the Class filter shows cls's detail name, and other filters
 * show localized text.
 */
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    internal class RegCardFilterItem
    {
        public Class cls { get; set; }
        public RegCardFilter filter { get; set; }

        public override string ToString()
        {
            if (filter == RegCardFilter.Class)
                return cls.DetailName;
            // The resource key ends with the enum member's name, for example RegCardFilter_Class.
            return LocExtension.GetLocalizedValue<string>($"norririo.resources:ui:RegCardFilter_{filter}");
        }
    }
}
