/*
 * Builds the printed body of a flash-quote message from a Communication as a stack of text items
 * in one RenderArea. A message with no entry prints under its free-text name. One tied to an entry
 * prints under the competitor, then the heat or round with the rank. Both then print the content
 * and, when set, the creation time. The header block adds no content and only marks itself as a
 * header.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;
using norririo.competition;

namespace norririo.OrisPrints.FlashQuotes
{
    public class OrisFlashQuotesContentBlock : BlockbasedPrintBlock
    {
        readonly Communication _communication;

        public OrisFlashQuotesContentBlock(Communication comm)
        {
            _communication = comm;
        }

        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();

            // Without an entry, the free-text name is the only heading. If it is null or empty,
            // the area goes back with no children, so nothing prints for the message.
            if (_communication.Entry == null)
            {
                if (string.IsNullOrEmpty(_communication.FreeTextName))
                {
                    return ra;
                }

                var rt = new RenderText(_communication.FreeTextName, PrintBlock.boldFont10, AlignHorzEnum.Center);
                ra.Children.Add(rt);

                var message = new RenderText(_communication.Content, PrintBlock.defaultfont9);
                ra.Children.Add(message);

                if (_communication.CreatedOn.HasValue)
                {
                    // The day prints without a leading zero and the month as an abbreviated name.
                    // The invariant culture keeps month names the same whatever the machine's
                    // settings.
                    var ts = new RenderText(_communication.CreatedOn.Value.ToString("%d MMM yyyy hh:mm", System.Globalization.CultureInfo.InvariantCulture),
                        PrintBlock.smallerFont)
                    {Style = {Spacing = new Offsets("1mm")}};
                    ra.Children.Add(ts);
                }
                return ra;
            }

            // The heading reads the first name, then the last name in upper case, then the nation
            // in brackets, centred in bold.
            var rt0 = new RenderText(_communication.Entry.Competitor.Firstname + " " +
                                     _communication.Entry.Competitor.Lastname.ToUpper() + " (" +
                                     _communication.Entry.Competitor.Nation + ")", PrintBlock.boldFont10, AlignHorzEnum.Center);
            ra.Children.Add(rt0);

            var heatGroupName = "";
            // Only a SingleEntry can carry a heat group. Other entry types, and single entries
            // without a heat group, fall back to the round's full name.
            var singleEntry = _communication.Entry as SingleEntry;
            if (singleEntry != null && singleEntry.HeatGroup != null)
            {
                heatGroupName = singleEntry.HeatGroup.ExtraNames.Full.Name;
            }
            else
            {
                heatGroupName = _communication.Entry.Round.ExtraNames.Full.Name;
            }
            // The rank text is requested in the invariant culture, and a 3mm spacing is set on
            // this heading.
            var rt1 = new RenderText(heatGroupName + " - " + _communication.GetRankText(System.Globalization.CultureInfo.InvariantCulture),
                PrintBlock.boldFont10, AlignHorzEnum.Center)
            {Style = {Spacing = new Offsets("3mm")}};
            ra.Children.Add(rt1);

            var rt2 = new RenderText(_communication.Content, PrintBlock.defaultfont9);
            ra.Children.Add(rt2);

            if (_communication.CreatedOn != null)
            {
                var rt3 = new RenderText(
                    _communication.CreatedOn.Value.ToString("%d MMM yyyy hh:mm",
                        System.Globalization.CultureInfo.InvariantCulture), PrintBlock.smallerFont)
                {Style = {Spacing = new Offsets("1mm")}};
                ra.Children.Add(rt3);
            }
            return ra;
        }
    }
    public class OrisFlashQuotesHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// The competition argument is not stored, and the block always renders an empty area.
        /// </summary>
        public OrisFlashQuotesHeaderBlock(Competition comp)
        {
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            return new RenderArea();
        }
    }
}
