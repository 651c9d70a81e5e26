/*
 * A pager that turns a total item count and a page size into a page count, a 1-based page index
 * and Skip/Take values. The four buttons and the editable page box each work the same way: they
 * recompute NumberOfPages, move PageIndex, set Skip and Take, rewrite the display and raise
 * OnPaginationChanged. PageSize must be non-zero before TotalItemCount changes or any button is
 * used, because every page count divides by it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace norririo.resources.Controls
{
    public partial class Pagination
    {
        public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int),
            typeof(Pagination), new PropertyMetadata(0));

        public static readonly DependencyProperty NumberOfPagesProperty = DependencyProperty.Register("NumberOfPages", typeof(int),
            typeof(Pagination), new PropertyMetadata(0));

        public static readonly DependencyProperty TotalItemCountProperty = DependencyProperty.Register("TotalItemCount", typeof(int),
            typeof(Pagination), new FrameworkPropertyMetadata(TotalItemCountChanged));

        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int),
            typeof(Pagination), new PropertyMetadata(0));

        /// <summary>
        /// Raised without arguments after the page moves; subscribers read Skip and Take from the
        /// control.
        /// </summary>
        public event PaginationChanged OnPaginationChanged;

        public int PageIndex
        {
            get => (int) GetValue( PageIndexProperty );
            set => SetValue( PageIndexProperty, value );
        }

        public int NumberOfPages
        {
            get => (int) GetValue( NumberOfPagesProperty );
            set => SetValue( NumberOfPagesProperty, value );
        }

        private static void TotalItemCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pagination = (Pagination)d;
            // Example: 45 items at PageSize 10 gives 45 / 10 = 4.5, which rounds up to 5 pages.
            // Decimal division keeps the fraction that integer division would drop.
            pagination.NumberOfPages = (int)Math.Ceiling( (decimal)pagination.TotalItemCount / pagination.PageSize );

            // PageIndex is not touched here, so a new count on a fresh control shows "0 von 5"
            // until the user navigates.
            pagination.tb_PageDisplay.Text = $"{pagination.PageIndex} von {pagination.NumberOfPages}";
        }

        public int TotalItemCount
        {
            get => (int) GetValue( TotalItemCountProperty );
            set => SetValue( TotalItemCountProperty, value );
        }

        public int PageSize
        {
            get => (int) GetValue( PageSizeProperty );
            set => SetValue( PageSizeProperty, value );
        }

        /// <summary>
        /// Plain properties that start at 0 and change only on navigation.
        /// </summary>
        public int Skip { get; set; }
        public int Take { get; set; }

        public Pagination()
        {
            InitializeComponent();
        }

        private void btnFirstPage_Click(object sender, RoutedEventArgs e)
        {
            // PageIndex starts at 0, and both 0 and 1 count as already being on the first page, so
            // this does nothing until the user has moved past page 1.
            if ( PageIndex <= 1 )
                return;

            Skip = 0;
            Take = PageSize;
            PageIndex = 1;
            NumberOfPages = (int)Math.Ceiling( (decimal)TotalItemCount / PageSize );

            tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
            OnPaginationChanged?.Invoke();
        }

        private void btnPreviousPage_Click(object sender, RoutedEventArgs e)
        {
            NumberOfPages = (int)Math.Ceiling( (decimal)TotalItemCount / PageSize );

            if ( PageIndex <= 1 )
                return;

            PageIndex -= 1;
            // Skip counts the items before the page: page 3 at PageSize 10 skips 20 and takes 10.
            Skip = PageSize * ( PageIndex - 1 );
            Take = PageSize;

            tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
            OnPaginationChanged?.Invoke();
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            NumberOfPages = (int)Math.Ceiling( (decimal)TotalItemCount / PageSize );

            // From PageIndex 0, the first Next moves to page 1 with Skip 0. With no items,
            // NumberOfPages is 0 and the button does nothing.
            if ( PageIndex >= NumberOfPages )
                return;

            PageIndex += 1;
            Skip = PageSize * ( PageIndex - 1 );
            Take = PageSize;

            tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
            OnPaginationChanged?.Invoke();
        }

        private void btnLastPage_Click(object sender, RoutedEventArgs e)
        {
            NumberOfPages = (int)Math.Ceiling( (decimal)TotalItemCount / PageSize );

            if ( PageIndex >= NumberOfPages )
                return;

            PageIndex = NumberOfPages;
            Skip = PageSize * ( PageIndex - 1 );
            Take = PageSize;

            tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
            OnPaginationChanged?.Invoke();
        }


        private void Tb_PageDisplay_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ProcessTextInput();
        }

        private void ProcessTextInput()
        {
            NumberOfPages = (int)Math.Ceiling((decimal)TotalItemCount / PageSize);
            var textInput = tb_PageDisplay.Text;
            int parsedNumber;
            try
            {
                // The box normally holds "n von m", which int.Parse rejects, so only a bare number
                // typed by the user navigates; any other text just restores the display.
                parsedNumber = int.Parse(textInput);
            }
            catch (Exception)
            {
                tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
                return;
            }

            if (parsedNumber != PageIndex)
            {
                // A number outside 1..NumberOfPages is ignored, and the display below resets to
                // the current page without raising the event.
                if (parsedNumber > 0 && parsedNumber <= NumberOfPages)
                {
                    PageIndex = parsedNumber;
                    Skip = PageSize * (PageIndex - 1);
                    Take = PageSize;
                    OnPaginationChanged?.Invoke();
                }
            }

            tb_PageDisplay.Text = $"{PageIndex} von {NumberOfPages}";
        }

        private void Tb_PageDisplay_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;
            ProcessTextInput();
            // Selecting the text after Return lets the user type the next page number straight
            // over it.
            tb_PageDisplay.SelectAll();
        }
    }
}
