using System;
using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// A list printed line by line: LineCount lines, GetCurrentLine fills rt_Data (a fresh copy of
    /// rt_Template) for the line at CurrentLineIndex and returns it. Lines go onto the page while
    /// their measured height fits; the rest follows on the next page.
    /// </summary>
    public abstract class TableLinebasedPrintBlock : BlockbasedPrintBlock
    {
        // The line at CurrentLineIndex, made for measuring and not yet printed.
        private RenderObject _pendingLine;
        private double _pendingHeight;
        private double _printedHeight;
        private int _printedLines;

        public int CurrentLineIndex { get; set; }
        public int LineCount { get; set; }

        public abstract override RenderObject GetCurrentLine();

        public override bool IsFinished()
        {
            return CurrentLineIndex >= LineCount;
        }

        public override double Height()
        {
            if (IsFinished())
                return 0;
            PreparePendingLine();
            int remaining = LineCount - CurrentLineIndex;
            double average = _printedLines > 0 ? (_printedHeight + _pendingHeight) / (_printedLines + 1) : _pendingHeight;
            return _pendingHeight + (remaining - 1) * average;
        }

        /// <summary>All remaining lines in one area.</summary>
        public override RenderObject getContentBlock()
        {
            return getContentWithHeight(double.MaxValue);
        }

        /// <summary>
        /// As many lines as fit into height; at least one line when height is a whole fresh page
        /// (see getContentWithHeight(double, double)).
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            return getContentWithHeight(height, height);
        }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            RenderArea area = new RenderArea();
            double used = 0;
            while (!IsFinished())
            {
                PreparePendingLine();
                // A line higher than a whole page is printed anyway, so the list cannot stall.
                bool fits = used + _pendingHeight <= height || (area.Children.Count == 0 && height >= availableHeight);
                if (!fits)
                    break;
                if (_pendingLine != null)
                    area.Children.Add(_pendingLine);
                used += _pendingHeight;
                _printedHeight += _pendingHeight;
                _printedLines++;
                _pendingLine = null;
                CurrentLineIndex++;
            }
            return area;
        }

        private void PreparePendingLine()
        {
            if (_pendingLine != null)
                return;
            rt_Data = CopyOfTemplate();
            _pendingLine = GetCurrentLine();
            _pendingHeight = Math.Max(RenderMeasure.Height(_pendingLine), _pendingLine == null ? 0 : 0.1);
        }

        /// <summary>An empty table with the columns, sizes and styles of rt_Template.</summary>
        private RenderTable CopyOfTemplate()
        {
            return rt_Template == null ? new RenderTable() : (RenderTable)rt_Template.Clone();
        }
    }
}
