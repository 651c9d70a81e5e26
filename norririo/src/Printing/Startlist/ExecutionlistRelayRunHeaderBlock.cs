/*
 * Builds the page header for a relay run execution list: a round header, the round's qualification
 * info, a small spacer and a bold column-caption table. The constructor captures the heat group,
 * its round and the category flag from the print options. The print pipeline calls Height to
 * reserve space and getContentWithHeight to render. Continue is passed to the round header so that
 * a repeated header can be marked as a continuation.
 */
using System;
using norririo.competition;
using norririo.Converter;
using norririo.resources.Helper;
using norririo.resources.Printing;
using static MoreLinq.Extensions.DistinctByExtension;

namespace norririo.Printing.Startlist
{
    public class ExecutionlistRelayRunHeaderBlock : PrintBlock
    {
        public HeatGroup hg { get; set; }
        public Round round { get; set; }
        /// <summary>
        /// Copied from the print options once in the constructor, so later option changes do not
        /// reach this block.
        /// </summary>
        private readonly bool resolveCategories;
        private readonly bool printClassColumn;

        public ExecutionlistRelayRunHeaderBlock(HeatGroup hg, norririo.resources.Printing.PrintOptions options)
        {
            resolveCategories = options.ResolveCategories;
            this.hg = hg;
            round = hg.Round;
            Type = PrintBlockType.Header;
            Continue = false;
            printClassColumn = options.ResolveCategories;
        }

        /// <summary>
        /// Returns an empty area when the round has no single entries, so no header prints for an
        /// empty round. A height of exactly 1 switches Continue on, and nothing resets it, so every
        /// later header from this instance is rendered as a continuation.
        /// </summary>
        public override C1.C1Preview.RenderArea getContentWithHeight(double height)
        {
            C1.C1Preview.RenderArea retHtml = new C1.C1Preview.RenderArea();

            if (round.SingleEntries.Count == 0)
                return retHtml;

            if (height == 1)
                Continue = true;

            retHtml.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, resolveCategories));
            retHtml.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));

            var emptyRender = new C1.C1Preview.RenderEmpty();
            emptyRender.Height = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Mm);
            retHtml.Children.Add(emptyRender);

            // Two-row, eight-column caption table. Only the first row gets border linings and
            // captions: localized bold labels go in columns 0, 1 and 3 to 6, and the nation
            // caption comes from the competition's selected nation setting.
            C1.C1Preview.RenderTable rt = new C1.C1Preview.RenderTable(2, 8);
            rt.Name = "rttop";
            rt.Cols[0].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[1].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[2].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[0].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[3].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[4].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[5].Width = new C1.C1Preview.Unit(2.5, C1.C1Preview.UnitTypeEnum.Inch);
            rt.Cols[6].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Inch);
            SetBorderLinings(rt.Rows[0]);

            rt.Cells[0, 0].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pos", null, null), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            rt.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name", null, null), boldFont);
            rt.Cells[0, 3].RenderObject = new C1.C1Preview.RenderText(PrintHelper.ToSelectedNationTextHeader(round?.Event?.Competition), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            rt.Cells[0, 4].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club", null, null), boldFont);
            rt.Cells[0, 5].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time", null, null), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            rt.Cells[0, 6].RenderObject = new C1.C1Preview.RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank", null, null), boldFont, C1.C1Preview.AlignHorzEnum.Center);

            retHtml.Children.Add(rt);

            // Lets the print engine split this area vertically at a page break instead of moving
            // it as a whole.
            retHtml.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.Split;

            return retHtml;
        }

        /// <summary>
        /// Fixed space reserved for the header, whatever the content.
        /// </summary>
        public override double Height()
        {
            return 12;
        }
    }
}
