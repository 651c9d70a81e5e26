/*
 * Maintains a bindable, per-heat picture of live timing data pushed by a transponder receiver. The
 * constructor creates the heat list and a default clock state, then subscribes handlers to the
 * receiver's events; each handler stores the latest value and raises a matching event. Ranking and
 * first-passing messages go through GetOrCreateIntermediateEntry, which finds or adds the heat in
 * HeatDataEntries and then the intermediate inside it, so both collections grow as data arrives. A
 * selection model follows the selected heat's intermediates list and recomputes previous and next
 * neighbours whenever either selection or that list changes. CurrentHeatID and CurrentHeat keep
 * each other in step by resolving the id against the application's current competition.
 */
using System;
using System.Linq;
using System.Collections.Specialized;

using norririo.resources;

using BRARETEC;
using BRARETEC.SportTime;

namespace norririo.competition.LiveCommunicator
{
	public class LiveTransponderHandler : SimpleBindableBase
	{
		#region RootObjects

		private LiveCurrentIntermediate _currentIntermediate;
		public LiveCurrentIntermediate CurrentIntermediate { get => _currentIntermediate; set => SetProperty(ref _currentIntermediate, value); }

		private LiveHeatTrackingState _currentState;
		public LiveHeatTrackingState CurrentState {
			get => _currentState;
			set => SetProperty(ref _currentState, value);
		}

		private LiveHeatClockState _clockState;
		public LiveHeatClockState ClockState {
			get => _clockState;
			set => SetProperty(ref _clockState, value);
		}

		/// <summary>
		/// Holds one entry per heat id, appended in the order heats first appear;
		/// GetOrCreateHeatData looks entries up by HeatId.
		/// </summary>
		private ObservableList<LiveTransponderHandlerHeatData> _HeatDataEntries;
		public ObservableList<LiveTransponderHandlerHeatData> HeatDataEntries {
			get => _HeatDataEntries;
			set => SetProperty(ref _HeatDataEntries, value);
		}

		#endregion


		#region Displayed

		private LiveTransponderHandlerHeatData _selectedHeatData;
		public LiveTransponderHandlerHeatData SelectedHeatData {
			get => _selectedHeatData;
			set
			{
				// This early return matters: without it, reassigning the same heat would detach
				// the handler below while SetProperty returns false and never re-attaches it.
				if (_selectedHeatData == value)
					return;

				// Detach from the old heat's list first, so changes in a heat that is no longer
				// selected do not move the selection.
				if (_selectedHeatData?.Intermediates != null)
					_selectedHeatData.Intermediates.CollectionChanged -= SelectedIntermediates_CollectionChanged;

				if (SetProperty(ref _selectedHeatData, value))
				{
					if (_selectedHeatData == null)
					{
						SelectedIntermediateData = null;
					}
					else
					{
						if (_selectedHeatData.Intermediates != null)
							_selectedHeatData.Intermediates.CollectionChanged += SelectedIntermediates_CollectionChanged;

						// A newly selected heat always starts on its first intermediate, the
						// lowest distance, since GetOrCreateIntermediateData keeps the list
						// sorted; an empty list gives null.
						SelectedIntermediateData = _selectedHeatData.Intermediates?.FirstOrDefault();
					}

					// Still needed when SelectedIntermediateData did not change (for example null
					// to null for an empty heat), because then its setter does not refresh the
					// neighbours.
					UpdateIntermediateNavigation();
				}
			}
		}

		private LiveTransponderHandlerIntermediateData _selectedIntermediateData;
		public LiveTransponderHandlerIntermediateData SelectedIntermediateData {
			get => _selectedIntermediateData;
			set
			{
				if (SetProperty(ref _selectedIntermediateData, value))
				{
					UpdateIntermediateNavigation();
				}
			}
		}

		private LiveTransponderHandlerIntermediateData _previousIntermediateData;
		public LiveTransponderHandlerIntermediateData PreviousIntermediateData {
			get => _previousIntermediateData;
			private set => SetProperty(ref _previousIntermediateData, value);
		}

		private LiveTransponderHandlerIntermediateData _nextIntermediateData;
		public LiveTransponderHandlerIntermediateData NextIntermediateData {
			get => _nextIntermediateData;
			private set => SetProperty(ref _nextIntermediateData, value);
		}

		private void SelectedIntermediates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var intermedates = SelectedHeatData?.Intermediates;
			// The sender check ignores events from any list that is not the selected heat's
			// current Intermediates list.
			if (sender != intermedates)
				return;

			// Falls back to the first entry when the selected intermediate was removed, or when
			// nothing was selected and entries have arrived.
			if (SelectedIntermediateData == null || !intermedates.Contains(SelectedIntermediateData))
				SelectedIntermediateData = intermedates.FirstOrDefault();

