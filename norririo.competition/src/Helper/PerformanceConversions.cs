/*
 * Turns a performance string into a number by event type. Runs not formatted as meters or points
 * become milliseconds, other single events go through the event's value format, and anything else
 * is parsed as points after every dot is removed.
 */
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    public static class PerformanceConversions
    {
        public static double ConvertPerformanceFields(Event norririoEv, string value)
        {
            if (EventTypeHelper.isRun(norririoEv.Type) && !norririoEv.ValueFormatIsMeterOrPoints)
            {
                //return in Milliseconds
                return TextHelper.TimestringToMilliseconds(value);
            }

            if (EventTypeHelper.isSingleEvent(norririoEv.Type))
            {
                return TextHelper.TechStringToValue(value, norririoEv.ValueFormat);
            }

            // if the value is points
            return TextHelper.PointsToValue(value.Replace(".", "")); // return in points
        }
    }
}
