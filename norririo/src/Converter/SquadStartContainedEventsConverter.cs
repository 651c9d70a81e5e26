/*
 * Lists the round squads of a squad start whose round event has a type and evaluation type that
 * the event-type helper accepts as a squad event. Any first value that is not a SquadStart yields
 * an empty string instead of a list.
 */
using System;
using System.Linq;
using System.Windows.Data;

using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class SquadStartContainedEventsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = "";
            if (values[0] is SquadStart sq)
                return sq.RoundSquads.Where(r => competition.Helper.EventAndEvaluationTypeHelper.IsPossibleSquadEvent(r.Round.Event.Type, r.Round.Event.EvaluationType)).ToList();
            
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
