using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Helper
{
    public static class EntryStateHelper
    {
        /// <summary>
        /// NoMark, DidNotStart, DidNotFinish and Pass count as failures. Every other state,
        /// including any added later to the enum, does not.
        /// </summary>
        public static bool IsFailState(this EntryState state)
        {
            switch (state)
            {
                case EntryState.NoMark:
                case EntryState.DidNotStart:
                case EntryState.DidNotFinish:
                case EntryState.Pass: return true;
            }

            return false;
        }

        /// <summary>
        /// Only DidNotStart and DidNotFinish qualify, so NoMark and Pass are failures that still
        /// count as having started.
        /// </summary>
        public static bool IsNonStartState(this EntryState state)
        {
            switch (state)
            {
                case EntryState.DidNotStart:
                case EntryState.DidNotFinish: return true;
            }

            return false;
        }
    }
}
