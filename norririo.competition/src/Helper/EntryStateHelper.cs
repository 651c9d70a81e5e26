using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Helper
{
    public static class EntryStateHelper
    {
        /// <summary>
        /// Dsq, Dns, Dnf and Can count as failures. Every other state,
        /// including any added later to the enum, does not.
        /// </summary>
        public static bool IsFailState(this EntryState state)
        {
            switch (state)
            {
                case EntryState.Dsq:
                case EntryState.Dns:
                case EntryState.Dnf:
                case EntryState.Can: return true;
            }

            return false;
        }

        /// <summary>
        /// Only Dns and Dnf qualify, so Dsq and Can are failures that still
        /// count as having started.
        /// </summary>
        public static bool IsNonStartState(this EntryState state)
        {
            switch (state)
            {
                case EntryState.Dns:
                case EntryState.Dnf: return true;
            }

            return false;
        }
    }
}
