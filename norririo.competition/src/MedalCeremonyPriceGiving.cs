using System;
using norririo.resources;
using norririo.default_values;

namespace norririo.competition
{
    /// <summary>
    /// Who hands out the medals (and flowers, ...) at an event's or evaluation's ceremony; kept in
    /// the generic store of the event / evaluation.
    /// </summary>
    [Serializable]
    public class MedalCeremonyPriceGiving
    {
        public ObservableList<MedalCeremonyPriceGiver> PriceGivers { get; set; } = new ObservableList<MedalCeremonyPriceGiver>();
    }
}

namespace norririo.default_values
{
    /// <summary>
    /// One person at a medal ceremony and what they hand out.
    /// </summary>
    [Serializable]
    public class MedalCeremonyPriceGiver
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public norririo.resources.MedalCeremonyPriceGiverFunction Function { get; set; }
    }
}
