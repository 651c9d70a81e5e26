using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Printing.Pdos;
using norririo.Printing.Printtypes;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.EnduranceExecution.LineElements;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.UI.Execution;

namespace norririo.UI.EnduranceExecution
{
    /// <summary>
    /// Interaktionslogik für ucEnduranceExecution.xaml
    /// </summary>
    public partial class ucEnduranceExecution : ucNorririoBase
    {

        #region "Dependency Blocks"

        #region Eigenschaften


        public static readonly DependencyProperty UseMaskedTextProperty = DependencyProperty.Register("UseMaskedText", typeof(bool),
        typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool UseMaskedText
        {
            get { return (bool)GetValue(UseMaskedTextProperty); }
            set { SetValue(UseMaskedTextProperty, value); }
        }

        public static readonly DependencyProperty SetRankingByOrderProperty = DependencyProperty.Register("SetRankingByOrder", typeof(bool),
            typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool SetRankingByOrder
        {
            get { return (bool)GetValue(SetRankingByOrderProperty); }
            set { SetValue(SetRankingByOrderProperty, value); }
        }

        public static readonly DependencyProperty SummarySlipLinesProperty = DependencyProperty.Register("SummarySlipLines", typeof(ObservableList<TimeSlipLine>),
            typeof(ucEnduranceExecution), new PropertyMetadata(null));
        public ObservableList<TimeSlipLine> SummarySlipLines
        {
            get { return (ObservableList<TimeSlipLine>)GetValue(SummarySlipLinesProperty); }
            set { SetValue(SummarySlipLinesProperty, value); }
        }

        public static readonly DependencyProperty TimeSlipLinesProperty = DependencyProperty.Register("TimeSlipLines", typeof(ObservableList<TimeSlipLine>),
            typeof(ucEnduranceExecution), new PropertyMetadata(null));
        public ObservableList<TimeSlipLine> TimeSlipLines
        {
            get { return (ObservableList<TimeSlipLine>)GetValue(TimeSlipLinesProperty); }
            set { SetValue(TimeSlipLinesProperty, value); }
        }

        public static readonly DependencyProperty BibSlipLinesProperty = DependencyProperty.Register("BibSlipLines", typeof(ObservableList<TimeSlipLine>),
            typeof(ucEnduranceExecution), new PropertyMetadata(null));
        public ObservableList<TimeSlipLine> BibSlipLines
        {
            get { return (ObservableList<TimeSlipLine>)GetValue(BibSlipLinesProperty); }
            set { SetValue(BibSlipLinesProperty, value); }
        }

        public static readonly DependencyProperty CurrentRoundItemProperty = DependencyProperty.Register("CurrentRoundItem", typeof(RoundItem),
        typeof(ucEnduranceExecution), new PropertyMetadata(null));

        public RoundItem CurrentRoundItem
        {
            get { return (RoundItem)GetValue(CurrentRoundItemProperty); }
            set { SetValue(CurrentRoundItemProperty, value); }
        }

        public static readonly DependencyProperty CurrentHeatGroupProperty = DependencyProperty.Register("CurrentHeatGroup", typeof(HeatGroup),
        typeof(ucEnduranceExecution), new FrameworkPropertyMetadata(CurrentHeatGroupChanged));

        private static void CurrentHeatGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucEnduranceExecution ucee)
            {
                ucee.SummarySlipLines.ForEach(ssl => ssl.HeatGroup = ucee.CurrentHeatGroup);
                ucee.BibSlipLines.ForEach(ssl => ssl.HeatGroup = ucee.CurrentHeatGroup);
            }
        }

        public HeatGroup CurrentHeatGroup
        {
            get { return (HeatGroup)GetValue(CurrentHeatGroupProperty); }
            set { SetValue(CurrentHeatGroupProperty, value); }
        }

        public static readonly DependencyProperty AnnounceHeatChangeToNetworkProperty = DependencyProperty.Register("AnnounceHeatChangeToNetwork", typeof(bool),
            typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool AnnounceHeatChangeToNetwork
        {
            get { return (bool)GetValue(AnnounceHeatChangeToNetworkProperty); }
            set { SetValue(AnnounceHeatChangeToNetworkProperty, value); }
        }

        public static readonly DependencyProperty IsClientModeProperty = DependencyProperty.Register("IsClientMode", typeof(bool),
        typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool IsClientMode
        {
            get { return (bool)GetValue(IsClientModeProperty); }
            set { SetValue(IsClientModeProperty, value); }
        }

        #endregion

        #region "Slip"
        public static readonly DependencyProperty BlockmodeProperty = DependencyProperty.Register("Blockmode", typeof(bool),
            typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool Blockmode
        {
            get { return (bool)GetValue(BlockmodeProperty); }
            set { SetValue(BlockmodeProperty, value); }
        }

        public static readonly DependencyProperty UseTranspondercodesProperty = DependencyProperty.Register("UseTranspondercodes", typeof(bool),
            typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool UseTranspondercodes
        {
            get { return (bool)GetValue(UseTranspondercodesProperty); }
            set { SetValue(UseTranspondercodesProperty, value); }
        }

        public static readonly DependencyProperty UseDayTimeForSlipProperty = DependencyProperty.Register("UseDayTimeForSlip", typeof(bool),
            typeof(ucEnduranceExecution), new FrameworkPropertyMetadata(false, UseDaytimeChanged, CoerceValueCallback));
        private static object CoerceValueCallback(DependencyObject d, object basevalue)
        {
            if (d is ucEnduranceExecution ucee)
            {
                bool newValue = (bool)basevalue;
                // Switching modes while times exist needs confirmation, because day times and net
                // times cannot be mixed on one slip. Returning the inverted value keeps the old
                // setting when the operator declines; setting the current value again asks nothing.
                if (newValue != ucee.UseDayTimeForSlip && ucee.TimeSlipLines.Any())
                {
                    if (MessageBox.Show("Umschalten zwischen Tageszeit und Nettozeit Erfassung erfordert ein löschen der bisherigen Zeiten. Sicher umschalten?",
                        "Zeiten löschen", MessageBoxButton.YesNo) == MessageBoxResult.No)
                    { return !newValue; }
                    ucee.TimeSlipLines.Clear();
                    ucee._generateSummarySlip();
                    return newValue;
                }
            }
            return basevalue;
        }

        private static void UseDaytimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public bool UseDayTimeForSlip
        {
            get { return (bool)GetValue(UseDayTimeForSlipProperty); }
            set { SetValue(UseDayTimeForSlipProperty, value); }
        }


        public static readonly DependencyProperty FlipFlopModeProperty = DependencyProperty.Register("FlipFlopMode", typeof(bool),
            typeof(ucEnduranceExecution), new PropertyMetadata(false));

        public bool FlipFlopMode
        {
            get { return (bool)GetValue(FlipFlopModeProperty); }
            set { SetValue(FlipFlopModeProperty, value); }
        }

        public static readonly DependencyProperty LastAbsoluteTimeProperty = DependencyProperty.Register("LastAbsoluteTime", typeof(TimeSpan?),
            typeof(ucEnduranceExecution), new PropertyMetadata(null));
        public TimeSpan? LastAbsoluteTime
        {
            get { return (TimeSpan?)GetValue(LastAbsoluteTimeProperty); }
            set { SetValue(LastAbsoluteTimeProperty, value); }
        }

        public static readonly DependencyProperty LastRelativeTimeSliplineProperty = DependencyProperty.Register("LastRelativeTimeSlipline", typeof(TimeSlipLine),
            typeof(ucEnduranceExecution), new PropertyMetadata(null));
        public TimeSlipLine LastRelativeTimeSlipline
        {
            get { return (TimeSlipLine)GetValue(LastRelativeTimeSliplineProperty); }
            set { SetValue(LastRelativeTimeSliplineProperty, value); }
        }
        #endregion

        #region "Stoppuhr"

        public static readonly DependencyProperty StopwatchProperty = DependencyProperty.Register("Stopwatch", typeof(bool),
            typeof(ucEnduranceExecution), new FrameworkPropertyMetadata(StopwatchChanged));

        private static void StopwatchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucEnduranceExecution ucee)
            {
                // A start time of zero ticks means none was set yet, so the current time of day
                // becomes the start. Later toggles keep the existing start.
                if (ucee.StopwatchStartTime.Ticks == 0)
                {
                    ucee.StopwatchStartTime = DateTime.Now.TimeOfDay;
                }
                ucee.tb_Stopwatch.Text = "00:00:00.00";
                if (ucee.Stopwatch)
                {
                    // Stopwatch mode forces time-of-day capture and turns off alternating focus.
                    ucee.SetValue(FlipFlopModeProperty, false);
                    ucee.SetValue(UseDayTimeForSlipProperty, true);
                    ucee.tb_slip_absolute_time.Text = "";
                }
                else
                {
                    ucee.stopwatch_timer.Stop();
                    ucee.tb_Stopwatch.Text = "00:00:00.00";
                }
            }
        }

        public bool Stopwatch
        {
            get { return (bool)GetValue(StopwatchProperty); }
            set { SetValue(StopwatchProperty, value); }
        }


        public static readonly DependencyProperty StopwatchStartTimeProperty = DependencyProperty.Register("StopwatchStartTime", typeof(TimeSpan),
            typeof(ucEnduranceExecution), new PropertyMetadata(new TimeSpan()));

        public TimeSpan StopwatchStartTime
        {
            get { return (TimeSpan)GetValue(StopwatchStartTimeProperty); }
            set { SetValue(StopwatchStartTimeProperty, value); }
        }



        #endregion
        #endregion

        #region Variabeln
        private List<norririo.competition.SingleEntry> _availableEntries;
        private norririo.competition.Competition _competition;
        private List<norririo.competition.SingleEntry> _shownEntries;

        private bool currentlyRefreshing;
        private bool processedChange;
        private int lastInsertPosition = -1;

        private readonly SolidColorBrush HEADER_BACKGROUND = new SolidColorBrush(Colors.White);
        private readonly SolidColorBrush SEPERATOR_BRUSH;
        private readonly Thickness LEFT_ALIGNED_MARGIN = new Thickness(2, 0, 0, 0);
        private readonly Thickness SEPERATOR_HORIZONTAL_THICKNESS = new Thickness(0, 0, 0, 1);
        private readonly Thickness SEPERATOR_THICKNESS = new Thickness(0, 0, 1, 0);
        private readonly SolidColorBrush ZEBRA_ONE = new SolidColorBrush(Colors.LightGray);
        private readonly SolidColorBrush ZEBRA_TWO = new SolidColorBrush(Colors.DarkGray);
        private readonly SolidColorBrush FOREGROUND_BRUSH = new SolidColorBrush(Colors.Black);
        private readonly Style ExecutionTextBoxStyle;
        private readonly List<Binding> binds = new List<Binding>();
        private readonly List<FrameworkElement> container = new List<FrameworkElement>();
        private readonly int LINE_HEIGHT = 25;

        #endregion

        private List<ucEnduranceExecLeftLine> leftLineCache = new List<ucEnduranceExecLeftLine>();
        private List<ucEnduranceExecRightLine> rightLineCache = new List<ucEnduranceExecRightLine>();
        private List<Rectangle> backgroundCache = new List<Rectangle>();

        private readonly object thisLock = new object();

        public event CurrentSelectionChanged OnSelectionChanged;

        public DispatcherTimer stopwatch_timer;
        /// <summary>
        /// The interval is in ticks: 100000 ticks equal 10 ms.
        /// </summary>
        private const int STOPWATCH_TICK = 100000;
        public ucEnduranceExecution()
        {
            UseMaskedText = true;
            LastRelativeTimeSlipline = new TimeSlipLine();

            this.stopwatch_timer = new DispatcherTimer(new TimeSpan(STOPWATCH_TICK), DispatcherPriority.Background, stopwatch_Callback, Dispatcher.CurrentDispatcher);
            this.stopwatch_timer.Stop();

            HEADER_BACKGROUND = (SolidColorBrush)FindResource("HeaderBackground");
            SEPERATOR_BRUSH = (SolidColorBrush)FindResource("DradetraDarkGray");
            ExecutionTextBoxStyle = (Style)FindResource("ExecutionTextBoxStyle");

            BibSlipLines = new ObservableList<TimeSlipLine>();
            TimeSlipLines = new ObservableList<TimeSlipLine>();
            SummarySlipLines = new ObservableList<TimeSlipLine>();

            Blockmode = false;
            UseTranspondercodes = false;

            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    this.DataContextChanged += ucExecutionGrid_DataContextChanged;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }

                GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
            }
        }



