/*
 * Prints a single line "Total Athletes: N" in the smaller bold font, using the count given to the
 * constructor; for example, 12 gives "Total Athletes: 12", set in by one point.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;

namespace norririo.OrisPrints.NonCompetingEntries
{
    public class OrisNonCompetingEntriesCountContentBlock : BlockbasedPrintBlock
    {

        private int count;

        public OrisNonCompetingEntriesCountContentBlock(int c)
        {
            count = c;
            Continue = false;
            Type = PrintBlockType.Content;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea areaCont = new RenderArea();

            RenderText rtName = new RenderText(string.Format("Total Athletes: {0}", count), smallerBoldFont);
            rtName.Style.Spacing.Left = new Unit(1, UnitTypeEnum.Point);
            areaCont.Children.Add(rtName);

            return areaCont;
        }
    }
}
