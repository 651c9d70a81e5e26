/*
 * Pairs a Class with a checked flag, both set through SetProperty from EntityBase; new items start
 * unchecked.
 */
using norririo.resources;

namespace norririo.competition.Helper
{
    public class ClassItem : EntityBase
    {
        Class _cls;
        bool _isChecked;

        public ClassItem() { IsChecked = false; }

        public Class Cls { get { return _cls; } set { SetProperty(ref _cls, value); } }
        public bool IsChecked { get { return _isChecked; } set { SetProperty(ref _isChecked, value); } }
    }
}
