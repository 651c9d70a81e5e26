using System.Collections.Generic;
using System.Linq;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Blocks that belong together, such as a table header and its rows: the Printmanager starts
    /// the group on a new page when it does not fit the rest of the current page but fits a whole
    /// one, then prints its blocks one after the other. Landscape on the group makes the document
    /// landscape like Landscape on any of its blocks.
    /// </summary>
    public class PrintBlockGroup : PrintBlock
    {
        public PrintBlockGroup()
        {
            Type = PrintBlockType.Group;
        }

        public List<PrintBlock> Blocks { get; } = new List<PrintBlock>();

        public void Add(PrintBlock block)
        {
            Blocks.Add(block);
        }

        public override double Height()
        {
            return Blocks.Sum(b => b.Height());
        }

        public override bool IsFinished()
        {
            return Blocks.All(b => b.IsFinished());
        }
    }
}
