/*
 * Runs a WPF control that holds one running-event heat and drives the timing graphics on Feed1 and
 * a remote control panel from it. A heat arrives by drag-and-drop, by following the timing
 * handler's current heat, or by a refresh from the global heat-group listener, and each path goes
 * through AddHeatGroup. AddHeatGroup fills the records, the time-to-beat and the entry list, sends
 * the timing values, then republishes the remote content. Remote commands come back through
 * GfxRemote_CommandExecutionRequest and act on the same HG and Feed1. Most output is sent only in
 * active mode, which is off when the app is in streaming graphics mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using GfxRemote.Communication.MessagesFromServer;
using GfxRemote.Communication.MessagesToServer;
using GongSolutions.Wpf.DragDrop;
using MoreLinq;
using Point = System.Drawing.Point;

namespace norririo.liveboard
{
	public partial class ucTimingHandler: UserControl, IDropTarget
	{
		/// <summary>
		/// Used as the content's Id, Code and DisplayName and as the ContentId of every published
		/// command; incoming commands with any other ContentId are ignored.
		/// </summary>
		public const string RemoteContentId = "Timing";
		public const string RemoteCommandTimingIn = "ClockIn";
		public const string RemoteListIdInRace = "InRace";
		/// <summary>
		/// The start list's published command uses RemoteListIdStartList as its Name, and the
		/// handler matches it against this constant, so the two strings must stay equal.
		/// </summary>
		public const string RemoteCommandStartList = "StartList";
		public const string RemoteListIdStartList = "StartList";
		public const string RemoteCommandResults = "Results";
		public const string RemoteListIdResults = "Results";
		public const string RemoteCommandNamePosition = "NamePosition";
		public const string RemoteCommandNameResult = "NameResult";
		public App app { get; private set; }

		/// <summary>
		/// Set through SetCurrentValue inside this control, so a binding on HG is kept rather than
		/// replaced.
		/// </summary>
		public static readonly DependencyProperty HGProperty
			= DependencyProperty.Register("HG", typeof(HeatGroup), typeof(ucTimingHandler), new PropertyMetadata(default(HeatGroup)));

		public static readonly DependencyProperty SelectedEntryProperty
			= DependencyProperty.Register("SelectedEntry", typeof(SingleEntry), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty EntriesProperty
			= DependencyProperty.Register("Entries", typeof(ObservableList<SingleEntry>), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty Record1Property
			= DependencyProperty.Register("Record1", typeof(Record), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty Record1ValueProperty
			= DependencyProperty.Register("Record1Value", typeof(string), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty Record2Property
			= DependencyProperty.Register("Record2", typeof(Record), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty Record2ValueProperty
			= DependencyProperty.Register("Record2Value", typeof(string), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty RecordsProperty
			= DependencyProperty.Register("Records", typeof(ObservableList<Record>), typeof(ucTimingHandler),
				new PropertyMetadata(default));

		public static readonly DependencyProperty RecordsEnabledProperty
			= DependencyProperty.Register("RecordsEnabled", typeof(bool), typeof(ucTimingHandler),
				new PropertyMetadata(false));

		public static readonly DependencyProperty TimeToBeatEnabledProperty
			= DependencyProperty.Register("TimeToBeatEnabled", typeof(bool), typeof(ucTimingHandler),
				new PropertyMetadata(false));

		public static readonly DependencyProperty TimeToBeatValueProperty
			= DependencyProperty.Register("TimeToBeatValue", typeof(string), typeof(ucTimingHandler),
				new PropertyMetadata(default));
		public static readonly DependencyProperty TimeToBeatIsQualificationProperty
			= DependencyProperty.Register("TimeToBeatIsQualification", typeof(bool), typeof(ucTimingHandler),
				new PropertyMetadata(false));
		
		/// <summary>
		/// Entries and Records are created before InitializeComponent so that XAML bindings already
		/// find non-null lists.
		/// </summary>
		public ucTimingHandler()
		{
			app = Application.Current as App;

			Entries = new ObservableList<SingleEntry>();
			Records = new ObservableList<Record>();

			InitializeComponent();

			GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;

			if (app?.TimingHandler != null)
			{
				app.TimingHandler.CurrentHeatChanged += TimingHandler_CurrentHeatChanged;
			}

			// Publishes once at construction so the remote has this content before any heat is
			// loaded; without a heat only the In Race list is sent.
			PublishRemote();

			if (app?.GfxRemote != null)
			{
				app.GfxRemote.CommandExecutionRequest += GfxRemote_CommandExecutionRequest;
			}
		}

		/// <summary>
		/// Treats a missing app as active; only an app that reports streaming graphics mode turns
		/// output off.
		/// </summary>
		private bool IsActiveMode()
		{
			return !(app?.IsDradetraStreamingGraphicsMode == true);
		}
		/// <summary>
		/// Queued on the dispatcher at Background priority so the refresh runs on the control's
		/// thread. A null Heatgroup means a change to a whole collection, which refreshes only if
		/// that collection contains the loaded heat; otherwise only a change to the loaded heat
		/// refreshes. A refresh passes true so records and time-to-beat are kept and only the
		/// timing values and list are rebuilt.
		/// </summary>
		private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
		{
			await Dispatcher.BeginInvoke(new Action(() =>
			{
				if (HG == null) return;
				if (heatgroupChangedEventArgs.Heatgroup == null)
				{
					if (heatgroupChangedEventArgs.HeatgroupCollection.Contains(HG))
					{
						// refresh
						AddHeatGroup(HG, true);
						return;
					}
				}
				else if (HG == heatgroupChangedEventArgs.Heatgroup)
				{
					AddHeatGroup(HG, true);
				}
			}), DispatcherPriority.Background);
		}

		public event Action<HeatGroup> RequestList;
		public event Action<HeatGroup> RequestResultList;
		public event Action<HeatGroup> RequestStartList;
	
		public HeatGroup HG
		{
			get { return (HeatGroup)GetValue(HGProperty); }
			set { SetValue(HGProperty, value); }
		}
		public SingleEntry SelectedEntry
		{
			get { return (SingleEntry)GetValue(SelectedEntryProperty); }
			set { SetValue(SelectedEntryProperty, value); }
		}
		public ObservableList<SingleEntry> Entries
		{
			get { return (ObservableList<SingleEntry>)GetValue(EntriesProperty); }
			set { SetValue(EntriesProperty, value); }
		}

		public Record Record1
		{
			get { return (Record)GetValue(Record1Property); }
			set { SetValue(Record1Property, value); }
		}
		public string Record1Value
		{
			get { return (string)GetValue(Record1ValueProperty); }
			set { SetValue(Record1ValueProperty, value); }
		}
		public Record Record2
		{
			get { return (Record)GetValue(Record2Property); }
			set { SetValue(Record2Property, value); }
		}
		public string Record2Value
		{
			get { return (string)GetValue(Record2ValueProperty); }
			set { SetValue(Record2ValueProperty, value); }
		}
		public ObservableList<Record> Records
		{
			get { return (ObservableList<Record>)GetValue(RecordsProperty); }
			set { SetValue(RecordsProperty, value); }
		}

		public bool RecordsEnabled
		{
			get { return (bool)GetValue(RecordsEnabledProperty); }
			set { SetValue(RecordsEnabledProperty, value); }
		}

		public bool TimeToBeatEnabled
		{
			get { return (bool)GetValue(TimeToBeatEnabledProperty); }
			set { SetValue(TimeToBeatEnabledProperty, value); }
		}

		public string TimeToBeatValue
		{
			get { return (string)GetValue(TimeToBeatValueProperty); }
			set { SetValue(TimeToBeatValueProperty, value); }
		}

		public bool TimeToBeatIsQualification
		{
			get { return (bool)GetValue(TimeToBeatIsQualificationProperty); }
			set { SetValue(TimeToBeatIsQualificationProperty, value); }
		}

		/// <summary>
		/// Accepts only heat groups whose event type is a run and shows an insert adorner with a
		/// copy effect; anything else is marked not handled.
		/// </summary>
		public void DragOver(IDropInfo dropInfo)
		{
			HeatGroup hg = dropInfo.Data as HeatGroup;
			if (hg != null && EventTypeHelper.isRun(hg.Round.Event.Type))
			{
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				dropInfo.Effects = DragDropEffects.Copy;
			}
			else
			{
				dropInfo.DropTargetAdorner = null;
				dropInfo.Effects = DragDropEffects.None;
				dropInfo.NotHandled = true;
			}
		}
		
		public void Drop(IDropInfo dropInfo)
		{
			HeatGroup hg = dropInfo.Data as HeatGroup;
			if (hg != null && EventTypeHelper.isRun(hg.Round.Event.Type))
			{
				AddHeatGroup(hg);
			}
			else
			{
				dropInfo.NotHandled = true;
			}
		}

		/// <summary>
		/// With intrernal false the records and time-to-beat are recomputed from the heat; with
		/// true they keep their values and only the timing values, entry list, selection and remote
		/// content are refreshed.
		/// </summary>
		private void AddHeatGroup(HeatGroup hg, bool intrernal = false)
		{
			SetCurrentValue(HGProperty, hg);

			if (hg == null || !intrernal)
			{
				// records
				Records.Clear();
				SetCurrentValue(Record1Property, null);
				SetCurrentValue(Record1ValueProperty, null);
				SetCurrentValue(Record2Property, null);
				SetCurrentValue(Record2ValueProperty, null);

				// Keeps at most two records, one per Code, in list order. For example, records
				// with codes A, A, B give A then B, filling Record1 and Record2; a list with one
				// record leaves Record2 null.
				var lRecords = HG.Round.GetRecordsList(HG.StartDateTime, RecordTrackCaller.GfxTime).DistinctBy(r=>r.Code).Take(2).ToList();
				for (int i = 0; i < lRecords.Count; i++)
				{
					var record = lRecords[i];
					Records.Add(record);
					if (i == 0)
					{
						SetCurrentValue(Record1Property, record);
						SetCurrentValue(Record1ValueProperty, record.OutputValue(HG.Round.Event.ValueFormat));
					} 
					else if (i == 1)
					{
						SetCurrentValue(Record2Property, record);
						SetCurrentValue(Record2ValueProperty, record.OutputValue(HG.Round.Event.ValueFormat));
					}
				}

				// time to beat
				SetCurrentValue(TimeToBeatValueProperty, null);
				// The time-to-beat value was cleared above and stays null unless one of the
				// branches below finds an entry.
				if (hg != null)
				{
					if (hg.Round?.Event != null)
					{
						// In the last round, a round not of type Final shows the first ranked
						// entry with a positive BestValue as a target to beat. A round of type
						// Final leaves the value null.
						if (hg.Round.IsLastRound)
						{
							// final race, find fastest result
							SetCurrentValue(TimeToBeatIsQualificationProperty, false);
							if (hg.Round.Type != RoundType.Final)
							{
								var bestResultEntry = hg.Round.GetSingleRanking()?.ToList()
									?.FirstOrDefault(r => r.BestValue > 0);
								if (bestResultEntry != null)
								{
									SetCurrentValue(TimeToBeatValueProperty,
										DisplayHelper.GetValue(bestResultEntry));
								}
							}
						}
						else
						{
							// In an earlier round of a multi-round event, the last ranked entry
							// holding a performance qualification gives the qualification mark.
							// With one round the qualification flag keeps its previous value.
							if (hg.Round.Event.Rounds.Count > 1)
							{
								// semifinal, find worst qualification
								SetCurrentValue(TimeToBeatIsQualificationProperty, true);
								var worstQualEntry = hg.Round.GetSingleRanking()?.ToList()
									?.LastOrDefault(r => r.HasPerformanceQualification);
								if (worstQualEntry != null)
								{
									SetCurrentValue(TimeToBeatValueProperty,
										DisplayHelper.GetValue(worstQualEntry));
								}
							}
						}
					}
				}
			}

			// Sends the timing values without showing them; ShowTiming sends them together with
			// the options.
			if (IsActiveMode())
			{
				TimingValues tv = BuildTimingValues();
				app?.Feed1.SetTiming(tv);
			}
			// list
			var list = HG.GetOrderedEntries();
			// The selection is read before Entries is rebuilt so the same entry stays selected
			// when the heat still contains it; otherwise the first entry is selected, or null when
			// the heat has no entries.
			var selected = SelectedEntry;
			Entries.Clear();
			Entries.Add(list);
			if (list.Contains(selected))
			{
				SetCurrentValue(SelectedEntryProperty, selected);
			}
			else
			{
				SetCurrentValue(SelectedEntryProperty, list.FirstOrDefault());
			}

			if (IsActiveMode())
			{
				PublishRemote();
			}
		}

		/// <summary>
		/// The three list buttons only raise their events when a heat is loaded; subscribers
		/// receive the current HG.
		/// </summary>
		private void btnList_OnClick(object sender, RoutedEventArgs e)
		{
			if (HG == null) return;
			RequestList?.Invoke(HG);
		}
		private void btnStartList_OnClick(object sender, RoutedEventArgs e)
		{
			if (HG == null) return;
			RequestStartList?.Invoke(HG);
		}
		private void btnResultList_OnClick(object sender, RoutedEventArgs e)
		{
			if (HG == null) return;
			RequestResultList?.Invoke(HG);
		}

		/// <summary>
		/// Sends both values and options, so the feed gets the full current state; in streaming
		/// graphics mode nothing is sent.
		/// </summary>
		public void ShowTiming()
		{
			if (!IsActiveMode()) return;
			
			TimingValues timingValues = BuildTimingValues();
			TimingOptions timingOptions = BuildTimingOptions();
		
			app?.Feed1.ShowTiming(timingValues, timingOptions);
		}
		private void btnReset_OnClick(object sender, RoutedEventArgs e)
		{
			app?.TimingHandler.ResetTimeLocally();
		}

		private void btnShowTiming_OnClick(object sender, RoutedEventArgs e)
		{
			ShowTiming();
		}
		/// <summary>
		/// The name, result and card buttons all do nothing until an entry is selected.
		/// </summary>
		private void btnNameInfo_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowNameEntry(SelectedEntry);
		}

		private void btnName_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowName(SelectedEntry);
		}
		private void btnResult_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowResult(SelectedEntry);
		}

		private void btnShowSponsor_OnClick(object sender, RoutedEventArgs e)
		{
			ToggleSponsor();
		}
		/// <summary>
		/// Returns whatever the feed reports after toggling the sponsor.
		/// </summary>
		public bool ToggleSponsor()
		{
			return app.Feed1.ToggleTimingSponsor();
		}
		private void BtnTimingNameCardGreen_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowCard(SelectedEntry, CardType.Green);
		}

		private void BtnTimingNameCardYellow_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowCard(SelectedEntry, CardType.Yellow);
		}

		private void BtnTimingNameCardRed_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowCard(SelectedEntry, CardType.Red);
		}

		private void BtnTimingNameCardYellowRed_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowCard(SelectedEntry, CardType.YellowRed);
		}

		/// <summary>
		/// Moves the selection one entry up. A missing or unknown selection jumps to the first
		/// entry; at index 0 nothing changes and no name is shown. For example, with five entries
		/// and index 3 selected, index 2 is selected and its name entry is shown unless Feed1 is on
		/// air.
		/// </summary>
		private void BtnTimingEntryPrevious_OnClick(object sender, RoutedEventArgs e)
		{
			bool nameEntry = false;
			if (Entries.Count == 0) return;
			if (SelectedEntry == null)
			{
				SelectedEntry = Entries.First();
				nameEntry = true;
			}
			else
			{
				int idx = Entries.IndexOf(SelectedEntry);
				if (idx < 0)
				{
					SelectedEntry = Entries.First();
					nameEntry = true;
				}
				else if (idx > 0)
				{
					SelectedEntry = Entries[idx - 1];
					nameEntry = true;
				}
			}

			if (nameEntry && SelectedEntry != null && !app.Feed1.OnAir)
			{
				app.Feed1.ShowNameEntry(SelectedEntry);
			}
		}
		/// <summary>
		/// Mirrors the previous button: with five entries, index 4 stays selected and shows
		/// nothing, while index 1 moves to index 2.
		/// </summary>
		private void BtnTimingEntryNext_OnClick(object sender, RoutedEventArgs e)
		{
			bool nameEntry = false;
			if (Entries.Count == 0) return;
			if (SelectedEntry == null)
			{
				SelectedEntry = Entries.First();
				nameEntry = true;
			}
			else
			{
				int idx = Entries.IndexOf(SelectedEntry);
				if (idx < 0)
				{
					SelectedEntry = Entries.First();
					nameEntry = true;
				}
				else if (idx < Entries.Count - 1)
				{
					SelectedEntry = Entries[idx + 1];
					nameEntry = true;
				}
			}

			if (nameEntry && SelectedEntry != null && !app.Feed1.OnAir)
			{
				app.Feed1.ShowNameEntry(SelectedEntry);
			}
		}
		private void TbSecondaryTime_OnClick(object sender, RoutedEventArgs e)
		{
			SetTimingOptions();
		}
		private void TbRecordsEnabled_OnClick(object sender, RoutedEventArgs e)
		{
			SetTimingOptions();
		}
		/// <summary>
		/// The property is flipped first so BuildTimingOptions reads the new value.
		/// </summary>
		public void ToggleRecords()
		{
			RecordsEnabled = !RecordsEnabled;
			SetTimingOptions();
		}

		/// <summary>
		/// The secondary time flag comes from the app's TV settings, while records and time-to-beat
		/// come from this control's toggles.
		/// </summary>
		private TimingOptions BuildTimingOptions()
		{
			var timingOptions = new TimingOptions()
			{
				SecondaryTimeEnabled = app.Settings.TvBehaviour.SecondaryRunningTimeEnabled,
				RecordsEnabled = RecordsEnabled,
				TimeToBeatEnabled = TimeToBeatEnabled,
			};
			return timingOptions;
		}

		/// <summary>
		/// Sends only the options, leaving the timing values on the feed as they are.
		/// </summary>
		private void SetTimingOptions()
		{
			if (!IsActiveMode()) return;

			var timingOptions = BuildTimingOptions();
			app?.Feed1?.SetTimingOptions(timingOptions);
		}

		/// <summary>
		/// Records is copied with ToList, so the feed gets its own list rather than the control's
		/// bound collection.
		/// </summary>
		private TimingValues BuildTimingValues()
		{
			var tv = new TimingValues()
			{
				Heat = HG,
				Records = Records.ToList(),
				TimeToBeatValue = TimeToBeatValue,
				TimeToBeatIsQualification = TimeToBeatIsQualification
			};
			return tv;
		}
        private void TbTimeToBeatEnabled_OnClick(object sender, RoutedEventArgs e)
        {
            SetTimingOptions();
        }
        /// <summary>
        /// Flipped before SetTimingOptions for the same reason as ToggleRecords.
        /// </summary>
        public void ToggleTimeToBeat()
        {
	        TimeToBeatEnabled = !TimeToBeatEnabled;
	        SetTimingOptions();
        }

        private void btnTakeTimingHeat(object sender, RoutedEventArgs e)
		{
			TakeTimingHeat();
		}

		private void BtnTimingNameFalseStart_OnClick(object sender, RoutedEventArgs e)
		{
			if (SelectedEntry == null) return;
			app.Feed1.ShowCard(SelectedEntry, CardType.FalseStart);
		}

		/// <summary>
		/// In streaming graphics mode this handler ignores the event. Otherwise it follows the new
		/// heat only when AutoFollowTimingHeat is set, queued at Background priority on the
		/// control's dispatcher.
		/// </summary>
		private void TimingHandler_CurrentHeatChanged(HeatGroup obj)
		{
			if (!IsActiveMode())
			{
				// only in LiveOut (Streaming Mode we track current heat remotely)
				return;
			}

			if (app?.Settings != null && app.Settings.AutoFollowTimingHeat)
			{
				Dispatcher.BeginInvoke(new Action(TakeTimingHeat), DispatcherPriority.Background);
			}
		}

		/// <summary>
		/// Skips when there is no current heat or it is already loaded, so the records and
		/// time-to-beat are not recomputed for the same heat.
		/// </summary>
		private void TakeTimingHeat()
		{
			if (app?.TimingHandler?.CurrentHeat == null || app.TimingHandler.CurrentHeat == HG) return;

			AddHeatGroup(app.TimingHandler.CurrentHeat);
		}
		/// <summary>
		/// Rebuilds the whole remote content from scratch on each call. The In Race list always has
		/// a heat-name row, reading "NO Heat" without a heat, and a Clock row whose IN command
		/// shows the timing. The start list and results lists are added only when a heat is loaded.
		/// </summary>
		public void PublishRemote()
		{
			if (!IsActiveMode()) return;

			var content = new Content
			{
				DisplayName = RemoteContentId,
				Id = RemoteContentId,
				Code = RemoteContentId,
			};

			ContentList list = new ContentList()
			{
				Id = RemoteListIdInRace,
				DisplayName = "In Race"
			};
			content.Lists.Add(list);

			var entryClockIn = new ContentListEntry();
			entryClockIn.Infos.Add(HG?.FullInfoNameLined ?? "NO Heat");
			list.Entries.Add(entryClockIn);

			entryClockIn = new ContentListEntry();
			entryClockIn.Infos.Add("Clock");
			entryClockIn.PrimaryCommand = new CommandDefinition()
			{
				ContentId = RemoteContentId,
				Name = RemoteCommandTimingIn,
				DisplayName = "IN"
			};
			list.Entries.Add(entryClockIn);

			if (HG != null)
			{
				list = new ContentList()
				{
					Id = RemoteListIdStartList,
					DisplayName = "Start List"
				};
				// List-level commands carry no Parameter, and the handler only runs the start list
				// and results commands when Parameter is blank.
				list.PrimaryCommand = new CommandDefinition()
				{
					ContentId = RemoteContentId,
					Name = RemoteListIdStartList,
					DisplayName = "Start List",
				};

				content.Lists.Add(list);
				var entries = HG.GetOrderedEntries();
				foreach (var singleEntry in entries)
				{
					var entry = new ContentListEntry();
					entry.Infos.Add(singleEntry.PositionForDisplay);
					entry.Infos.Add(singleEntry.Competitor?.Bib);
					entry.Infos.Add(singleEntry.Competitor?.Name);
					entry.Infos.Add(singleEntry.Competitor?.Nation);
					// Each row's command carries the entry's ObjId as text; the handler finds the
					// entry again by comparing ObjId.ToString() with this Parameter.
					entry.PrimaryCommand = new CommandDefinition()
					{
						ContentId = RemoteContentId,
						Name = RemoteCommandNamePosition,
						Parameter = singleEntry.ObjId.ToString(),
						DisplayName = "Name Pos."
					};
					list.Entries.Add(entry);
				}

				list = new ContentList()
				{
					Id = RemoteListIdResults,
					DisplayName = "Results"
				};
				list.PrimaryCommand = new CommandDefinition()
				{
					ContentId = RemoteContentId,
					Name = RemoteCommandResults,
					DisplayName = "Results",
				};
				content.Lists.Add(list);
				var entriesRank = HG.GetRanking();
				foreach (var singleEntry in entriesRank)
				{
					var entry = new ContentListEntry();
					// Entries without a group rank show "-" in the rank column.
					entry.Infos.Add(singleEntry.Grouprank?.ToString() ?? "-");
					entry.Infos.Add(singleEntry.Competitor?.Bib);
					entry.Infos.Add(singleEntry.Competitor?.Name);
					entry.Infos.Add(singleEntry.Competitor?.Nation);
					entry.Infos.Add(DisplayHelper.GetValue(singleEntry));
					entry.PrimaryCommand = new CommandDefinition()
					{
						ContentId = RemoteContentId,
						Name = RemoteCommandNameResult,
						Parameter = singleEntry.ObjId.ToString(),
						DisplayName = "Name Res."
					};
					list.Entries.Add(entry);
				}
			}

			app?.GfxRemote?.PublishContent(content);
		}

		/// <summary>
		/// Null commands, streaming graphics mode and commands for other content are rejected on
		/// the calling thread. The rest of the work is queued at Background priority on the
		/// control's dispatcher so it reads HG and Feed1 from the control's thread.
		/// </summary>
		private void GfxRemote_CommandExecutionRequest(ExecuteCommand command)
		{
			if (command == null)
			{
				return;
			}
			if (app?.IsDradetraStreamingGraphicsMode ?? false)
			{
				// ignore commands for tv
				return;
			}
			if (command.ContentId != RemoteContentId) return;

			Dispatcher.BeginInvoke(new Action(() =>
			{
				
				if (command.Name == RemoteCommandTimingIn)
				{
					ShowTiming();
				}
				else if (command.Name == RemoteCommandStartList)
				{
					// start list command
					if (HG != null && string.IsNullOrWhiteSpace(command.Parameter))
					{
						// Builds the start list DTO from the heat's ordered entries, the same
						// order the remote list shows.
						app?.Feed1?.ShowStartlist(app.CreateLiveBoardDtoFactory().CreateStartList(HG, HG.GetOrderedEntries()));
					}
				}
				else if (command.Name == RemoteCommandResults)
				{
					if (HG != null && string.IsNullOrWhiteSpace(command.Parameter))
					{
						app?.Feed1?.ShowHeatResults(app.CreateLiveBoardDtoFactory().CreateHeatResults(HG, HG.GetRanking().ToList()));
					}
				}
				else if (command.Name == RemoteCommandNamePosition)
				{
					// Name commands need a Parameter. The lookup searches HG.Entries by ObjId
					// text, so an entry that has left the heat since publishing is not found and
					// nothing is shown.
					if (HG != null && !string.IsNullOrWhiteSpace(command.Parameter))
					{
						var entry = HG.Entries.FirstOrDefault(e => e.ObjId.ToString() == command.Parameter);
						if (entry != null)
						{
							app?.Feed1?.ShowNameEntry(entry);
						}
					}
				}
				else if (command.Name == RemoteCommandNameResult)
				{
					if (HG != null && !string.IsNullOrWhiteSpace(command.Parameter))
					{
						var entry = HG.Entries.FirstOrDefault(e => e.ObjId.ToString() == command.Parameter);
						if (entry != null)
						{
							app?.Feed1?.ShowResult(entry);
						}
					}
				}
			}), DispatcherPriority.Background);
		}
	}
}
