/*
 * Builds the heat group caption for the current result in values[0] and the next result in
 * values[1]. With no next result, the current result's group is shown. When both share a group,
 * its name is shown once; when the groups differ, both names are joined with " / ". With no
 * current group, the next group is shown. Anything else, including any exception, falls back to
 * the localized no-active-group text, and exceptions are logged as warnings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;

namespace norririo.Converter
{
    public class CurrentNextHeatNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback text is looked up on every call, before any input is checked.
            string defaultString = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tec_no_active_group");

            if (values == null || values.Length == 0) { return defaultString; }

            try
            {
                Result curentResult = values[0] as Result;

                // With a single value, no branch returns a name, so only the fallback text comes
                // back.
                if (values.Length > 1)
                {
                    Result nextResult = values[1] as Result;

                    if (nextResult == null)
                    {
                        if (curentResult?.Entry != null && curentResult.Entry.HeatGroup != null)
                        {
                            return curentResult.Entry.HeatGroup.FullInfoNameLined;
                        }
                    }
                    else
                    {
                        if (curentResult?.Entry != null && curentResult.Entry.HeatGroup != null)
                        {
                            if (curentResult.Entry.HeatGroup == nextResult.Entry.HeatGroup)
                            {
                                return curentResult.Entry.HeatGroup.FullInfoNameLined;
                            }
                            else
                            {
                                if (nextResult.Entry?.HeatGroup != null)
                                {
                                    return curentResult.Entry.HeatGroup.FullInfoNameLined + " / " + nextResult.Entry.HeatGroup.FullInfoNameLined;
                                }
                            }
                        }
                        // This only finds a name when the current result has no group; then the
                        // next result's group is shown alone.
                        if (nextResult.Entry?.HeatGroup != null)
                        {
                            return nextResult.Entry.HeatGroup.FullInfoNameLined;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The warning carries the full exception text, and the fallback is still returned
                // below.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to set Current or Next Heat Name: " + ex, GlobalLogLevel.Warning);
            }

            return defaultString;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
