using System.Collections.Generic;
using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Puts print blocks onto pages of a given content height (mm). A block that does not fit the
    /// rest of a page is split where it can (line lists, paging blocks) or moved to the next page
    /// whole (block based ones, headers, TryKeepBlock ones that fit a page). When a list goes on
    /// on the next page, the headers printed just before it are repeated there with Continue set
    /// (asked with a height of 1). Groups start on a new page when they fit a page but not the
    /// rest of the current one. Page breaks take effect when more content follows.
    /// </summary>
    internal class PageLayouter
    {
        private const int MaxSteps = 100000;

        private readonly double _available;
        private readonly List<RenderArea> _pages = new List<RenderArea>();
        // The run of headers printed last, with the area each stands in on the current page.
        private readonly List<KeyValuePair<PrintBlock, RenderArea>> _headers = new List<KeyValuePair<PrintBlock, RenderArea>>();
        private RenderArea _page;
        private double _remaining;
        private bool _pageHasContent;
        private bool _breakPending;
        private bool _lastWasContent;

        public PageLayouter(double available)
        {
            _available = available;
        }

        public List<RenderArea> Layout(IEnumerable<PrintBlock> blocks)
        {
            NewPage();
            foreach (PrintBlock block in blocks)
                Place(block);
            return _pages;
        }

        private void Place(PrintBlock block)
        {
            if (block is PrintBlockGroup group)
            {
                if (_breakPending)
                    NewPage();
                double height = group.Height();
                if (height > _remaining && height <= _available && _pageHasContent)
                    NewPage();
                foreach (PrintBlock member in group.Blocks)
                    Place(member);
                return;
            }

            if (block is ControlPrintBlock control)
            {
                _headers.RemoveAll(h => (control.ClearHeader && h.Key.Type == PrintBlockType.Header)
                                        || (control.ClearSubheader && h.Key.Type == PrintBlockType.SubHeader));
                return;
            }

            if (block is EmptyBlock empty)
            {
                RenderArea space = empty.getContentWithHeight(_remaining, _available);
                _headers.Clear();
                if (empty.IsPageBreak)
                    _breakPending = _pageHasContent;
                else if (_pageHasContent && !_breakPending)
                    Add(space, empty.EmptyHeight);
                return;
            }

            if (_breakPending)
                NewPage();

            if (block.IsHeader)
                PlaceHeader(block);
            else
                PlaceContent(block);
        }

        private void PlaceHeader(PrintBlock block)
        {
            if (_lastWasContent)
                _headers.Clear();
            double needed = block.Height();
            if (needed > _remaining && _pageHasContent)
            {
                if (HeadersAtPageEnd())
                    MoveHeadersToNewPage();
                else
                    NewPage();
            }
            RenderArea area = block.getContentWithHeight(_remaining, _available);
            Add(area, RenderMeasure.Height(area));
            _headers.Add(new KeyValuePair<PrintBlock, RenderArea>(block, area));
            _lastWasContent = false;
            if (area.BreakAfter == BreakEnum.Page)
                _breakPending = true;
        }

        private void PlaceContent(PrintBlock block)
        {
            bool lineBased = block is TableLinebasedPrintBlock;
            bool whole = (block is BlockbasedPrintBlock && !lineBased) || block is FullpagePrintBlock;
            for (int step = 0; step < MaxSteps; step++)
            {
                double needed = block.Height();
                bool fits = needed <= _remaining;
                // On a fresh page (or one holding only this block's headers) a new page gains
                // nothing, so the block must print there.
                bool onlyHeaders = OnlyHeadersOnPage();
                bool fresh = !_pageHasContent || onlyHeaders;
                if (!fits && !fresh && (whole || (block.TryKeepBlock && needed <= _available)))
                {
                    // A full page block takes a page of its own, without the headers before it.
                    if (block is FullpagePrintBlock)
                        NewPage();
                    else
                        ContinueOnNewPage();
                    continue;
                }

                RenderArea area = block.getContentWithHeight(_remaining, onlyHeaders ? _remaining : _available);
                if (block.RemoveLastHeader)
                {
                    block.RemoveLastHeader = false;
                    if (!fresh)
                    {
                        MoveHeadersToNewPage();
                        continue;
                    }
                }

                double after = block.Height();
                bool progress = after < needed;
                bool nothing = !block.IsFinished() && (lineBased ? area.Children.Count == 0 : !fits && !progress);
                if (nothing && !fresh)
                {
                    ContinueOnNewPage();
                    continue;
                }

                bool done = block.IsFinished() || (!lineBased && (fits || !progress));
                // Paging blocks count in their own heights; the others as measured.
                double consumed = lineBased || whole
                    ? RenderMeasure.Height(area)
                    : needed - (done ? 0 : after);
                Add(area, consumed);
                _lastWasContent = true;
                if (area.BreakAfter == BreakEnum.Page)
                    _breakPending = true;
                if (done)
                    return;

                block.Continue = true;
                ContinueOnNewPage();
            }
        }

        /// <summary>
        /// Goes on on a new page. Headers standing at the end of the page move along; otherwise
        /// the current headers are repeated on the new page in their continued form.
        /// </summary>
        private void ContinueOnNewPage()
        {
            if (HeadersAtPageEnd())
            {
                MoveHeadersToNewPage();
                return;
            }
            NewPage();
            for (int i = 0; i < _headers.Count; i++)
            {
                PrintBlock header = _headers[i].Key;
                header.Continue = true;
                RenderArea area = header.getContentWithHeight(1);
                Add(area, RenderMeasure.Height(area));
                _headers[i] = new KeyValuePair<PrintBlock, RenderArea>(header, area);
            }
        }

        /// <summary>Takes the last headers off the current page and prints them anew on the next.</summary>
        private void MoveHeadersToNewPage()
        {
            foreach (KeyValuePair<PrintBlock, RenderArea> header in _headers)
            {
                if (_page.Children.Remove(header.Value))
                    _remaining += RenderMeasure.Height(header.Value);
            }
            if (_page.Children.Count > 0)
                NewPage();
            for (int i = 0; i < _headers.Count; i++)
            {
                PrintBlock header = _headers[i].Key;
                RenderArea area = header.getContentWithHeight(_remaining, _available);
                Add(area, RenderMeasure.Height(area));
                _headers[i] = new KeyValuePair<PrintBlock, RenderArea>(header, area);
            }
        }

        private bool HeadersAtPageEnd()
        {
            int count = _page.Children.Count;
            if (_headers.Count == 0 || _headers.Count > count)
                return false;
            for (int i = 0; i < _headers.Count; i++)
            {
                if (_page.Children[count - _headers.Count + i] != _headers[i].Value)
                    return false;
            }
            return true;
        }

        private bool OnlyHeadersOnPage()
        {
            return HeadersAtPageEnd() && _page.Children.Count == _headers.Count;
        }

        private void NewPage()
        {
            _page = new RenderArea();
            _pages.Add(_page);
            _remaining = _available;
            _pageHasContent = false;
            _breakPending = false;
        }

        private void Add(RenderArea area, double height)
        {
            _page.Children.Add(area);
            _remaining -= height;
            _pageHasContent = true;
        }
    }
}
