/*
 * Builds a grid with the marked classes as columns and the marked events as rows. Each class and
 * event has a toggle-button header, and the top-left corner holds an "all" button. Every cell
 * holds a checkbox bound to one shared EventClassPosition. Load takes the classes and events from
 * the parent wizard, gives it the ecps list and builds the table. Toggling headers runs
 * MarkIntersections, which recolours cells and records the highlighted positions.
 * SetIntersections_Click then marks those positions. Cell-to-item lookups go through the headers'
 * grid positions, so headers must exist before cells are filled.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Helper;
using norririo.UI.Wizard;
using static WPFLocalizeExtension.Extensions.LocExtension;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucWizard_EventsClasses.xaml
    /// </summary>
    public partial class ucWizard_EventsClasses : WizardPage
    {
        private SolidColorBrush _intersected;
        /// <summary>
        /// Positions painted as intersected by the last MarkIntersections run;
        /// SetIntersections_Click marks these.
        /// </summary>
        private List<EventClassPosition> _intersections;
        private SolidColorBrush _marked;
        /// <summary>
        /// One position per event/class pair, handed to the parent wizard by reference. It survives
        /// rebuilds, so CreateTable reuses existing positions and their IsMarked instead of adding
        /// duplicates.
        /// </summary>
        private readonly ObservableList<EventClassPosition> ecps = new ObservableList<EventClassPosition>();
        private SolidColorBrush _unmarked_available;
        private SolidColorBrush _unmarked_unavailable;
        private ToggleButton ball;
        private ObservableList<JsonClassItem> classes;
        private ObservableList<JsonEventItem> events;

        public ucWizard_EventsClasses()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Always lets the wizard move on; nothing on this page is required.
        /// </summary>
        public override bool isNextAllowed()
        {
            return true;
        }

        public override void Load()
        {
            // The lists and brushes are null until this runs, so CreateTable cannot be called
            // before Load.
            var pw = ParentWizard;
            classes = pw.Classes;
            events = pw.Events;
            pw.EventClasses = ecps;
            _intersected = (SolidColorBrush) this.FindResource("GridCellIntersected");
            _marked = (SolidColorBrush) this.FindResource("GridCellMarked");
            _unmarked_available = (SolidColorBrush) this.FindResource("GridCellAvailable");
            _unmarked_unavailable = (SolidColorBrush) this.FindResource("GridCellUnavailable");
            _intersections = new List<EventClassPosition>();
            CreateTable();
        }

        /// <summary>
        /// Rebuilds the whole grid from scratch; row 0 and column 0 are reserved for headers, and
        /// cells start at index 1.
        /// </summary>
        private void CreateTable()
        {
            _intersections.Clear();
            dgEventsClasses.ColumnDefinitions.Clear();
            dgEventsClasses.RowDefinitions.Clear();
            dgEventsClasses.Children.Clear();
            dgEventsClasses.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24, GridUnitType.Pixel) });
            // Column 0 holds the event header buttons and is Auto-sized, so it fits their widest
            // label.
            dgEventsClasses.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(150, GridUnitType.Auto)
            });

            // Classes in Class.Order become columns 1..n, because the index is read after each
            // definition is added; class headers keep the default row 0.
            foreach (var c in classes.Where(c => c.IsMarked).OrderBy(c => c.Class.Order))
            {
                dgEventsClasses.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(100, GridUnitType.Pixel)
                });
                // The JsonClassItem is kept as DataContext, and header lookups and
                // MarkIntersections identify classes through it.
                var tb = new ToggleButton {Content = c.Class.Shortname, Background = new SolidColorBrush(Colors.Transparent), DataContext = c, Margin = new Thickness(0)};
                tb.Checked += Column_CheckedChanged;
                tb.Unchecked += Column_CheckedChanged;
                Grid.SetColumn(tb, dgEventsClasses.ColumnDefinitions.Count - 1);
                dgEventsClasses.Children.Add(tb);
            }

            // Events in Event.Order become rows 1..n in the same way; event headers keep the
            // default column 0.
            foreach (var e in events.Where(c => c.IsMarked).OrderBy(c => c.Event.Order))
            {
                dgEventsClasses.RowDefinitions.Add(new RowDefinition {Height = new GridLength(24, GridUnitType.Pixel)});
                var tb = new ToggleButton {Content = e.Event.Shortname, Background = new SolidColorBrush(Colors.Transparent), DataContext = e, Margin = new Thickness(0)};
                tb.Checked += Row_CheckedChanged;
                tb.Unchecked += Row_CheckedChanged;
                Grid.SetRow(tb, dgEventsClasses.RowDefinitions.Count - 1);
                dgEventsClasses.Children.Add(tb);
            }

            // The null DataContext keeps this corner button out of the event and class filters in
            // MarkIntersections.
            ball = new ToggleButton {Content = GetLocalizedValue<string>("norririo.resources:ui:all"), Background = new SolidColorBrush(Colors.Transparent), DataContext = null, Margin = new Thickness(0)};
            ball.Checked += ball_CheckedChanged;
            ball.Unchecked += ball_CheckedChanged;
            Grid.SetColumn(ball, 0);
            Grid.SetRow(ball, 0);
            dgEventsClasses.Children.Add(ball);

            // For 3 marked classes and 2 marked events this adds 6 borders. Since j and i start at
            // 1, GetEventForRow only sees event headers, because class headers sit in row 0;
            // GetClassForColumn likewise only sees class headers.
            for (var i = 1; i < dgEventsClasses.ColumnDefinitions.Count; i++)
            for (var j = 1; j < dgEventsClasses.RowDefinitions.Count; j++)
            {
                var b = new Border
                {
                    BorderThickness = new Thickness(1, 1, 1, 1),
                    BorderBrush = new SolidColorBrush(Colors.Gray),
                    Margin = new Thickness(0),
                    Background = _unmarked_unavailable
                };
                // Matches by reference on the event and class items, so a position from an earlier
                // build is reused.
                var pos = ecps.FirstOrDefault(ecp => ecp.Event == GetEventForRow(j) && ecp.Class == GetClassForColumn(i));
                if (pos == null)
                {
                    pos = new EventClassPosition { Event = GetEventForRow(j), Class = GetClassForColumn(i) };
                    ecps.Add(pos);
                }
                
                
                b.DataContext = pos;
                Grid.SetRow(b, j);
                Grid.SetColumn(b, i);
                dgEventsClasses.Children.Add(b);
            }

            // Second pass: for each marked pair, looks up the evaluation class (Multi/Class) and
            // the event class (EventCode/ClassCode) by shortname, case-insensitively; either may
            // be null.
            foreach (var jev in events.Where(j => j.IsMarked))
            foreach (var jc in classes.Where(j => j.IsMarked))
            {
                var eval_class = StaticJsonStore.JEvaluationClasses.Values.Where(je => string.Equals(je.Multi, jev.Event.Shortname, StringComparison.InvariantCultureIgnoreCase) && string.Equals(je.Class, jc.Class.Shortname, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                var event_class = StaticJsonStore.JEventsClasses.Values.Where(je => string.Equals(je.EventCode, jev.Event.Shortname, StringComparison.InvariantCultureIgnoreCase) && string.Equals(je.ClassCode, jc.Class.Shortname, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                // Relies on the first pass having created a border for every marked pair.
                var b = dgEventsClasses.Children.OfType<Border>().First(e => Grid.GetRow(e) == GetRowForEvent(jev) && Grid.GetColumn(e) == GetColumnForClass(jc));
                // Filled only once, so a rebuild keeps the records looked up in the first build.
                if (((EventClassPosition) b.DataContext).EventEvalClass == null)
                    ((EventClassPosition) b.DataContext).EventEvalClass = new JsonEventClassItem {
                        EventClass = event_class,
                        EvaluationClass = eval_class
                    };

                var cbEventClass = new CheckBox
                {
                    DataContext = b.DataContext,
                    FontWeight = FontWeights.SemiBold,
                    FontSize = 14,
                    BorderThickness = new Thickness(5),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                // Crimson means neither record exists for the pair; green means at least one does.
                if (event_class == null && eval_class == null)
                {
                    cbEventClass.BorderBrush = new SolidColorBrush(Colors.Crimson);
                    cbEventClass.Background = new SolidColorBrush(Colors.Crimson);
                }
                else
                {
                    cbEventClass.BorderBrush = new SolidColorBrush(Colors.Green);
                    cbEventClass.Background = new SolidColorBrush(Colors.Green);
                }

                // A non-single event without an evaluation class gets a collapsed checkbox and
                // keeps the unavailable brush. getUnmarkedBrush later reads this visibility to
                // restore the right colour.
                if (!(EventTypeHelper.isSingleEvent(jev.Event.Type)) && eval_class == null)
                    cbEventClass.Visibility = Visibility.Collapsed;
                else b.Background = _unmarked_available;

                
                // Ticking the box writes straight to the position's IsMarked, and changes to
                // IsMarked show here.
                cbEventClass.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsMarked")
                    {Source = cbEventClass.DataContext, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
                // The label is one-way from WeightHeightString.
                cbEventClass.SetBinding(ContentProperty, new Binding("WeightHeightString")
                    {Source = cbEventClass.DataContext, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit});
                
                b.Child = cbEventClass;
            }

            sv_EventsClasses.UpdateLayout();
        }

        /// <summary>
        /// Sets every header, including this button, to its own state. Each header whose state
        /// changes raises its handler, so MarkIntersections runs once per changed header.
        /// </summary>
        private void ball_CheckedChanged(object sender, RoutedEventArgs e)
        {
            var button = (ToggleButton) sender;
            if (button.IsChecked.HasValue && button.IsChecked.Value)
                dgEventsClasses.Children.OfType<ToggleButton>().ToList().ForEach(tb => { tb.IsChecked = true; });
            else
                dgEventsClasses.Children.OfType<ToggleButton>().ToList().ForEach(tb => { tb.IsChecked = false; });
        }

        /// <summary>
        /// Clears every header toggle, which unmarks all cells through the handlers.
        /// </summary>
        private void tb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dgEventsClasses.Children.OfType<ToggleButton>().ToList().ForEach(tb => { tb.IsChecked = false; });
        }

        /// <summary>
        /// Any column header change recomputes the colouring of the whole grid.
        /// </summary>
        private void Column_CheckedChanged(object sender, RoutedEventArgs e)
        {
            MarkIntersections();
        }

        private void Row_CheckedChanged(object sender, RoutedEventArgs e)
        {
            MarkIntersections();
        }

        /// <summary>
        /// A cell with a collapsed checkbox returns to the unavailable brush; any other cell
        /// returns to the available brush.
        /// </summary>
        private Brush getUnmarkedBrush(Border b)
        {
            if (b.Child is CheckBox)
                return (b.Child as CheckBox).Visibility == Visibility.Visible ? _unmarked_available : _unmarked_unavailable;
            return _unmarked_available;
        }

        /// <summary>
        /// Collects the checked event and class headers and recolours every cell. With only classes
        /// checked, whole columns are intersected; with only events, whole rows. With both, say
        /// event X and class A, cell (X,A) is intersected and recorded, the rest of row X and
        /// column A are marked, and all other cells are unmarked. Only intersected cells enter
        /// _intersections.
        /// </summary>
        private void MarkIntersections()
        {
            _intersections.Clear();
            var evs = new List<JsonEventItem>();
            var cls = new List<JsonClassItem>();
            dgEventsClasses.Children.OfType<ToggleButton>().Where(tb => tb.IsChecked.HasValue && tb.IsChecked.Value && tb.DataContext is JsonEventItem).ToList()
                .ForEach(tb => { evs.Add((JsonEventItem) tb.DataContext); });
            dgEventsClasses.Children.OfType<ToggleButton>().Where(tb => tb.IsChecked.HasValue && tb.IsChecked.Value && tb.DataContext is JsonClassItem).ToList()
                .ForEach(tb => { cls.Add((JsonClassItem) tb.DataContext); });

            dgEventsClasses.Children.OfType<Border>().ToList().ForEach(b =>
            {
                var ec = (EventClassPosition) b.DataContext;
                if (evs.Count == 0 && cls.Count > 0)
                {
                    if (cls.Contains(ec.Class))
                    {
                        b.Background = _intersected;
                        _intersections.Add(ec);
                    }
                    else b.Background = getUnmarkedBrush(b);
                }
                else if (cls.Count == 0 && evs.Count > 0)
                {
                    if (evs.Contains(ec.Event))
                    {
                        b.Background = _intersected;
                        _intersections.Add(ec);
                    }
                    else b.Background = getUnmarkedBrush(b);
                }
                else if (cls.Count > 0 && evs.Count > 0)
                {
                    if (evs.Contains(ec.Event) && cls.Contains(ec.Class))
                    {
                        b.Background = _intersected;
                        _intersections.Add(ec);
                    }
                    else if (evs.Contains(ec.Event) || cls.Contains(ec.Class))
                        b.Background = _marked;
                    else b.Background = getUnmarkedBrush(b);
                }
                else b.Background = getUnmarkedBrush(b);
            });
        }

        /// <summary>
        /// Compares shortnames exactly and case-sensitively, unlike the case-insensitive store
        /// lookups in CreateTable.
        /// </summary>
        private int GetRowForEvent(string ev_code)
        {
            return Grid.GetRow(dgEventsClasses.Children.OfType<ToggleButton>().Where(c => c.DataContext is JsonEventItem && ((JsonEventItem) c.DataContext).Event.Shortname == ev_code)
                .FirstOrDefault());
        }

        /// <summary>
        /// Finds the event header by reference to its DataContext.
        /// </summary>
        private int GetRowForEvent(JsonEventItem ev)
        {
            return Grid.GetRow(dgEventsClasses.Children.OfType<ToggleButton>().Where(c => c.DataContext == ev).FirstOrDefault());
        }

        /// <summary>
        /// Only valid for row 1 and higher, where the event header is the only toggle button in the
        /// row.
        /// </summary>
        private JsonEventItem GetEventForRow(int row)
        {
            return (JsonEventItem) dgEventsClasses.Children.OfType<ToggleButton>().Where(c => Grid.GetRow(c) == row).FirstOrDefault().DataContext;
        }

        /// <summary>
        /// Only valid for column 1 and higher, where the class header is the only toggle button in
        /// the column.
        /// </summary>
        private JsonClassItem GetClassForColumn(int col)
        {
            return (JsonClassItem) dgEventsClasses.Children.OfType<ToggleButton>().Where(c => Grid.GetColumn(c) == col).FirstOrDefault().DataContext;
        }

        /// <summary>
        /// Same exact, case-sensitive shortname match as the event overload.
        /// </summary>
        private int GetColumnForClass(string cls_code)
        {
            return Grid.GetColumn(dgEventsClasses.Children.OfType<ToggleButton>().Where(c => c.DataContext is JsonClassItem && ((JsonClassItem) c.DataContext).Class.Shortname == cls_code)
                .FirstOrDefault());
        }

        /// <summary>
        /// Finds the class header by reference to its DataContext.
        /// </summary>
        private int GetColumnForClass(JsonClassItem cl)
        {
            return Grid.GetColumn(dgEventsClasses.Children.OfType<ToggleButton>().Where(c => c.DataContext == cl).FirstOrDefault());
        }

        private void butSet_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the table; existing positions and their marks in ecps are kept.
        /// </summary>
        private void Cb_ShowAll_OnClick(object sender, RoutedEventArgs e)
        {
            CreateTable();
        }

        private void SetIntersections_Click(object sender, RoutedEventArgs e)
        {
            // Marks an intersected position only if it has at least one record and, for a
            // non-single event, an evaluation class. This is the same rule that keeps a checkbox
            // visible. It depends on CreateTable having filled EventEvalClass.
            foreach (var i in _intersections.Where(i => (i.EventEvalClass.EvaluationClass != null || i.EventEvalClass.EventClass != null) && (EventTypeHelper.isSingleEvent(i.Event.Event.Type) || i.EventEvalClass.EvaluationClass != null))) i.IsMarked = true;
        }
    }
}