			// Runs even when the selection stays, because an insert or move elsewhere shifts its
			// neighbours.
			UpdateIntermediateNavigation();
		}

		private void UpdateIntermediateNavigation()
		{
			var intermedates = SelectedHeatData?.Intermediates;
			// Example: list [A, B, C] with B selected gives index 1, so Previous is A and Next is
			// C; with A selected, Previous is null; with no heat or no selection the index is -1
			// and both are null.
			var index = SelectedIntermediateData == null || intermedates == null ? -1 : intermedates.IndexOf(SelectedIntermediateData);

			PreviousIntermediateData = index > 0 ? intermedates[index - 1] : null;
			NextIntermediateData = (index >= 0 && index + 1 < intermedates.Count) ? intermedates[index + 1] : null;
		}

		#endregion


		#region Receiver

		public LiveTransponderHandler(LiveTransponderReceiver receiver)
		{
			HeatDataEntries = new ObservableList<LiveTransponderHandlerHeatData>();
			ClockState = new LiveHeatClockState();

			ConnectTransponderReceiver(receiver);
		}

		/// <summary>
		/// Does not detach a previously connected receiver, and connecting the same receiver twice
		/// makes every message handled twice; pair it with DisconnectTransponderReceiver.
		/// </summary>
		public void ConnectTransponderReceiver(LiveTransponderReceiver receiver)
		{
			Receiver = receiver;
			if (receiver == null)
				return;

			//state
			receiver.TrackingStateReceived += Receiver_TrackingStateReceived;

			//passings
			receiver.PassingReceived += Receiver_PassingReceived;

			//rankings
			receiver.SingleRankingReceived += Receiver_SingleRankingReceived;
			receiver.TeamRankingReceived += Receiver_TeamRankingReceived;
			receiver.FirstPassingReceived += Receiver_FirstPassingReceived;

			//clock
			receiver.ClockStateReceived += Receiver_ClockStateReceived;

			//current heat
			receiver.CurrentHeatReceived += Receiver_CurrentHeatReceived;

			//current intermediate
			receiver.CurrentIntermediateReceived += Receiver_CurrentIntermediateReceived;
		}
		public void DisconnectTransponderReceiver(LiveTransponderReceiver receiver)
		{
			if (receiver == null)
				return;

			//state
			receiver.TrackingStateReceived -= Receiver_TrackingStateReceived;

			//passings
			receiver.PassingReceived -= Receiver_PassingReceived;

			//rankings
			receiver.SingleRankingReceived -= Receiver_SingleRankingReceived;
			receiver.TeamRankingReceived -= Receiver_TeamRankingReceived;
			receiver.FirstPassingReceived -= Receiver_FirstPassingReceived;

			//clock
			receiver.ClockStateReceived -= Receiver_ClockStateReceived;

			//current heat
			receiver.CurrentHeatReceived -= Receiver_CurrentHeatReceived;

			//current intermediate
			receiver.CurrentIntermediateReceived -= Receiver_CurrentIntermediateReceived;
		}

		private void Receiver_CurrentIntermediateReceived(LiveCurrentIntermediate ci)
		{
			CurrentIntermediate = ci;
		}

		private void Receiver_CurrentHeatReceived(LiveCurrentHeat ch)
		{
			// A null message leaves the current heat unchanged.
			if (ch != null)
				CurrentHeatID = ch.HeatID;
		}

		private void Receiver_ClockStateReceived(LiveHeatClockState hcs)
		{
			// Stored and forwarded even when null; only a non-null state moves CurrentHeatID,
			// which can in turn resolve CurrentHeat.
			ClockState = hcs;
			ClockStateChanged?.Invoke(hcs);

			if (hcs != null)
				CurrentHeatID = hcs.HeatID;
		}

		private void Receiver_TrackingStateReceived(LiveHeatTrackingState lhts)
		{
			CurrentState = lhts;
			StateChanged?.Invoke(lhts);
		}

		private void Receiver_PassingReceived(LiveTimelinePassing passing)
		{
		}

		/// <summary>
		/// Each message replaces the whole team ranking of its intermediate; messages without an
		/// intermediate, without items or with no resolvable heat are dropped and raise no event.
		/// </summary>
		private void Receiver_TeamRankingReceived(LiveTeamIntermediateRanking ranking)
		{
			if (ranking?.Intermediate == null || ranking.StateItems == null)
				return;

			var heatData = GetOrCreateIntermediateEntry(ranking.Intermediate);
			if (heatData == null)
				return;

			var entries = new ObservableList<LiveTransponderHandlerTeamRankingEntry>();

			for (var i = 0; i < ranking.StateItems.Count; i++)
			{
				var stateItem = ranking.StateItems[i];

				// Order is the 1-based position in StateItems as received, so three items get
				// orders 1, 2 and 3.
				var entry = new LiveTransponderHandlerTeamRankingEntry
				{
					StateItem = stateItem,
					Order = i + 1,
				};

				entries.Add(entry);
			}

			// Assigning a new list rather than editing the old one raises a single property change
			// for bindings.
			heatData.TeamRanking = entries;

			//send event
			TeamRankingChanged?.Invoke(heatData);
		}

