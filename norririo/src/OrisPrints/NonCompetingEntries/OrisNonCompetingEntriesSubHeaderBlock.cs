/*
 * Prints a club sub-heading as the nation, then " - ", then the club name, adding " - Continued"
 * when Continue is true.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;

using norririo.competition;

namespace norririo.OrisPrints.NonCompetingEntries
{
    public class OrisNonCompetingEntriesSubHeaderBlock : BlockbasedPrintBlock
    {

        private Club club;

        public OrisNonCompetingEntriesSubHeaderBlock(Club c)
        {
            club = c;
            Continue = false;
            Type = PrintBlockType.SubHeader;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea area = new RenderArea();
            string s = club.Nation + " - " + club.Name;
            // The constructor sets Continue to false, so the suffix appears only if Continue is
            // set to true after construction.
            if (Continue)
            {
                s += " - Continued";
            }

            RenderText rtName = new RenderText(s, boldFont);

            area.Children.Add(rtName);

            return area;
        }

    }
}
