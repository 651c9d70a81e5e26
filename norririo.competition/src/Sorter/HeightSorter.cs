/*
 * Orders Height objects for non-generic sorting by casting both arguments and using
 * Height.CompareTo.
 */
namespace norririo.competition.Sorter
{
    using System.Collections;

    public class HeightSorter : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            return ((Height)x).CompareTo((Height)y);
        }

        #endregion
    }
}
