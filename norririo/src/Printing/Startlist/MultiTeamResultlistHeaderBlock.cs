/*
 * Builds the header of a multi-team result list for an alternative evaluation: the multi-team
 * header from HeaderFooterHelper followed by a 1 mm gap, or an empty area when the evaluation has
 * no multi-entries.
 */
using System;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class MultiTeamResultlistHeaderBlock : BlockbasedPrintBlock
    {
        public MultiTeamResultlistHeaderBlock(AlternativeEvaluation ae, Printings.PrintContainer lpc = null)
        {
            this.ae = ae;
            Type = PrintBlockType.Content;
            PrintContainer = lpc;
        }

        public AlternativeEvaluation ae { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea allInfo = new RenderArea();

            // With no multi-entries the area stays empty and has no gap.
            if (ae.MultiEntries.Count == 0) return allInfo;

            // When a container is given, the second argument is the name of the container's own
            // AlternativeEvaluation, not the name of ae; otherwise null is passed.
            if (PrintContainer != null)
            {
                allInfo.Children.Add(HeaderFooterHelper.getMultiTeamHeaderFinal(ae, PrintContainer.AlternativeEvaluation.Name));
            }
            else
            {
                allInfo.Children.Add(HeaderFooterHelper.getMultiTeamHeaderFinal(ae, null));
            }

            RenderEmpty renderEmpty = new RenderEmpty(new Unit(1, UnitTypeEnum.Millimeter));
            allInfo.Children.Add(renderEmpty);

            allInfo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return allInfo;
        }
    }
}
