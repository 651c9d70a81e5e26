/*
 * Shows the previous, current and next result of one heat group in a technical event, keeps them
 * current, and sends graphics or a remote-control menu for it. The constructor stores the group in
 * both HG and heatGroup. It calls Refresh, which copies the three results out of HG into
 * dependency properties and then calls PublishRemote to send a content tree to GfxRemote.
 * TecReplay events make the matching grid blink, and GlobalListener change events call Refresh
 * again. Buttons and remote commands both end in app.Feed1 calls. Remote commands are matched to
 * this control by heatGroup.ObjId, which is also the id of the published content.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Helper;
using GfxRemote.Communication.MessagesFromServer;
using GfxRemote.Communication.MessagesToServer;
using WPFLocalizeExtension.Extensions;
using Content = GfxRemote.Communication.MessagesFromServer.Content;
using ContentListEntry = GfxRemote.Communication.MessagesFromServer.ContentListEntry;
using ContentList = GfxRemote.Communication.MessagesFromServer.ContentList;

namespace norririo.liveboard
{
    public partial class ucTecLiveContainer : UserControl, IDisposable
    {
        
        #region fields
        private Storyboard sbUpdate;
        /// <summary>
        /// Holds the group passed to the constructor. It is used as the remote content id when
        /// filtering commands and when removing content. Setting HG later does not change it.
        /// </summary>
        private norririo.competition.HeatGroup heatGroup;
        /// <summary>
        /// One shared animation for all grids: transparent to the yellow resource color in 500 ms,
        /// then back because of AutoReverse, so each flash lasts 1 s.
        /// </summary>
        protected ColorAnimation UpdateBlink;

        #endregion


        public App app { get; protected set; }
        /// <summary>
        /// Refresh runs before InitializeComponent, so the three result properties already hold
        /// values when the XAML content is built. HG must be non-null here, because Refresh and
        /// PublishRemote read it without checks.
        /// </summary>
        public ucTecLiveContainer(norririo.competition.HeatGroup hg)
        {
            app = Application.Current as App;
            app.TecReplay.CurrentChanged += TecReplay_CurrentChanged;
            app.TecReplay.NextChanged += TecReplay_NextChanged;
            app.TecReplay.PreviousChanged += TecReplay_PreviousChanged;

            HG = hg;
            heatGroup = hg;
            Refresh();

            GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
            InitializeComponent();

            // This runs after InitializeComponent. FindResource throws if the key is not found in
            // the control's or the application's resources.
            UpdateBlink = new ColorAnimation(
                Colors.Transparent, 
                (Color)this.FindResource("Dradetra_YellowColor"), 
                TimeSpan.FromMilliseconds(500));


            UpdateBlink.AutoReverse = true;

            // Refresh has already published once, so this call sends the same content again.
            PublishRemote();

            // This handler is detached only on the remove-button path, not in Dispose.
            if (app?.GfxRemote != null)
            {
                app.GfxRemote.CommandExecutionRequest += GfxRemote_CommandExecutionRequest;
            }
        }

        

        /// <summary>
        /// The TecReplay events are marshalled onto the dispatcher at Background priority before
        /// touching UI elements. Events for other groups are ignored. A change to the previous
        /// result flashes both its summary grid and its details grid.
        /// </summary>
        private void TecReplay_PreviousChanged(norririo.competition.HeatGroup hg)
        {
            this.Dispatcher.BeginInvoke(new Action(() => {

            if (hg != HG) return;

            VisualizeUpdate(GridPreviousResult);
            VisualizeUpdate(GridPreviousResultDetails);

            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void TecReplay_CurrentChanged(norririo.competition.HeatGroup hg)
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
            if (hg != HG) return;
            VisualizeUpdate(GridCurrentResult);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void TecReplay_NextChanged(norririo.competition.HeatGroup hg)
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
            if (hg != HG) return;
            VisualizeUpdate(GridNextResult);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Only the GlobalListener handler is detached here. ucTecLiveHandler calls this after
        /// taking the control out of its panel.
        /// </summary>
        public void Dispose()
        {
            GlobalListener.Instance.OnHeatgroupChanged -= InstanceOnOnHeatgroupChanged;
        }

        /// <summary>
        /// Raised only after the user confirms removal with Yes. The argument is this control, so
        /// the handler can remove it from its panel.
        /// </summary>
        public event Action<ucTecLiveContainer> RemoveRequest;

        /// <summary>
        /// Raised with HG by the list button, and only when HG is not null.
        /// </summary>
        public event Action<HeatGroup> RequestList;

        #region Heatgroup

        public static readonly DependencyProperty HGProperty =
            DependencyProperty.Register("HG", typeof (HeatGroup), typeof (ucTecLiveContainer), new PropertyMetadata(null));

        public HeatGroup HG
        {
            get { return (HeatGroup) GetValue(HGProperty); }
            set { SetValue(HGProperty, value); }
        }

        #endregion

        #region PreviousResult (PreResult1)
        /// <summary>
        /// Refresh fills this from HG.PreviousResult. PublishRemote reads it to build the "Last:"
        /// row. CurrentResult and NextResult below follow the same pattern for the "Current:" and
        /// "Next:" rows.
        /// </summary>
        public static readonly DependencyProperty PreviousResultProperty = DependencyProperty.Register(
            "PreviousResult", typeof (Result), typeof (ucTecLiveContainer), new PropertyMetadata(default(Result)));

        public Result PreviousResult
        {
            get { return (Result) GetValue(PreviousResultProperty); }
            set { SetValue(PreviousResultProperty, value); }
        }
        #endregion

        #region CurrentResult (PreResult1)

        public static readonly DependencyProperty CurrentResultProperty = DependencyProperty.Register(
            "CurrentResult", typeof (Result), typeof (ucTecLiveContainer), new PropertyMetadata(default(Result)));

        

        public Result CurrentResult
        {
            get { return (Result) GetValue(CurrentResultProperty); }
            set { SetValue(CurrentResultProperty, value); }
        }
        #endregion

        #region NextResult (PreResult1)

        public static readonly DependencyProperty NextResultProperty = DependencyProperty.Register(
            "NextResult", typeof (Result), typeof (ucTecLiveContainer), new PropertyMetadata(default(Result)));

        public Result NextResult
        {
            get { return (Result) GetValue(NextResultProperty); }
            set { SetValue(NextResultProperty, value); }
        }
        #endregion

        

        private string oldCurrentResultHighJumpTries;
        private string oldPreviousResultHighJumpTries;

        /// <summary>
        /// The event args name either a single Heatgroup, or, when that is null, a
        /// HeatgroupCollection. Refresh runs if HG is that group or is contained in the collection.
        /// For example, a collection of three groups that includes HG triggers one Refresh.
        /// Awaiting BeginInvoke completes when the queued action has run on the UI thread.
        /// </summary>
        private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
        {
            await Dispatcher.BeginInvoke(new Action(() => {
            if (HG == null)
            {
                return;
            }
            if (heatgroupChangedEventArgs.Heatgroup == null)
            {
                if (heatgroupChangedEventArgs.HeatgroupCollection.Contains(HG))
                {
                    Refresh();
                    return;
                }
            }
            else
            {
                if (HG == heatgroupChangedEventArgs.Heatgroup)
                {
                    Refresh();
                    return;
                }
            }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Writes through SetValue, with the same effect as the property setters. The order is
        /// next, current, previous. Notifying "ResultsListFromThis" on the previous result lets
        /// whatever observes that name re-read it. Because the remote content is rebuilt at the
        /// end, remote clients see the same three results as the control.
        /// </summary>
        private void Refresh()
        {
            SetValue(NextResultProperty, HG.NextResult);
            SetValue(CurrentResultProperty, HG.CurrentResult);
            SetValue(PreviousResultProperty, HG.PreviousResult);
            HG.PreviousResult?.Notify("ResultsListFromThis");
            
            PublishRemote();
        }

        /// <summary>
        /// A missing background gets a transparent brush, because the animation needs a brush whose
        /// Color it can drive. With SnapshotAndReplace, a new flash during a running one restarts
        /// from the current colour instead of queueing.
        /// </summary>
        public void VisualizeUpdate(Grid grid)
        {
            if (grid == null) return;

            if (grid.Background == null)
                grid.Background = new SolidColorBrush(Colors.Transparent);
            grid.Background.BeginAnimation(
                SolidColorBrush.ColorProperty, 
                UpdateBlink, 
                HandoffBehavior.SnapshotAndReplace);
        }

        private void btnList_OnClick(object sender, RoutedEventArgs e)
        {
            if (HG == null)
                return;
            RequestList?.Invoke(HG);
        }

        /// <summary>
        /// Continues only if the localized confirmation, formatted with HG.FullInfoName, returns
        /// Yes. After RemoveRequest, the control stops listening to remote commands and withdraws
        /// its content, using the same id that PublishRemote used.
        /// </summary>
        private void btnRemove_OnClick(object sender, RoutedEventArgs e)
        {
            if(MessageBox.Show(
                    string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:libo_remove_liveHG_text", (IValueConverter)null, null), HG.FullInfoName),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:libo_remove_liveHG_caption", (IValueConverter)null, null),
                    MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            
            RemoveRequest?.Invoke(this);

            

            if ((app?.GfxRemote) != null)
            {
                app.GfxRemote.CommandExecutionRequest -= GfxRemote_CommandExecutionRequest;
                app.GfxRemote.RemoveContent(heatGroup.ObjId.ToString());
            }
            
        }

        /// <summary>
        /// The button's DataContext is either a Result, which is wrapped as after-try data, or
        /// ready-made AthleteTechnicalData. The second kind is shown only if it is not marked
        /// before-try.
        /// </summary>
        private void btnAfterTry_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement s))
                return;

            Result resTag = s.DataContext as Result;
            if (resTag != null)
            {
                if (resTag == null) return;

                var data = new InsertData.AthleteTechnicalData(resTag, false /*not before try*/);
                app.Feed1.ShowAfterTry(data);
            }
            else
            {
                InsertData.AthleteTechnicalData iData = s.DataContext as InsertData.AthleteTechnicalData;
                if (iData != null)
                {
                    if (iData.IsBeforeTry)
                        return;

                    app.Feed1.ShowAfterTry(iData);
                }
            }
        }

        /// <summary>
        /// For a Result context, a Tag of "After" sets the after flag passed to ShowBeforeTry. For
        /// an AthleteTechnicalData context, the flag stays false and the data must be marked
        /// before-try. Any other DataContext does nothing.
        /// </summary>
        private void btnBeforeTry_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement btn))
                return;

            bool after = false;
            InsertData.AthleteTechnicalData idata = null;

            Result resTag = btn.DataContext as Result;
            if (resTag != null)
            {
                if (resTag == null) return;
                if (btn.Tag != null && btn.Tag.ToString() == "After")
                {
                    after = true;
                }
                idata = new InsertData.AthleteTechnicalData(resTag, true);
            }
            else
            {
                InsertData.AthleteTechnicalData iData = btn.DataContext as InsertData.AthleteTechnicalData;
                if (iData != null)
                {
                    idata = iData;
                    if (!idata.IsBeforeTry)
                        return;
                }
            }
            if (idata == null) return;

            app.Feed1.ShowBeforeTry(idata, after);
        }

        /// <summary>
        /// Works with either a Result or an AthleteTechnicalData DataContext. It needs an Entry to
        /// show a name, and otherwise does nothing.
        /// </summary>
        private void btnName_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button btn))
                return;

            Result resTag = btn.DataContext as Result;
            if (resTag != null)
            {
                if (resTag?.Entry == null)
                    return;

                app.Feed1.ShowName(resTag.Entry);
            }
            else
            {
                InsertData.AthleteTechnicalData iData = btn.DataContext as InsertData.AthleteTechnicalData;
                if (iData != null)
                {
                    if (iData.Result?.Entry == null)
                        return;

                    app.Feed1.ShowName(iData.Result.Entry);
                }
            }
        }

        /// <summary>
        /// Same lookup as btnName_OnClick, but calls ShowNameEntry with false.
        /// </summary>
        private void btnNameInfos_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button btn))
                return;

            Result resTag = btn.DataContext as Result;
            if (resTag != null)
            {
                if (resTag?.Entry == null) return;

                app.Feed1.ShowNameEntry(resTag.Entry, false);
                
            }
            else
            {
                InsertData.AthleteTechnicalData iData = btn.DataContext as InsertData.AthleteTechnicalData;
                if (iData != null)
                {
                    if (iData.Result?.Entry == null)
                        return;

                    app.Feed1.ShowNameEntry(iData.Result.Entry, false);
                }
            }
        }

        

        /// <summary>
        /// These names go into CommandDefinition.Name in PublishRemote and are compared in
        /// GfxRemote_CommandExecutionRequest, so both sides must use the same constant. The start
        /// list and results list ids are equal to their command names.
        /// </summary>
        public const string RemoteCommandStartList = "StartList";
        public const string RemoteListIdStartList = RemoteCommandStartList;

        public const string RemoteCommandResults = "Results";
        public const string RemoteListIdResults = RemoteCommandResults;

        public const string RemoteCommandNamePosition = "NamePosition";
        public const string RemoteCommandNameResult = "NameResult";

        public const string RemoteCommandBeforeTry = "BeforeTry";
        public const string RemoteCommandAfterTry = "AfterTry";

        public const string RemoteListIdLive = "Live";

        /// <summary>
        /// Builds one Content, identified by HG.ObjId, with up to three lists. Live has a header
        /// row plus Next, Current and Last rows. Start List holds the ordered visible entries.
        /// Results holds the ranking. Each row's PrimaryCommand carries the content id and the
        /// ObjId of a result or entry as Parameter, and the command handler resolves that id back
        /// to an object.
        /// </summary>
        public void PublishRemote()
        {
            string contentId = HG.ObjId.ToString();
            ContentListEntry entry;

            var content = new Content()
            {
                DisplayName = HG.Round.Event.NameWithInfo + " - " + HG.Name,
                Id = contentId,
                Code = HG.Round.Event.InternationalShort,
            };

            var live = new ContentList { Id = RemoteListIdLive, DisplayName=RemoteListIdLive };
            content.Lists.Add(live);

            entry = new ContentListEntry();
            // The header row comes first, with the group's multi-line info name, or "NO Group".
            entry.Infos.Add(HG?.FullInfoNameLined ?? "NO Group");
            live.Entries.Add(entry);

            if (HG != null)
            {
                entry = new ContentListEntry();
                entry.Infos.Add("Next:");
                // The row is added even with no next result, keeping only the "Next:" label. This
                // way Live always lists header, Next, Current and Last in that order. A filled row
                // reads label, bib, name, nation, next try height.
                if (NextResult != null)
                {
                    entry.Infos.Add(NextResult.Entry.Competitor?.Bib);
                    entry.Infos.Add(NextResult.Entry.Competitor?.Name);
                    entry.Infos.Add(NextResult.Entry.Competitor?.Nation);
                    entry.Infos.Add(NextResult.NextTryHeight);
                    entry.PrimaryCommand = new CommandDefinition()
                    {
                        ContentId = contentId,
                        Name = RemoteCommandBeforeTry,
                        Parameter = NextResult.ObjId.ToString(),
                        DisplayName = "Pre Try",
                    };
                }
                live.Entries.Add(entry);

                entry = new ContentListEntry();
                entry.Infos.Add("Current:");
                if (CurrentResult != null)
                {
                    entry.Infos.Add(CurrentResult.Entry.Competitor?.Bib);
                    entry.Infos.Add(CurrentResult.Entry.Competitor?.Name);
                    entry.Infos.Add(CurrentResult.Entry.Competitor?.Nation);
                    entry.Infos.Add(CurrentResult.NextTryHeight);
                    entry.PrimaryCommand = new CommandDefinition()
                    {
                        ContentId = contentId,
                        Name = RemoteCommandBeforeTry,
                        Parameter = CurrentResult.ObjId.ToString(),
                        DisplayName = "Pre Try",
                    };
                }
                live.Entries.Add(entry);

                entry = new ContentListEntry();
                entry.Infos.Add("Last:");
                if (PreviousResult != null)
                {
                    entry.Infos.Add(PreviousResult.Entry.Competitor?.Bib);
                    entry.Infos.Add(PreviousResult.Entry.Competitor?.Name);
                    entry.Infos.Add(PreviousResult.Entry.Competitor?.Nation);
                    entry.Infos.Add(PreviousResult.NextTryHeight);
                    // Only the Last row offers AfterTry. Next and Current offer BeforeTry with the
                    // result id.
                    entry.PrimaryCommand = new CommandDefinition()
                    {
                        ContentId = contentId,
                        Name = RemoteCommandAfterTry,
                        Parameter = PreviousResult.ObjId.ToString(),
                        DisplayName = "After Try",
                    };
                }
                live.Entries.Add(entry);

                

                var startlist = new ContentList { Id = RemoteListIdStartList, DisplayName = "Start List" };
                startlist.PrimaryCommand = new CommandDefinition { ContentId = contentId, Name = RemoteCommandStartList, DisplayName = "Start List" };
                
                content.Lists.Add(startlist);

                // Uses the same ordering arguments as the StartList command handler, so the menu
                // matches the graphic it triggers. Parameters here are entry ids, which
                // NamePosition looks up in HG.Entries.
                foreach (var singleEntry in HG.GetOrderedEntries(alsoInvisible: false, alsoScored: false))
                {
                    entry = new ContentListEntry();
                    entry.Infos.Add(singleEntry.PositionForDisplay);
                    entry.Infos.Add(singleEntry.Competitor?.Bib);
                    entry.Infos.Add(singleEntry.Competitor?.Name);
                    entry.Infos.Add(singleEntry.Competitor?.Nation);
                    entry.PrimaryCommand = new CommandDefinition
                    {
                        ContentId = contentId,
                        Name = RemoteCommandNamePosition,
                        Parameter = singleEntry.ObjId.ToString(),
                        DisplayName = "Name Pos.",
                    };

                    startlist.Entries.Add(entry);
                }


                var results = new ContentList { Id = RemoteListIdResults, DisplayName = RemoteCommandResults };
                results.PrimaryCommand = new CommandDefinition { ContentId = contentId, Name = RemoteCommandResults, DisplayName = RemoteCommandResults };
                content.Lists.Add(results);

                // Uses the same ranking arguments as the Results command handler. Each row is
                // rank, bib, name, nation and the value from DisplayHelper.
                foreach (var singleEntry in HG.GetRanking(alsoDnsCasted: true, alsoScored: false))
                {
                    entry = new ContentListEntry();
                    // A null Grouprank is shown as "-".
                    entry.Infos.Add($"{singleEntry.Grouprank?.ToString() ?? "-"}"); entry.Infos.Add(singleEntry.Competitor?.Bib);
                    entry.Infos.Add(singleEntry.Competitor?.Name);
                    entry.Infos.Add(singleEntry.Competitor?.Nation);
                    entry.Infos.Add(DisplayHelper.GetValue(singleEntry));
                    
                    entry.PrimaryCommand = new CommandDefinition
                    {
                        ContentId = contentId,
                        Name = RemoteCommandNameResult,
                        Parameter = singleEntry.ObjId.ToString(),
                        DisplayName = "Name Res.",
                    };

                    results.Entries.Add(entry);
                }

            }

            // Nothing is sent when there is no GfxRemote connection.
            app?.GfxRemote?.PublishContent(content);
        }

        /// <summary>
        /// Commands for other content ids are dropped before any dispatching. The comparison uses
        /// heatGroup, the id this control published under. The work then runs on the UI thread at
        /// Background priority. Command names not listed below are ignored.
        /// </summary>
        private void GfxRemote_CommandExecutionRequest(ExecuteCommand command)
        {
            if (command == null) return;
            if (command.ContentId != heatGroup.ObjId.ToString()) return;

            this.Dispatcher.BeginInvoke(new Action(() => {

            #region RemoteCommandBeforeTry
            if (command.Name == RemoteCommandBeforeTry)
            {
                if (HG != null)
                {
                    // An empty parameter does nothing, because item commands always carry the
                    // ObjId of a result.
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                    }
                    else
                    {
                        // Searches the results of every entry in the group, and the first result
                        // whose ObjId text equals the parameter wins. If nothing matches, nothing
                        // is shown.
                        var result = HG.Entries.SelectMany(e => e.Results).FirstOrDefault(r =>
                            r.ObjId.ToString() == command.Parameter);

                        if (result != null)
                        {
                            var itd = new InsertData.AthleteTechnicalData(result, true);
                            app?.Feed1?.ShowBeforeTry(itd, false);
                        }
                    }
                }
            }
            #endregion
            #region RemoteCommandAfterTry
            else if (command.Name == RemoteCommandAfterTry)
            {
                if (HG != null)
                {
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                    }
                    else
                    {
                        var result = HG.Entries.SelectMany(e => e.Results).FirstOrDefault(r =>
                            r.ObjId.ToString() == command.Parameter);

                        if (result != null)
                        {
                            var itd = new InsertData.AthleteTechnicalData(result, false);
                            app?.Feed1?.ShowAfterTry(itd);
                        }
                    }
                }
            }
            #endregion
            
            #region RemoteCommandStartList
            else if (command.Name == RemoteCommandStartList)
            {
                if (HG != null)
                {
                    // List-level commands are published without a Parameter, so they act only when
                    // it is empty.
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                        // Builds the start list from the same ordered entries that PublishRemote
                        // listed.
                        app?.Feed1?.ShowStartlist(app.CreateLiveBoardDtoFactory().CreateStartList(
                            HG, 
                            HG.GetOrderedEntries(alsoInvisible: false, alsoScored: false)));
                    }
                }
            }
            #endregion
            
            #region RemoteCommandResults
            else if (command.Name == RemoteCommandResults)
            {
                if (HG != null)
                {
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                        // The ranking is turned into a list before it is handed to the factory.
                        app?.Feed1?.ShowHeatResults(app.CreateLiveBoardDtoFactory().CreateHeatResults(
                            HG, 
                            HG.GetRanking(alsoDnsCasted: true, alsoScored: false).ToList()));
                    }
                }
            }
            #endregion

            #region RemoteCommandNamePosition
            else if (command.Name == RemoteCommandNamePosition)
            {
                if (HG != null)
                {
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                    }
                    else
                    {
                        // Parameters for name commands are entry ids, so only HG.Entries is
                        // searched, not the results.
                        var result = HG.Entries.FirstOrDefault(r =>
                            r.ObjId.ToString() == command.Parameter);

                        if (result != null)
                        {
                            app?.Feed1?.ShowNameEntry(result, false);
                        }
                    }
                }
            }
            #endregion
            #region RemoteCommandNameResult
            else if (command.Name == RemoteCommandNameResult)
            {
                if (HG != null)
                {
                    if (string.IsNullOrWhiteSpace(command.Parameter))
                    {
                    }
                    else
                    {
                        var result = HG.Entries.FirstOrDefault(r =>
                            r.ObjId.ToString() == command.Parameter);

                        if (result != null)
                        {
                            // The matched entry is passed to ShowResult instead of ShowNameEntry.
                            app?.Feed1?.ShowResult(result);
                        }
                    }
                }
            }
            #endregion
            
            }), System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
