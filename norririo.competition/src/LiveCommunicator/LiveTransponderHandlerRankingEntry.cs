/*
 * Defines ranking rows: a shared base carrying the 1-based Order, and one subclass each for single
 * and team rankings holding the matching state item type.
 */
namespace norririo.competition.LiveCommunicator
{
	public class LiveTransponderHandlerSingleRankingEntry : LiveTransponderHandlerRankingEntry
	{
		#region Properties

		private LiveHeatTrackingStateItem _stateItem;
		public LiveHeatTrackingStateItem StateItem {
			get => _stateItem;
			set => SetProperty(ref _stateItem, value);
		}

		#endregion
	}

	public class LiveTransponderHandlerTeamRankingEntry : LiveTransponderHandlerRankingEntry
	{
		#region Properties

		private LiveTeamHeatTrackingStateItem _stateItem;
		public LiveTeamHeatTrackingStateItem StateItem {
			get => _stateItem;
			set => SetProperty(ref _stateItem, value);
		}

		#endregion
	}

	public abstract class LiveTransponderHandlerRankingEntry : BRARETEC.SimpleBindableBase
	{
		#region Properties

		/// <summary>
		/// The handler sets this to the row's 1-based position in the received list.
		/// </summary>
		private int _order;
		public int Order {
			get => _order;
			set => SetProperty(ref _order, value);
		}

		#endregion
	}
}