        /// <summary>
        /// Enables PreCache generation for each time we have some free time (like window updating)
        /// </summary>
        public void BindIdleThreadDispatcher()
        {
            try
            {
                ComponentDispatcher.ThreadIdle -= ComponentDispatcher_ThreadIdle;             
            }
            catch (Exception) { }
            finally
            {
                ComponentDispatcher.ThreadIdle += ComponentDispatcher_ThreadIdle;
            }
        }

        /// <summary>
        /// Generates PreCache for the Control each time we have free time
        /// </summary>
        /// <param name="sender">WPF Boilerplate</param>
        /// <param name="e">WPF Boilerplate</param>
        private void ComponentDispatcher_ThreadIdle(object sender, EventArgs e)
        {
            // The cache grows in small idle-time batches; the loops return when i reaches 10, so
            // at most 9 items are added per list on each idle call. Generation unhooks itself once
            // the background cache nears the limit.
            int PreCacheLimit = 350;

            if (backgroundCache.Count >= PreCacheLimit - 1)
            {
                ComponentDispatcher.ThreadIdle -= ComponentDispatcher_ThreadIdle;
                return;
            }
            // The null checks below run after Count has already been read, so they only matter if
            // a list is cleared elsewhere.
            if (leftLineCache.Count == 0)
                GlobalListener.Instance.NotifyGlobalLog(this, "Starting PreCache", GlobalLogLevel.Debug);

            if (leftLineCache == null)
            {
                leftLineCache = new List<ucEnduranceExecLeftLine>();
            }

            int oldCacheCount = leftLineCache.Count;

            if (leftLineCache.Count < PreCacheLimit)
            {
                for (int i = 1; i < PreCacheLimit - oldCacheCount; i++)
                {
                    if (i % 10 == 0)
                    {
                        return;
                    }
                    var ucel = new ucEnduranceExecLeftLine();
                    ucel.DataContext = null;
                    leftLineCache.Add(ucel);
                    sp_left.Children.Add(ucel);
                }
            }

            if (rightLineCache == null)
            {
                rightLineCache = new List<ucEnduranceExecRightLine>();
            }

            oldCacheCount = rightLineCache.Count;
            if (rightLineCache.Count < PreCacheLimit)
            {
                for (int i = 1; i < PreCacheLimit - oldCacheCount; i++)
                {
                    if (i % 10 == 0)
                    {
                        return;
                    }
                    var ucel = new ucEnduranceExecRightLine();
                    ucel.DataContext = null;
                    rightLineCache.Add(ucel);
                    sp_right.Children.Add(ucel);
                }
            }

            if (backgroundCache == null)
            {
                backgroundCache = new List<Rectangle>();
            }
            oldCacheCount = backgroundCache.Count;
            if (backgroundCache.Count < PreCacheLimit)
            {
                for (int i = 1; i < PreCacheLimit - oldCacheCount; i++)
                {
                    if (i % 10 == 0)
                    {
                        return;
                    }
                    var newRect = new Rectangle();

                    newRect.Height = LINE_HEIGHT;
                    newRect.HorizontalAlignment = HorizontalAlignment.Stretch;

                    // Alternating fills give zebra rows. The parity follows the loop counter, not
                    // the absolute row index.
                    if (i % 2 == 0)
                    {
                        newRect.Fill = ZEBRA_ONE;
                    }
                    else
                    {
                        newRect.Fill = ZEBRA_TWO;
                    }
                    newRect.DataContext = null;
                    backgroundCache.Add(newRect);
                    sp_background.Children.Add(newRect);
                }
            }
            GlobalListener.Instance.NotifyGlobalLog(this, "Pre-Cache generated, disabling generation", GlobalLogLevel.Debug);

            ComponentDispatcher.ThreadIdle -= ComponentDispatcher_ThreadIdle;
        }

        #region "Execution Grid"

