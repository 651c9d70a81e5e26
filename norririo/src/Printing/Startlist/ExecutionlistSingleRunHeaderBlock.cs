/*
 * Builds the heading of the single-run execution list for one heat group. It holds the round
 * header, the qualification info, a 1 mm spacer and a column-title table whose widths match the
 * content block's columns. A call with height 1 sets the Continue flag. The flag then stays set
 * for later calls and is passed to the round header helper.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class ExecutionlistSingleRunHeaderBlock : PrintBlock
    {
        private readonly bool printClassColumn;
        private readonly bool resolveCategories;

        //MANAGED DATA
        public ExecutionlistSingleRunHeaderBlock(HeatGroup hg, PrintOptions options)
        {
            resolveCategories = options.ResolveCategories;
            this.hg = hg;
            // The round is taken from the heat group. Its entries decide whether anything is
            // drawn, and its event supplies the nation column title.
            round = hg.Round;
            Type = PrintBlockType.Header;
            Continue = false;

            printClassColumn = options.ClassColumn;
        }

        public HeatGroup hg { get; set; }

        public Round round { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            var innertable = new RenderArea();
            // A round with no single entries yields an empty area, so the header is left out
            // entirely.
            if (round.SingleEntries.Count == 0)
            {
                return innertable;
            }

            // A height of exactly 1 marks a continued header. Continue is never reset, so every
            // later call also passes true to the round header helper.
            if (height == 1)
            {
                Continue = true;
            }

            innertable.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, resolveCategories));
            innertable.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));

            var ftop = new RenderEmpty();
            ftop.Height = new Unit(1f, UnitTypeEnum.Mm);
            innertable.Children.Add(ftop);

            // Only row 0 receives titles. The widths repeat those of the content table so each
            // title sits over its values.
            var tOrg = new RenderTable(2, 8);
            tOrg.Name = "rttop";
            tOrg.Cols[0].Width = new Unit(1.0, UnitTypeEnum.Cm);
            tOrg.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            tOrg.Cols[2].Width = new Unit(4.5, UnitTypeEnum.Cm);
            tOrg.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            tOrg.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
            tOrg.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            tOrg.Cols[6].Width = new Unit(6.0, UnitTypeEnum.Cm);
            tOrg.Cols[7].Width = new Unit(2.5, UnitTypeEnum.Cm);
            tOrg.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);

            SetBorderLinings(tOrg.Rows[0]);
            tOrg.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pos"), boldFont, AlignHorzEnum.Center);
            tOrg.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont, AlignHorzEnum.Center);
            tOrg.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);

            // Without the class column, the name title spans column 3, matching the row cells in
            // the content block.
            if (printClassColumn)
            {
                tOrg.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
            }
            else
            {
                // Combine name and class
                tOrg.Cells[0, 2].SpanCols = 2;
            }

            tOrg.Cells[0, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), boldFont, AlignHorzEnum.Center);
            // The nation title comes from the competition instead of a resource key; the
            // null-conditional operators guard only round and its event.
            tOrg.Cells[0, 5].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), boldFont, AlignHorzEnum.Center);
            tOrg.Cells[0, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);
            tOrg.Cells[0, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time"), boldFont, AlignHorzEnum.Center);
            tOrg.Cells[0, 8].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont, AlignHorzEnum.Center);

            innertable.Children.Add(tOrg);
            // Lets the preview split the header area when it does not fit.
            innertable.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return innertable;
        }

        public override double Height()
        {
            // A fixed height, whatever content is drawn and even when the round has no entries and
            // an empty area comes back.
            return 12;
        }
    }
}
