using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using Statistica.Datamodel;

namespace Statistica.Printing
{
    /// <summary>
    /// Prints a performance list: per event and class an event header, then each of its sections
    /// with the content block that fits the event type.
    /// </summary>
    public class Printings : Printmanager
    {
        public Printings(ISynchronizeInvoke sync, string documentpath, string imagepath) : base(sync, documentpath, imagepath)
        {
        }

        /// <summary>classOnly null prints every class.</summary>
        public void printPerformancelist(Performancelist list, Class classOnly)
        {
            var blocks = new List<PrintBlock>();
            var eventsClasses = list.EventsClasses
                .Where(ec => ec.Event != null && (classOnly == null || ec.Class == classOnly))
                .OrderBy(ec => ec.Event.Order).ThenBy(ec => ec.Order);
            foreach (var evcl in eventsClasses)
            {
                blocks.Add(new EventHeaderBlock(evcl));
                foreach (var section in evcl.PerformanceSections)
                    blocks.Add(GetContentBlock(evcl.Event.Type, section));
            }
            print(blocks, null, null, WatermarkText, App._splash, null, null);
        }

        private static PrintBlock GetContentBlock(EventType type, PerformanceSection section)
        {
            switch (type)
            {
                case EventType.Multi:
                case EventType.MultiCup:
                    return new MultiPerformanceContentBlock(section);
                case EventType.MultiTeam:
                    return new MultiTeamPerformanceContentBlock(section);
                case EventType.DMM:
                    return new DmmPerformanceContentBlock(section);
                case EventType.EnduranceTeam:
                    return new EnduranceTeamPerformanceContentBlock(section);
                default:
                    return new SinglePerformanceContentBlock(section);
            }
        }
    }
}
