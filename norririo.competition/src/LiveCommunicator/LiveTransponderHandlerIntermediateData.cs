/*
 * Holds the bindable live data of one intermediate within a heat: its info, the latest single and
 * team rankings, and the first passing. The constructor starts with empty info and empty lists, so
 * bindings and the distance comparisons in GetOrCreateIntermediateData never meet a null
 * Intermediate.
 */
using System;

using norririo.resources;

using BRARETEC;
using BRARETEC.SportTime;

namespace norririo.competition.LiveCommunicator
{

	public class LiveTransponderHandlerIntermediateData : SimpleBindableBase
	{
		#region Properties

		private LiveIntermediateInformation _Intermediate;
		public LiveIntermediateInformation Intermediate { get => _Intermediate; set => SetProperty(ref _Intermediate, value); }

		private ObservableList<LiveTransponderHandlerSingleRankingEntry> _SingleRanking;
		public ObservableList<LiveTransponderHandlerSingleRankingEntry> SingleRanking {
			get => _SingleRanking;
			set => SetProperty(ref _SingleRanking, value);
		}

		private int? _firstPassingTime;
		public int? FirstPassingTime {
			get => _firstPassingTime;
			set
			{
				// Milliseconds are turned into minutes-and-seconds text with hundredths precision,
				// and null clears the text; only an actual change reformats it.
				if (SetProperty(ref _firstPassingTime, value))
					FirstPassingTimeFormatted = value != null ? new SportTime(TimeSpan.FromMilliseconds(value.Value)).ToMinutesSecondsString(Precision.hundredth) : null;
			}
		}

		private LiveIntermediateFirstPassing _firstPassing;
		public LiveIntermediateFirstPassing FirstPassing {
			get => _firstPassing;
			// Set independently of FirstPassingTime; callers set both.
			set => SetProperty(ref _firstPassing, value);
		}

		private string _firstPassingTimeFormatted;
		public string FirstPassingTimeFormatted {
			get => _firstPassingTimeFormatted;
			private set => SetProperty(ref _firstPassingTimeFormatted, value);
		}

		private ObservableList<LiveTransponderHandlerTeamRankingEntry> _TeamRanking;
		public ObservableList<LiveTransponderHandlerTeamRankingEntry> TeamRanking {
			get => _TeamRanking;
			set => SetProperty(ref _TeamRanking, value);
		}

		#endregion

		public LiveTransponderHandlerIntermediateData()
		{
			Intermediate = new LiveIntermediateInformation();
			SingleRanking = new ObservableList<LiveTransponderHandlerSingleRankingEntry>();
			TeamRanking = new ObservableList<LiveTransponderHandlerTeamRankingEntry>();
		}
	}
}
