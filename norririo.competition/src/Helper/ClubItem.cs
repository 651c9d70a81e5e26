/*
 * Pairs a Club with a checked flag for selection, starting unchecked; ToString shows the club's
 * own text and throws if Club is unset.
 */
using norririo.resources;

namespace norririo.competition.Helper
{
    public class ClubItem : EntityBase
    {
        Club _club;
        bool _isChecked;

        public ClubItem() { IsChecked = false; }

        public new Club Club { get { return _club; } set { SetProperty(ref _club, value); } }
        public bool IsChecked { get { return _isChecked; } set { SetProperty(ref _isChecked, value); } }

        public override string ToString()
        {
            return Club.ToString();
        }

    }
}
