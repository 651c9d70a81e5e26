// Stand-in for gong-wpf-dragdrop's TypeUtilities (not served): ToList of any sequence.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class TypeUtilities
    {
        public static List<object> ToList(IEnumerable enumerable)
        {
            return enumerable.Cast<object>().ToList();
        }
    }
}
