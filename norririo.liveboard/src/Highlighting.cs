using System.Collections.Generic;
using norririo.competition;

namespace norririo.liveboard
{
    /// <summary>
    /// The entries the operator highlighted on the live start list (one per heat); the start-list
    /// rows sent to the feeds carry the flag IsHighlighted for them.
    /// </summary>
    public class Highlighting
    {
        public static Highlighting Instance { get; } = new Highlighting();

        public HashSet<SingleEntry> StartList { get; } = new HashSet<SingleEntry>();
    }
}