		private void Receiver_FirstPassingReceived(LiveIntermediateFirstPassing firstPassing)
		{
			if (firstPassing.Intermediate == null)
				return;


			var entry = GetOrCreateIntermediateEntry(firstPassing.Intermediate);
			if (entry == null)
				return;

			// FirstPassingTime is set separately from FirstPassing so that its formatted text is
			// refreshed.
			entry.FirstPassing = firstPassing;
			entry.FirstPassingTime = firstPassing.Time;

			//send event
			FirstPassingChanged?.Invoke(entry);
		}

		/// <summary>
		/// Same flow as the team ranking handler: the whole single ranking of the intermediate is
		/// replaced and rows are numbered from 1.
		/// </summary>
		private void Receiver_SingleRankingReceived(LiveIntermediateRanking ranking)
		{
			if (ranking?.Intermediate == null || ranking.StateItems == null)
				return;


			var heatData = GetOrCreateIntermediateEntry(ranking.Intermediate);
			if (heatData == null)
				return;

			var entries = new ObservableList<LiveTransponderHandlerSingleRankingEntry>();

			for (var i = 0; i < ranking.StateItems.Count; i++)
			{
				var stateItem = ranking.StateItems[i];

				var entry = new LiveTransponderHandlerSingleRankingEntry
				{
					StateItem = stateItem,
					Order = i + 1,
				};

				entries.Add(entry);
			}

			heatData.SingleRanking = entries;

			//send event
			SingleRankingChanged?.Invoke(heatData);
		}

		#endregion


		#region Helpers

		/// <summary>
		/// Resolves the heat first and then the intermediate inside it; returns null when no
		/// intermediate is given.
		/// </summary>
		protected LiveTransponderHandlerIntermediateData GetOrCreateIntermediateEntry(LiveIntermediateInformation intermediate)
		{
			if (intermediate == null || intermediate.HeatId == null)
				return null;

			var heatData = GetOrCreateHeatData(intermediate);
			if (heatData == null)
				return null;

			return heatData.GetOrCreateIntermediateData(intermediate);
		}

		protected LiveTransponderHandlerIntermediateData GetOrCreateIntermediateEntry(LiveTransponderHandlerHeatData heatData, IntermediateTime intermediate)
		{
			if (heatData == null || intermediate == null || intermediate.ObjId == null)
				return null;

			// Builds the intermediate info from the event's intermediate time and copies heat
			// fields from heatData, so entries seeded here match those created from live messages;
			// identity is the intermediate id.
			return heatData.GetOrCreateIntermediateData(new LiveIntermediateInformation
			{
				IntermediateId = intermediate.ObjId,
				IntermediateName = intermediate.Name,
				Distance = intermediate.Distance,
				IsFinish = intermediate.IsFinish,
				IsLap = intermediate.IsLap,
				LapsToGoText = intermediate.LapsToGoText,
				InfoText = intermediate.InfoText,

				HeatName = heatData.HeatName,
				GfxHeatName = heatData.GfxHeatName,
				HeatId = heatData.HeatId,
			});
		}

		protected LiveTransponderHandlerHeatData GetOrCreateHeatData(LiveIntermediateInformation intermediate)
		{
			if (intermediate == null || intermediate.HeatId == null)
				return null;

			// The public setter allows HeatDataEntries to be set to null, so the list is recreated
			// here before use.
			if (HeatDataEntries == null)
			{
				HeatDataEntries = new ObservableList<LiveTransponderHandlerHeatData>();
			}

			// First match by heat id; a new heat takes its names from the first message that
			// mentions it, and later messages do not update them.
			var heatData = HeatDataEntries.FirstOrDefault(hd => hd.HeatId == intermediate.HeatId);
			if (heatData == null)
			{
				heatData = new LiveTransponderHandlerHeatData
				{
					HeatId = intermediate.HeatId,
					HeatName = intermediate.HeatName,
					GfxHeatName = intermediate.GfxHeatName
				};
				HeatDataEntries.Add(heatData);
			}

			return heatData;
		}

