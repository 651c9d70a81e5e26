/*
 * Previewing hands the current competition, the colour-bar and landscape flags, and any splash
 * window or previewer to the pivot print routine.
 */
using norririo.resources;
using Xceed.Wpf.Toolkit;

namespace norririo.Printing.Printtypes
{
    public class PrintTypePivotchart : PrintType
    {
        public bool PivotColorbars { get; set; }
        
        public bool Landscape { get; set; }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            print.printPivot(CurrentCompetition, PivotColorbars, Landscape, splash, previewer);
        }
    }
}
