/*
 * Picks a brush that shows whether an event-class pairing is listed and whether it is switched on.
 * The first bound value is either an EventsClasses or an array of a Class and an Event. The pair
 * is looked up in the static JSON store by the event's discipline and the class's short name.
 * Pairs not found in the store are yellow. For listed pairs, the second bound value, a bool, gives
 * light green when true and red when false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Globalization;

using Statistica.Datamodel;
using Event = Statistica.Datamodel.Event;
using Class = Statistica.Datamodel.Class;
using EventsClasses = Statistica.Datamodel.EventsClasses;
using System.Windows.Media;
using System.Linq;
using norririo.jsondata;
using norririo.competition;

namespace Statistica.Converter
{
    public class EvclOfficialColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Event ev = null;
                Class cls = null;
                if (values[0] == null)
                    return new SolidColorBrush(Colors.Transparent);
                if (values[0] is EventsClasses)
                {
                    EventsClasses evcl = values[0] as EventsClasses;
                    ev = evcl.Event;
                    cls = evcl.Class;
                }
                else
                {
                    // Any value other than an EventsClasses is read as an object array with the
                    // Class first and the Event second, the same layout EvclCrossResolver
                    // receives.
                    object[] evcl = values[0] as object[];
                    cls = evcl[0] as Class;
                    ev = evcl[1] as Event;
                }
                if (cls == null || ev == null)
                    return new SolidColorBrush(Colors.Transparent);
                var evcls = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(je => je.EventCode == ev.Discipline && je.ClassCode == cls.Short);
                if (evcls == null)
                    return new SolidColorBrush(Colors.Yellow);
                // A missing or non-bool second value throws on this cast and ends in the
                // transparent brush of the catch.
                if ((bool)values[1])
                    return new SolidColorBrush(Colors.LightGreen);
                return new SolidColorBrush(Colors.Red);
            }
            catch (Exception)
            {
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
