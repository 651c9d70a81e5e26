/*
 * Picks the indicator brush for a relay member. Members of a multi entry are green, and a member
 * whose competitor has any disqualified entry is red. Otherwise the colour is green only when the
 * single entry's class accepts the competitor. A null value gives a transparent colour.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    /// <summary>
    /// Converter for getting the color of the valid sign in RelayMembers window
    /// </summary>
    public class ValidRelayMemberColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return Colors.Transparent;

            var member = (RelayMember)value;
            if (member.Entry is MultiEntry me)
                return Application.Current.FindResource("DradetraGreenLight");
            
            // Red if the relaymember's competitor has an entry with failure state
            if (member.Competitor != null)
            {
                // The disqualification check runs before the class check, so it decides the colour
                // even when the competitor fits the class.
                if (member.Competitor.Entries.Any(e => e.State == EntryState.Dsq))
                    return Application.Current.FindResource("DradetraRedLight");
            }
            if (member.SingleEntry.Class.FitInCompetitor(member.Competitor))
                return Application.Current.FindResource("DradetraGreenLight");

            return Application.Current.FindResource("DradetraRedLight");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
