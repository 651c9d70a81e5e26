/*
 * Shows the filtered schedule items of the current competition as a pivot grid. Each row is one
 * distinct start time and each column is one distinct class, and each cell holds the items at that
 * time whose event includes that class. BuildPivot takes the items from the application's schedule
 * provider and keeps those that pass Filter, which checks the current day, class or category,
 * squad and discipline. The grid is rebuilt on load, on a day change, on a filter change, and when
 * a class name or a round time changes. Double-click and context-menu handlers open start list or
 * result editing, event settings, printing, or set a round's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using Class = norririo.competition.Class;
using Control = System.Windows.Controls.Control;

namespace norririo.UI
{
    public partial class ucPivotSchedule : ucNorririoBase
    {
        #region Properties

        /// <summary>
        /// Taken from Application.Current with an as cast. The constructor then casts the same
        /// object to INotifyPropertyChanged and subscribes, so the application object is expected
        /// to implement both interfaces.
        /// </summary>
        public IScheduleProviderHost ScheduleProviderHost { get; protected set; }

        /// <summary>
        /// Passed to UiPrintHelper.OpenPrint by the print menu handler.
        /// </summary>
        public IPrintHost PrintHost { get; protected set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The hosts are resolved from the application object before the XAML is initialized. Day
        /// and competition changes on the schedule host then reach
        /// ScheduleProviderHost_PropertyChanged.
        /// </summary>
        public ucPivotSchedule() :
            base()
        {
            ScheduleProviderHost = Application.Current as IScheduleProviderHost;

            PrintHost = Application.Current as IPrintHost;

            this.InitializeComponent();

            ((INotifyPropertyChanged)ScheduleProviderHost).PropertyChanged += ScheduleProviderHost_PropertyChanged;
        }

        /// <summary>
        /// Clicks whose original source is a TextBoxView are ignored. Otherwise the element's
        /// RoundItem decides the target: states up to and including StartlistOfficial open the
        /// start list editor, and any later state opens result entry. This relies on the declared
        /// order of RoundState.
        /// </summary>
        private void DgSchedule_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement fe && fe.GetType().Name != "TextBoxView"  )
            {
                if (fe.DataContext is RoundItem roundItem)
                {
                    if (roundItem.State <= RoundState.StartlistOfficial)
                    {
                        EditStartlists(roundItem);
                    }
                    else
                    {
                        //Results
                        EditResults(roundItem);
                        return;
                    }
                }
               
            }

        }

        #endregion

        #region Events

        #region Own UI

        /// <summary>
        /// A CurrentDay change rebuilds the grid with its columns. A competition change only moves
        /// the tracking to the new Serie and does not rebuild by itself.
        /// </summary>
        private void ScheduleProviderHost_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentDay")
            {
                this.BuildPivot();
            }

            if (e.PropertyName == "CurrentCompetition" &&
                this.ScheduleProviderHost.CurrentCompetition != null &&
                this.serie != this.ScheduleProviderHost.CurrentCompetition.Serie)
            {
                // Tracking on the old serie's Classes and Rounds is removed before switching, so
                // changes in a previous competition no longer trigger rebuilds.
                if (this.serie != null)
                {
                    this.serie.Classes.delproptrack();
                    this.serie.Classes.PropertyOfCollectionChanged -= Classes_PropertyOfCollectionChanged;

                    this.serie.Rounds.delproptrack();
                    this.serie.Rounds.PropertyOfCollectionChanged -= Rounds_PropertyOfCollectionChanged;
                }

                this.serie = this.ScheduleProviderHost.CurrentCompetition.Serie;

                // Guarded because a competition may have no Serie, in which case nothing is
                // tracked until a later change.
                if (this.serie != null)
                {
                    this.serie.Classes.setupproptrack();
                    this.serie.Classes.PropertyOfCollectionChanged += Classes_PropertyOfCollectionChanged;

                    this.serie.Rounds.setupproptrack();
                    this.serie.Rounds.PropertyOfCollectionChanged += Rounds_PropertyOfCollectionChanged;
                }
            }
        }

        /// <summary>
        /// The Serie whose Classes and Rounds are being tracked; null until a competition with a
        /// Serie is set.
        /// </summary>
        Serie serie;
        /// <summary>
        /// Column headers show class names, so a Name change rebuilds the columns as well as the
        /// rows.
        /// </summary>
        private void Classes_PropertyOfCollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                this.BuildPivot();
            }
        }

        /// <summary>
        /// A time change only affects rows, so BuildPivot(false) keeps the existing columns and
        /// rebuilds the rows.
        /// </summary>
        private void Rounds_PropertyOfCollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Time")
            {
                this.BuildPivot(false);
            }
        }

        /// <summary>
        /// BuildPivot returns early until the control is loaded and visible, so this is where the
        /// first build happens.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            this.BuildPivot();
        }

        /// <summary>
        /// Endurance events go to the endurance execution view and all others to the execution
        /// view. The item chosen there matches this round (and, for non-endurance, the squad when
        /// one is set), falling back to the first item. The display switch happens even when the
        /// target view is null. Any exception is logged rather than thrown.
        /// </summary>
        private void EditResults(RoundItem si)
        {
            if (this.App == null)
            {
                return;
            }

            try
            {
                if (si == null)
                {
                    return;
                }

                norririo.competition.Round r = si.Round;
                if (EventTypeHelper.isEndurance(r.Event.Type))
                {
                    norririo.UI.EnduranceExecution.ucEnduranceExecution ce = this.App.wdMain.ucEnduranceExecution;

                    if (ce != null)
                    {
                        // The match is searched after Event is set. If nothing matches, the first
                        // item is used, and RoundItem becomes null when the source is empty.
                        ce.ucerss.cmbEvent.ResetFilter();

                        ce.ucerss.Event = r.Event;
                        RoundItem rs = ce.ucerss.RoundItemsSource.FirstOrDefault(rs1 => rs1.Round == r);
                        if (rs == null)
                        {
                            rs = ce.ucerss.RoundItemsSource.FirstOrDefault();
                        }

                        ce.ucerss.RoundItem = rs;
                    }

                    this.App.wdMain.ForceDisplaySwitch(typeof(norririo.UI.EnduranceExecution.ucEnduranceExecution));
                }
                else
                {
                    // For a null squad, only the round is matched; otherwise both round and squad
                    // must match.
                    norririo.competition.SquadStart sq = si.Squad;

                    norririo.UI.Execution.ucExecution c = this.App.wdMain.ucExecution;

                    if (c != null)
                    {
                        c.ucerss.cmbEvent.ResetFilter();

                        c.ucerss.Event = r.Event;
                        RoundItem rs;
                        if (sq != null)
                        {
                            rs = c.ucerss.RoundItemsSource.FirstOrDefault(rs1 => rs1.Round == r && rs1.Squad == sq);
                        }
                        else
                        {
                            rs = c.ucerss.RoundItemsSource.FirstOrDefault(rs1 => rs1.Round == r);
                        }

                        if (rs == null)
                        {
                            rs = c.ucerss.RoundItemsSource.FirstOrDefault();
                        }

                        c.ucerss.RoundItem = rs;
                    }

                    this.App.wdMain.ForceDisplaySwitch(typeof(norririo.UI.Execution.ucExecution));
                }
            }
            catch (Exception ez)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ez.ToString(), GlobalLogLevel.Error);
            }
        }


        /// <summary>
        /// Context menus hand over the item through DataContext. A ScheduleItem that is not a
        /// RoundItem becomes null through the as cast, and EditResults then returns without acting.
        /// </summary>
        private void mnu_edit_results_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;
                if (si == null)
                {
                    return;
                }

                EditResults(si as RoundItem);


            }
            catch (Exception ze)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ze.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// The menu item's Tag holds the PrintSelection, and items that are not RoundItems are
        /// ignored.
        /// </summary>
        private async void mnu_Print_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;
            RoundItem si = element.DataContext as RoundItem;
            if (si == null)
            {
                return;
            }

            norririo.UI.Printing.PrintSelection ps = (norririo.UI.Printing.PrintSelection)element.Tag;

            norririo.UI.Printing.UiPrintHelper.OpenPrint(this.PrintHost, si, ps);
        }

        /// <summary>
        /// The dialog depends on the event type, checked in order: endurance, then KiLa single
        /// event, then the standard settings. The database is saved after the dialog closes,
        /// whatever the user did there. The event, its intermediate times and each round's network
        /// data are then broadcast, and the schedule items are refreshed.
        /// </summary>
        private void mnu_edit_event_settings_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;
                if (si == null)
                {
                    return;
                }

                if (si.Round == null)
                {
                    return;
                }

                norririo.competition.Event ev = si.Round.Event;
                if (ev == null)
                {
                    return;
                }

                if (EventTypeHelper.isEndurance(ev.Type))
                {
                    new wdEnduranceEventSettings(ev)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                }
                else if (ev.IsKiLaSingleEvent)
                {
                    new norririo.UI.Competition_Setup.KiLa.wdKiLaSingleEventSettings(ev)
                    {
                        Owner = App.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                }
                else
                {
                    new wdEventSettings(ev)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                }
                DatabaseHost.DataBase.SaveChanges();

                // AddIfNotExists keeps round data that is already in the list from being added
                // twice.
                ObservableList<EntityBase> el = new ObservableList<EntityBase>();
                el.Add(ev);
                el.Add(ev.IntermediateTimes);

                foreach (var rr in ev.Rounds)
                {
                    el.AddIfNotExists(rr.GetRoundDataForNetwork()
                    );
                }

                GlobalListener.Instance.NotifyNetwork("this", el);

                ScheduleProviderHost.ScheduleProvider.SetSchedulerItems(false);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// The Tag of the clicked menu item carries the RoundState to set. The state is set on the
        /// item first. Network data, scoped to the item's timeslot and squad, is sent only when the
        /// item has a Round, so items without one change state only locally.
        /// </summary>
        private async void mnuSetRoundState_OnClick(object sender, RoutedEventArgs e)
        {
            ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;
            if (si == null)
            {
                return;
            }

            RoundState state = (RoundState)((System.Windows.Controls.MenuItem)sender).Tag;

            si.State = state;
            if (si.Round != null)
            {
                await NetworkApp.SendDataAsync(si.Round.GetRoundDataForNetwork(null, si.Timeslot, si.Squad)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same pattern as the results menu: anything other than a RoundItem reaches EditStartlists
        /// as null and is ignored.
        /// </summary>
        private void mnu_edit_startlist_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;
                if (si == null)
                {
                    return;
                }
               
                EditStartlists(si as RoundItem);
               


            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }

        }

        /// <summary>
        /// Unlike EditResults, all event types go to the one start list view. The item there is
        /// chosen by round and squad, or by round alone when there is no squad, falling back to the
        /// first item. Exceptions are logged.
        /// </summary>
        private void EditStartlists(RoundItem si)
        {
            if (this.App == null)
            {
                return;
            }
            try
            {
                if (si == null)
                {
                    return;
                }

                norririo.competition.Round r = si.Round;
                norririo.competition.SquadStart sq = si.Squad;

                ucStartlist c = this.App.wdMain.ucStartlist;

                if (c != null)
                {
                    c.ucerss.cmbEvent.ResetFilter();

                    c.ucerss.Event = r.Event;
                    RoundItem rs;
                    if (sq != null)
                    {
                        rs = c.ucerss.RoundItemsSource.FirstOrDefault(rs1 => rs1.Round == r && rs1.Squad == sq);
                    }
                    else
                    {
                        rs = c.ucerss.RoundItemsSource.FirstOrDefault(rs1 => rs1.Round == r);
                    }

                    if (rs == null)
                    {
                        rs = c.ucerss.RoundItemsSource.FirstOrDefault();
                    }

                    c.ucerss.RoundItem = rs;

                }

                this.App.wdMain.ForceDisplaySwitch(typeof(ucStartlist));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The three filter properties below are dependency properties so that XAML can bind them.
        /// A null value turns each filter off.
        /// </summary>
        public string DisciplineFilter
        {
            get { return (string)GetValue(DisciplineFilterProperty); }
            set { SetValue(DisciplineFilterProperty, value); }
        }

        public SquadItem SquadFilter
        {
            get { return (SquadItem)GetValue(SquadFilterProperty); }
            set { SetValue(SquadFilterProperty, value); }
        }

        public CategoryClass CatClassFilter
        {
            get { return (CategoryClass)GetValue(CatClassFilterProperty); }
            set { SetValue(CatClassFilterProperty, value); }
        }


        #endregion

        #region Dependencies

        public static readonly DependencyProperty DisciplineFilterProperty = DependencyProperty.Register("DisciplineFilter", typeof(string), typeof(ucPivotSchedule), new FrameworkPropertyMetadata((string)null, DisciplineFilterChanged));

        public static readonly DependencyProperty CatClassFilterProperty = DependencyProperty.Register("CatClassFilter", typeof(CategoryClass), typeof(ucPivotSchedule), new FrameworkPropertyMetadata((CategoryClass)null, CatClassFilterChanged));

        public static readonly DependencyProperty SquadFilterProperty = DependencyProperty.Register("SquadFilter", typeof(SquadItem), typeof(ucPivotSchedule), new FrameworkPropertyMetadata((SquadItem)null, SquadFilterChanged));

        /// <summary>
        /// Each change callback assigns Filter to the provider's default view and rebuilds.
        /// BuildPivot calls Filter directly on SchedulerItems, so the grid follows the current
        /// filter values either way.
        /// </summary>
        private static void SquadFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucPivotSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter =
                ((ucPivotSchedule)d).Filter;
            ((ucPivotSchedule)d).BuildPivot();
        }

        private static void DisciplineFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((ucPivotSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter =
                ((ucPivotSchedule)d).Filter;

            ((ucPivotSchedule)d).BuildPivot();
        }

        private static void CatClassFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((ucPivotSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter =
                ((ucPivotSchedule)d).Filter;

            ((ucPivotSchedule)d).BuildPivot();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Returns true only when the item passes every active filter, and non-ScheduleItems always
        /// fail. A CurrentDay at DateTime.MinValue means no day is selected, so every date passes.
        /// Otherwise only the calendar dates are compared: an item at 14:30 on the selected day
        /// passes even though CurrentDay carries its own time.
        /// </summary>
        bool Filter(object o)
        {
            ScheduleItem si = o as ScheduleItem;

            if (si == null)
            {
                return false;
            }

            if (ScheduleProviderHost.CurrentDay > DateTime.MinValue.Date)
            {
                if (si.Date.Date != ScheduleProviderHost.CurrentDay.Date)
                {
                    return false;
                }
            }

            // A class filter passes rounds whose Classes contain that class, so a round shared by
            // several classes passes for any of them.
            if (this.CatClassFilter != null)
            {
                if (CatClassFilter.isClass)
                {
                    if (si.Round == null || si.Round.Classes == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (!(si.Round.Classes.Contains(CatClassFilter.cls)))
                        {
                            return false;
                        }
                    }

                }
                else if (CatClassFilter.isCategory)
                {
                    // A category filter passes only rounds whose classes are exactly the
                    // category's classes, compared after sorting by Short, so order does not
                    // matter; one class more or less fails. As for a class filter, an item
                    // without Round or Round.Classes does not pass.
                    if (si.Round == null || si.Round.Classes == null)
                    {
                        return false;
                    }

                    if (!CatClassFilter.cat.Classes.OrderBy(s => s.Short).SequenceEqual(si.Round.Classes.OrderBy(t => t.Short)))
                    {
                        return false;
                    }
                }
            }



            // A null filter or an IsAll entry passes every squad. Otherwise an item's Squad must
            // equal the selected one, so an item without a squad fails.
            if (SquadFilter != null && !SquadFilter.IsAll)
            {
                if (si.Squad != SquadFilter.Squad)
                {
                    return false;
                }
            }

            // "All" is recognised by the localized text, so the bound value must be the string for
            // the current UI language. Any other value must equal the event's Discipline exactly.
            if (DisciplineFilter != null && DisciplineFilter != LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all"))
            {
                if (si.Round == null || si.Round.Event == null)
                {
                    return false;
                }

                if (si.Round.Event.Discipline != DisciplineFilter)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Classes come from each item's Event.Classes, not Round.Classes, and are deduplicated by
        /// default equality and sorted by Order. Every item must therefore have a Round and an
        /// Event. A null or empty list gives no class columns.
        /// </summary>
        private List<Class> GetDistinctClasses(List<ScheduleItem> rounds)
        {
            if (rounds == null || !rounds.Any())
            {
                return new List<Class>();
            }

            return rounds.SelectMany(r => r.Round.Event.Classes).DistinctBy(d => d).OrderBy(c => c.Order).ToList();

        }

        /// <summary>
        /// Start times are deduplicated and sorted by ticks. For example, 09:00, 10:30 and 09:00
        /// give the rows 09:00 and 10:30.
        /// </summary>
        private List<TimeSpan> GetDistinctTimes(List<ScheduleItem> rounds)
        {
            if (rounds == null || !rounds.Any())
            {
                return new List<TimeSpan>();
            }
            return rounds.Select(r => r.StartTime).DistinctBy(t => t.Ticks).OrderBy(t => t.Ticks).ToList();
        }

        /// <summary>
        /// Does nothing while the control is not loaded or not visible. buildCols false keeps the
        /// current columns. That only fits changes that leave the set and order of classes
        /// unchanged, because each row's Data index must line up with a column.
        /// </summary>
        void BuildPivot(bool buildCols = true)
        {
            if (!IsLoaded)
            {
                return;
            }
            if (!IsVisible)
            {
                return;
            }

            if (buildCols)
            {
                //always before adding new columns
                this.dgPivot.Columns.Clear();
            }

            // Act 1 Initial Data Collection

            List<ScheduleItem> rounds = ScheduleProviderHost.ScheduleProvider.SchedulerItems.Where(s => this.Filter(s)).ToList();


            // Both axes are derived from the same filtered list, so every row and column has at
            // least one item somewhere.
            List<Class> classes = this.GetDistinctClasses(rounds);
            List<TimeSpan> timeslots = this.GetDistinctTimes(rounds);
            // Act 2 - We have to build the columns only once then fill the Rows
            //         On filter changes col needs to be rebuilt


            // Act 3 - Building the rows


            List<PivotItem> pivot = new List<PivotItem>();
            // Data[k] in each row belongs to classes[k]. With classes A, B and times 09:00, 10:00,
            // there are two rows of two lists each. Data[1] of the 10:00 row holds the 10:00 items
            // whose event includes B.
            foreach (TimeSpan t in timeslots)
            {


                PivotItem r = new PivotItem
                {
                    Time = t
                };
                foreach (Class c in classes)
                {
                    // A cell can be an empty list. An item whose event has several classes appears
                    // in several columns of the same row.
                    var classRounds = rounds.Where(rr => rr.StartTime == t && rr.Round.Event.Classes.Any(cl => cl == c)).ToList();

                    r.Data.Add(classRounds);
                }

                pivot.Add(r);
            }


            // Act 4 - Fill the Data and Define DataTemplates for non-text columns
            if (buildCols)
            {
                // The time column comes first, so class k sits in grid column k+1 but binds to
                // Data[k].
                var fromDataPivotColumn = new CustomBoundColumn()
                {
                    Header = "Time",
                    CanUserSort = false,
                    CanUserReorder = false,
                    CanUserResize = false,
                    Width = new DataGridLength(50, DataGridLengthUnitType.Pixel),
                    Binding = new Binding("Time"),
                    TemplateName = "timetemplate"
                };

                dgPivot.Columns.Add(fromDataPivotColumn);
                // i counts class columns in the same order as classes, so each Binding path points
                // at the matching cell list.
                int i = 0;
                foreach (Class c in classes)
                {
                    var classPivotColumn = new CustomBoundColumn()
                    {
                        MinWidth = 70,
                        CanUserSort = false,
                        CanUserReorder = false,
                        CanUserResize = false,
                        Header = c.Name,
                        Binding = new Binding("Data[" + i + "]"),
                        TemplateName = "roundtemplate"
                    };

                    dgPivot.Columns.Add(classPivotColumn);
                    i++;
                }
            }

            // A new list replaces all rows, including in the buildCols false case, where only the
            // columns are kept.
            dgPivot.ItemsSource = pivot;
        }

        #endregion
    }
}
