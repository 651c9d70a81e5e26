/*
 * Exports a multi-event entry, adding its total points as BestValue in invariant-culture format to
 * the base entry fields.
 */
using System.Globalization;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_MultiEntry : OT_Entry
    {
        public OT_MultiEntry()
        {

        }

        public OT_MultiEntry(MultiEntry me) : base (me)
        {
            this.BestValue = me.MultiPoints.ToString(CultureInfo.InvariantCulture);
        }
    }
}
