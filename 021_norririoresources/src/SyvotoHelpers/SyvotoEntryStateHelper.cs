using System;
using norririo.resources.Enums;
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
        /// OK maps to Set and ResultSet to Finished; the other states map to the short status codes
        /// DNF, CAN, DNS and DSQ.
        /// </summary>
        public static EntryState ToEntryState(this SyvotoS.SyvotoEntryState e)
        {
            switch (e)
            {
                case SyvotoS.SyvotoEntryState.None:
                    return EntryState.None;
                case SyvotoS.SyvotoEntryState.OK:
                    return EntryState.Set;
                case SyvotoS.SyvotoEntryState.ResultSet:
                    return EntryState.Finished;
                case SyvotoS.SyvotoEntryState.Aufgabe:
                    return EntryState.Dnf;
                case SyvotoS.SyvotoEntryState.Abgemeldet:
                    return EntryState.Can;
                case SyvotoS.SyvotoEntryState.Nicht_anwesend:
                    return EntryState.Dns;
                case SyvotoS.SyvotoEntryState.Disqulifiziert:
                    return EntryState.Dsq;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }

        /// <summary>
        /// Keep this in step with ToEntryState; any member added to either enum needs a case in
        /// both, or it throws.
        /// </summary>
        public static SyvotoS.SyvotoEntryState FromEntryState(EntryState e)
        {
            switch (e)
            {
                case EntryState.None:
                    return SyvotoS.SyvotoEntryState.None;
                case EntryState.Set:
                    return SyvotoS.SyvotoEntryState.OK;
                case EntryState.Finished:
                    return SyvotoS.SyvotoEntryState.ResultSet;
                case EntryState.Dnf:
                    return SyvotoS.SyvotoEntryState.Aufgabe;
                case EntryState.Can:
                    return SyvotoS.SyvotoEntryState.Abgemeldet;
                case EntryState.Dns:
                    return SyvotoS.SyvotoEntryState.Nicht_anwesend;
                case EntryState.Dsq:
                    return SyvotoS.SyvotoEntryState.Disqulifiziert;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, null);
            }
        }
    }
}
