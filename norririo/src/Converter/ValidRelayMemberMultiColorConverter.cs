/*
 * Applies the relay member colour rules to a competitor and the wdRelayMembers window from a
 * multi-binding, checking the class of the window's entry. Without a window the result is green,
 * and a multi entry is green. A disqualified entry anywhere makes the competitor red. Otherwise
 * the class fit decides.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI;

namespace norririo.Converter
{
    public class ValidRelayMemberMultiColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var con = values[0] as Competitor;
            var relayWindow = values[1] as wdRelayMembers;
            if (relayWindow == null)
                return Application.Current.FindResource("DradetraGreenLight");

            if (relayWindow.Entry is MultiEntry me)
                return Application.Current.FindResource("DradetraGreenLight");
            
            // Red if the relaymember's competitor has an entry with failure state
            if (con != null)
            {
                if (con.Entries.Any(e => e.State == EntryState.Dsq))
                    return Application.Current.FindResource("DradetraRedLight");
            }
            // A null competitor still reaches this check, since only the disqualification test is
            // guarded against null.
            if (relayWindow.Entry.Class.FitInCompetitor(con))
                return Application.Current.FindResource("DradetraGreenLight");

            return Application.Current.FindResource("DradetraRedLight");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
