/*
 * A WPF user control that lays out a matrix, with one toggle-button header per Columns item across
 * the top, one per Rows item down the side, and one Border cell for each column/row pair in the
 * main grid. GenerateGrid rebuilds all three grids from the current property values, passing each
 * cell's data through CrossObjectResolver and a DataTemplate or DataTemplateSelector. Each header
 * toggle runs CheckedChanged, which rebuilds SelectedColumns, SelectedRows and Intersections,
 * recolours every cell and raises OnIntersectionsChanged. The select-all handler holds back those
 * per-button recalculations with masschange and then recalculates once, and the scroll handler
 * keeps the header viewers aligned with the main one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using MoreLinq;

namespace norririo.resources.Controls.MultiSelectGrid
{
  public partial class MultiSelectGrid : UserControl
    {
        #region DependencyProperties

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(IList), typeof(MultiSelectGrid), new FrameworkPropertyMetadata(ColumnsChanged));
        public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(IList), typeof(MultiSelectGrid), new FrameworkPropertyMetadata(RowsChanged));
        public static readonly DependencyProperty DataTemplateSelectorProperty = DependencyProperty.Register("DataTemplateSelector", typeof(DataTemplateSelector), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty DataTemplateProperty = DependencyProperty.Register("DataTemplate", typeof(DataTemplate), typeof(MultiSelectGrid), new PropertyMetadata(null));
        /// <summary>
        /// default(GridLength) is the struct's zero value, and GenerateGrid copies whatever value
        /// is current onto every column definition of both the header grid and the main grid.
        /// </summary>
        public static readonly DependencyProperty ColumnWidthProperty = DependencyProperty.Register("ColumnWidth", typeof(GridLength), typeof(MultiSelectGrid), new PropertyMetadata(default(GridLength)));
        public static readonly DependencyProperty RowHeightProperty = DependencyProperty.Register("RowHeight", typeof(GridLength), typeof(MultiSelectGrid), new PropertyMetadata(default(GridLength)));
        public static readonly DependencyProperty ColumnDisplayMemberPathProperty = DependencyProperty.Register("ColumnDisplayMemberPath", typeof(string), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty RowDisplayMemberPathProperty = DependencyProperty.Register("RowDisplayMemberPath", typeof(string), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty CrossObjectResolverProperty = DependencyProperty.Register("CrossObjectResolver", typeof(ICrossObjectResolver), typeof(MultiSelectGrid), new PropertyMetadata(null));
        /// <summary>
        /// CheckedChanged swaps in a new list on each recalculation rather than clearing the old
        /// one, so a caller that kept an earlier list keeps its old contents.
        /// </summary>
        public static readonly DependencyProperty IntersectionsProperty = DependencyProperty.Register("Intersections", typeof(List<Intersection>), typeof(MultiSelectGrid), new PropertyMetadata(null));
        /// <summary>
        /// Like SelectedRows, this starts out null and is first filled when CheckedChanged runs,
        /// which GenerateGrid does at its end once Rows and Columns are both set.
        /// </summary>
        public static readonly DependencyProperty SelectedColumnsProperty = DependencyProperty.Register("SelectedColumns", typeof(List<object>), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedRowsProperty = DependencyProperty.Register("SelectedRows", typeof(List<object>), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty IntersectedBrushProperty = DependencyProperty.Register("IntersectedBrush", typeof (Brush), typeof (MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty MarkedBrushProperty = DependencyProperty.Register("MarkedBrush", typeof(Brush), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty AvailableBrushProperty = DependencyProperty.Register("AvailableBrush", typeof(Brush), typeof(MultiSelectGrid), new PropertyMetadata(null));
        public static readonly DependencyProperty UnavailableBrushProperty = DependencyProperty.Register("UnavailableBrush", typeof(Brush), typeof(MultiSelectGrid), new PropertyMetadata(null));
        #endregion
        public MultiSelectGrid()
        {
            // Seeding an empty list before InitializeComponent means Intersections is never null.
            // SetCurrentValue changes the effective value without replacing a binding that a
            // consumer sets on the property.
            this.SetCurrentValue(IntersectionsProperty, new List<Intersection>());
            InitializeComponent();
        }

        public List<Intersection> Intersections
        {
            get { return (List<Intersection>)GetValue(IntersectionsProperty); }
            set { SetValue(IntersectionsProperty, value); }
        }

        public ICrossObjectResolver CrossObjectResolver
        {
            get { return (ICrossObjectResolver)GetValue(CrossObjectResolverProperty); }
            set { SetValue(CrossObjectResolverProperty, value); }
        }

        public IList Columns
        {
            get { return (IList)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public IList Rows
        {
         get { return (IList)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }
        
        public DataTemplateSelector DataTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DataTemplateSelectorProperty); }
            set { SetValue(DataTemplateSelectorProperty, value); }
        }

        public DataTemplate DataTemplate
        {
            get { return (DataTemplate)GetValue(DataTemplateProperty); }
            set { SetValue(DataTemplateProperty, value); }
        }

        public GridLength ColumnWidth
        {
            get { return (GridLength)GetValue(ColumnWidthProperty); }
            set { SetValue(ColumnWidthProperty, value); }
        }

        public GridLength RowHeight
        {
            get { return (GridLength)GetValue(RowHeightProperty); }
            set { SetValue(RowHeightProperty, value); }
        }

        public string ColumnDisplayMemberPath
        {
            get { return (string)GetValue(ColumnDisplayMemberPathProperty); }
            set { SetValue(ColumnDisplayMemberPathProperty, value); }
        }

        public string RowDisplayMemberPath
        {
            get { return (string)GetValue(RowDisplayMemberPathProperty); }
            set { SetValue(RowDisplayMemberPathProperty, value); }
        }

        public List<object> SelectedColumns
        {
            get { return (List<object>)GetValue(SelectedColumnsProperty); }
            set { SetValue(SelectedColumnsProperty, value); }
        }

        public List<object> SelectedRows
        {
            get { return (List<object>)GetValue(SelectedRowsProperty); }
            set { SetValue(SelectedRowsProperty, value); }
        }

        public Brush IntersectedBrush
        {
            get { return (Brush)GetValue(IntersectedBrushProperty); }
            set { SetValue(IntersectedBrushProperty, value); }
        }

        public Brush MarkedBrush
        {
            get { return (Brush)GetValue(MarkedBrushProperty); }
            set { SetValue(MarkedBrushProperty, value); }
        }

        public Brush AvailableBrush
        {
            get { return (Brush)GetValue(AvailableBrushProperty); }
            set { SetValue(AvailableBrushProperty, value); }
        }

        public Brush UnavailableBrush
        {
            get { return (Brush)GetValue(UnavailableBrushProperty); }
            set { SetValue(UnavailableBrushProperty, value); }
        }
        
        public event IntersectionsChanged OnIntersectionsChanged;


        private static void ColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void RowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        /// <summary>
        /// The header viewers follow the main viewer's offsets, so sv_Columns only ever scrolls
        /// horizontally and sv_Rows only vertically. Their margins are recomputed from the main
        /// viewer's computed scrollbar visibility each time this event fires.
        /// </summary>
        private void Sv_ParameterScroll_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            sv_Columns.ScrollToHorizontalOffset(sv_ParameterScroll.HorizontalOffset);
            sv_Rows.ScrollToVerticalOffset(sv_ParameterScroll.VerticalOffset);
            if (sv_ParameterScroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                sv_Rows.Margin = new Thickness(0d, 0d, 0d, 19);
            }
            else
            {
                sv_Rows.Margin = new Thickness(0d, 0d, 0d, 0d);
            }
            if (sv_ParameterScroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                sv_Columns.Margin = new Thickness(0d, 0d, 19, 0d);
            }
            else
            {
                sv_Columns.Margin = new Thickness(0d, 0d, 0d, 0d);
            }
        }
        
        /// <summary>
        /// Rebuilds everything from scratch. Changing Columns or Rows does not rebuild the grid by
        /// itself, because their change callbacks are empty, so this must be called afterwards. The
        /// new header buttons start unchecked, so any earlier selection is dropped.
        /// </summary>
        public void GenerateGrid()
        {
            // All three grids are held in BeginInit until their contents are rebuilt, and both the
            // early-return path and the normal path end every one of them.
            gd_ParameterGrid.BeginInit();
            gd_Columns.BeginInit();
            gd_Rows.BeginInit();
            // The old buttons are detached from CheckedChanged before they are cleared, so the
            // removed buttons no longer feed selection changes into this control.
            gd_Columns.Children.OfType<ToggleButton>().ForEach(tb => tb.Checked -= CheckedChanged);
            gd_Columns.Children.OfType<ToggleButton>().ForEach(tb => tb.Unchecked -= CheckedChanged);

            gd_Rows.Children.OfType<ToggleButton>().ForEach(tb => tb.Checked -= CheckedChanged);
            gd_Rows.Children.OfType<ToggleButton>().ForEach(tb => tb.Unchecked -= CheckedChanged);
            gd_Columns.ColumnDefinitions.Clear();
            gd_Rows.RowDefinitions.Clear();
            gd_ParameterGrid.ColumnDefinitions.Clear();
            gd_ParameterGrid.RowDefinitions.Clear();
            gd_Columns.Children.Clear();
            gd_Rows.Children.Clear();
            gd_ParameterGrid.Children.Clear();

            // With either list null, the grids stay empty and CheckedChanged is not called, so
            // SelectedColumns, SelectedRows and Intersections keep their previous values.
            if (Rows == null || Columns == null)
            {
                gd_Columns.EndInit();
                gd_Rows.EndInit();
                gd_ParameterGrid.EndInit();
                return;
            }

            // The header grid and the main grid get the same count and size, so header column i
            // lines up with cell column i. For example, 3 columns and 2 rows give 3 column
            // headers, 2 row headers and 6 cells.
            for (var i = 0; i < Columns.Count; i++)
            {
                gd_Columns.ColumnDefinitions.Add(new ColumnDefinition { Width = ColumnWidth });
                gd_ParameterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = ColumnWidth });
            }

            for (var i = 0; i < Rows.Count; i++)
            {
                gd_Rows.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
                gd_ParameterGrid.RowDefinitions.Add(new RowDefinition { Height = RowHeight });
            }

            for (var i = 0; i < Columns.Count; i++)
            {
                var tb = new ToggleButton();
                tb.Checked += CheckedChanged;
                tb.Unchecked += CheckedChanged;
                tb.DataContext = Columns[i];
                // The binding resolves against the item placed in DataContext. With a null display
                // path the Binding constructor sets no Path, so the button shows the item itself.
                var binding = new Binding(ColumnDisplayMemberPath);
                tb.SetBinding(ContentProperty, binding);
                // gd_Columns has no row definitions, so row 0 is its single implicit row. The row
                // headers below use column 0 of gd_Rows in the same way.
                Grid.SetRow(tb, 0);
                Grid.SetColumn(tb, i);
                gd_Columns.Children.Add(tb);
            }

            for (var i = 0; i < Rows.Count; i++)
            {
                var tb = new ToggleButton();
                tb.Checked += CheckedChanged;
                tb.Unchecked += CheckedChanged;
                tb.DataContext = Rows[i];
                var binding = new Binding(RowDisplayMemberPath);
                tb.SetBinding(ContentProperty, binding);

                Grid.SetRow(tb, i);
                Grid.SetColumn(tb, 0);
                gd_Rows.Children.Add(tb);
            }

            for (var i = 0; i < Columns.Count; i++)
            {
                for (var j = 0; j < Rows.Count; j++)
                {
                    var x = Columns[i];
                    var y = Rows[j];
                    // The resolver receives the pair in column-then-row order. For Columns[1] = A
                    // and Rows[0] = X, it is passed {A, X}. If it returns null or is unset, that
                    // same array becomes the cell's data.
                    var sample = new object[2];
                    sample[0] = x;
                    sample[1] = y;
                    object resolved = null;

                    if (CrossObjectResolver != null)
                    {
                        resolved = CrossObjectResolver.CrossResolve(sample);
                    }
                    if (resolved == null)
                    {
                        resolved = sample;
                    }
                    if (DataTemplateSelector != null)
                    {
                        // The selector's choice is stored in the DataTemplate property for each
                        // cell. After the loops the property holds the template picked for the
                        // last column and row. A cell whose selection is null gets no child.
                        DataTemplate = DataTemplateSelector.SelectTemplate(resolved, gd_ParameterGrid);
                    }
                    var border = new Border();
                    // CheckedChanged reads this Intersection back from the Border's DataContext to
                    // decide the cell's colour, so every cell carries one even without a template.
                    var intersection = new Intersection {ColumnObject = x, RowObject = y, ResolvedObject = resolved};
                    border.DataContext = intersection;
                    if (DataTemplate != null)
                    {
                        // LoadContent builds a separate visual tree for each cell, and the
                        // template's root must be a FrameworkElement for this cast to succeed.
                        var element = (FrameworkElement)DataTemplate.LoadContent();
                        intersection.DisplayingObject = element;
                        element.DataContext = resolved;
                        border.Child = element;
                    }
                    Grid.SetRow(border, j);
                    Grid.SetColumn(border, i);
                    gd_ParameterGrid.Children.Add(border);
                }
            }
            // Called with no sender because every header is unchecked at this point. All cells get
            // their unmarked brush, Intersections becomes empty and the event fires.
            CheckedChanged(null, null);
            gd_Columns.EndInit();
            gd_Rows.EndInit();
            gd_ParameterGrid.EndInit();
        }

        /// <summary>
        /// A cell with no templated child, because no template applied, is shown with
        /// UnavailableBrush, and every other cell with AvailableBrush.
        /// </summary>
        private Brush getUnmarkedBrush(Border b)
        {
            if (b.Child == null)
                return UnavailableBrush;
            return AvailableBrush;
        }

        /// <summary>
        /// Set only by the select-all handler, so that the many Checked and Unchecked events it
        /// triggers skip recalculation until it finishes.
        /// </summary>
        bool masschange = false;
        /// <summary>
        /// The sender and args are ignored, so GenerateGrid and the select-all handler call this
        /// with nulls. The selection lists follow header order, which matches the Columns and Rows
        /// order.
        /// </summary>
        private void CheckedChanged(object sender, RoutedEventArgs rea)
        {
            if (masschange)
                return;
            List<Intersection> inters = new List<Intersection>();
            this.SetCurrentValue(SelectedColumnsProperty, new List<object>());
            this.SetCurrentValue(SelectedRowsProperty, new List<object>());
            // Only buttons whose IsChecked is true count, so an indeterminate (null) state is
            // treated as unselected.
            gd_Columns.Children.OfType<ToggleButton>().Where(tb => tb.IsChecked.HasValue && tb.IsChecked.Value).ToList().ForEach(t => SelectedColumns.Add(t.DataContext));
            gd_Rows.Children.OfType<ToggleButton>().Where(tb => tb.IsChecked.HasValue && tb.IsChecked.Value).ToList().ForEach(t => SelectedRows.Add(t.DataContext));

            gd_ParameterGrid.Children.OfType<Border>().ToList().ForEach(b =>
            {
                var x = (Intersection)b.DataContext;
                // Selecting only columns highlights whole columns, and selecting only rows
                // highlights whole rows. Contains uses Equals, so two equal items in Columns are
                // highlighted together when either header is checked.
                if (SelectedRows.Count == 0 && SelectedColumns.Count > 0)
                {
                    if (SelectedColumns.Contains(x.ColumnObject))
                    {
                        b.Background = IntersectedBrush;
                        inters.Add(x);
                    }
                    else { b.Background = getUnmarkedBrush(b); }
                }
                else if (SelectedColumns.Count == 0 && SelectedRows.Count > 0)
                {
                    if (SelectedRows.Contains(x.RowObject))
                    {
                        b.Background = IntersectedBrush;
                        inters.Add(x);
                    }
                    else { b.Background = getUnmarkedBrush(b); }
                }
                else if (SelectedColumns.Count > 0 && SelectedRows.Count > 0)
                {
                    if (SelectedRows.Contains(x.RowObject) && SelectedColumns.Contains(x.ColumnObject))
                    {
                        b.Background = IntersectedBrush;
                        inters.Add(x);
                    }
                    else if (SelectedRows.Contains(x.RowObject) || SelectedColumns.Contains(x.ColumnObject))
                    {
                        b.Background = MarkedBrush;
                    }
                    else { b.Background = getUnmarkedBrush(b); }
                }
                else
                {
                    b.Background = getUnmarkedBrush(b);
                }               
            });
            // Only intersected cells are collected. The event fires after the property is updated,
            // so handlers read the new Intersections, and it fires on every recalculation even
            // when nothing changed.
            this.SetCurrentValue(IntersectionsProperty, inters);
            if (OnIntersectionsChanged != null)
                OnIntersectionsChanged();
        }

        /// <summary>
        /// If every header in both grids is checked, all of them are unchecked; otherwise all are
        /// checked. GetValueOrDefault counts an indeterminate header as unchecked. With no headers
        /// at all, All returns true and the uncheck branch has nothing to change.
        /// </summary>
        private void btn_selectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                masschange = true;
                if (gd_Columns.Children.OfType<ToggleButton>().All(tb => tb.IsChecked.GetValueOrDefault())
                    &&
                    gd_Rows.Children.OfType<ToggleButton>().All(tb => tb.IsChecked.GetValueOrDefault()))
                {
                    gd_Columns.Children.OfType<ToggleButton>().ForEach(tb => tb.IsChecked = false);
                    gd_Rows.Children.OfType<ToggleButton>().ForEach(tb => tb.IsChecked = false);

                }
                else
                {
                    gd_Columns.Children.OfType<ToggleButton>().ForEach(tb => tb.IsChecked = true);
                    gd_Rows.Children.OfType<ToggleButton>().ForEach(tb => tb.IsChecked = true);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                // The finally block runs even when setting a button throws, so the flag is always
                // cleared and the single combined recalculation still happens.
                masschange = false;
                CheckedChanged(null, null);
            }
        }
    }
}
