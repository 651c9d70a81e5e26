/*
 * Connects the local competition's heat groups with a remote SignalR hub and shows the heats that
 * take part. Ticking cb_ActivateBrivaTo connects and registers seven hub handlers. Each handler
 * moves its work onto the UI dispatcher, deserializes the JSON payload with Newtonsoft.Json, finds
 * the matching heat group or entry by id, updates its state and pushes it on to the local network.
 * Unticking disposes those subscriptions and disconnects. The heat list view is rebound whenever
 * App reports a new CurrentCompetition, and FilterHeatList filters it. Buttons send requests to
 * the hub: fetch heat infos, broadcast an operator message, or clear the server cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop.Utilities;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using norririo.resources.Annotations;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition;
using norririo.competition.SelleLixLink;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;
using Binding = System.Windows.Data.Binding;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucBrivaTo.xaml
    /// </summary>
    public partial class ucBrivaTo : ucNorririoBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Subscription handles returned by the hub's On calls; disposing one removes that handler.
        /// ConnectSignalR assigns all seven together, so the disposal code tests only
        /// sendHeatInfoHandler to decide whether a set exists.
        /// </summary>
        private IDisposable sendHeatInfoHandler;
        private IDisposable sendSingleResultUpdateHandler;
        private IDisposable sendFullResultUpdateHandler;
        private IDisposable sendHeightListUpdateHandler;
        private IDisposable notifyCurrentEntryHandler;
        private IDisposable sendStartlistStatusHandler;
        private IDisposable requestHelpHandler;

        /// <summary>
        /// Holds the view of heat groups shown in the list. Every new value runs
        /// OnHeatListColletionChanged, which sets up live filtering, sorting by Time and the
        /// FilterHeatList predicate on that view.
        /// </summary>
        public static readonly DependencyProperty HeatListCollectionViewProperty =
                            DependencyProperty.Register("HeatListCollectionView",
                                                    typeof(ListCollectionView),
                                                    typeof(ucBrivaTo),
                                                    new PropertyMetadata(null, OnHeatListColletionChanged)
                            );

        public ListCollectionView HeatListCollectionView
        {
            get { return (ListCollectionView) GetValue(HeatListCollectionViewProperty); }
            set { SetValue(HeatListCollectionViewProperty, value); }
        }

        /// <summary>
        /// Registered only on ucBrivaTo, so d is always this control. The setup below is applied to
        /// each new view, so a reassigned view gets the filter and sort again.
        /// </summary>
        private static void OnHeatListColletionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisView = d as ucBrivaTo;
            var lcv = thisView.HeatListCollectionView;
            // The view is null while the multi-binding has no value, for example before any
            // competition is loaded, and there is then nothing to configure.
            if (lcv == null) return;
            // With live filtering on, a change to State or Round.State on an item makes the view
            // run FilterHeatList again for that item. A heat that leaves the allowed state range
            // then drops out without a manual refresh.
            lcv.IsLiveFiltering = true;
            lcv.IsLiveSorting = true;
            lcv.LiveFilteringProperties.Add("State");
            lcv.LiveFilteringProperties.Add("Round.State");
            // Earliest Time first.
            lcv.SortDescriptions.Add(new SortDescription("Time", ListSortDirection.Ascending));
            lcv.Filter = thisView.FilterHeatList;
        }

        /// <summary>
        /// Keeps only heat groups that have a round and whose event is not a run. When
        /// cb_FilterLocalHeats is ticked, it also keeps only states from StartlistOfficial to
        /// InProgress inclusive, compared by enum order. Example: a Finished heat lies above
        /// InProgress, so it is hidden while the box is ticked and shown again when the box is
        /// cleared.
        /// </summary>
        private bool FilterHeatList(object obj)
        {
            var hg = obj as HeatGroup;
            if (hg == null || hg.Round == null) return false;
            if (EventTypeHelper.isRun(hg.Round.Event.Type)) return false;

            // IsChecked is a bool?, and a null (indeterminate) value counts as unticked.
            if (cb_FilterLocalHeats.IsChecked.HasValue &&
                cb_FilterLocalHeats.IsChecked.Value)
            {
                if (hg.State < HeatgroupState.StartlistOfficial || hg.State > HeatgroupState.InProgress)
                    return false;
            }
            return true;
        }

        public ucBrivaTo()
        {
            // HeatListCollectionView stays null until App raises a CurrentCompetition change,
            // because that handler creates the binding.
            InitializeComponent();

            GlobalListener.Instance.GlobalLog += Instance_GlobalLog;
            App.PropertyChanged += App_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to CurrentCompetition. Each time it replaces the HeatListCollectionView
        /// binding, so a newly loaded competition gets its own view, filter and sort.
        /// </summary>
        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentCompetition")
            {
                //bind heat list
                var multi = new MultiBinding();
                // The converter receives three values: the heat groups' default view, the event
                // list and the heat count. A MultiBinding updates its target whenever any child
                // binding changes, so adding or removing heats or events makes the binding
                // evaluate again.
                multi.Converter = new FirstObjectRouterConverter();
                var b1 = new Binding {Source = App, Path = new PropertyPath("CurrentCompetition.Serie.HeatGroups.DefaultView")};
                var b2 = new Binding {Source = App, Path = new PropertyPath("CurrentCompetition.Events")};
                var b3 = new Binding { Source = App, Path = new PropertyPath("CurrentCompetition.Serie.HeatGroups.Count") };
                multi.Bindings.Add(b1);
                multi.Bindings.Add(b2);
                multi.Bindings.Add(b3);
                // Setting the binding assigns the property, which runs OnHeatListColletionChanged.
                // The block below then also adds Name as a live-filtering property.
                BindingOperations.SetBinding(this, HeatListCollectionViewProperty, multi);

                if (HeatListCollectionView != null)
                {
                    HeatListCollectionView.IsLiveFiltering = true;
                    HeatListCollectionView.IsLiveSorting = true;
                    HeatListCollectionView.LiveFilteringProperties.Add("Name");
                    HeatListCollectionView.LiveFilteringProperties.Add("State");
                    HeatListCollectionView.LiveFilteringProperties.Add("Round.State");
                    HeatListCollectionView.SortDescriptions.Add(new SortDescription("Time", ListSortDirection.Ascending));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// GlobalLog may be raised on any thread, so the list is changed through the dispatcher at
        /// ContextIdle, behind input and rendering work. Only Error and Debug entries are listed,
        /// so Critical entries such as help requests do not appear here. Each line is inserted at
        /// index 0, which puts the newest first. "hh" is the 12-hour clock, so 14:05:09 shows as
        /// 02:05:09.
        /// </summary>
        private void Instance_GlobalLog(object sender, GlobalLogEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Level == GlobalLogLevel.Error ||
                    e.Level == GlobalLogLevel.Debug)
                {
                    lst_LapLog.Items.Insert(0, DateTime.Now.ToString("hh:mm:ss") + ": " + e);
                }
            }), DispatcherPriority.ContextIdle);
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes raising the event a no-op when nothing has
            // subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Applies one remote entry change to the matching local SingleEntry and reports ranks back
        /// to the hub. Returns the updated entry. Returns null when live result transfer is
        /// unticked, when le is null, when no entry has that id, or when an exception is logged.
        /// Both result handlers in ConnectSignalR call it and use the returned entry to set
        /// PreviousResult.
        /// </summary>
        private SingleEntry updateSingleEntry(LiveEntryBase le)
        {
            try
            {
                // This checkbox gates every incoming result change. While it is unticked, remote
                // results are ignored and the callers skip all their follow-up work.
                if (!cb_ActivateLiveResultTransfer.IsChecked.HasValue ||
                    !cb_ActivateLiveResultTransfer.IsChecked.Value) return null;
                if (le != null)
                {
                    var se = App.CurrentCompetition.Serie.SingleEntries.FirstOrDefault(e => e.ObjId == le.EntryGuid);
                    if (se != null)
                    {
                        // Copies the live entry's content into the local entry before the rank is
                        // read, so the rank sent below reflects the new result.
                        LiveEntryHelper.TransferContent(le, se, true);

                        // A null Grouprank is sent as 0. The call is not awaited, so the rank list
                        // below is built without waiting for the hub.
                        App.NorririoLiveServer.norririoHub.Invoke("SendRank", se.ObjId, le.CurrentTry, se.Grouprank ?? 0);
                        if (se.HeatGroup != null)
                        {
                            // One update per entry of the same heat group, sent to the hub as a
                            // single list.
                            var rankList = new List<LiveRankUpdate>();
                            foreach (var y in se.HeatGroup.Entries)
                            {
                                var r = new LiveRankUpdate
                                {
                                    EntryGuid = y.ObjId,
                                    Rank = y.Grouprank,
                                    IsEnabled = true
                                };
                                // For vertical jumps, an entry whose remainingXcount for its last
                                // ordered result is 3 or more is sent as not enabled.
                                if (se.HeatGroup.Round.Event.Type == EventType.VerticalJump)
                                {
                                    if (y.remainingXcount(y.OrderedResults.LastOrDefault()) >= 3)
                                        r.IsEnabled = false;
                                }
                                // A fail state disables the entry in every event type.
                                if (y.HasFailState())
                                    r.IsEnabled = false;
                                rankList.Add(r);
                            }
                            App.NorririoLiveServer.norririoHub.Invoke("SendRankList", se.HeatGroup.ObjId, rankList);
                        }

                        return se;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged and the method falls through to return null.
                GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
            }
            return null;
        }

        private void btn_RequestRemoteHeatInfos(object sender, RoutedEventArgs e)
        {
            try
            {
                // A disconnected hub gets a localized message and a debug log entry, and nothing
                // is sent.
                if (App.NorririoLiveServer.hubConnection.State != ConnectionState.Connected)
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_msg_not_connected"));
                    GlobalListener.Instance.NotifyGlobalLog(this, "Hub not Connected on HeatListRequest", GlobalLogLevel.Debug);
                    return;
                }
                App.NorririoLiveServer.RequestBrivaToHeatInfos();
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Sends free text from a dialog to the hub as a broadcast for the current competition.
        /// </summary>
        private void btn_SendOperator_Message(object sender, RoutedEventArgs e)
        {
            try
            {
                if (App.NorririoLiveServer.hubConnection.State != ConnectionState.Connected)
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_msg_not_connected"));
                    GlobalListener.Instance.NotifyGlobalLog(this, "Hub not Connected on HeatListRequest", GlobalLogLevel.Debug);
                    return;
                }
                norririo.UI.Helper.wdInputbox wdInput = new Helper.wdInputbox();
                wdInput.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_message_for_operator");
                wdInput.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send");

                var dRes = wdInput.ShowDialog();
                // Sends only when the dialog returns true and the text is not empty. Cancelling or
                // confirming an empty box sends nothing.
                if ((dRes.HasValue && dRes.Value == true) && !string.IsNullOrEmpty(wdInput.InputText))
                {
                    // The bool result is not awaited or read.
                    App.NorririoLiveServer.norririoHub.Invoke<bool>("SendBroadcastInfo", App.CurrentCompetition.ObjId, wdInput.InputText);
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Live filtering reacts only to item property changes, not to this checkbox. Assigning the
        /// Filter again makes the view run FilterHeatList over every item with the new checkbox
        /// state.
        /// </summary>
        private void Cb_FilterLocalHeats_OnClick(object sender, RoutedEventArgs e)
        {
            if (HeatListCollectionView!=null)
                 HeatListCollectionView.Filter = new Predicate<object>(FilterHeatList);
        }

        /// <summary>
        /// Removes the hub subscriptions and then closes the connection. Each step has its own try
        /// block, so a failure while disposing still lets the disconnect run, and both failures are
        /// logged.
        /// </summary>
        private void DisconnectSignalR()
        {
            try
            {
                // All seven handles are assigned together, so a non-null sendHeatInfoHandler
                // stands for the whole set.
                if (sendHeatInfoHandler != null)
                {
                    sendHeatInfoHandler.Dispose();
                    sendSingleResultUpdateHandler.Dispose();
                    sendFullResultUpdateHandler.Dispose();
                    sendHeightListUpdateHandler.Dispose();
                    notifyCurrentEntryHandler.Dispose();
                    sendStartlistStatusHandler.Dispose();
                    requestHelpHandler.Dispose();
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to cleanup SignalR Handlers: " + e.ToString(), GlobalLogLevel.Error);
            }

            try
            {
                App.NorririoLiveServer.DisconnectSignalR();
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to disconnect SignalR: " + e.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Runs as async void from the checkbox click, so the caller does not wait. It first
        /// disposes any previous subscriptions so a reconnect does not register each handler twice.
        /// Then it awaits the connection, registers the seven hub handlers and finally requests
        /// heat infos.
        /// </summary>
        private async void ConnectSignalR()
        {
            try
            {
                if (sendHeatInfoHandler != null)
                {
                    sendHeatInfoHandler.Dispose();
                    sendSingleResultUpdateHandler.Dispose();
                    sendFullResultUpdateHandler.Dispose();
                    sendHeightListUpdateHandler.Dispose();
                    notifyCurrentEntryHandler.Dispose();
                    sendStartlistStatusHandler.Dispose();
                    requestHelpHandler.Dispose();
                }
            }
            catch (Exception e)
            {
                // A disposal failure is logged and the connection attempt still goes ahead.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to cleanup SignalR Handlers", GlobalLogLevel.Error);
            }

            // After the await, the code runs on the UI thread again. A failed connect unticks the
            // activate box so the checkbox matches the real connection state, and no handlers are
            // registered.
            if (!await App.NorririoLiveServer.ConnectSignalR())
            {
                cb_ActivateBrivaTo.IsChecked = false;
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to connect SignalR", GlobalLogLevel.Error);
                return;
            }

            // The payload arrives as a JSON token, and its string form is deserialized into a list
            // of HeatInformation. Hub callbacks can arrive off the UI thread, so all work is
            // queued on the dispatcher.
            sendHeatInfoHandler = App.NorririoLiveServer.norririoHub.On("sendHeatInfo", his =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Received Heat Info List", GlobalLogLevel.Debug);

                        List<HeatInformation> hilist = JsonConvert.DeserializeObject < List<HeatInformation>>(his.ToString());
                        if (hilist != null)
                            foreach (var heatInformation in hilist)
                            {
                                // Entries for heats not in the current competition's series are
                                // skipped.
                                var hg = App.CurrentCompetition.Serie.HeatGroups.FirstOrDefault(h => h.ObjId == heatInformation.HeatId);
                                if (hg != null)
                                {
                                    // The first info for a heat is stored as it is. Later infos
                                    // are copied field by field into the existing object, so
                                    // anything holding that object sees the new values.
                                    if (hg.BrivaToHeatInformation == null)
                                        hg.BrivaToHeatInformation = heatInformation;
                                    else
                                    {
                                        hg.BrivaToHeatInformation.Heatname = heatInformation.Heatname;
                                        hg.BrivaToHeatInformation.CompetitionId = heatInformation.CompetitionId;
                                        hg.BrivaToHeatInformation.HeatId = heatInformation.HeatId;
                                        hg.BrivaToHeatInformation.EventState = heatInformation.EventState;
                                        hg.BrivaToHeatInformation.HeatPass = heatInformation.HeatPass;
                                        hg.BrivaToHeatInformation.LastRemoteUpdate = heatInformation.LastRemoteUpdate;
                                    }
                                    
                                }
                            }
                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    }
                }),DispatcherPriority.Normal);
                
            });

            // Handles a whole startlist update. It records timestamps on the heat group found in
            // the database context, applies LastChangedLiveEntry through updateSingleEntry, sets
            // the entry's PreviousResult and pushes the heat group out.
            sendFullResultUpdateHandler = App.NorririoLiveServer.norririoHub.On("sendFullResultUpdate", liveStartlist =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "LS received: " + liveStartlist, GlobalLogLevel.Debug);

                        LiveStartlist ls = JsonConvert.DeserializeObject<LiveStartlist>(liveStartlist.ToString());

                        // This handler looks the heat up in App.DataBase.Context, while the other
                        // handlers search CurrentCompetition.Serie.
                        var hg = App.DataBase.Context.dbsHeatGroups.FirstOrDefault(h => h.ObjId == ls.HeatGuid);
                        if (hg != null)
                        {
                            // The download time and LastBrivaToTransfer are recorded only while
                            // live result transfer is ticked; LastRemoteUpdate is recorded in
                            // every case.
                            if (cb_ActivateLiveResultTransfer.IsChecked.HasValue)
                            {
                                if (cb_ActivateLiveResultTransfer.IsChecked.Value)
                                {
                                    if (hg.BrivaToHeatInformation != null)
                                        hg.BrivaToHeatInformation.LastDownloadFromServer = DateTime.Now.Ticks;
                                    hg.LastBrivaToTransfer = ls.LastRemoteChange;
                                }
                            }

                            if (hg.BrivaToHeatInformation != null)
                                hg.BrivaToHeatInformation.LastRemoteUpdate = ls.LastRemoteChange;
                        }

                        // Runs even when no heat group was found above. When live result transfer
                        // is off, updateSingleEntry returns null and the rest is skipped.
                        var se = updateSingleEntry(ls.LastChangedLiveEntry);

                        if (se != null)
                        {
                            if (se.HeatGroup != null)
                            {
                                // The entry's own heat group gets the same timestamps, whether or
                                // not it is the object found above.
                                se.HeatGroup.LastBrivaToTransfer = ls.LastRemoteChange;
                                if (se.HeatGroup.BrivaToHeatInformation != null)
                                    se.HeatGroup.BrivaToHeatInformation.LastRemoteUpdate = ls.LastRemoteChange;

                                // PreviousResult depends on the event type. Vertical jumps use the
                                // result at the current height, or null when there is no current
                                // height or no match. Runs and horizontal jumps use an ordered
                                // result by try index. Other types leave it unchanged.
                                if (se.HeatGroup.Round.Event.Type == EventType.VerticalJump)
                                {
                                    if (se.HeatGroup.CurrentHeight == null)
                                    {
                                        se.HeatGroup.PreviousResult = null;
                                    }
                                    else
                                    {
                                        se.HeatGroup.PreviousResult =
                                            se.Results?.FirstOrDefault(res => res.Height == se.HeatGroup.CurrentHeight);
                                    }
                                }
                                else if (se.HeatGroup.Round.Event.Type == EventType.GenericRun ||
                                         se.HeatGroup.Round.Event.Type == EventType.HorizontalJump)
                                {
                                    if (se.HeatGroup.CurrentTry < 0 || se.OrderedResults == null)
                                    {
                                        se.HeatGroup.PreviousResult = null;
                                    }
                                    else
                                    {
                                        // Indexed by the startlist's CurrentTry: a value of 2
                                        // picks the third ordered result. An index past the end
                                        // throws, and the catch below logs it.
                                        se.HeatGroup.PreviousResult = se.OrderedResults[ls.CurrentTry];
                                    }

                                }
                                // Called last, after the timestamps and PreviousResult are set.
                                se.HeatGroup.SendToNetwork(true);
                            }

                        }

                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    }
                }),DispatcherPriority.Normal);
                
            });

            //single Entry-Change receive:
            sendSingleResultUpdateHandler = App.NorririoLiveServer.norririoHub.On("sendSingleResultUpdate", liveEntry =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "SR received: " + liveEntry, GlobalLogLevel.Debug);

                        // The handler works only when live result transfer is on, since
                        // updateSingleEntry returns null otherwise.
                        LiveEntry le = JsonConvert.DeserializeObject<LiveEntry>(liveEntry.ToString());

                        var se = updateSingleEntry(le);

                        if (se != null)
                        {
                            if (se.HeatGroup != null)
                            {
                                if (se.HeatGroup.Round.Event.Type == EventType.VerticalJump)
                                {
                                    if (se.HeatGroup.CurrentHeight == null)
                                    {
                                        se.HeatGroup.PreviousResult = null;
                                    }
                                    else
                                    {
                                        se.HeatGroup.PreviousResult =
                                            se.Results?.FirstOrDefault(res => res.Height == se.HeatGroup.CurrentHeight);
                                    }
                                }
                                else if (se.HeatGroup.Round.Event.Type == EventType.GenericRun ||
                                         se.HeatGroup.Round.Event.Type == EventType.HorizontalJump)
                                {
                                    if (se.HeatGroup.CurrentTry < 0 || se.OrderedResults == null)
                                    {
                                        se.HeatGroup.PreviousResult = null;
                                    }
                                    else
                                    {
                                        // Example: a heat CurrentTry of 0 picks the first ordered
                                        // result. The guard above turns a negative try or missing
                                        // results into null.
                                        se.HeatGroup.PreviousResult = se.OrderedResults[se.HeatGroup.CurrentTry];
                                    }

                                }
                                se.HeatGroup.SendToNetwork(true);
                            }

                        }

                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    }
                }),DispatcherPriority.Normal);
                
            });

            // Applies a height list for vertical jumps from a LiveStartlist to the matching local
            // heat group.
            sendHeightListUpdateHandler = App.NorririoLiveServer.norririoHub.On("sendHeightListUpdate", startlist =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "HeightList Update received: " + startlist, GlobalLogLevel.Debug);

                        LiveStartlist ls = JsonConvert.DeserializeObject<LiveStartlist>(startlist.ToString());

                        var hg = App.CurrentCompetition.Serie.HeatGroups.FirstOrDefault(h => h.ObjId == ls.HeatGuid);
                        if (hg != null)
                        {
                            // Wait() blocks the UI thread until the heights are transferred, so
                            // LastBrivaToTransfer is set only after they are in place.
                            ls.TransferHeightsAsync(hg).Wait();
                            hg.LastBrivaToTransfer = ls.LastRemoteChange;
                        }
                        //in sendedStartlist stehen die Heights drin.. daher auch ohne Diffcheck überall verteilen!
                        GlobalListener.Instance.NotifyNetwork("this", hg);

                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    }
                }),DispatcherPriority.Normal);
                
            });


            // The hub sends the entry id as a string and a decimal that means different things by
            // event type: a try index for runs and horizontal jumps, and a height value for
            // vertical jumps.
            notifyCurrentEntryHandler = App.NorririoLiveServer.norririoHub.On<string,decimal>("notifyCurrentEntry",
                (entryGuid, curtry) =>
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Guid.Parse throws a FormatException on an invalid string; the outer
                            // catch logs it and nothing changes.
                            Guid eg = Guid.Parse(entryGuid);
                            GlobalListener.Instance.NotifyGlobalLog(this, "Current Ent received: " + entryGuid, GlobalLogLevel.Debug);
                            var se = App.CurrentCompetition.Serie.SingleEntries.FirstOrDefault(en => en.ObjId == eg);
                            if (se != null)
                            {
                                if (se.HeatGroup != null)
                                {
                                    // The current entry is set before the try or height update.
                                    // Errors in that update are swallowed by the inner catch, so
                                    // the heat group is still pushed out with its new entry.
                                    se.HeatGroup.CurrentEntry = se;
                                    try
                                    {
                                        if (se.HeatGroup.Round.Event.Type == EventType.GenericRun ||
                                            se.HeatGroup.Round.Event.Type == EventType.HorizontalJump)
                                        {
                                            // The decimal is truncated toward zero, so 2.0 and 2.7
                                            // both give try 2.
                                            se.HeatGroup.CurrentTry = (int) curtry;
                                        }
                                        else if (se.HeatGroup.Round.Event.Type == EventType.VerticalJump)
                                        {
                                            // The height must match exactly. Without a match
                                            // CurrentHeight keeps its old value.
                                            var h =
                                                se.HeatGroup.Heights.FirstOrDefault(
                                                    height => height.Value == curtry);
                                            if (h != null)
                                            {
                                                se.HeatGroup.CurrentHeight = h;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    GlobalListener.Instance.NotifyNetwork("this", se.HeatGroup);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                        }
                    }), DispatcherPriority.Normal);
                });


            // Maps the remote event state onto the heat group state and may move the round
            // forward, then records the state and timestamp and pushes the heat group out.
            sendStartlistStatusHandler = App.NorririoLiveServer.norririoHub.On("sendStartlistStatus", startlist =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "StartlistStatus Update: " + startlist, GlobalLogLevel.Debug);
                        LiveStartlist ls = JsonConvert.DeserializeObject<LiveStartlist>(startlist.ToString());
                        var hg =
                                    App.CurrentCompetition.Serie.HeatGroups.FirstOrDefault(h => h.ObjId == ls.HeatGuid);
                        if (hg != null)
                        {
                            // Other LiveEventState values leave hg.State as it is, but EventState
                            // and LastBrivaToTransfer are still updated below.
                            switch (ls.EventState)
                            {
                                
                                // The round becomes Finished only when every heat group of the
                                // round is Finished and the round is still below Finished.
                                // Example: with three heats, two already finished and this one
                                // finishing now, the round moves to Finished.
                                case LiveEventState.Finished:
                                    hg.State = HeatgroupState.Finished;
                                    if (hg.Round.HeatGroups.All(g => g.State == HeatgroupState.Finished) &&
                                        hg.Round.State < RoundState.Finished)
                                    {
                                        hg.RoundSquadState = RoundState.Finished;
                                    }
                                    break;
                                case LiveEventState.InProgress:
                                    hg.State = HeatgroupState.InProgress;
                                    // Any is met by hg itself, which was just set to InProgress,
                                    // so the round moves to InProgress whenever its state is below
                                    // that.
                                    if (hg.Round.HeatGroups.Any(g => g.State == HeatgroupState.InProgress) &&
                                        hg.Round.State < RoundState.InProgress)
                                    {
                                        hg.RoundSquadState = RoundState.InProgress;
                                    }
                                    break;
                                case LiveEventState.StartlistAvailable:
                                    hg.State = HeatgroupState.StartlistOfficial;
                                    break;
                                case LiveEventState.None:
                                    hg.State = HeatgroupState.HeatSet;
                                    break;
                            }

                            if (hg.BrivaToHeatInformation != null)
                            {
                                hg.BrivaToHeatInformation.EventState = ls.EventState;
                            }
                            hg.LastBrivaToTransfer = ls.LastRemoteChange;

                            GlobalListener.Instance.NotifyNetwork("this", hg);
                        }
                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    }
                }),DispatcherPriority.Normal);
                
            });

            // Handles a help request from the hub with an optional heat id and an optional text.
            // The message is logged at Critical level and the system Hand sound is played.
            requestHelpHandler = App.NorririoLiveServer.norririoHub.On<Guid?, string>("requestHelp",
                (startlistGuid, helptext) =>
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "requestHelp received: " + startlistGuid, GlobalLogLevel.Debug);
                            string s = null;
                            // Uses the event-specific text only when the id matches a local heat;
                            // the round's ToString fills the format placeholder.
                            if (startlistGuid.HasValue)
                            {
                                var hg =
                                        App.CurrentCompetition.Serie.HeatGroups.FirstOrDefault(
                                            h => h.ObjId == startlistGuid);
                                if (hg != null)
                                {
                                    s = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_help_request_with_event"), (hg.Round).ToString());
                                }
                            }

                            // Without an id, or when no heat matches, the general text is used.
                            if (string.IsNullOrEmpty(s))
                            {
                                s = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_help_request_no_event");
                            }

                            // Example: no heat and the text "scale" give the general text followed
                            // by ": scale". An empty text just ends the sentence with a period.
                            if (!string.IsNullOrEmpty(helptext))
                            {
                                s += ": " + helptext;
                            }
                            else
                                s += ".";

                            GlobalListener.Instance.NotifyGlobalLog(this,
                                s,
                                GlobalLogLevel.Critical);
                            try
                            {
                                // A failure to play the sound is ignored, because the request has
                                // already been logged.
                                SystemSounds.Hand.Play();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        catch (Exception e)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                        }
                    }), DispatcherPriority.Normal);
                });

            // Requested only after all handlers are registered, so any message the hub sends in
            // return already has a handler.
            App.NorririoLiveServer.RequestBrivaToHeatInfos();
        }

        /// <summary>
        /// Ticking connects and unticking disconnects. ConnectSignalR is async void, so the click
        /// returns before the connection is made, and ConnectSignalR itself unticks the box on
        /// failure.
        /// </summary>
        private void cb_ActivateBrivaTo_Click(object sender, RoutedEventArgs e)
        {
            if (cb_ActivateBrivaTo.IsChecked.HasValue &&
                cb_ActivateBrivaTo.IsChecked.Value)
            {
                ConnectSignalR();
            }
            else
            {
                DisconnectSignalR();
            }
        }

        /// <summary>
        /// Only unticking asks for confirmation. Answering No ticks the box again. Answering Yes
        /// leaves it unticked, and updateSingleEntry then ignores every incoming result.
        /// </summary>
        private void Cb_ActivateLiveResultTransfer_OnClick(object sender, RoutedEventArgs e)
        {
            if (!cb_ActivateLiveResultTransfer.IsChecked.HasValue ||
                !cb_ActivateLiveResultTransfer.IsChecked.Value)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_live_transfer_warning_text"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_live_transfer_warning_caption"),
                        MessageBoxButton.YesNo) ==
                    MessageBoxResult.No)
                {
                    cb_ActivateLiveResultTransfer.IsChecked = true;
                }
            }
        }

        private async void btn_ClearServerCache_Click(object sender, RoutedEventArgs e)
        {
            // The connection is checked before the confirmation dialog, so the user is not asked
            // to confirm a reset that cannot be sent.
            if (App.NorririoLiveServer.hubConnection.State != ConnectionState.Connected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_msg_not_connected"));
                GlobalListener.Instance.NotifyGlobalLog(this, "Hub not Connected on HeatListRequest", GlobalLogLevel.Debug);
                return;
            }

            if (
                MessageBox.Show(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_warning_text"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_warning_caption"),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Waits for the server's answer. A result of 0 or more counts as
                // success and is shown in the message below; a negative result counts as failure
                // and leaves local data as it is.
                int ret;
                try
                {
                    ret = await App.NorririoLiveServer.norririoHub.Invoke<int>("ClearCompetitionCache", App.CurrentCompetition.ObjId);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                    ret = -1;
                }
                if (ret >= 0)
                {
                    // Running events are skipped, as in the heat list filter. Resetting
                    // LastBrivaToTransfer and replacing HeatInformation with a fresh one makes the
                    // local state match the emptied server cache.
                    foreach (var hg in App.CurrentCompetition.Serie.HeatGroups.Where(hg => hg.Round != null && !EventTypeHelper.isRun(hg.Round.Event.Type)))
                    {
                        hg.LastBrivaToTransfer = 0;
                        hg.BrivaToHeatInformation = new HeatInformation();
                    }
                    // The server's non-negative result is formatted into the localized success
                    // text.
                    MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_done"), ret.ToString()));
                }
                else
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_error"));
                }
            }
        }
    }
}
