using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Hands on the pages of a range (PageFrom to PageTo, 1-based as the print dialog gives them)
    /// of another paginator, so only those pages are printed.
    /// </summary>
    public class PageRangeDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        private readonly int _startIndex;
        private readonly int _endIndex;

        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            _paginator = paginator;
            _paginator.ComputePageCount();
            _startIndex = Math.Max(0, pageRange.PageFrom - 1);
            _endIndex = Math.Min(_paginator.PageCount - 1, pageRange.PageTo - 1);
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            return _paginator.GetPage(_startIndex + pageNumber);
        }

        public override bool IsPageCountValid => true;

        public override int PageCount => Math.Max(0, _endIndex - _startIndex + 1);

        public override Size PageSize
        {
            get => _paginator.PageSize;
            set => _paginator.PageSize = value;
        }

        public override IDocumentPaginatorSource Source => _paginator.Source;
    }
}
