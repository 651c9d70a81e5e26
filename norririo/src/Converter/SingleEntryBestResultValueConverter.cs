using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using WPFLocalizeExtension.Extensions;

using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    /// <summary>
    /// The converter for running or failed single entries.
    /// If the entry is a running one, the best result will be returned.
    /// For failed entries the corresponding failure state desription will be shown.
    /// </summary>
    public class SingleEntryBestResultValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the result or the failure state of the entry.
        /// </summary>
        /// <param name="values">values[0]: the single entry or result object</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return "";

            SingleEntry singleEntry = null;
            // only one result value in bindings need to be specified : values[0]
            switch (values[0])
            {
                case SingleEntry single:
                    singleEntry = single;
                    // Reading Best here is meant to tie the binding to this property; the value
                    // itself is discarded.
                    var x = single.Best; // calling the property with linkage to this
                    break;
                case Result result:
                    // A result is shown through the entry it belongs to, so both inputs follow the
                    // same rules below.
                    singleEntry = result.Entry;
                    break;
                default:
                    break;
            }

            if (singleEntry == null)
                return "";

            // A fail state wins over any result; the text comes from the resource key
            // "EntryState_" plus the state name.
            if (singleEntry.HasFailState())
                return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_" + singleEntry.State.ToString());
            else
            {
                // No text until at least one attempt has been submitted, so untouched entries stay
                // blank.
                if (!singleEntry.AnyAttemptedResultSubmitted)
                    return "";


                // Only field events show the localized "not marked" text when attempts exist but
                // no best result; other event types fall through and show nothing.
                if ((singleEntry.Round.Event.Type == EventType.HorizontalJump) &&
                    (singleEntry.Best == null))
                {
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:not_marked");
                }

                return singleEntry.Best?.PrintString(true);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