        private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
        {
            if (!this.IsVisible)
            {
                return;
            }
            await this.Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                if (CurrentHeatGroup == null)
                {
                    return;
                }
                if (heatgroupChangedEventArgs.Heatgroup == null)
                {
                    if (heatgroupChangedEventArgs.HeatgroupCollection.Contains(CurrentHeatGroup))
                    {
                        await doRefreshAsync();
                    }
                }
                else if (CurrentHeatGroup == heatgroupChangedEventArgs.Heatgroup)
                {
                    await doRefreshAsync();
                }
            }), DispatcherPriority.Background);
        }

        public async Task doRefreshAsync()
        {
            // Reentrancy guard: refreshes triggered while one runs, such as by changing
            // DataContext below, are dropped, not queued.
            if (currentlyRefreshing)
            {
                return;
            }
            currentlyRefreshing = true;

            if (CurrentHeatGroup != null && this.DataContext != CurrentHeatGroup && AnnounceHeatChangeToNetwork)
            {
                await NetworkApp.SendDataAsync(CurrentHeatGroup, NetworkChangeHandleType.OpenHeat, null);
            }

            if (this.DataContext != null && this.DataContext is HeatGroup)
            {
                try
                {
                    sp_ExecutionGrid.Visibility = Visibility.Visible;
                    var contextHeatGroup = (HeatGroup)this.DataContext;
                    if (CurrentHeatGroup != contextHeatGroup)
                    {
                        CurrentHeatGroup = contextHeatGroup;
                    }
                    // A heat group without a round falls back to the first heat of the current
                    // round item. This requires CurrentRoundItem and its Round to be set.
                    if (CurrentHeatGroup.Round == null)
                    {
                        var firstHeatGroup = CurrentRoundItem.Round.HeatGroups.FirstOrDefault();
                        if (firstHeatGroup != null)
                        {
                            this.DataContext = firstHeatGroup;
                            CurrentHeatGroup = firstHeatGroup;
                        }
                    }
                    _competition = CurrentHeatGroup.Round.Event.Competition;
                    _availableEntries = CurrentHeatGroup.GetOrderedEntries(true, false);
                    if (_availableEntries.Count == 0)
                    {
                        sp_ExecutionGrid.Visibility = Visibility.Collapsed;
                        currentlyRefreshing = false;
                        return;
                    }

                    Parallel.ForEach(_availableEntries, entry => entry.CreateResults());
                    _shownEntries = _availableEntries;
                    CreateGrid();
                    _generateSummarySlip();

                    // States at or below calculateProtocol, or at or above roundOfficial, show the
                    // grid without raising the selection event.
                    if (CurrentHeatGroup.RoundSquadState <= RoundState.StartlistOfficial || CurrentHeatGroup.RoundSquadState >= RoundState.ResultsOfficial)
                    {
                        sp_ExecutionGrid.Visibility = Visibility.Visible;
                        currentlyRefreshing = false;
                        return;
                    }

                    if (OnSelectionChanged != null)
                    {
                        if (CurrentHeatGroup.CurrentResult == null)
                        {
                            OnSelectionChanged(CurrentHeatGroup, true);
                        }
                        else
                        {
                            OnSelectionChanged(CurrentHeatGroup, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    currentlyRefreshing = false;
                    MessageBox.Show(ex.ToString());
                }
            }
            else
            {
                sp_ExecutionGrid.Visibility = Visibility.Collapsed;
            }
            currentlyRefreshing = false;
        }

        private async void ucExecutionGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            await doRefreshAsync();
        }

        public async void RefreshAsync()
        {
            if (_competition != null)
            {
                await doRefreshAsync();
            }
        }

        private async void State_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsClientMode)
            {
                if (e.AddedItems.Count > 0 && e.AddedItems[0] is RoundState)
                {
                    return;
                }
                if (CurrentHeatGroup == null)
                {
                    return;
                }
                var round = CurrentHeatGroup.Round;
                // In client mode, the round moves to in progress when any heat is running and to
                // finished when all heats are finished. The state only advances, never regresses.
                if (round.HeatGroups.Any(hg => hg.State == HeatgroupState.InProgress) && round.State < RoundState.InProgress)
                {
                    CurrentHeatGroup.RoundSquadState = RoundState.InProgress;
                }
                if (round.HeatGroups.All(hg => hg.State == HeatgroupState.Finished) && round.State < RoundState.Finished)
                {
                    CurrentHeatGroup.RoundSquadState = RoundState.Finished;
                }
            }

            if (cmbHeatgroupState.IsDropDownOpen || cmbHeatgroupState.IsKeyboardFocused)
            {
                if (CurrentHeatGroup != null && CurrentHeatGroup.Round != null)
                {
                    var round = CurrentHeatGroup.Round;
                    try
                    {
                        ((IDatabaseHost)Application.Current).DataBase.SaveChanges(true, false);
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Save DB while sending to NW: " + ex?.ToString(), GlobalLogLevel.Debug);
                    }
                    if (round != null)
                    {
                        try
                        {
                            round.CalculateRoundRanks();
                        }
                        catch (Exception ex)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Debug);
                        }
                        await NetworkApp.SendDataAsync(CurrentHeatGroup.GetDataForNetwork(true, null));
                    }
                }
            }
            await doRefreshAsync();
        }

        private async void btn_HeatgroupComment_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null || CurrentHeatGroup.Round == null)
            {
                return;
            }
            var inputBox = new wdMultilineInputbox();
            inputBox.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:enter_comment");
            inputBox.InputText = CurrentHeatGroup.ValidComment;
            inputBox.ShowDialog();
            CurrentHeatGroup.ValidComment = inputBox.InputText;
            await NetworkApp.SendDataAsync(CurrentHeatGroup, NetworkChangeHandleType.Instance, null).ConfigureAwait(false);
        }

        private void UpdateTextboxBindings(TextBox sender)
        {
            BindingOperations.GetBindingExpression(sender, TextBox.TextProperty)?.UpdateSource();
            BindingOperations.GetMultiBindingExpression(sender, TextBox.TextProperty)?.UpdateSource();
            if (sender.DataContext is Result result)
            {
                result.Entry.RecalcResultChange(null, null, false);
            }
        }

        private void Sp_ExecutionGrid_OnKeyUp(object sender, KeyEventArgs e)
        {
            // The first key-up after processedChange becomes false is swallowed. The flag is set
            // again in Loaded.
            if (!processedChange)
            {
                processedChange = true;
                return;
            }

            object source = e.Source;
            var originalElement = e.OriginalSource as UIElement;

            if (e.Key != Key.Return)
            {
                return;
            }

            // Return on a right line moves down while rows below are visible, and past the last
            // shown entry moves on to the next control.
            if (source is ucEnduranceExecRightLine rightLine)
            {
                if (rightLineCache.IndexOf(rightLine) < _shownEntries.Count - 1)
                {
                    originalElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                }
                else
                {
                    originalElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }

            var textBox = source as TextBox;
            SingleEntry currentEntry = null;
            Entry nextEntry = null;
            if (textBox == null)
            {
                return;
            }

            if (textBox.DataContext is Entry)
            {
                currentEntry = (SingleEntry)textBox.DataContext;
            }
            if (textBox.DataContext is Result result)
            {
                currentEntry = result.Entry;
            }

            if (currentEntry != null && CommandHelper.wasFailKeyPressed(e.Key))
            {
                UpdateTextboxBindings(textBox);
                if (currentEntry.State == EntryState.Dsq)
                {
                    // After a fail key makes the entry disqualified, focus jumps to its comment
                    // field.
                    var rightPanel = container.FirstOrDefault(c => c.Tag == currentEntry && c.Name == "Right") as StackPanel;
                    var commentBorder = rightPanel.Children.OfType<FrameworkElement>().FirstOrDefault(child => child.Name == "Comment") as Border;
                    commentBorder.Child.Focus();
                    e.Handled = true;
                    return;
                }
            }

            if (e.Key == Key.Return || e.Key == Key.Tab || CommandHelper.wasFailKeyPressed(e.Key))
            {
                if (currentEntry != null)
                {
                    int index = _shownEntries.IndexOf(currentEntry);
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        if (index - 1 >= 0)
                        {
                            nextEntry = _shownEntries[index - 1];
                        }
                    }
                    else if (index + 1 < _shownEntries.Count)
                    {
                        nextEntry = _shownEntries[index + 1];
                    }

                    // In run events the "Best" field navigates to the next or previous entry's
                    // "Best" field. Shift moves upward.
                    if (EventTypeHelper.isRun(currentEntry.Round.Event.Type) && textBox.Name == "Best")
                    {
                        var nextPanel = container.FirstOrDefault(c => c.Tag == nextEntry && c.Name == "Right") as StackPanel;
                        if (nextPanel != null)
                        {
                            var bestBorder = nextPanel.Children.OfType<FrameworkElement>().FirstOrDefault(child => child.Name == "Best") as Border;
                            if (bestBorder != null)
                            {
                                bestBorder.Child.Focus();
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            originalElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                if (e.Key == Key.Return)
                {
                    originalElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        private void CreateGrid()
        {
            if (_shownEntries == null)
            {
                return;
            }

            // Line controls are reused: the caches only grow, extra lines are collapsed, and lines
            // are reassigned to entries by index.
            Parallel.ForEach(_shownEntries, entry => entry.CreateResults());

            if (leftLineCache == null)
            {
                leftLineCache = new List<ucEnduranceExecLeftLine>();
            }

            int oldCacheCount = leftLineCache.Count;
            if (leftLineCache.Count < _shownEntries.Count)
            {
                for (int i = 0; i < _shownEntries.Count - oldCacheCount; i++)
                {
                    var leftLine = new ucEnduranceExecLeftLine();
                    leftLineCache.Add(leftLine);
                    sp_left.Children.Add(leftLine);
                }
            }

            if (rightLineCache == null)
            {
                rightLineCache = new List<ucEnduranceExecRightLine>();
            }

            oldCacheCount = rightLineCache.Count;
            if (rightLineCache.Count < _shownEntries.Count)
            {
                for (int i = 0; i < _shownEntries.Count - oldCacheCount; i++)
                {
                    var rightLine = new ucEnduranceExecRightLine();
                    rightLineCache.Add(rightLine);
                    sp_right.Children.Add(rightLine);
                }
            }

            if (backgroundCache == null)
            {
                backgroundCache = new List<Rectangle>();
            }

            oldCacheCount = backgroundCache.Count;
            if (backgroundCache.Count < _shownEntries.Count)
            {
                // Loop from the old count so the zebra parity matches the absolute row index.
                for (int i = oldCacheCount; i < _shownEntries.Count; i++)
                {
                    var newRect = new Rectangle();
                    newRect.Height = LINE_HEIGHT;
                    newRect.HorizontalAlignment = HorizontalAlignment.Stretch;
                    if (i % 2 == 0)
                    {
                        newRect.Fill = ZEBRA_ONE;
                    }
                    else
                    {
                        newRect.Fill = ZEBRA_TWO;
                    }
                    backgroundCache.Add(newRect);
                    sp_background.Children.Add(newRect);
                }
            }

            for (int i = 0; i < _shownEntries.Count; i++)
            {
                if (leftLineCache[i].Visibility != Visibility.Visible)
                {
                    leftLineCache[i].Visibility = Visibility.Visible;
                }
                if (rightLineCache[i].Visibility != Visibility.Visible)
                {
                    rightLineCache[i].Visibility = Visibility.Visible;
                }
                if (backgroundCache[i].Visibility != Visibility.Visible)
                {
                    backgroundCache[i].Visibility = Visibility.Visible;
                }
            }

            for (int i = _shownEntries.Count; i < leftLineCache.Count; i++)
            {
                if (leftLineCache[i].Visibility != Visibility.Collapsed)
                {
                    leftLineCache[i].Visibility = Visibility.Collapsed;
                }
            }
            for (int i = _shownEntries.Count; i < rightLineCache.Count; i++)
            {
                if (rightLineCache[i].Visibility != Visibility.Collapsed)
                {
                    rightLineCache[i].Visibility = Visibility.Collapsed;
                }
            }
            for (int i = _shownEntries.Count; i < backgroundCache.Count; i++)
            {
                if (backgroundCache[i].Visibility != Visibility.Collapsed)
                {
                    backgroundCache[i].Visibility = Visibility.Collapsed;
                }
            }

            for (int i = 0; i < _shownEntries.Count; i++)
            {
                // Clearing DataContext first forces rebinding even when the same entry stays at
                // the same index.
                leftLineCache[i].DataContext = null;
                rightLineCache[i].DataContext = null;
                if (leftLineCache[i].DataContext != _shownEntries[i])
                {
                    leftLineCache[i].DataContext = _shownEntries[i];
                }
                if (rightLineCache[i].DataContext != _shownEntries[i])
                {
                    rightLineCache[i].DataContext = _shownEntries[i];
                }
            }
        }

        private async void Cmb_HeatGroupChooser_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmb_HeatGroupChooser.IsDropDownOpen || cmb_HeatGroupChooser.IsKeyboardFocused)
            {
                try
                {
                    if (e.RemovedItems != null && e.RemovedItems.Count == 1)
                    {
                        // Before leaving a heat group with unsent changes, its results are pushed
                        // to the network.
                        if (e.RemovedItems[0] is HeatGroup previousHeatGroup && previousHeatGroup.hasDirtyResults)
                        {
                            await NetworkApp.SendDataAsync(previousHeatGroup.GetDataForNetwork(true, null)).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Debug);
                }
            }
        }

        private void btn_SetPlannedStarttime_Now_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup != null)
            {
                CurrentHeatGroup.RealStarttime = DateTime.Now.TimeOfDay;
            }
        }

        private void btn_SetEndtime_Now_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup != null)
            {
                CurrentHeatGroup.EndTime = DateTime.Now.TimeOfDay;
            }
        }

        private void btn_LateSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                string message = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:executionGrid_no_group");
                if (CurrentRoundItem?.Round?.Event != null && EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
                {
                    message = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:executionGrid_no_heat");
                }
                MessageBox.Show(message);
                return;
            }

            bool isTechnicalEvent = true;
            if (CurrentHeatGroup.Round?.Event != null && EventTypeHelper.isRun(CurrentHeatGroup.Round.Event.Type))
            {
                isTechnicalEvent = false;
            }
            new wdLatesubmit(CurrentHeatGroup, isTechnicalEvent) { Owner = Application.Current.MainWindow }.ShowDialog();
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            processedChange = true;
            if (ucerss.cmbEvent.SelectedItem == null && ucerss.cmbEvent.Items.Count > 0)
            {
                ucerss.cmbEvent.SelectedItem = ucerss.cmbEvent.Items[0];
            }
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
            this.App.DataBase.SaveChanges(true, false);
        }

        private async void Btn_Print_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentRoundItem == null)
            {
                return;
            }
            if (CurrentRoundItem.Round == null)
            {
                return;
            }

            var ucp = new ucPrinting();
            ucp.Print = this.App.Printings;
            ucp.cmb_ListType.SelectedItem = ucp.Settings.PrintTypes.FirstOrDefault(p => p is PrintTypeEnduranceResults);
            ucp.cmb_Classfilter.SelectedIndex = 0;
            ucp.rb_Range_Single.IsChecked = true;
            // The source follows the item as UiPrintHelper.OpenPrint sets it, so the From box holds the item.
            var chosensource = CurrentRoundItem.Squad != null || CurrentRoundItem.Timeslot != null;
            foreach (var printType in ucp.Settings.PrintTypes)
                printType.SourceMode = chosensource ? PrintSourceMode.RoundItem : PrintSourceMode.Round;
            ucp.cmb_From.SelectedItem = CurrentRoundItem;
            ucp.LoadPreview();

            if (CurrentRoundItem.State < RoundState.Finished)
            {
                if (CurrentRoundItem.HeatGroups.All(h => h.State != HeatgroupState.InProgress))
                {
                    CurrentRoundItem.State = RoundState.Finished;
                    if (EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type) && CurrentRoundItem.Round.Event.Wind)
                    {
                        if (CurrentRoundItem.Round.HeatGroups.Any(h => !h.Wind.HasValue))
                        {
                            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing"));
                        }
                    }
                }
                await NetworkApp.SendDataAsync(CurrentRoundItem.GetDataForNetwork(CurrentHeatGroup));
            }

            var display = new wdGenericDisplay(ucp);
            display.ShowDialog();
        }

        private async void Btn_PrintCertificate_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentRoundItem == null)
            {
                return;
            }
            if (CurrentRoundItem.Round == null)
            {
                return;
            }

            ucCertificateEditor certificateEditor = this.App.wdMain.ucCertificateEditor;
            if (certificateEditor.PrintFile == null || certificateEditor.PrintFile.PrintDesigns.Count == 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_no_design_loaded_in_editor"));
            }
            else
            {
                var round = CurrentRoundItem.Round;
                PrintDesign design = null;
                if (certificateEditor.CurrentDesign != null && certificateEditor.CurrentDesign.Type == DesignType.Endurance)
                {
                    design = certificateEditor.CurrentDesign;
                }
                else
                {
                    design = certificateEditor.PrintFile.PrintDesigns.FirstOrDefault(p => p.Type == DesignType.Endurance);
                }

                if (design == null)
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:certificates_no_design_with_type_in_editor"));
                }
                else
                {
                    certificateEditor.CurrentDesign = design;
                    certificateEditor.cmbEvent.SelectedItem = round.Event;
                    certificateEditor.SelectedRound = round;
                    certificateEditor.GeneratePreview();
                    await NetworkApp.SendDataAsync(round, NetworkChangeHandleType.Instance, null);
                }
            }
            this.App.wdMain.ForceDisplaySwitch(typeof(ucCertificateEditor));
        }

        private void Ucerss_OnRoundStateChanged(RoundItem ri)
        {
            if (CurrentRoundItem == null)
            {
                return;
            }
            if (CurrentRoundItem.Round == null)
            {
                return;
            }
            if (CurrentRoundItem.State <= RoundState.InProgress)
            {
                return;
            }
            if (!EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
            {
                return;
            }
            if (!CurrentRoundItem.Round.Event.Wind)
            {
                return;
            }
            if (CurrentRoundItem.Round.HeatGroups.Any(h => !h.Wind.HasValue))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wind_missing"));
            }
        }

        #endregion

        #region "Endurance Slip"

        #region Time and bib handling

        private void slip_bib_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TimeSlipLine summarySlipLine = new TimeSlipLine();
                if (UseTranspondercodes)
                {
                    summarySlipLine.Transponder = tb_slip_transponder.Text;
                }
                else
                {
                    summarySlipLine.Bib = tb_slip_bib.Text;
                }
                summarySlipLine.Blockmode = this.Blockmode;
                summarySlipLine.HeatGroup = this.CurrentHeatGroup;
                this.BibSlipLines.Add(summarySlipLine);

                if (UseTranspondercodes)
                {
                    tb_slip_transponder.Text = "";
                }
                else
                {
                    tb_slip_bib.Text = "";
                }

                int index = this.BibSlipLines.IndexOf(summarySlipLine);

                TimeSlipLine prevline = this.BibSlipLines.ElementAtOrDefault(index - 1);

                if (this.Stopwatch)
                {
                    var newTime = new TimeSlipLine();
                    var prevTime = this.TimeSlipLines.ElementAtOrDefault(this.TimeSlipLines.Count - 1);

                    // In block mode consecutive bibs share one time: the new line copies the
                    // previous time when both this line and the previous bib line are block-mode
                    // lines. Otherwise the stopwatch reading or the time of day is taken.
                    if (Blockmode && prevline != null && prevline.Blockmode && prevTime != null)
                    {
                        if (UseDayTimeForSlip)
                        {
                            newTime.AbsoluteTime = prevTime.AbsoluteTime;
                        }
                        else
                        {
                            newTime.TimeValue = prevTime.TimeValue;
                        }
                    }
                    else
                    {
                        if (UseDayTimeForSlip)
                        {
                            newTime.AbsoluteTime = DateTime.Now.TimeOfDay;
                        }
                        else
                        {
                            // The stopwatch text shows elapsed time since StopwatchStartTime, so
                            // this is a relative time in milliseconds.
                            newTime.TimeValue = TextHelper.TimestringToMillisecondsInt(tb_Stopwatch.Text);
                        }
                    }
                    TimeSlipLines.Add(newTime);
                }
                _generateSummarySlip();

                if (FlipFlopMode)
                {
                    if (UseDayTimeForSlip)
                    {
                        tb_slip_absolute_time.Focus();
                    }
                    else
                    {
                        tb_slip_relative_time.Focus();
                    }
                }
            }
            else if (e.Key == Key.Multiply)
            {
                e.Handled = true;
                TimeSlipLine summarySlipLine = new TimeSlipLine();
                summarySlipLine.Bib = "*";
                summarySlipLine.Transponder = "*";
                summarySlipLine.Blockmode = this.Blockmode;
                this.BibSlipLines.Add(summarySlipLine);

                tb_slip_bib.Text = "";
                tb_slip_transponder.Text = "";

                _generateSummarySlip();
            }
            else if (e.Key == Key.OemPlus || e.Key == Key.Add)
            {
                e.Handled = true;
                Blockmode = !Blockmode;
                tb_slip_bib.Text = "";
                tb_slip_transponder.Text = "";
                if (Blockmode)
                {
                    tb_Blockmode_Info.Visibility = Visibility.Visible;
                }
                else
                {
                    tb_Blockmode_Info.Visibility = Visibility.Hidden;
                }
            }
        }

        private void slip_time_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                TimeSlipLine summarySlipLine = new TimeSlipLine();
                string prevFormattedText = "";

                if (Stopwatch) // Stopwatch influence
                {
                    if (UseDayTimeForSlip)
                    {
                        summarySlipLine.AbsoluteTime = DateTime.Now.TimeOfDay;
                    }
                    else
                    {
                        summarySlipLine.TimeValue = TextHelper.TimestringToMillisecondsInt(tb_Stopwatch.Text);
                    }
                    TimeSlipLines.Add(summarySlipLine);
                }
                else
                {
                    if (UseDayTimeForSlip)
                    {
                        BindingOperations.GetBindingExpression(tb_slip_absolute_time, TextBox.TextProperty).UpdateSource();
                        if (LastAbsoluteTime != null)
                        {
                            summarySlipLine.AbsoluteTime = LastAbsoluteTime;
                        }
                        else
                        {
                            summarySlipLine.AbsoluteTime = DateTime.Now.TimeOfDay;
                        }
                        // Show new time value
                        TimeSpan value = (TimeSpan)summarySlipLine.AbsoluteTime;
                        prevFormattedText = value.ToString(@"hh\:mm\:ss");

                        if (TimeSlipLines.LastOrDefault() != null &&
                          TimeSlipLines.Last().AbsoluteTime > summarySlipLine.AbsoluteTime)
                        {
                            if (System.Windows.MessageBox.Show("Die Eingegebene Zeit ist kleiner als die bisherige Eingegebenen. Soll sie einsortiert werden?",
                                "Zeit kleiner", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                TimeSlipLines.Add(summarySlipLine);
                                // After sorting, TimeSlipLines is a new list instance, not the one
                                // previously bound. The last bib is then moved to the sorted
                                // position of the new time so the bib stays paired with it. This
                                // assumes the bib for this time was entered last.
                                TimeSlipLines = new ObservableList<TimeSlipLine>(TimeSlipLines.OrderBy(t => t.AbsoluteTime).ToList());
                                var idx = TimeSlipLines.IndexOf(summarySlipLine);
                                if (BibSlipLines.Count > idx)
                                {
                                    BibSlipLines.Move(BibSlipLines.Count - 1, idx);
                                }
                            }
                            else
                            {
                                tb_slip_absolute_time.CaretIndex = tb_slip_absolute_time.Text.Length;
                                return;
                            }
                        }
                        else
                        {
                            TimeSlipLines.Add(summarySlipLine);
                        }
                    }
                    else
                    {
                        // The value is captured before UpdateSource overwrites it from the text
                        // box, so it can be restored on invalid input.
                        var prevTimeValue = LastRelativeTimeSlipline.TimeValue;
                        BindingOperations.GetBindingExpression(tb_slip_relative_time, TextBox.TextProperty).UpdateSource();

                        // An empty or non-positive entry restores the previous value into the mask
                        // and records nothing.
                        if (!LastRelativeTimeSlipline.TimeValue.HasValue || LastRelativeTimeSlipline.TimeValue < 1)
                        {
                            LastRelativeTimeSlipline.TimeValue = prevTimeValue;
                            if (LastRelativeTimeSlipline.TimeValue != null && LastRelativeTimeSlipline.TimeValue > 0)
                            {
                                prevFormattedText = TextHelper.GetTimeHoursString(LastRelativeTimeSlipline.TimeValue.Value);
                                setSlipTimeMask(prevFormattedText);
                            }
                            return;
                        }
                        summarySlipLine.TimeValue = LastRelativeTimeSlipline.TimeValue;
                        summarySlipLine.Resolution = LastRelativeTimeSlipline.Resolution;
                        if (summarySlipLine.TimeValue.HasValue)
                        {
                            prevFormattedText = TextHelper.GetTimeHoursString(summarySlipLine.TimeValue.Value);
                        }

                        if (TimeSlipLines.LastOrDefault() != null &&
                          TimeSlipLines.Last().TimeValue > summarySlipLine.TimeValue)
                        {
                            if (System.Windows.MessageBox.Show("Die Eingegebene Zeit ist kleiner als die bisherige Eingegebenen. Soll sie einsortiert werden?",
                                "Zeit kleiner", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                TimeSlipLines.Add(summarySlipLine);
                                // Same reordering as for day times, sorted by relative value
                                // instead.
                                TimeSlipLines = new ObservableList<TimeSlipLine>(TimeSlipLines.OrderBy(t => t.TimeValue).ToList());
                                var idx = TimeSlipLines.IndexOf(summarySlipLine);
                                if (BibSlipLines.Count > idx)
                                {
                                    BibSlipLines.Move(BibSlipLines.Count - 1, idx);
                                }
                            }
                            else
                            {
                                tb_slip_relative_time.CaretIndex = tb_slip_relative_time.Text.Length;
                                return;
                            }
                        }
                        else
                        {
                            TimeSlipLines.Add(summarySlipLine);
                        }
                    }
                }
                _generateSummarySlip();
                if (!Stopwatch)
                {
                    setSlipTimeMask(prevFormattedText);
                }

                if (FlipFlopMode)
                {
                    tb_slip_bib.Focus();
                }
            }
            else if (e.Key == Key.Add || e.Key == Key.OemPlus) // Add one minute to the time if possible
            {
                e.Handled = true;
                if (UseDayTimeForSlip)
                {
                    if (LastAbsoluteTime != null)
                    {
                        // Adds one minute to the prefilled time of day. Only acts when a previous
                        // time exists.
                        this.SetValue(LastAbsoluteTimeProperty, ((TimeSpan)LastAbsoluteTime).Add(TimeSpan.FromSeconds(60)));
                        string prevFormattedText = ((TimeSpan)LastAbsoluteTime).ToString(@"hh\:mm\:ss");
                        setSlipTimeMask(prevFormattedText);
                    }
                }
                else
                {
                    if (LastRelativeTimeSlipline.TimeValue != null && LastRelativeTimeSlipline.TimeValue > 0)
                    {
                        // Adds one minute, as 60000 ms, to the prefilled relative time.
                        LastRelativeTimeSlipline.TimeValue = LastRelativeTimeSlipline.TimeValue + 60000;
                        string prevFormattedText = TextHelper.GetTimeHoursString(LastRelativeTimeSlipline.TimeValue.Value);
                        setSlipTimeMask(prevFormattedText);
                    }
                }
            }
        }

        private void setSlipTimeMask(string prevFormattedText)
        {
            // Without the mask both fields are emptied and only focus is restored.
            if (!UseMaskedText)
            {
                tb_slip_absolute_time.Text = "";
                tb_slip_relative_time.Text = "";
                if (UseDayTimeForSlip)
                {
                    tb_slip_absolute_time.Focus();
                    tb_slip_absolute_time.CaretIndex = tb_slip_absolute_time.Text.Length;
                }
                else
                {
                    tb_slip_relative_time.Focus();
                    tb_slip_relative_time.CaretIndex = tb_slip_relative_time.Text.Length;
                }
                return;
            }

            if (UseDayTimeForSlip)
            {
                if (String.IsNullOrEmpty(prevFormattedText))
                {
                    tb_slip_absolute_time.Text = "";
                    return;
                }

                // The last two characters, the seconds digits of an hh:mm:ss string, are dropped
                // so the field is prefilled with hours and minutes. The operator then types only
                // the seconds. Example: "01:23:45" becomes "01:23:".
                string toset = prevFormattedText.Substring(0, prevFormattedText.Length - 2);
                tb_slip_absolute_time.Text = toset;
                tb_slip_absolute_time.Focus();
                tb_slip_absolute_time.CaretIndex = tb_slip_absolute_time.Text.Length;
            }
            else
            {
                if (String.IsNullOrEmpty(prevFormattedText))
                {
                    tb_slip_relative_time.Text = "";
                    return;
                }

                string toset = prevFormattedText.Substring(0, prevFormattedText.Length - 2);
                tb_slip_relative_time.Text = toset;
                tb_slip_relative_time.Focus();
                tb_slip_relative_time.CaretIndex = tb_slip_relative_time.Text.Length;
            }
        }

        private void _generateSummarySlip()
        {
            // The summary has as many rows as the longer of the bib and time columns. Row i pairs
            // bib i with time i, so bibs and times are matched only by position. A missing side on
            // a row yields null bib or time values.
            int rowNum = this.BibSlipLines.Count > this.TimeSlipLines.Count ? this.BibSlipLines.Count : this.TimeSlipLines.Count;

            if (rowNum < this.SummarySlipLines.Count)
            {
                // Rows are removed from the end so the remaining indices stay aligned with the bib
                // and time lists.
                for (int i = this.SummarySlipLines.Count; i > rowNum; i--)
                {
                    this.SummarySlipLines.RemoveAt(i - 1);  // remove last element
                }
            }
            else if (rowNum > this.SummarySlipLines.Count)
            {
                for (int i = this.SummarySlipLines.Count; i < rowNum; i++)
                {
                    this.SummarySlipLines.Add(new TimeSlipLine());
                }
            }

            for (int i = 0; i < this.SummarySlipLines.Count; i++)
            {
                TimeSlipLine ssl = this.SummarySlipLines[i];

                ssl.Bib = this.BibSlipLines.ElementAtOrDefault(i) != null ? this.BibSlipLines[i].Bib : null;
                ssl.Transponder = this.BibSlipLines.ElementAtOrDefault(i) != null ? this.BibSlipLines[i].Transponder : null;


                ssl.DuplicateBibWarning = false;
                // A value counts as a duplicate when it occurs more than once among all bib lines.
                // Empty bibs are never flagged, but "*" placeholder lines are flagged once two
                // exist.
                if (this.BibSlipLines.Count(bs => !string.IsNullOrEmpty(bs.Bib) && bs.Bib == ssl.Bib) > 1)
                {
                    ssl.DuplicateBibWarning = true;
                }
                if (this.BibSlipLines.Count(bs => !string.IsNullOrEmpty(bs.Transponder) && bs.Transponder == ssl.Transponder) > 1)
                {
                    ssl.DuplicateBibWarning = true;
                }

                ssl.HeatGroup = this.CurrentHeatGroup;

                var tl = this.TimeSlipLines.ElementAtOrDefault(i);
                if (this.UseDayTimeForSlip)
                {
                    // A row without a day time, or in a heat without a start time, keeps no time
                    // from an earlier pass.
                    ssl.AbsoluteTime = tl?.AbsoluteTime;
                    ssl.TimeValue = null;
                    if (tl != null)
                    {
                        if (tl.AbsoluteTime.HasValue)
                        {
                            ssl.AbsoluteTime = tl.AbsoluteTime;
                            if (ssl.HeatGroup != null)
                            {
                                if (ssl.HeatGroup.RealStarttime.HasValue)
                                {
                                    //Round up to next millisecond.
                                    double totalms = (ssl.HeatGroup.RealStarttime.Value.Subtract(tl.AbsoluteTime.Value)).TotalMilliseconds;
                                    ssl.TimeValue = (int)System.Math.Ceiling(Math.Abs(totalms));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In net-time mode the time value, resolution and net value come straight from
                    // the time line. Rows without a time line get null and resolution 0.
                    ssl.TimeValue = tl?.TimeValue;
                    if (tl != null)
                    {
                        ssl.Resolution = tl.Resolution;
                    }
                    else
                    {
                        ssl.Resolution = 0;
                    }
                    ssl.NettoTimeValue = tl?.NettoTimeValue;
                }
            }
            // Every regeneration overwrites the slip backup file in the log folder, so the last
            // state survives a crash. A failed write is only logged.
            this.SaveSlip(System.IO.Path.Combine(this.App.LogPath, "last_runslip.csv"));
        }

        private void SlipField_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox tb)
            {
                BindingOperations.GetBindingExpression(tb, TextBox.TextProperty)?.UpdateSource();
            }
            _generateSummarySlip();
        }

        #endregion

        #region Slip control

        private void btn_BibDown_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.DataContext is TimeSlipLine tsl)
                {
                    int index = BibSlipLines.IndexOf(tsl);
                    if (index < BibSlipLines.Count - 1)
                    {
                        BibSlipLines.Move(index, index + 1);
                        _generateSummarySlip();
                    }
                }
            }
        }

        private void btn_BibUp_OnClick(object sender, RoutedEventArgs e)
        {

            if (sender is Button btn)
            {
                if (btn.DataContext is TimeSlipLine tsl)
                {
                    int index = this.BibSlipLines.IndexOf(tsl);
                    if (index > 0)
                    {
                        BibSlipLines.Move(index, index - 1);
                        _generateSummarySlip();
                    }
                }
            }
        }

        private void slip_menu_delete_click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fe)
            {
                if (fe.DataContext is TimeSlipLine tsl)
                {
                    BibSlipLines.Remove(tsl);
                    TimeSlipLines.Remove(tsl);
                    _generateSummarySlip();
                }
            }
        }

        private void slip_menu_insert_time_above_click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fe)
            {
                if (fe.DataContext is TimeSlipLine tsl)
                {
                    int index = TimeSlipLines.IndexOf(tsl);

                    if (index >= 0)
                    {
                        TimeSlipLines.Insert(index, new TimeSlipLine());
                    }
                    _generateSummarySlip();
                }
            }
        }

        private void slip_menu_insert_bib_above_click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fe)
            {
                if (fe.DataContext is TimeSlipLine tsl)
                {
                    int index = BibSlipLines.IndexOf(tsl);

                    if (index >= 0)
                    {
                        BibSlipLines.Insert(index, new TimeSlipLine());
                    }
                    _generateSummarySlip();
                }
            }
        }

        private void btn_SendSlipToHeat(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
                return;
            sendSlipToHeat(CurrentHeatGroup, this.SummarySlipLines);
        }

        private async void btn_SendSlipToAllHeats(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
                return;
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_slip_to_all_text"),
                                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_slip_to_all_caption"),
                                MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            // Sends the slip to every heat of every endurance event at calculateProtocol or later.
            // It then marks each heat's squad state as roundFinished and the heat as finished.
            foreach (var hg in this.CurrentHeatGroup.Round.Event.Competition.EnduranceEvents.SelectMany(ev => ev.Rounds).SelectMany(r => r.HeatGroups).Where(h => h.RoundSquadState >= RoundState.StartlistOfficial))
            {
                await sendSlipToHeat(hg, this.SummarySlipLines);
                hg.RoundSquadState = RoundState.Finished;
                hg.State = HeatgroupState.Finished;
            }
        }

        private async Task sendSlipToHeat(HeatGroup heat, IEnumerable<TimeSlipLine> slip)
        {

            // Only lines with a bib are matched, by bib against competitors in the heat.
            // Transponder-only lines are skipped here.
            foreach (TimeSlipLine summarySlipLine in slip.Where(ssl => !string.IsNullOrEmpty(ssl.Bib)))
            {
                var heatmatch = heat.Entries.FirstOrDefault(ee => ee.Competitor.Bib == summarySlipLine.Bib);
                if (heatmatch == null)
                {
                    continue;
                }

                if (!summarySlipLine.TimeValue.HasValue)
                {
                    continue;
                }

                // The time goes through a seconds string and back to a double, so Best.Value
                // carries the value as formatted by GetTimeSecondsString. If the string cannot be
                // parsed, Best becomes 0.
                String seconds = TextHelper.GetTimeSecondsString(summarySlipLine.TimeValue.Value, 2, 4);
                double millis = 0d;
                millis = (Double.TryParse(seconds, out millis)) ? millis : 0d;
                heatmatch.Best.Value = (millis * 1000d);
                heatmatch.Best.Resolution = 0;

                if (this.SetRankingByOrder)
                {
                    var sameTimeinSlip = slip.Where(ssl => ssl.RoundedTimeValue.HasValue && object.Equals(ssl.RoundedTimeValue, heatmatch.Best.Value)).ToList();
                    var sameTimeInHeat = sameTimeinSlip.Where(st => !string.IsNullOrEmpty(st.Bib)
                                                                    && heat.Entries.Any(he => he.Competitor.Bib == st.Bib)).ToList();
                    // Entries with the same rounded time get 0.001 added per position among the
                    // same-time slip lines whose bib is in this heat, so slip order breaks ties.
                    // Example: three equal times become value, value+0.001 and value+0.002. The
                    // first of them, or any line not in that list, adds 0 because IndexOf returns
                    // 0 or -1 times 0.001.
                    heatmatch.Best.Value += 0.001 * sameTimeInHeat.IndexOf(summarySlipLine);
                }

                var timeline = heatmatch.Timelines.FirstOrDefault(t => t.TimelineType == TimelineType.Finishtime);
                if (timeline == null)
                {
                    timeline = new norririo.competition.Timeline(heat.Serie);
                    timeline.SingleEntry = heatmatch;
                    timeline.TimelineType = TimelineType.Finishtime;
                    timeline.UpdateNavigation();

                }

                timeline.TimeValue = summarySlipLine.TimeValue.Value;
                if (summarySlipLine.AbsoluteTime.HasValue)
                {
                    // Only the time of day is kept: the date part is a fixed constant and
                    // fractional seconds are dropped.
                    timeline.AbsoluteDateTime = new DateTime(2018, 1, 1, summarySlipLine.AbsoluteTime.Value.Hours, summarySlipLine.AbsoluteTime.Value.Minutes, summarySlipLine.AbsoluteTime.Value.Seconds);
                }

                if (summarySlipLine.NettoTimeValue.HasValue)
                {
                    Timeline timelinen = heatmatch.Timelines.FirstOrDefault(t => t.TimelineType == TimelineType.NettoFinishtime);
                    if (timelinen == null)
                    {
                        timelinen = new norririo.competition.Timeline(heat.Serie);
                        timelinen.SingleEntry = heatmatch;
                        timelinen.TimelineType = TimelineType.NettoFinishtime;
                        timelinen.UpdateNavigation();
                    }
                    timelinen.TimeValue = summarySlipLine.NettoTimeValue.Value;
                }

                // Entries already in a fail state keep that state and only receive the times.
                if (!heatmatch.HasFailState())
                {
                    heatmatch.State = EntryState.Set;
                }

                heatmatch.HeatGroup.hasDirtyResults = true;
            }

            await heat.RecalcResultChangeAsync();
        }

        private async void btn_ClearCurrentHeat(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
                return;
            foreach (var ee in this.CurrentHeatGroup.Entries)
            {
                // Resets every entry of the current heat to no time and state NotValid, then
                // recalculates.
                ee.Best.Value = 0;
                var t = ee.Timelines.FirstOrDefault(tl => tl.TimelineType == TimelineType.Finishtime);
                if (t != null)
                {
                    t.TimeValue = 0;
                    t.AbsoluteDateTime = new DateTime(2018, 1, 1, 0, 0, 0);
                }

                var tn = ee.Timelines.FirstOrDefault(tl => tl.TimelineType == TimelineType.NettoFinishtime);
                if (tn != null)
                {
                    tn.TimeValue = 0;
                    tn.AbsoluteDateTime = new DateTime(2018, 1, 1, 0, 0, 0);
                }

                ee.State = EntryState.None;
                ee.HeatGroup.hasDirtyResults = true;
            }
            await this.CurrentHeatGroup.RecalcResultChangeAsync();
        }

        private void Cb_FlipFlopMode_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void Cb_UseDayTime_OnClick(object sender, RoutedEventArgs e)
        {
            _generateSummarySlip();
        }

        private string lastSlipFile = "";
        List<SlipImportField> lastImportFields = null;
        private bool lastImportIgnoreRow = false;
        private void btn_LoadSlip(object sender, RoutedEventArgs e)
        {
            var dlg = new wdSlipImporter();
            if (!string.IsNullOrEmpty(lastSlipFile) && File.Exists(lastSlipFile))
            {
                dlg.RestoreState(lastSlipFile, lastImportFields, lastImportIgnoreRow);
            }
            dlg.ShowDialog();
            lastSlipFile = dlg.CurrentFileName;
            lastImportFields = dlg.ImportDefinitions;
            lastImportIgnoreRow = dlg.IgnoreFirstRow;

            if (dlg.TimeSlipLines != null)
            {
                var slfirst = dlg.TimeSlipLines.FirstOrDefault();
                if (slfirst != null)
                {
                    // An imported file with day times and no net times switches the slip to
                    // day-time mode, which may prompt to clear existing times.
                    if (slfirst.AbsoluteTime.HasValue && slfirst.NettoTimeValue == null && !UseDayTimeForSlip)
                    {
                        this.UseDayTimeForSlip = true;
                    }
                }
            }

            var linesAvailable = new List<TimeSlipLine>();
            // One line per imported row, filled from the import index of the same row. Those lines
            // are sent to the heat directly without being added to the summary.
            var rowNum = dlg.BibLines.Count > dlg.TimeSlipLines.Count ? dlg.BibLines.Count : dlg.TimeSlipLines.Count;
            if (rowNum > linesAvailable.Count)
            {
                for (int i = linesAvailable.Count; i < rowNum; i++)
                {
                    linesAvailable.Add(new TimeSlipLine());
                }
            }


            for (int i = 0; i < linesAvailable.Count; i++)
            {
                TimeSlipLine ssl = linesAvailable[i];

                ssl.Bib = dlg.BibLines.ElementAtOrDefault(i) != null ? dlg.BibLines[i].Bib : null;
                ssl.Transponder = dlg.BibLines.ElementAtOrDefault(i) != null ? dlg.BibLines[i].Transponder : null;


                ssl.DuplicateBibWarning = false;
                if (dlg.BibLines.Count(bs => !string.IsNullOrEmpty(bs.Bib) && bs.Bib == ssl.Bib) > 1)
                {
                    ssl.DuplicateBibWarning = true;
                }
                if (dlg.BibLines.Count(bs => !string.IsNullOrEmpty(bs.Transponder) && bs.Transponder == ssl.Transponder) > 1)
                {
                    ssl.DuplicateBibWarning = true;
                }

                ssl.HeatGroup = this.CurrentHeatGroup;

                var tl = dlg.TimeSlipLines.ElementAtOrDefault(i);
                if (this.UseDayTimeForSlip)
                {
                    if (tl != null)
                    {
                        if (tl.AbsoluteTime.HasValue)
                        {
                            ssl.AbsoluteTime = tl.AbsoluteTime;
                            if (ssl.HeatGroup != null)
                            {
                                if (ssl.HeatGroup.RealStarttime.HasValue)
                                {
                                    //Round up to next millisecond.
                                    double totalms = (ssl.HeatGroup.RealStarttime.Value.Subtract(tl.AbsoluteTime.Value)).TotalMilliseconds;
                                    ssl.TimeValue = (int)System.Math.Ceiling(Math.Abs(totalms));
                                }
                            }
                        }
                    }
                }
                else
                {
                    ssl.TimeValue = tl?.TimeValue;
                    if (tl != null)
                    {
                        ssl.Resolution = tl.Resolution;
                    }
                    else
                    {
                        ssl.Resolution = 0;
                    }
                    ssl.NettoTimeValue = tl?.NettoTimeValue;
                }
            }


            sendSlipToHeat(CurrentHeatGroup, linesAvailable);
        }

        bool SaveSlip(string filename)
        {
            try
            {
                var columndata = new List<string>();
                string colInfo = "Bib;RelativeTime;AbsoluteTime";
                // The stopwatch start goes into the header only when one was set, meaning more
                // than one second past midnight.
                if (this.StopwatchStartTime.TotalSeconds > 1)
                {
                    colInfo += ";" + "Start:" + this.StopwatchStartTime.ToString(@"hh\:mm\:ss\.ff");
                }
                columndata.Add(colInfo);

                foreach (TimeSlipLine ssl in SummarySlipLines)
                {
                    string ti = "";
                    if (ssl.TimeValue.HasValue)
                    {
                        ti = TextHelper.GetTimeHoursString(ssl.TimeValue.Value);
                    }
                    string ab = "";
                    if (ssl.AbsoluteTime.HasValue)
                    {
                        ab = ssl.AbsoluteTime.Value.ToString(@"hh\:mm\:ss");
                    }
                    columndata.Add(ssl.Bib + ";" + ti + ";" + ab);
                }

                string data = columndata.ToDelimitedString(Environment.NewLine);
                // Written in the system's default ANSI code page.
                File.WriteAllText(filename, data, System.Text.Encoding.Default);
                return true;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error saving Run Slip: " + ex.ToString(), GlobalLogLevel.Debug);
                return false;
            }
        }

        private void btn_SaveSlip(object sender, RoutedEventArgs e)
        {
            var sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "CSV|*.csv";
            sfd.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file");
            sfd.CheckFileExists = false;

            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            if (!SaveSlip(sfd.FileName))
            {
                MessageBox.Show("Fehler beim Speichern: " + sfd.FileName, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file"));
                return;
            }
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file_saved"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_file"));
        }

        private void btn_ClearSlip(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Bestehende Daten löschen?", "Bereits erfasste Zeiten löschen?",
                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                BibSlipLines.Clear();
                TimeSlipLines.Clear();
            }
            _generateSummarySlip();
        }
        #endregion

        #endregion

        #region "Stop Watch"

        private void stopwatch_Callback(object sender, EventArgs e)
        {
            // Elapsed time against the wall clock, so it does not survive midnight.
            TimeSpan diff = DateTime.Now.TimeOfDay - StopwatchStartTime;
            tb_Stopwatch.Text = diff.ToString(@"hh\:mm\:ss\.f");
        }

        private void btn_ResetStopwatch_Click(object sender, RoutedEventArgs e)
        {
            TimeSpan oldStarttime = this.StopwatchStartTime;

            bool wasRunning = true;
            if (!stopwatch_timer.IsEnabled)
            {
                stopwatch_timer.Start();
                wasRunning = false;
            }
            // The new start is applied before the confirmation; declining restores the old start.
            // A stopped watch is started without asking.
            this.StopwatchStartTime = DateTime.Now.TimeOfDay;
            if (wasRunning && System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:overwrite_runningtime_text"),
                                                             LocExtension.GetLocalizedValue<string>("norririo.resources:ui:overwrite_runningtime_caption"),
                                                             MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                this.SetValue(StopwatchStartTimeProperty, oldStarttime);
                return;
            }
            if (this.CurrentHeatGroup != null)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_start_to_heat_text"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_start_to_heat_caption"),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    sendStartToHeat(CurrentHeatGroup);
                }
            }
        }

        private void btn_SendStartToHeat(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
                return;
            sendStartToHeat(CurrentHeatGroup);
        }

        private void btn_SendStartToAllHeats(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
                return;
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:set_starttime_to_all_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:set_starttime_to_all_caption"),
                MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            foreach (var hg in this.CurrentHeatGroup.Round.Event.Competition.EnduranceEvents.SelectMany(ev => ev.Rounds).SelectMany(r => r.HeatGroups).Where(h => h.RoundSquadState >= RoundState.StartlistOfficial))
            {
                sendStartToHeat(hg);
                hg.RoundSquadState = RoundState.InProgress;
                hg.State = HeatgroupState.InProgress;
            }
        }

        private void sendStartToHeat(HeatGroup heat)
        {
            // The heat start is taken from the stopwatch start, and the summary is regenerated so
            // elapsed times are recomputed from it.
            heat.RealStarttime = this.StopwatchStartTime;
            _generateSummarySlip();
        }

        private void btn_SetStopwatchStarttime_Click(object sender, RoutedEventArgs e)
        {
            TimeSpan oldStarttime = this.StopwatchStartTime;
            bool wasRunning = true;
            var dlg = new wdSetStarttime(this.StopwatchStartTime);
            dlg.Owner = this.App.MainWindow;
            dlg.ShowDialog();
            // The dialog's start time is applied immediately. On a running watch, declining the
            // confirmation restores the previous start.
            this.SetValue(StopwatchStartTimeProperty, dlg.Starttime);

            if (!stopwatch_timer.IsEnabled)
            {
                stopwatch_timer.Start();
                wasRunning = false;
            }
            if (wasRunning && System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:overwrite_runningtime_text"),
              LocExtension.GetLocalizedValue<string>("norririo.resources:ui:overwrite_runningtime_caption"),
              MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                this.SetValue(StopwatchStartTimeProperty, oldStarttime);
                return;
            }
        }

        #endregion
    }
}
