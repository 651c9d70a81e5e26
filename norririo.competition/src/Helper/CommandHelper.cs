/*
 * Maps typed text and keys to the entry states Dsq, Dns, Can and Dnf. The static constructor
 * builds three tables from localized strings: full state names, the same names lowercased, and
 * command codes. GetEntryState searches content against the tables in that order, and
 * SetEntryState writes the result to a SingleEntry. wasFailKeyPressed tests a key against the
 * command codes only.
 */
using MoreLinq;
using System.Collections.Generic;
using System.Windows.Input;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Helper
{
    public static class CommandHelper
    {


        public static readonly Dictionary<string, EntryState> entryStates;
        public static readonly Dictionary<string, EntryState> fullCodesStates;
        public static readonly Dictionary<string, EntryState> fullCodesStatesLowerCase;

        /// <summary>
        /// Labels are read once, at type initialization, so a later language change does not update
        /// the tables. Dictionary.Add throws if two localized labels in one table coincide.
        /// </summary>
        static CommandHelper()
        {
            fullCodesStates = new Dictionary<string, EntryState>();
            fullCodesStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dsq"), EntryState.Dsq);
            fullCodesStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dns"), EntryState.Dns);
            fullCodesStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Can"), EntryState.Can);
            fullCodesStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dnf"), EntryState.Dnf);

            fullCodesStatesLowerCase = new Dictionary<string, EntryState>();
            fullCodesStatesLowerCase.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dsq").ToLowerInvariant(), EntryState.Dsq);
            fullCodesStatesLowerCase.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dns").ToLowerInvariant(), EntryState.Dns);
            fullCodesStatesLowerCase.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Can").ToLowerInvariant(), EntryState.Can);
            fullCodesStatesLowerCase.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dnf").ToLowerInvariant(), EntryState.Dnf);

            entryStates = new Dictionary<string, EntryState>();
            entryStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:command_DSQ"), EntryState.Dsq);
            entryStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:command_DNS"), EntryState.Dns);
            entryStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:command_CAN"), EntryState.Can);
            entryStates.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:command_DNF"), EntryState.Dnf);
        }

        /// <summary>
        /// Compares the key's name in lower case to each command code, so Key.D gives "d" and only
        /// codes written in lower case can match.
        /// </summary>
        public static bool wasFailKeyPressed(Key k)
        {
            foreach (KeyValuePair<string, EntryState> state in entryStates)
            {
                if (state.Key == k.ToString().ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        public static EntryState? GetEntryState(string content, SingleEntry input)
        {
            EntryState? found = null;
            if (!string.IsNullOrWhiteSpace(content))
            {
                // Each table is scanned by substring match; if several keys occur, a later one in
                // enumeration overwrites found. The next table is tried only when nothing has
                // matched yet.
                fullCodesStates.ForEach(state =>
                {
                    if (content.Contains(state.Key))
                    {
                        found = state.Value;
                    }
                });
                if (found == null)
                {
                    // content itself is not lowercased, so this pass only catches text already
                    // typed in lower case.
                    fullCodesStatesLowerCase.ForEach(state =>
                    {
                        if (content.Contains(state.Key))
                        {
                            found = state.Value;
                        }
                    });
                }
                if (found == null)
                {
                    entryStates.ForEach(state =>
                    {
                        if (content.Contains(state.Key))
                        {
                            found = state.Value;
                        }
                    });
                }
            }
            if (found != null)
            {
                //prevent that the command DNF is processed for anything else than runs (e.g. fields)
                if (found != EntryState.Dnf || input?.Round?.Event != null && input.Round.Event.Type.isRun())
                {
                    return found;
                }
            }
            return null;
        }

        public static bool SetEntryState(string content, SingleEntry input)
        {
            if (input == null)
            {
                return false;
            }
            EntryState? state = GetEntryState(content, input);
            if (!state.HasValue)
            {
                return false;
            }
            // Notify is called for OrderedResults and Best once State has changed; a null input or
            // unrecognized content returns false and changes nothing.
            input.State = state.Value;
            input.Notify(nameof(input.OrderedResults));
            input.Notify(nameof(input.Best));
            return true;
        }

    }
}
