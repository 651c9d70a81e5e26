/*
 * Renders a fixed text as a single-line page header. It adds the localized "continued" label when
 * Continue is true. A 4 mm spacer follows, so content below does not touch the header.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;

namespace norririo.Printing
{
    public class GenericHeaderBlock : BlockbasedPrintBlock
    {
        public GenericHeaderBlock(string text, PrintOptions options)
        {
            Text = text;

            Type = PrintBlockType.Header;
            Continue = false;
            Options = options;
        }

        public string Text { get; set; }
        public PrintOptions Options { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();
            if (Continue)
                renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(Text, WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued")));
            else
                renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(Text, ""));

            RenderEmpty spacer = new RenderEmpty(new Unit(4, UnitTypeEnum.Mm));
            renderArea.Children.Add(spacer);

            // Allows this area to be split across pages when it does not fit in the remaining
            // space.
            renderArea.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return renderArea;
        }
    }
}
