/*
 * Builds a row of header cells for a heat's attempts. There is one cell per try for runs and for
 * technical events other than vertical jumps, and one cell per height for vertical jumps. Refresh
 * reads the HeatGroup data context and grows a cached list of TextBlocks when more are needed. It
 * then shows and labels the first cells and collapses the rest, so cells are reused rather than
 * rebuilt. A mouse press on a cell raises Click or DoubleClick with the cell's Tag, which is an
 * int index or a Height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.competition;

namespace norririo.UI.Execution.ExecutionGrid.HeaderElements
{
    /// <summary>
    /// Interaction logic for ucExecCenterHeader.xaml
    /// </summary>
    public partial class ucExecCenterHeader : UserControl
    {
        private readonly SolidColorBrush HEADER_FOREGROUND;
        public event Action<object> Click;
        public event Action<object> DoubleClick;
        /// <summary>
        /// Cells are added here but never removed, so the list holds the largest column count seen
        /// so far, and surplus cells are hidden.
        /// </summary>
        private readonly List<TextBlock> headerCache = new List<TextBlock>();

        private readonly MultiHeaderCurrentNextTryColorConverter multiHeaderCurrentNextTryColorConverter = new MultiHeaderCurrentNextTryColorConverter();

        public ucExecCenterHeader()
        {
            InitializeComponent();
            HEADER_FOREGROUND = new SolidColorBrush(Colors.White);
            DataContextChanged += UcExecCenterHeader_DataContextChanged;
        }

        private void setStyle(TextBlock tb)
        {
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.TextAlignment = TextAlignment.Center;
            tb.Width = 40;
            tb.Height = 25;
            tb.Padding = new Thickness(4);
            tb.Foreground = HEADER_FOREGROUND;
        }

        private void generateMultiBinding(TextBlock tb_result)
        {
            MultiBinding multiBinding = new MultiBinding();

            multiBinding.Converter = multiHeaderCurrentNextTryColorConverter;

            // Every binding uses the TextBlock itself as its source. This lets the background
            // follow the DataContext the cell inherits from this control, and re-evaluate when
            // Refresh changes Tag.
            var b1 = new Binding { Path = new PropertyPath("DataContext"), Source = tb_result, Mode = BindingMode.OneWay };
            multiBinding.Bindings.Add(b1);
            var b2 = new Binding { Path = new PropertyPath("Tag"), Source = tb_result, Mode = BindingMode.OneWay };
            multiBinding.Bindings.Add(b2);

            // for current and next try heightAttempt index
            var b3 = new Binding { Path = new PropertyPath("DataContext.NextResult"), Source = tb_result, Mode = BindingMode.OneWay };
            multiBinding.Bindings.Add(b3);
            var b4 = new Binding { Path = new PropertyPath("DataContext.CurrentResult"), Source = tb_result, Mode = BindingMode.OneWay };
            multiBinding.Bindings.Add(b4);

            tb_result.SetBinding(TextBlock.BackgroundProperty, multiBinding);
        }

        public void Refresh()
        {
            HeatGroup resultsGroup = DataContext as HeatGroup;

            // Without a group, round and event there is nothing to lay out, so the cells keep
            // whatever state they had.
            if (resultsGroup?.Round?.Event == null) return;
            
            // A round with one try or fewer hides all cells. Turning off detailed execution also
            // hides all cells.
            if (resultsGroup.Round.Tries <= 1)
            {
                foreach (TextBlock item in headerCache)
                {
                    item.Visibility = Visibility.Collapsed;
                }

                return;
            }

            if (!resultsGroup.Round.Event.Competition.DetailedExecution)
            {
                foreach (TextBlock item in headerCache)
                {
                    item.Visibility = Visibility.Collapsed;
                }

                return;
            }

            int headerCacheCount = headerCache.Count;
            int tempCount = 0;

            // For any other event type tempCount stays 0, so the final loop collapses every cell.
            if (EventTypeHelper.isTechnicalEventWithoutVerticalJump(resultsGroup.Round.Event.Type) || EventTypeHelper.isRun(resultsGroup.Round.Event.Type))
            {
                tempCount = resultsGroup.Round.Tries;
            }
            else if (resultsGroup.Round.Event.Type == EventType.VerticalJump)
            {
                tempCount = resultsGroup.Heights.Count;
            }


            if (headerCacheCount < tempCount)
            {
                // Only the shortfall is created. For example, 2 cached cells and 6 needed columns
                // create 4 new cells. New cells are appended to both headerCache and sp_center in
                // the same order, so their indices match.
                for (int i = 0; i < (tempCount - headerCacheCount); i++)
                {
                    TextBlock tb = new TextBlock();
                    headerCache.Add(tb);
                    this.sp_center.Children.Add(tb);

                    setStyle(tb);
                    generateMultiBinding(tb);

                    tb.MouseDown += Llex_MouseDown;
                }
            }

            for (int i = 0; i < tempCount; i++)
            {
                if (headerCache[i].Visibility != Visibility.Visible)
                {
                    headerCache[i].Visibility = Visibility.Visible;
                }


                if (EventTypeHelper.isTechnicalEventWithoutVerticalJump(resultsGroup.Round.Event.Type) || EventTypeHelper.isRun(resultsGroup.Round.Event.Type))
                {
                    // Tag holds the zero-based try index while the text is one-based, so the cell
                    // "V1" carries tag 0.
                    headerCache[i].Text = "V" + (i + 1).ToString();
                    headerCache[i].Tag = i;
                }
            }

            if (resultsGroup.Round.Event.Type == EventType.VerticalJump)
            {
                int index = 0;

                // Columns run in ascending Order. Index stops at Heights.Count, which equals
                // tempCount, so it stays inside the cache. The "F" format uses the culture's
                // default number of decimals.
                foreach (Height item in resultsGroup.Heights.OrderBy(h => h.Order))
                {
                    headerCache[index].Text = item.Value.ToString("F");
                    headerCache[index].Tag = item;

                    index++;
                }
            }

            // This loop hides cells beyond the current column count. For example, 3 tries with 5
            // cached cells leaves cells 4 and 5 collapsed.
            for (int i = tempCount; i < headerCache.Count; i++)
            {
                if (headerCache[i].Visibility != System.Windows.Visibility.Collapsed)
                {
                    headerCache[i].Visibility = Visibility.Collapsed;
                    headerCache[i].Tag = null;
                }
            }

        }

        private void Llex_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = sender as TextBlock;

            if (tb == null) return;

            // In WPF the first press of a double click arrives with ClickCount 1, so Click fires
            // before DoubleClick.
            if (e.ClickCount == 2)
            {
                DoubleClick?.Invoke(tb.Tag);
                return;
            }

            if (e.ClickCount == 1)
            {
                Click?.Invoke(tb.Tag);
                return;
            }
        }

        /// <summary>
        /// Refresh runs on each data context change and is public, so callers can run it again when
        /// tries or heights change.
        /// </summary>
        private void UcExecCenterHeader_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Refresh();
        }
    }
}
