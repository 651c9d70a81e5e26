/*
 * Warning levels a competitor can hold, from none to a red card.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    public enum CompetitorWarnings
    {
        None,
        YellowCard,
        YellowRedCard,
        RedCard,
    }
}
