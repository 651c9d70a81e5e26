/*
 * Builds the status line for an entry's start confirmation from localized texts. It reads
 * confirmed when Start is set, cancelled when Start is not set but a change time exists, and not
 * confirmed otherwise. Whenever a change time exists, it is appended in parentheses together with
 * the localized name of whoever made the change.
 */
using System;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class EntryStartInfosToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || !values.Any()) { return ""; }
            var entry = values.OfType<Entry>().FirstOrDefault();
            if (entry == null) { return ""; }
            string editorText = "";
            var lastChange = entry.StartChangedLocalDateTime;

            // entry started
            if (entry.Start) { editorText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RegMan_Info_StartConfirmed"); }

            // entry used to be started but was unset afterwards
            else if (lastChange.HasValue) { editorText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RegMan_Info_StartCanceled"); }

            // entry has never been started
            else { editorText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RegMan_Info_StartNotConfirmed"); }
            // The date is added only when the change is not from today's date by DateTime.Now, so
            // a change made today shows just the time, e.g. "(14:03:27 - ...)". The editor's text
            // key is "EntryEditor_" followed by StartChangedEditor.
            if (lastChange.HasValue)
            {
                editorText += " (";
                if (lastChange.Value.Date != DateTime.Now.Date) { editorText += lastChange.Value.ToString("d") + " "; }
                editorText += lastChange.Value.ToString("HH:mm:ss");
                editorText += " - " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryEditor_" + entry.StartChangedEditor);
                editorText += ")";
            }
            return editorText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
