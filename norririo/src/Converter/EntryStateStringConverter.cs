/*
 * Turns an entry state into its localized display name, looking up the key
 * "norririo.resources:ui:EntryState_" followed by the state name. Converting back throws
 * NotSupportedException.
 */
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class EntryStateStringConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed EntryState. The text is looked up each time the binding
            // updates, so it follows the localization in effect at that moment.
            switch ((EntryState)value)
            {
                case EntryState.None:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_None");
                case EntryState.Finished:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Finished");
                case EntryState.Set:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Set");
                case EntryState.Dnf:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dnf");
                case EntryState.Dsq:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dsq");
                case EntryState.Dns:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Dns");
                case EntryState.Can:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_Can");
                // Values outside the listed states, such as an integer cast to EntryState, show
                // the None text instead of raising an error.
                default:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryState_None");
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
