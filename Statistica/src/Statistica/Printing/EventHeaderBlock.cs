/*
 * Builds the one-row header printed above an event's results. The event name sits on the left and
 * the class name is right-aligned. For multi events, the ordered sub-disciplines fill the middle
 * cell. A bottom border and a 1 mm gap follow. The block is a header-type PrintBlock for a single
 * EventsClasses and reports a fixed height whatever its content.
 */
using C1.C1Preview;
using Statistica.Datamodel;
using System;
using System.Linq;
using System.Windows.Media;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace Statistica.Printing
{
    public class EventHeaderBlock : PrintBlock
    {
        public EventHeaderBlock(EventsClasses evcl)
        {
            this.evcl = evcl;
            this.Type = PrintBlockType.Header;
        }
        public EventsClasses evcl { get; set; }
        /// <summary>
        /// The height argument is not used; the three columns are 5, 10 and 4 cm wide.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();
            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(10, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt.Name = "rtData";
            string eventName = evcl.Event.Name;
            string disciplines = "";
            // Multi, MultiTeam and MultiCup events list their sub-disciplines, each with its own
            // weight or height. Other events append their weight or height to the event name
            // instead, leaving the middle cell empty.
            if (evcl.Event.Type == EventType.Multi || evcl.Event.Type == EventType.MultiTeam || evcl.Event.Type == EventType.MultiCup)
            {
                int day = 1;
                foreach (Subevent se in evcl.Children.OrderBy(c => c.Order))
                {
                    // Every entry after the first gets a separator: " || " when the Day changes,
                    // otherwise " - ", with day starting at 1. Example: children ordered 0, 1, 2
                    // on days 1, 1, 2 with disciplines A, B, C give "A - B || C".
                    if (se.Order > 0 && !String.IsNullOrEmpty(disciplines))
                    {
                        if (se.Day != day)
                        {
                            day = se.Day;
                            disciplines += " || ";
                        }
                        else
                        {
                            disciplines += " - ";
                        }
                    }
                    disciplines += se.Child.Event.Discipline;
                    if (se.Child.HasWeightHeight)
                    {
                        disciplines = disciplines + " (" + se.Child.getWeightHeightFormatted() + ")";
                    }
                }
                // Strips trailing spaces and hyphens so the text does not end on a separator
                // fragment.
                disciplines = disciplines.TrimEnd(' ');
                disciplines = disciplines.TrimEnd('-');
                disciplines = disciplines.TrimEnd(' ');
                RenderText rt2 = new RenderText(disciplines, smallerFont);
                rt.Cells[0, 1].RenderObject = rt2;
            } else if(evcl.HasWeightHeight)
            {
                eventName = eventName + " (" + evcl.getWeightHeightFormatted() + ")";
            }

            RenderText rte = new RenderText(eventName, boldFont9);
            rte.Name = "evtname";
            rt.Cells[0,0].RenderObject = rte;
            RenderText rte2 = new RenderText(evcl.Class.Name, boldFont9, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = rte2;
            rt.Rows[0].Style.Borders.Bottom = new LineDef(Colors.Black);
            ra.Children.Add(rt);

            RenderEmpty ras2 = new RenderEmpty();
            ras2.Height = new Unit(1, UnitTypeEnum.Mm);
            ra.Children.Add(ras2);

            return ra;
        }

        /// <summary>
        /// Fixed at 10, however long the discipline text is.
        /// </summary>
        public override double Height()
        {
            return 10;
        }
    }
}
