/*
 * Sorts lists of AlternativeEvaluation, Event or RoundItem objects by the class text that
 * EventsClassesConverter renders for them. The comparison is ordinal and ignores case, and
 * descending order is produced by swapping the two operands.
 */
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using norririo.competition.Converter;

namespace norririo.competition.Helper
{
    public class EventsEventClassesComparer: IComparer
    {
        private readonly ListSortDirection direction;
        /// <summary>
        /// The converter is invoked directly with an invariant culture, not through a binding.
        /// </summary>
        EventsClassesConverter ecc = new EventsClassesConverter();

        public EventsEventClassesComparer(ListSortDirection direction)
        {
            this.direction = direction;
        }

        public int Compare(object x, object y)
        {
            string Acls = "", Bcls = "";
            Event A = null, B = null;

            // Both arguments must be of the same one of the three types. Mixed or other types
            // leave both strings empty, and the method then returns 0.
            if (x is AlternativeEvaluation eva && y is AlternativeEvaluation evb)
            {
                Acls = (string)ecc.Convert(new object[]{eva.Classes}, typeof(string), null, CultureInfo.InvariantCulture);
                Bcls = (string)ecc.Convert(new object[]{evb.Classes}, typeof(string), null, CultureInfo.InvariantCulture);
            }
            else if (x is Event ea && y is Event eb)
            {
                A = ea;
                B = eb;
                Acls = (string)ecc.Convert(new object[]{A.EventsClasses}, typeof(string), null, CultureInfo.InvariantCulture);
                Bcls = (string)ecc.Convert(new object[]{B.EventsClasses}, typeof(string), null, CultureInfo.InvariantCulture);
            }
            else if (x is RoundItem ri && y is RoundItem ry)
            {
                A = ri.Round.Event;
                B = ry.Round.Event;
                // When the first event is null the method returns -1, even if the second is null
                // too. These early returns ignore the sort direction.
                if (A == null)
                    return -1;
                if (B == null)
                    return 1;
                Acls = (string)ecc.Convert(new object[]{A.EventsClasses}, typeof(string), null, CultureInfo.InvariantCulture);
                Bcls = (string)ecc.Convert(new object[]{B.EventsClasses}, typeof(string), null, CultureInfo.InvariantCulture);
            }

            // Example: "m14" and "M15" compare as negative in ascending order; descending swaps
            // them, so the result is positive.
            if (this.direction == ListSortDirection.Ascending)
                return string.Compare(Acls, Bcls, System.StringComparison.OrdinalIgnoreCase);
            else
                return string.Compare(Bcls, Acls, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