		/// <summary>
		/// Seeds heat data from a stored heat: ensures the heat entry and one intermediate per
		/// event intermediate time, then fills in missing first passings from recorded timelines.
		/// Existing first passings, such as ones from live messages, are kept.
		/// </summary>
		public LiveTransponderHandlerHeatData GetOrCreateHeatData(HeatGroup hg)
		{
			if (hg?.ObjId == null)
				return null;

			if (HeatDataEntries == null)
			{
				HeatDataEntries = new ObservableList<LiveTransponderHandlerHeatData>();
			}

			var heatData = HeatDataEntries.FirstOrDefault(hd => hd.HeatId == hg.ObjId);
			if (heatData == null)
			{
				heatData = new LiveTransponderHandlerHeatData
				{
					HeatId = hg.ObjId,
					HeatName = hg.Name,
					GfxHeatName = hg.ExtraNames?.TVGfx?.LongName
				};
				HeatDataEntries.Add(heatData);
			}

			// Ordered by distance and copied to a list before the loop;
			// GetOrCreateIntermediateData sorts each insert as well.
			foreach (var eventIntermediateTime in hg.Round.Event.IntermediateTimes.OrderBy(i => i.Distance).ToList())
			{
				var heatDataIntermediate = GetOrCreateIntermediateEntry(heatData, eventIntermediateTime);
				if (heatDataIntermediate.FirstPassing == null)
				{
					// Picks the earliest positive time at this intermediate across all real
					// competing entries; zero and missing times are excluded.
					var firstpassing = hg.RealCompetingSingleEntries
						.SelectMany(se => se.Timelines)
						.Where(t => t.IntermediateTime == eventIntermediateTime && t.TimeValue > 0)
						.OrderBy(t => t.TimeValue)
						.FirstOrDefault();

					if (firstpassing?.TimeValue != null)
					{
						heatDataIntermediate.FirstPassing = new LiveIntermediateFirstPassing()
						{
							Intermediate = heatDataIntermediate.Intermediate,
							Time = firstpassing.TimeValue,
							PassingDayTime = firstpassing?.PrecisionDateTime?.TimeOfDay,

							CalculatedDayTime = (!firstpassing.TimeValue.HasValue || !hg.RealStarttime.HasValue) ? (TimeSpan?)null : (hg.RealStarttime.Value + TimeSpan.FromMilliseconds(firstpassing.TimeValue.Value))
						};
						
						heatDataIntermediate.FirstPassingTime = firstpassing.TimeValue;
					}
				}
			}

			return heatData;
		}

		#endregion



		#region CurrentHeatTracking

		public event Action<HeatGroup> CurrentHeatChanged;

		void TimeReceiver_HeatID(Guid? heatGuid)
		{
			CurrentHeatID = heatGuid;
		}

		Guid? _CurrentHeatID;
		public Guid? CurrentHeatID
		{
			get { return _CurrentHeatID; }
			set
			{
				// Acts only when the id really changes and differs from the current heat's id; the
				// second check stops the loop when the CurrentHeat setter pushes its own id back
				// here.
				if (SetProperty(ref _CurrentHeatID, value)
					&& CurrentHeat?.ObjId != _CurrentHeatID
				) {
					if (_CurrentHeatID != null)
					{
						// Without an IDatabaseHost application, or with a null id, CurrentHeat is
						// cleared; an id with no matching heat group also yields null.
						if (System.Windows.Application.Current is IDatabaseHost host)
						{
							CurrentHeat = host.CurrentCompetition?.Serie?.HeatGroups?.FirstOrDefault(hg => hg.ObjId == _CurrentHeatID);
							
							return;
						}
					}

					CurrentHeat = null;
				}
			}
		}

		HeatGroup _CurrentHeat;
		public HeatGroup CurrentHeat
		{
			get { return _CurrentHeat; }
			set
			{
				if (SetProperty(ref _CurrentHeat, value))
				{
					// Writing the id back re-enters the CurrentHeatID setter, which sees matching
					// ids and stops; CurrentHeatChanged is raised for null as well.
					if (_CurrentHeat != null && CurrentHeatID != _CurrentHeat.ObjId)
						CurrentHeatID = _CurrentHeat.ObjId;

					CurrentHeatChanged?.Invoke(value);
				}
			}
		}


		#endregion


		public event Action<LiveHeatClockState> ClockStateChanged;
		public event Action<LiveHeatTrackingState> StateChanged;



		public event Action<LiveTransponderHandlerIntermediateData> SingleRankingChanged;
		public event Action<LiveTransponderHandlerIntermediateData> TeamRankingChanged;
		public event Action<LiveTransponderHandlerIntermediateData> FirstPassingChanged;

		/// <summary>
		/// Set by ConnectTransponderReceiver, including to null.
		/// </summary>
		protected LiveTransponderReceiver Receiver;

	}
}
