/*
 * Wraps the pool merge or drop information that PrintHelper builds for one round into a content
 * block.
 */
using System;
using norririo.competition;
using norririo.resources;
using norririo.resources.Printing;

namespace norririo.Printing.Resultlist
{
    public class PoolMergeDropContentBlock : BlockbasedPrintBlock
    {
        public Round Round { get; set; }
        public PoolMergeDropContentBlock(Round rd = null)
        {
            Type = PrintBlockType.Content;
            Round = rd;
        }
        public override C1.C1Preview.RenderObject getContentBlock()
        {
            var content = new C1.C1Preview.RenderArea();

            // Round is passed on unchanged, including when the constructor default of null was
            // used.
            content.Children.Add(PrintHelper.getPoolMergeOrDropInfo(Round));
            return content;
        }
    }
}
