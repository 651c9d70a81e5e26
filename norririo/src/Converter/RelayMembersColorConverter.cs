/*
 * Colours a relay team's member list by whether its size fits the event's rules. Any unset binding
 * value gives red. For a SingleEntry, too few non-substitute members is red and more than the
 * event minimum is orange. For a MultiEntry in a KiLa event, the member count must lie between the
 * evaluated count and the maximum. Other multi entries are flagged orange only when empty. All
 * other cases are green.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RelayMembersColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // This is checked first because a binding that has not resolved yet delivers
            // DependencyProperty.UnsetValue.
            if (values.Any(v => v == DependencyProperty.UnsetValue))
            {
                return Application.Current.FindResource("DradetraRedLight");
            }
            SingleEntry singleEntry = values[0] as SingleEntry;
            if (singleEntry != null)
            {
                // A SingleEntry without a round is red.
                if (singleEntry.Round == null)
                    return Application.Current.FindResource("DradetraRedLight");

                // Substitutes are not counted. With a minimum of 4, three runners plus two
                // substitutes is red, four runners is green and five is orange.
                if (singleEntry.Round.Event.MinRelayMembers > singleEntry.RelayMembers.Where(rm => rm.IsSubstitute == false).Count())
                    return Application.Current.FindResource("DradetraRedLight");

                if (singleEntry.Round.Event.MinRelayMembers < singleEntry.RelayMembers.Where(rm => rm.IsSubstitute == false).Count())
                    return Application.Current.FindResource("DradetraOrange");
            }
            else
            {
                var multiEntry = values[0] as MultiEntry;
                if (multiEntry != null)
                {
                    if (multiEntry.Round?.Event != null && multiEntry.Round.Event.IsKiLaEvent)
                    {
                        // For example, with 3 evaluated members and a maximum of 5, two members is
                        // red, three to five is green and six is red.
                        if (multiEntry.RelayMembers.Count < multiEntry.Round.Event.EvaluatedMembers)
                            return Application.Current.FindResource("DradetraRedLight");

                        if (multiEntry.Round.Event.MaxMembers < multiEntry.RelayMembers.Count)
                            return Application.Current.FindResource("DradetraRedLight");
                    }
                    else
                    {
                        if (multiEntry.RelayMembers.Count == 0)
                            return Application.Current.FindResource("DradetraOrange");
                    }
                }
            }
            // Values of any other type, and entries passing every check, get green.
            return Application.Current.FindResource("DradetraGreenLight");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
