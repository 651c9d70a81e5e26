/*
 * Draws a competition schedule as a time grid: a time-label column plus one column per class, rows
 * of Interval minutes, and one ucGantRound block per schedule item in every class column its event
 * has. Loading the control, or changing any of its dependency properties, calls BuildGant.
 * BuildGant gathers the filtered items, sets the visible window _from to _to, then builds columns,
 * rows, blocks and the current-time line, in that order. Pressing a block's round or awards part
 * starts a drag: mouse moves rewrite the item's StartTime or its event's BreakToAwardCeremony, and
 * releasing the button ends it. Vertical pixels all derive from PxPerMin and _from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using norririo.resources;
using norririo.resources.Helper;
using WPFLocalizeExtension.Engine;
using Competition = norririo.competition;

namespace norririo.UI
{
    public partial class ucGantSchedule : ucNorririoBase
    {
        /// <summary>
        /// Nullable switch between the two durations: only a true value selects the estimated
        /// duration, while null and false both select the calculated one. Any change rebuilds the
        /// whole chart.
        /// </summary>
        public static readonly DependencyProperty EstimatedProperty = DependencyProperty.Register(
            "Estimated", typeof(bool?), typeof(ucGantSchedule),
            new FrameworkPropertyMetadata(null, EstimatedChanged));

        /// <summary>
        /// Every block that CreateRoundItem has made since the last rebuild, across all class
        /// columns. Blocks for the same schedule item share a DataContext, so lookups on it find
        /// the copies in the other columns.
        /// </summary>
        private readonly List<ucGantRound> _roundelements;

        /// <summary>
        ///     DependencyProperty - show the award ceremony blocks
        /// </summary>
        public static readonly DependencyProperty ShowAwardsProperty = DependencyProperty.Register(
            "ShowAwards", typeof(bool), typeof(ucGantSchedule),
            new UIPropertyMetadata(true, ShowAwardsChanged));

        /// <summary>
        ///     DependencyProperty - show the lead time
        /// </summary>
        public static readonly DependencyProperty ShowLeadProperty = DependencyProperty.Register(
            "ShowLead", typeof(bool), typeof(ucGantSchedule),
            new UIPropertyMetadata(true, ShowLeadChanged));

        /// <summary>
        ///     DependencyProperty - minutes per grid row
        /// </summary>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            "Interval", typeof(int), typeof(ucGantSchedule), new UIPropertyMetadata(30, IntervalChanged));

        /// <summary>
        ///     DependencyProperty - discipline filter
        /// </summary>
        public static readonly DependencyProperty DisciplineFilterProperty = DependencyProperty.Register(
            "DisciplineFilter", typeof(string), typeof(ucGantSchedule),
            new FrameworkPropertyMetadata(null, DisciplineFilterChanged));

        /// <summary>
        ///     DependencyProperty - category or class filter
        /// </summary>
        public static readonly DependencyProperty CatClassFilterProperty = DependencyProperty.Register(
            "CatClassFilter", typeof(Competition.Helper.CategoryClass), typeof(ucGantSchedule),
            new FrameworkPropertyMetadata(null, CatClassFilterChanged));

        /// <summary>
        ///     DependencyProperty - date filter
        /// </summary>
        public static readonly DependencyProperty DateFilterProperty = DependencyProperty.Register(
            "DateFilter", typeof(DateTime?), typeof(ucGantSchedule),
            new FrameworkPropertyMetadata(null, DateFilterChanged));

        /// <summary>
        /// Minimum star width of each class column, in pixels.
        /// </summary>
        private readonly double _mincolwidth = 80.0;
        /// <summary>
        /// Width of one block and the horizontal step GetXForElement uses to move overlapping
        /// blocks into the next slot.
        /// </summary>
        private readonly double _minroundwidth = 80.0;
        /// <summary>
        /// Pixel height of every grid row; with Interval it sets the vertical scale used by
        /// PxPerMin.
        /// </summary>
        private readonly double _rowheight = 20.0;
        /// <summary>
        /// Ends up holding the canvas of the last class column that BuildColumns created; drag
        /// positions and the drag bounds are measured against it.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Pointer offset inside the dragged block at the moment the press began, so the block's
        /// top keeps that distance from the pointer.
        /// </summary>
        private Point _delta;
        /// <summary>
        /// Pointer position inside the awards part at the last press; each mouse move compares
        /// against it to get how far the break should grow or shrink.
        /// </summary>
        private Point _delta_awards;
        /// <summary>
        /// Start of the visible time window; BuildGant cuts it to a whole hour, and only its Hours
        /// part is used as the pixel origin.
        /// </summary>
        private TimeSpan _from;
        /// <summary>
        /// Block currently being dragged; null means no drag is in progress, and r_PropertyChanged
        /// only repositions blocks while it is null.
        /// </summary>
        private ucGantRound _marked;
        private TimeSpan _to;
        /// <summary>
        /// Which part of _marked was pressed, and so what gdSchedule_MouseMove changes.
        /// </summary>
        private MarkType _type;

        #region Constructors

        /// <summary>
        /// Starts with a full-day window; BuildGant replaces it once items exist.
        /// </summary>
        public ucGantSchedule()
        {
            _from = new TimeSpan(0);
            _to = new TimeSpan(24, 0, 0);
            _roundelements = new List<ucGantRound>();
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Pixels per minute: a 20 px row divided by the minutes per row. With Interval 30 this is
        /// 0.667 px, with Interval 15 it is 1.333 px.
        /// </summary>
        public double PxPerMin => _rowheight / Interval;

        #endregion

        #region Eventhandles

        /// <summary>
        /// Begins an awards drag, which changes the break before the award ceremony rather than the
        /// start time.
        /// </summary>
        private void gdAwards_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _type = MarkType.Awards;
            _marked = ((FrameworkElement) sender).FindParent<ucGantRound>();
            _delta_awards = e.GetPosition(_marked.gdAwards);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The first build happens here, because BuildGant and GetItemsSource do nothing until the
        /// control is loaded.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            BuildGant();
        }

        /// <summary>
        /// The combo box items are cast straight to int; setting Interval then rebuilds the chart
        /// through IntervalChanged.
        /// </summary>
        private void cmbInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Interval = (int) cmbInterval.SelectedItem;
        }


        /// <summary>
        /// Begins a round drag. _marked is the ucGantRound that FindParent returns for the pressed
        /// part, and _delta is the pointer offset inside it.
        /// </summary>
        private void gdRound_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _type = MarkType.Round;
            _marked = ((FrameworkElement) sender).FindParent<ucGantRound>();
            _delta = e.GetPosition(_marked);
        }

        /// <summary>
        /// Clearing _marked ends any drag, so gdSchedule_MouseMove returns early and
        /// r_PropertyChanged repositions blocks again.
        /// </summary>
        private void gdSchedule_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _marked = null;
        }

        /// <summary>
        /// Rounds up to the next multiple of five minutes. One tick is subtracted before the
        /// integer division, so exact multiples stay put: 10:02 becomes 10:05, and 10:05 stays
        /// 10:05.
        /// </summary>
        public TimeSpan Round(TimeSpan ts)
        {
            var roundTo = new TimeSpan(0, 0, 5, 0);
            return new TimeSpan((ts.Ticks + roundTo.Ticks - 1) / roundTo.Ticks * roundTo.Ticks);
        }

        /// <summary>
        /// While a drag is active, turns the pointer movement into schedule data and moves every
        /// block of the dragged item to match.
        /// </summary>
        private void gdSchedule_MouseMove(object sender, MouseEventArgs e)
        {
            if (_marked == null) return;

            var r = _marked.DataContext as Competition.ScheduleItem;

            if (_type == MarkType.Round)
            {
                // The new top is the pointer position minus the offset recorded at the press, so
                // the block does not jump to the pointer.
                var y = e.GetPosition(_canvas);
                y.Y = y.Y - _delta.Y;

                // The move is ignored if the block would leave the canvas at the top or the
                // bottom.
                if (y.Y < 0 || y.Y + _marked.Height > _canvas.ActualHeight) return;

                // Every column shows its own copy of the item, and all copies are moved together.
                foreach (var ce in _roundelements.Where(u => u.DataContext == _marked.DataContext))
                    Canvas.SetTop(ce, y.Y);

                // Inverse of GetYForRound: the lead-time height and the _from hour offset are
                // added back before converting pixels to minutes. With Interval 30, _from 08:00,
                // top 100 and a 30-minute lead (20 px): (100 + 20 + 320) / 0.667 = 660 minutes,
                // which is 11:00.
                r.StartTime = TimeSpan.FromMinutes(
                    (y.Y + _marked.gdLeadTime.Height + _from.Hours * 60 * PxPerMin) / PxPerMin);

                // With snapping on, the start time is rounded up to five minutes and the block
                // jumps to the snapped position. Only the first matching block is moved here.
                if (cb_SnapGrid.IsChecked.GetValueOrDefault())
                {
                    r.StartTime = Round(r.StartTime);
                    Canvas.SetTop(
                        _roundelements.FirstOrDefault(u => u.DataContext == r),
                        GetYForRound(r));
                }
            }
            else if (_type == MarkType.Awards)
            {
                // Pointer movement relative to the awards part since the last event. The awards
                // part moves down as the break grows, so each event yields only the new increment.
                var ti = e.GetPosition(_marked.gdAwards);
                var y = ti.Y - _delta_awards.Y;
                // The break is never allowed to shrink to zero or below.
                if (_marked.gdBreak.Height + y <= 0) return;

                foreach (var ce in _roundelements.Where(u => u.DataContext == _marked.DataContext))
                {
                    // Each copy's break grows by the increment, and its total height is recomputed
                    // from its four parts.
                    ce.gdBreak.Height = ce.gdBreak.Height + y;
                    ce.Height = ce.gdBreak.Height + ce.gdAwards.Height + ce.gdRound.Height + ce.gdLeadTime.Height;
                    // The event's break in whole minutes is taken from the new break height; the
                    // cast drops any fraction.
                    r.Round.Event.BreakToAwardCeremony =
                        (int) TimeSpan.FromMinutes(ce.gdBreak.Height / PxPerMin).TotalMinutes;

                    // Snapping rounds the break up to five minutes and re-tops the block from the
                    // item's start time.
                    if (cb_SnapGrid.IsChecked.GetValueOrDefault())
                    {
                        var stsp = Round(TimeSpan.FromMinutes(ce.gdBreak.Height / PxPerMin));
                        r.Round.Event.BreakToAwardCeremony = (int) stsp.TotalMinutes;
                        Canvas.SetTop(ce, GetYForRound(r));
                    }

                    // The award label and tooltip are rebuilt from start time, duration and break.
                    // The tooltip end also adds the competition's award ceremony duration.
                    if (Estimated.HasValue && Estimated.Value)
                    {
                        ce.txtAwardCeremonyStart.Text =
                            (r.StartTime + r.Round.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony))
                            .ToString("hh\\:mm");
                        ce.gdAwards.ToolTip = (r.StartTime + r.Round.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony))
                                                    .ToString("hh\\:mm")
                                              + " - " +
                                              (r.StartTime + r.Round.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony) + TimeSpan.FromMinutes(r.Round.Event.Competition.AwardCeremonyDuration))
                                                    .ToString("hh\\:mm");
                    }
                    else
                    {
                        ce.txtAwardCeremonyStart.Text =
                            (r.StartTime + r.Round.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony))
                                .ToString("hh\\:mm");
                        ce.gdAwards.ToolTip =
                            (r.StartTime + r.Round.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony))
                                .ToString("hh\\:mm") + " - " +
                            (r.StartTime + r.Round.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony) + TimeSpan.FromMinutes(r.Round.Event.Competition.AwardCeremonyDuration))
                                .ToString("hh\\:mm");
                    }
                }
            }
        }

        /// <summary>
        /// Only a true value selects estimated durations throughout the control.
        /// </summary>
        public bool? Estimated
        {
            get => (bool?) GetValue(EstimatedProperty);
            set => SetValue(EstimatedProperty, value);
        }

        /// <summary>
        ///     If show awards
        /// </summary>
        public bool ShowAwards
        {
            get => (bool) GetValue(ShowAwardsProperty);
            set => SetValue(ShowAwardsProperty, value);
        }

        /// <summary>
        ///     If show lead info
        /// </summary>
        public bool ShowLead
        {
            get => (bool) GetValue(ShowLeadProperty);
            set => SetValue(ShowLeadProperty, value);
        }

        /// <summary>
        ///     Get or sets the interval
        /// </summary>
        public int Interval
        {
            get => (int) GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        /// <summary>
        ///     Gets or sets the discipline filter
        /// </summary>
        public string DisciplineFilter
        {
            get => (string) GetValue(DisciplineFilterProperty);
            set => SetValue(DisciplineFilterProperty, value);
        }

        /// <summary>
        ///     Gets or sets the category or class filter
        /// </summary>
        public Competition.Helper.CategoryClass CatClassFilter
        {
            get => (Competition.Helper.CategoryClass) GetValue(CatClassFilterProperty);
            set => SetValue(CatClassFilterProperty, value);
        }

        /// <summary>
        ///     Gets or sets the date filter
        /// </summary>
        public DateTime? DateFilter
        {
            get => (DateTime?) GetValue(DateFilterProperty);
            set => SetValue(DateFilterProperty, value);
        }


        /// <summary>
        /// This change callback and the ones below all do a full rebuild, so changing one setting
        /// discards and recreates every block.
        /// </summary>
        private static void EstimatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule)d).BuildGant();
        }


        private static void ShowAwardsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }

        private static void ShowLeadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }


        private static void IntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }

        private static void DisciplineFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }

        private static void CatClassFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }

        private static void DateFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucGantSchedule) d).BuildGant();
        }

        /// <summary>
        /// Builds one schedule item per round, or one per squad when the round has squads. Events
        /// are filtered by discipline, then by class or category; rounds are filtered by date.
        /// </summary>
        private List<Competition.ScheduleItem> GetItemsSource()
        {
            // Before loading, an empty list is returned, which leaves the chart empty.
            if (!IsLoaded) return new List<Competition.ScheduleItem>();

            var rds = new List<Competition.ScheduleItem>();

            foreach (var ev in App.CurrentCompetition.ScheduledEvents)
            {
                // A null discipline filter, or one equal to the localized text for the "all"
                // entry, keeps every event. Otherwise events of any other discipline are skipped.
                var filter =
                    DisciplineFilter != null &&
                    DisciplineFilter != WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:ui:all")
                    && ev.Discipline != DisciplineFilter;
                if (filter) continue;

                if (CatClassFilter != null)
                {
                    if (CatClassFilter.isClass)
                    {
                        // A class filter keeps an event only if that class is among the event's
                        // classes.
                        if (!ev.Classes.Contains(CatClassFilter.cls)) continue;
                    }
                    else if (CatClassFilter.isCategory)
                    {
                        // A category filter keeps an event only if the event's classes, sorted by
                        // short name, equal the category's classes exactly. A subset or superset
                        // does not match.
                        if (!CatClassFilter.cat.Classes.OrderBy(s => s.Short).SequenceEqual(ev.Classes.OrderBy(t => t.Short))) continue;
                    }
                }

                // Without a date filter, every round is taken; otherwise only rounds on the
                // filter's calendar day are taken.
                if (DateFilter == null)
                    ev.Rounds.ToList().ForEach(r =>
                    {
                        // A round without squads becomes a single item that carries the round's
                        // own durations.
                        if (r.RoundSquads.Count == 0)
                        {
                            var item = new Competition.ScheduleItem
                            {
                                Round = r,
                                EstimatedDuration = r.EstimatedDuration,
                                CalculatedDuration = r.CalculatedDuration
                            };
                            rds.Add(item);
                        }
                        else
                        {
                            // Each squad becomes its own item with the squad's start and
                            // durations, so every squad gets a separate block.
                            r.RoundSquads.ToList()
                                .ForEach(s =>
                                    rds.Add(new Competition.ScheduleItem
                                    {
                                        Round = s.Round,
                                        Squad = s.SquadStart,
                                        EstimatedDuration = s.EstimatedDuration,
                                        CalculatedDuration = s.CalculatedDuration
                                    }));
                        }
                    });
                else ev.Rounds.Where(rr => rr.Date.Date == DateFilter.Value.Date).ToList().ForEach(r =>
                {
                    // Same item building as in the unfiltered branch, applied only to rounds on
                    // the chosen day.
                    if (r.RoundSquads.Count == 0)
                        rds.Add(new Competition.ScheduleItem
                        {
                            Round = r,
                            EstimatedDuration = r.EstimatedDuration,
                            CalculatedDuration = r.CalculatedDuration
                        });
                    else
                        r.RoundSquads.ToList()
                            .ForEach(s =>
                                rds.Add(new Competition.ScheduleItem
                                {
                                    Round = s.Round,
                                    Squad = s.SquadStart,
                                    EstimatedDuration = s.EstimatedDuration,
                                    CalculatedDuration = s.CalculatedDuration
                                }));
                });
            }
            return rds;
        }

        /// <summary>
        /// Collects the classes of every item's event through AddIfNotExists. The list order fixes
        /// the column order used by BuildColumns, BuildRows and BuildRounds.
        /// </summary>
        private List<Competition.Class> GetDistinctClasses(List<Competition.ScheduleItem> rounds)
        {
            var cls = new ObservableList<Competition.Class>();

            foreach (var r in rounds)
                r.Round.Event.EventsClasses.ToList().ForEach(evcl => cls.AddIfNotExists(evcl.Class));
            return cls.ToList();
        }

        /// <summary>
        /// Rebuilds the whole chart. It does nothing unless the control is loaded and visible, so
        /// setting changes made while it is hidden are not shown until another rebuild runs.
        /// </summary>
        private void BuildGant()
        {
            if (!IsLoaded) return;
            if (!IsVisible) return;

            var items = GetItemsSource();
            var classes = GetDistinctClasses(items);

            // Old blocks and grid parts are removed before the empty check, so a filter that
            // matches nothing leaves an empty grid.
            _roundelements.Clear();
            gdSchedule.Children.Clear();
            gdSchedule.RowDefinitions.Clear();
            gdSchedule.ColumnDefinitions.Clear();

            if (items.Count == 0) return;

            // The window starts one hour before the earliest lead-time start, cut to a whole hour.
            // For example, a start at 09:20 with a 30-minute lead gives 08:50, minus one hour is
            // 07:50, which becomes 07:00.
            _from = items.Min(rr => rr.StartTime.Subtract(rr.Round.Event.LeadTime)).Subtract(new TimeSpan(1, 0, 0));
            _from = new TimeSpan(0, _from.Hours, 0, 0);

            // The window ends one hour after the latest end of estimated duration, break and award
            // ceremony. Estimated durations are used here whatever Estimated says.
            _to = items.Max(rr => rr.StartTime + rr.EstimatedDuration + TimeSpan.FromMinutes(rr.Round.Event.BreakToAwardCeremony) + TimeSpan.FromMinutes(rr.Round.Event.Competition.AwardCeremonyDuration)).Add(new TimeSpan(1, 0, 0));

            // Order matters: BuildRows spans its row borders over the columns that already exist,
            // BuildRounds fills the canvases that BuildColumns created, and the time line spans
            // all rows and columns.
            BuildColumns(items, classes);
            BuildRows(classes);
            BuildRounds(items, classes);
            ShowCurrentTime();
        }

        /// <summary>
        /// Draws a thin orange line at the current time. This happens only when the date filter is
        /// today and the current time falls inside the window.
        /// </summary>
        private void ShowCurrentTime()
        {
            if (DateFilter == null) return;
            if (DateTime.Now.Date != DateFilter.Value.Date) return;

            if (DateTime.Now.TimeOfDay.Ticks >= _from.Ticks)
                if (DateTime.Now.TimeOfDay.Ticks <= _to.Ticks)
                {
                    var bo = new Border
                    {
                        BorderBrush = new SolidColorBrush(Colors.Orange),
                        BorderThickness = new Thickness(1, 1, 1, 1),
                        Height = 2,
                        Opacity = 0.5
                    };
                    bo.ToolTip = DateTime.Now.TimeOfDay.ToString("hh\\:mm");
                    // Row 1 is the first time row, whose label equals _from, so the top margin
                    // counts from _from.
                    Grid.SetRow(bo, 1);
                    if (gdSchedule.RowDefinitions.Count == 0)
                        Grid.SetRowSpan(bo, 1);
                    else
                        Grid.SetRowSpan(bo, gdSchedule.RowDefinitions.Count);
                    Grid.SetColumn(bo, 0);
                    Grid.SetColumnSpan(bo, gdSchedule.ColumnDefinitions.Count);

                    // Offset of now from _from in pixels. At 10:15 with _from 08:00 and Interval
                    // 30: 135 × 0.667 = 90 px.
                    var tpos = (DateTime.Now.TimeOfDay.TotalMinutes * PxPerMin) -
                               (_from.TotalMinutes * PxPerMin);

                    bo.HorizontalAlignment = HorizontalAlignment.Stretch;
                    bo.VerticalAlignment = VerticalAlignment.Top;
                    bo.Margin = new Thickness(0, tpos, 0, 0);
                    gdSchedule.Children.Add(bo);
                }
        }

        /// <summary>
        /// Column 0 is a fixed 50 px for time labels. Each class then gets a star column tagged
        /// with the class, a left border, and a zero-width canvas that BuildRounds widens.
        /// </summary>
        private void BuildColumns(List<Competition.ScheduleItem> rds, List<Competition.Class> cls)
        {
            gdSchedule.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(50, GridUnitType.Pixel)});

            var bo = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 0.5),
                BorderBrush = new SolidColorBrush(Colors.Gray)
            };
            Grid.SetColumn(bo, 0);

            var colidx = 1;
            foreach (var cl in cls)
            {
                gdSchedule.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star),
                    MinWidth = _mincolwidth,
                    Tag = cl
                });

                bo = new Border
                {
                    BorderThickness = new Thickness(.5, 0, 0, 0),
                    BorderBrush = new SolidColorBrush(Colors.Gray),
                    Background = new SolidColorBrush(Colors.Transparent)
                };
                Grid.SetColumn(bo, colidx);
                // The border spans the number of rows up to the end hour. 60 / Interval is integer
                // division, so Interval 45 counts one row per hour. A zero result falls back to a
                // span of one.
                if (_to.Hours * (60 / Interval) == 0)
                    Grid.SetRowSpan(bo, 1);
                else
                    Grid.SetRowSpan(bo, _to.Hours * (60 / Interval));
                gdSchedule.Children.Add(bo);


                // The canvas starts with zero width and is left-aligned; BuildRounds widens it as
                // blocks are added side by side.
                _canvas = new Canvas
                {
                    SnapsToDevicePixels = true,
                    Tag = cl,
                    Width = 0,
                    HorizontalAlignment = HorizontalAlignment.Left
                };

                Grid.SetColumn(_canvas, colidx);
                Grid.SetRow(_canvas, 1);
                if (_to.Hours * (60 / Interval) == 0)
                    Grid.SetRowSpan(bo, 1);
                else
                    Grid.SetRowSpan(_canvas, _to.Hours * (60 / Interval));

                gdSchedule.Children.Add(_canvas);
                colidx++;
            }
        }

        /// <summary>
        /// Builds header row 0 with the class short names, then one labelled row per Interval from
        /// _from through _to, inclusive.
        /// </summary>
        private void BuildRows(List<Competition.Class> cls)
        {
            // Equals _from, because BuildGant has already cut _from to a whole hour.
            var tmpts = new TimeSpan(_from.Hours, 0, 0);
            gdSchedule.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(_rowheight, GridUnitType.Pixel),
            });


            var bo = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 0.5),
                BorderBrush = new SolidColorBrush(Colors.Gray),
            };
            // This border has no column set, so it sits in column 0 of the header row.
            gdSchedule.Children.Add(bo);

            var colidx = 1;
            // Header cells use the same class order and column index as BuildColumns, so each name
            // lines up with its canvas.
            foreach (var cl in cls)
            {
                bo = new Border
                {
                    BorderThickness = new Thickness(0, 0, 0, 0.5),
                    BorderBrush = new SolidColorBrush(Colors.Gray),
                };
                var t = new TextBlock
                {
                    Text = cl.Short,
                    FontWeight = FontWeights.SemiBold,
                    Margin = new Thickness(4, 0, 0, 4),
                    FontSize = 12,
                    TextAlignment = TextAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                bo.Child = t;
                Grid.SetColumn(bo, colidx);
                Grid.SetRow(bo, 0);
                gdSchedule.Children.Add(bo);
                colidx++;
            }

            var rowidx = 1;
            // Includes _to itself. For example, from 07:00 to 18:30 at Interval 30 gives 24 time
            // rows.
            while (tmpts <= _to)
            {
                gdSchedule.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(_rowheight, GridUnitType.Pixel),
                });

                var tb = new TextBlock
                {
                    Tag = tmpts,
                    Text = tmpts.ToString("hh\\:mm"),
                    FontSize = 12,
                    FontWeight = FontWeights.SemiBold,
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                tmpts = tmpts.Add(new TimeSpan(0, 0, Interval, 0));
                Grid.SetRow(tb, rowidx);
                gdSchedule.Children.Add(tb);

                var bo2 = new Border
                {
                    BorderBrush = new SolidColorBrush(Colors.Gray),
                    BorderThickness = new Thickness(0, 0, 0, 0.5)
                };
                Grid.SetRow(bo2, rowidx);
                // Each row's bottom border spans all columns, which is why BuildColumns must run
                // first.
                Grid.SetColumnSpan(bo2, gdSchedule.ColumnDefinitions.Count);
                gdSchedule.Children.Add(bo2);
                rowidx++;
            }
        }

        /// <summary>
        /// Puts a new block for each item into every class canvas whose class appears in the item's
        /// event. An item whose event has several classes therefore gets one block per column.
        /// </summary>
        private void BuildRounds(List<Competition.ScheduleItem> rds, List<Competition.Class> cls)
        {
            foreach (var cv in gdSchedule.Children.OfType<Canvas>().Where(cc => cc.Tag is Competition.Class))
                foreach (var r in rds.Where(r2 => r2.Round.Event.EventsClasses.Where(evcl => evcl.Class == (Competition.Class) cv.Tag).Count() > 0))
                {
                    var f = CreateRoundItem(r);

                    // The top must be set before GetXForElement, because that method reads the new
                    // block's top to find overlaps.
                    Canvas.SetTop(f, GetYForRound(r));
                    var left = GetXForElement(f, cv);
                    Canvas.SetLeft(f, left);
                    // The canvas is widened so the new slot fits in its column.
                    if (cv.Width < left + _minroundwidth)
                        cv.Width = left + _minroundwidth;
                    cv.Children.Add(f);
                }
        }

        /// <summary>
        /// Builds one block. Its four stacked heights are lead time, round, break and awards, all
        /// in pixels from PxPerMin. The block is registered in _roundelements and wired for
        /// dragging.
        /// </summary>
        private FrameworkElement CreateRoundItem(Competition.ScheduleItem r)
        {
            var t = new ucGantRound
            {
                Tag = r,
                DataContext = r,
                Width = _minroundwidth
            };

            //if we have a run event we dont show lead time 
            if (EventTypeHelper.isRun(r.Round.Event.Type))
                t.gdLeadTime.Height = 0;
            else
            {
                // The lead part appears only for non-run events and only when ShowLead is set,
                // matching the offset GetYForRound subtracts.
                if (ShowLead)
                    t.gdLeadTime.Height = r.Round.Event.LeadTime.TotalMinutes * PxPerMin;
                else
                    t.gdLeadTime.Height = 0;
            }

            if (ShowAwards)
            {
                // Break and award parts are sized only on the event's last round.
                if (r.Round == r.Round.Event.Rounds.Last())
                {
                    t.gdBreak.Height = r.Round.Event.BreakToAwardCeremony * PxPerMin;
                    // The award part's height scales with the number of event classes. For
                    // example, at 0.667 px/min a 10-minute ceremony with 3 classes is 20 px.
                    if(r.Round.Event.Parents.Count > 0) t.gdAwards.Height = 0;//Nachläufe dürfen nie Awards haben
                    else t.gdAwards.Height = r.Round.Event.Competition.AwardCeremonyDuration * PxPerMin *
                                             r.Round.Event.EventsClasses.Count;
                }
            }
            else
            {
                t.gdBreak.Height = 0;
                t.gdAwards.Height = 0;
            }

            if (Estimated.HasValue && Estimated.Value)
                t.gdRound.Height = r.EstimatedDuration.TotalMinutes * PxPerMin;
            else
                t.gdRound.Height = r.CalculatedDuration.TotalMinutes * PxPerMin;

            // Very short rounds still get 15 px, so they stay visible and can be grabbed.
            if (t.gdRound.Height < 15)
                t.gdRound.Height = 15;

            t.Height = t.gdLeadTime.Height + t.gdRound.Height + t.gdBreak.Height + t.gdAwards.Height;


            if (Estimated.HasValue && Estimated.Value)
            {
                t.gdRound.ToolTip = r.StartTime.ToString("hh\\:mm") + " - " +
                                    (r.StartTime + r.EstimatedDuration).ToString("hh\\:mm");
                t.txtAwardCeremonyStart.Text =
                    (r.StartTime + r.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony)).ToString("hh\\:mm");
                t.gdAwards.ToolTip = (r.StartTime + r.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony)).ToString("hh\\:mm")
                                     + " - " +
                                     (r.StartTime + r.EstimatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony) + TimeSpan.FromMinutes(r.Round.Event.Competition.AwardCeremonyDuration))
                                     .ToString("hh\\:mm");
            }
            else
            {
                t.gdRound.ToolTip = r.StartTime.ToString("hh\\:mm") + " - " +
                                    (r.StartTime + r.CalculatedDuration).ToString("hh\\:mm");
                t.txtAwardCeremonyStart.Text =
                    (r.StartTime + r.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony)).ToString("hh\\:mm");
                t.gdAwards.ToolTip = (r.StartTime + r.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony)).ToString("hh\\:mm")
                                     + " - " +
                                     (r.StartTime + r.CalculatedDuration + TimeSpan.FromMinutes(r.Round.Event.BreakToAwardCeremony) + TimeSpan.FromMinutes(r.Round.Event.Competition.AwardCeremonyDuration))
                                     .ToString("hh\\:mm");
            }
            t.gdRound.MouseLeftButtonDown += gdRound_MouseLeftButtonDown;
            t.gdAwards.MouseLeftButtonDown += gdAwards_MouseLeftButtonDown;
            // Subscribes to the item so start time changes made outside a drag move the block.
            r.PropertyChanged += r_PropertyChanged;
            _roundelements.Add(t);

            return t;
        }

        /// <summary>
        /// Repositions the item's first block when its StartTime changes, but not during a drag,
        /// where gdSchedule_MouseMove places the blocks itself.
        /// </summary>
        private void r_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StartTime" && _marked == null)
                Canvas.SetTop(
                    _roundelements.Where(r => r.DataContext == (Competition.ScheduleItem) sender).FirstOrDefault(),
                    GetYForRound((Competition.ScheduleItem) sender));
        }

        /// <summary>
        /// Finds the leftmost free slot. It walks the canvas blocks in left order and moves one
        /// slot right each time a vertically overlapping block sits at the current position. With
        /// overlapping blocks at 0 and 160, the result is 80; with blocks at 0 and 80, it is 160.
        /// </summary>
        private double GetXForElement(FrameworkElement f, Canvas parent)
        {
            double pos = 0;
            var ftop = Canvas.GetTop(f);
            var fheight = f.Height;

            // The cast assumes the canvas holds only ucGantRound blocks, which BuildRounds is the
            // only code to add.
            foreach (var c in parent.Children.Cast<ucGantRound>().OrderBy(cc => Canvas.GetLeft(cc)))
            {
                var cleft = Canvas.GetLeft(c);
                var ctop = Canvas.GetTop(c);
                var cheight = c.Height;

                // Two blocks overlap when each one starts before the other one ends.
                if (ftop < ctop + cheight && ftop + fheight > ctop)
                    if (cleft == pos)
                        pos += _minroundwidth;
            }
            return pos;
        }

        /// <summary>
        /// Top of a block in canvas pixels: start minus the shown lead, scaled, minus the _from
        /// hour. At 10:00 with a 30-minute lead, _from 08:00 and Interval 30: (600 − 30) × 0.667 −
        /// 320 = 60 px.
        /// </summary>
        private double GetYForRound(Competition.ScheduleItem r)
        {
            double minutesLead;

            // Run events and hidden lead times subtract nothing, matching the zero lead height
            // that CreateRoundItem gives them.
            if (EventTypeHelper.isRun(r.Round.Event.Type)) minutesLead = 0;
            else
            {
                if (ShowLead)
                    minutesLead = r.Round.Event.LeadTime.TotalMinutes;
                else minutesLead = 0;
            }
          
            return ((r.StartTime.TotalMinutes - minutesLead) * PxPerMin) - _from.Hours * 60 * PxPerMin;
        }

        /// <summary>
        /// Same formula as GetYForRound, except that the event's lead time is always subtracted,
        /// whatever the event type and ShowLead.
        /// </summary>
        private double GetYForAward(Competition.ScheduleItem r)
        {
            return (r.StartTime.TotalMinutes - r.Round.Event.LeadTime.TotalMinutes)
                   * PxPerMin - _from.Hours * 60 * PxPerMin;
        }

        #endregion
    }
}
