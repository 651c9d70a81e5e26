/*
 * Decides whether a control tied to an event is shown, from the event's parent links and points
 * table. Anything that is not an event, including a null or empty value array, gives Visible.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class HasNonKiLaParentVisibilityConverterInverted : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length > 0)
            {
                if (values[0] is competition.Event ev)
                {
                    // For an event without parents, only the points table decides, and the kind of
                    // parent plays no role.
                    if (ev.HasNoParent)
                    {
                        if (ev.PointsTable == null) return Visibility.Collapsed; //Wenn keine Wertetabelle, nicht zeigen...
                        if (ev.PointsTable != null && ev.PointsTable.id != "0") //Wenn Wertetabelle und nicht manuell, zeigen...
                        {
                            return Visibility.Visible;
                        }
                        return Visibility.Collapsed;

                    }
                    else
                    {
                        //Falls alle Parent-Events ein Kilamultievent oder ein Kila-Teamevent sind, Collapsed
                        if (ev.Parents.All(p => p.Parent.IsKiLaMultiEvent || EventTypeHelper.isKilaTeamEvent(p.Parent.Type)))
                        {
                            // Collapsed only when every parent link points to a KiLa multi event
                            // or to a type that EventTypeHelper.isKilaTeamEvent accepts. A single
                            // other parent keeps the event visible: for example, parents {KiLa
                            // multi event, ordinary multi event} give Visible.
                            return Visibility.Collapsed;
                        }
                    }

                }
            }

            // This point is reached for non-event input and for events that have at least one
            // parent outside the KiLa kinds.
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
