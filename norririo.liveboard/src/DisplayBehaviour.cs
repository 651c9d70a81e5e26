using System;

namespace norririo.liveboard
{
    /// <summary>
    /// Display-board list options (sibling of TvBehaviour), read by LiveBoardDtoFactory; every
    /// option starts false.
    /// </summary>
    [Serializable]
    public class DisplayBehaviour
    {
        public bool ShowListHeatNameWithCount { get; set; }

        public bool ShowListLastNameInUpper { get; set; }

        public bool UseStateForResultListTitle { get; set; }

        public bool ShowAlwaysAllOnResultList { get; set; }
    }
}
