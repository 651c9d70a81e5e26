/*
 * Converts entry states through two switch statements, one per direction. Both methods are
 * extension methods, so x.ToEntryState() and y.FromEntryState() both compile. Seven named members
 * map in each direction; anything else throws ArgumentOutOfRangeException with the parameter name
 * and the offending value attached.
 */
using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using SyvotoS = SyvotoStructure.Enums;

namespace norririo.resources.SyvotoHelpers
{
    /// <summary>
    /// Maps entry states one to one between the Syvoto codes and EntryState, so a round trip in
    /// either direction returns the same value.
    /// </summary>
    public static class SyvotoEntryStateHelper
    {
        /// <summary>
        /// Each state maps to the member of the same name.
        /// </summary>
        public static EntryState ToEntryState(this SyvotoS.SyvotoEntryState e)
        {
            // A SyvotoEntryState value without a case here, such as (SyvotoEntryState)99, reaches
            // default and throws.
            switch (e)
            {
                case SyvotoS.SyvotoEntryState.None:
                    return EntryState.None;
                case SyvotoS.SyvotoEntryState.Set:
                    return EntryState.Set;
                case SyvotoS.SyvotoEntryState.Finished:
                    return EntryState.Finished;
                case SyvotoS.SyvotoEntryState.Dnf:
                    return EntryState.Dnf;
                case SyvotoS.SyvotoEntryState.Can:
                    return EntryState.Can;
                case SyvotoS.SyvotoEntryState.Dns:
                    return EntryState.Dns;
                case SyvotoS.SyvotoEntryState.Dsq:
                    return EntryState.Dsq;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Any case added to one switch needs its counterpart here; otherwise that value converts
        /// in one direction and throws in the other.
        /// </summary>
        public static SyvotoS.SyvotoEntryState FromEntryState(this EntryState e)
        {
            switch (e)
            {
                case EntryState.None:
                    return SyvotoS.SyvotoEntryState.None;
                case EntryState.Set:
                    return SyvotoS.SyvotoEntryState.Set;
                case EntryState.Finished:
                    return SyvotoS.SyvotoEntryState.Finished;
                case EntryState.Dnf:
                    return SyvotoS.SyvotoEntryState.Dnf;
                case EntryState.Can:
                    return SyvotoS.SyvotoEntryState.Can;
                case EntryState.Dns:
                    return SyvotoS.SyvotoEntryState.Dns;
                case EntryState.Dsq:
                    return SyvotoS.SyvotoEntryState.Dsq;
                // The message argument is null, so the exception uses its default text together
                // with the name and the value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
