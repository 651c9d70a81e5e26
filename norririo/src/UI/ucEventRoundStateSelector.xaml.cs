using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.UI
{
	/// <summary>
	/// Interaction logic for ucEventRoundStateSelector.xaml
	/// </summary>
	public partial class ucEventRoundStateSelector : ucNorririoBase
	{
		public bool ShowStateField
		{
			get => (bool) GetValue( ShowStateFieldProperty );
			set => SetValue( ShowStateFieldProperty, value );
		}

		public static readonly DependencyProperty ShowStateFieldProperty =
			DependencyProperty.Register( "ShowStateField", typeof( bool ), typeof( ucEventRoundStateSelector ),
				new PropertyMetadata( true ) );

		/// <summary>
		///     Should rounds with no squads or timeslot specification  with no subordinate heatgroups or single entries be shown?
		/// </summary>
		public bool ShowAllEntriesRound
		{
			get => (bool) GetValue( ShowAllEntriesRoundProperty );
			set => SetValue( ShowAllEntriesRoundProperty, value );
		}

		public static readonly DependencyProperty ShowAllEntriesRoundProperty =
			DependencyProperty.Register( "ShowAllEntriesRound", typeof( bool ), typeof( ucEventRoundStateSelector ),
				new FrameworkPropertyMetadata( false, EventChanged ) );


		/// <summary>
		///     List for allowed Eventtypes. Empty List means that no filter is applied.
		/// </summary>
		public List<EventType> FilterEventTypes
		{
			get => (List<EventType>) GetValue( FilterEventTypesProperty );
			set => SetValue( FilterEventTypesProperty, value );
		}

		public static readonly DependencyProperty FilterEventTypesProperty =
			DependencyProperty.Register( "FilterEventTypes", typeof( List<EventType> ), typeof( ucEventRoundStateSelector ),
				new PropertyMetadata( null ) );

		public bool ShowRoundSelector
		{
			get => (bool) GetValue( ShowRoundSelectorProperty );
			set => SetValue( ShowRoundSelectorProperty, value );
		}

		public static readonly DependencyProperty ShowRoundSelectorProperty =
			DependencyProperty.Register( "ShowRoundSelector", typeof( bool ), typeof( ucEventRoundStateSelector ),
				new PropertyMetadata( false ) );

		public event RoundItemChanged RoundItemChanged;
		public event RoundStateChanged RoundStateChanged;

		private readonly INetworkApp NetApp;

		public ucEventRoundStateSelector()
		{
			// Each instance gets its own empty list, so instances do not share one default. An
			// empty list means no filter.
			FilterEventTypes = new List<EventType>();
			InitializeComponent();
			NetApp = Application.Current as INetworkApp;

			// SetCurrentValue sets these values without replacing a binding the host may set on
			// them.
			SetCurrentValue( ShowRoundSelectorProperty, true );
			SetCurrentValue( RoundItemsSourceProperty, new ObservableList<RoundItem>() );

			if ( App != null )
				cmbEvent.ListEventsOf( App );
		}

		/// <summary>
		/// Returns null when nothing is selected or the selection is not a RoundItem.
		/// </summary>
		public RoundItem CurrentRounditem
		{
			get
			{
				if ( cmbRound.SelectedItem != null && cmbRound.SelectedItem is RoundItem )
				{
					return cmbRound.SelectedItem as RoundItem;
				}

				return null;
			}
		}

		/// <summary>
		/// This callback serves both Event and ShowAllEntriesRound. For ShowAllEntriesRound the old
		/// and new values are bools, so both Event branches are skipped and only the list is
		/// rebuilt.
		/// </summary>
		private static void EventChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var cnt = d as ucEventRoundStateSelector;
			if ( cnt is null )
			{
				return;
			}

			// Unhook the old event's Rounds and each of its rounds' squad and timeslot lists, so
			// edits to an event no longer shown do not rebuild this list.
			if ( e.OldValue is Event oldEvent && oldEvent.Rounds != null )
			{
				oldEvent.Rounds.CollectionChanged -= cnt.Rounds_CollectionChanged;
				cnt.HandleRoundSquadsConnections( oldEvent.Rounds, null );
			}

			if ( e.NewValue is Event newEvent && newEvent.Rounds != null )
			{
				newEvent.Rounds.CollectionChanged += cnt.Rounds_CollectionChanged;
				cnt.HandleRoundSquadsConnections( null, newEvent.Rounds );
			}

			// Selection goes back to index 0 here, not to the previous item, because the rounds
			// belong to a different event.
			cnt.BuildRoundItemsSource( false );
		}

		/// <summary>
		/// Rounds that are added or removed are hooked or unhooked before the rebuild, so their
		/// squad and timeslot lists are tracked from then on.
		/// </summary>
		private void Rounds_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			//build round items source also if squads count change.
			HandleRoundSquadsConnections( e?.OldItems, e?.NewItems );
			BuildRoundItemsSource( tryToSelectPrevious: true );
		}


		/// <summary>
		/// Either list may be null. Both RoundSquads and Timeslots are watched, so adding or
		/// removing a squad or timeslot changes the dropdown entries.
		/// </summary>
		private void HandleRoundSquadsConnections( IList disconnectRounds, IList connectRounds )
		{
			if ( disconnectRounds != null )
			{
				foreach ( var round in disconnectRounds.OfType<Round>() )
				{
					round.RoundSquads.CollectionChanged -= RoundSquads_CollectionChanged;
					round.Timeslots.CollectionChanged -= RoundSquads_CollectionChanged;
				}
			}

			if ( connectRounds != null )
			{
				foreach ( var round in connectRounds.OfType<Round>() )
				{
					round.RoundSquads.CollectionChanged += RoundSquads_CollectionChanged;
					round.Timeslots.CollectionChanged += RoundSquads_CollectionChanged;
				}
			}
		}


		private void RoundSquads_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			BuildRoundItemsSource( tryToSelectPrevious: true );
		}

		protected void BuildRoundItemsSource( bool tryToSelectPrevious )
		{
			// Read the previous selection before Clear, because emptying the list the ComboBox is
			// bound to can reset the two-way bound RoundItem.
			var previousSelectedRoundItem = RoundItem;
			RoundItemsSource.Clear();
			var ro = new ObservableList<RoundItem>(); // Round Order
			if ( Event?.Rounds != null )
			{
				foreach ( var round in Event?.GetRoundsOrdered() )
				{
					//If this Round have squads we show this round for each squad in the choose dropdown
					if ( round.RoundSquads.Count > 0 )
					{
						var hasNoSquadHeatgroup = false;
						var hasSingleEntryWithoutSquads = false;

						// Each squad gets its own entry, ordered by squad number. Example: squads
						// 3 and 1 give entries for squad 1, then squad 3.
						foreach ( var squad in round.RoundSquads.Select(s=>s.SquadStart).OrderBy( s => s.Number ) )
						{
							ro.Add( new RoundItem { Round = round, Squad = squad } );
						}

						//Check if there are heatgroups that have no squads
						if ( round.HeatGroups.Any( hg => hg.Squad == null ) )
						{
							hasNoSquadHeatgroup = true;
						}

						//Check if there are single entries that are have no squad
						if ( round.SingleEntries.Any( ser => ser.Squad == null ) )
						{
							hasSingleEntryWithoutSquads = true;
						}

						//Add the round itself as last option for single entries that resist without squads.
						if ( hasSingleEntryWithoutSquads || hasNoSquadHeatgroup || ShowAllEntriesRound )
						{
							ro.Add( new RoundItem { Round = round } );
						}
					}
					//using timeslots as part of rounds
					else if ( round.Timeslots.Count > 0 )
					{
						bool hasNoTimeslotHeatgroup = false;
						bool hasSingleEntryWithoutTimeslots = false;

						// Timeslot entries are ordered by time. Timeslots are used only when the
						// round has no squads.
						foreach ( var timeslot in round.Timeslots.OrderBy( s => s.Time ) )
						{
							ro.Add( new RoundItem { Round = round, Timeslot = timeslot } );
						}

						//Check if there are heatgroups that have no timeslot
						if ( round.HeatGroups.Any( hg => hg.Timeslot == null ) )
						{
							hasNoTimeslotHeatgroup = true;
						}

						//Check if there are single entries that are have no timeslot
						if ( round.SingleEntries.Any( ser => ser.Timeslot == null ) )
						{
							hasSingleEntryWithoutTimeslots = true;
						}

						//Add the round itself as last option for single entries that resist without timeslots.
						if ( hasSingleEntryWithoutTimeslots || hasNoTimeslotHeatgroup || ShowAllEntriesRound )
						{
							ro.Add( new RoundItem { Round = round } );
						}
					}
					else
					{
						ro.Add( new RoundItem { Round = round, Squad = null, Timeslot = null } );
					}
				}
			}

			RoundItemsSource.Add( ro );
			var selInd = 0;
			//Try to select previous selected items, that is usefull when squads are added.
			if ( tryToSelectPrevious && previousSelectedRoundItem != null )
			{
				// The match compares Round, Squad and Timeslot. If no item matches, selection
				// falls back to the first entry, index 0.
				var foundIndex = RoundItemsSource.FirstOrDefault( ri =>
					ri.Round == previousSelectedRoundItem.Round
					&& ri.Squad == previousSelectedRoundItem.Squad
					&& ri.Timeslot == previousSelectedRoundItem.Timeslot );
				if ( foundIndex != null )
				{
					selInd = RoundItemsSource.IndexOf( foundIndex );
				}
			}

			cmbRound.SelectedIndex = selInd;
		}

		// Using a DependencyProperty as the backing store for Event.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty EventProperty =
			DependencyProperty.Register( "Event", typeof( Event ), typeof( ucEventRoundStateSelector ),
				new FrameworkPropertyMetadata( EventChanged ) );

		// Using a DependencyProperty as the backing store for RoundItemsSource.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty RoundItemsSourceProperty =
			DependencyProperty.Register( "RoundItemsSource", typeof( ObservableList<RoundItem> ),
				typeof( ucEventRoundStateSelector ),
				new PropertyMetadata( null ) );

		// Using a DependencyProperty as the backing store for RoundItem.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty RoundItemProperty =
			DependencyProperty.Register( "RoundItem", typeof( RoundItem ), typeof( ucEventRoundStateSelector ),
				new FrameworkPropertyMetadata( RoundItemChange ) );

		// Using a DependencyProperty as the backing store for CurrentHeatgroup.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty CurrentHeatgroupProperty =
			DependencyProperty.Register( "CurrentHeatgroup", typeof( HeatGroup ), typeof( ucEventRoundStateSelector ),
				new PropertyMetadata( null ) );

		public Event Event
		{
			get => (Event) GetValue( EventProperty );
			set => SetValue( EventProperty, value );
		}

		public ObservableList<RoundItem> RoundItemsSource
		{
			get => (ObservableList<RoundItem>) GetValue( RoundItemsSourceProperty );
			set => SetValue( RoundItemsSourceProperty, value );
		}


		/// <summary>
		/// When the selection moves away from an item, dirty results of the current heatgroup are
		/// sent before listeners learn of the new item. The first assignment, with OldValue null,
		/// sends nothing.
		/// </summary>
		private static void RoundItemChange( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var cnt = d as ucEventRoundStateSelector;
			if ( e.OldValue != null )
			{
				if ( cnt?.CurrentHeatgroup != null && cnt.CurrentHeatgroup.hasDirtyResults )
				{
					cnt.CurrentHeatgroup.SendToNetwork( true );
				}
			}

			cnt?.RoundItemChanged?.Invoke( cnt.RoundItem );
		}

		public RoundItem RoundItem
		{
			get => (RoundItem) GetValue( RoundItemProperty );
			set => SetValue( RoundItemProperty, value );
		}

		public HeatGroup CurrentHeatgroup
		{
			get => (HeatGroup) GetValue( CurrentHeatgroupProperty );
			set => SetValue( CurrentHeatgroupProperty, value );
		}

		private async void CmbRoundState_OnSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			// Only a change made by the user, with the dropdown open or keyboard focus on it, is
			// transmitted. A state change set in code is not sent back to the network.
			if ( cmbRoundState.IsDropDownOpen || cmbRoundState.IsKeyboardFocused )
			{
				await TransmitToNetwork().ConfigureAwait( false );
			}
		}

		private async Task TransmitToNetwork()
		{
			if ( CurrentRounditem != null )
			{
				try
				{
					if ( NetApp != null )
					{
						// Single entry IDs are generated with this workstation's client number
						// before the recalculation and the network send.
						CurrentRounditem.Round?.Serie?.GenerateSingleEntryIDs( NetApp.ClientShortNumber );
					}

					CurrentRounditem.Round?.RecalcOnUpdate( true );
				}
				catch ( Exception ex )
				{
					GlobalListener.Instance.NotifyGlobalLog( this, ex.ToString(), GlobalLogLevel.Error );
				}

				RoundStateChanged?.Invoke( CurrentRounditem );

				await NetworkApp.SendDataAsync( CurrentRounditem.GetDataForNetwork( CurrentRounditem.HeatGroups, true ) ).ConfigureAwait( false );
			}

			//plan the save of databse
			await DatabaseHost.DataBase.SaveChangesIfOlderAsync( 20, true );
		}

		/// <summary>
		/// Checking and unchecking Protest set the round's flag and both run the same recalculate,
		/// send and save sequence.
		/// </summary>
		private async void cb_Protest_Checked( object sender, RoutedEventArgs e )
		{
			if ( SetProtest( true ) )
				await TransmitToNetwork().ConfigureAwait( false );
		}

		private async void cb_Protest_UnChecked( object sender, RoutedEventArgs e )
		{
			if ( SetProtest( false ) )
				await TransmitToNetwork().ConfigureAwait( false );
		}

		/// <summary>
		/// The check box only shows the round's protest flag; a click writes it here. False when the
		/// box only followed another round being chosen.
		/// </summary>
		private bool SetProtest( bool protest )
		{
			if ( RoundItem?.Round == null || RoundItem.Round.Protest == protest )
				return false;
			RoundItem.Round.Protest = protest;
			return true;
		}
	}
}
