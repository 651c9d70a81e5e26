/*
 * Builds the page header of a club's entry overview. The header text is the club's name, with the
 * region in parentheses when PrintRegion is set and the region is not blank. When Continue is
 * true, the header also carries the localized "continued" label.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing
{
    public class EntryOverviewlistHeaderBlock : BlockbasedPrintBlock
    {
        public EntryOverviewlistHeaderBlock(Club club, bool printRegion)
        {
            Club = club;

            Type = PrintBlockType.Header;
            // Starts as a first-page header, with no "continued" label.
            Continue = false;
            PrintRegion = printRegion;
        }

        public bool PrintRegion { get; set; }
        public Club Club { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();
            string headertext = "";
            // A null Club gives empty header text. The ?. operator below also keeps the region
            // check from failing.
            if (Club != null)
                headertext += Club.Name;
            if (PrintRegion)
                if (!string.IsNullOrWhiteSpace(Club?.Region))
                    headertext = headertext + " (" + Club.Region + ")";

            if (Continue)
                renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(headertext, WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued")));
            else
                renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(headertext, ""));

            return renderArea;
        }
    }
}
