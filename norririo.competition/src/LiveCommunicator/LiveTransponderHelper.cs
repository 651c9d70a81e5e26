using System;
using System.Collections.Generic;

namespace norririo.competition.LiveCommunicator
{
	public class LiveTimelinePassing
	{
		/// <summary>
		/// Times are milliseconds from the heat start.
		/// </summary>
		public int? Time { get; set; }

		public Guid Entry { get; set; }
		public int? Gap { get; set; }
		public int Distance { get; set; }
	}

	public class LiveIntermediateInformation
	{
		/// <summary>
		/// Is data invalid?
		/// </summary>
		public bool DataInvalid { get; set; }

		//heat
		public Guid HeatId { get; set; }
		public string HeatName { get; set; }
		public string GfxHeatName { get; set; }

		//intermediate
		public Guid IntermediateId { get; set; }
		public string IntermediateName { get; set; }
		/// <summary>
		/// Sort key for the split points of a heat.
		/// </summary>
		public int Distance { get; set; }
		public bool IsFinish { get; set; }
		public bool IsLap { get; set; }
		public string LapsToGoText { get; set; }
		public string InfoText { get; set; }
	}

	public class LiveIntermediateRanking
	{
		//intermediate
		public LiveIntermediateInformation Intermediate { get; set; }

		public List<LiveHeatTrackingStateItem> StateItems { get; set; }
	}

	public class LiveIntermediateFirstPassing
	{
		//intermediate
		public LiveIntermediateInformation Intermediate { get; set; }


		/// <summary>
		/// Passing of the competitor
		/// </summary>
		public int? Time { get; set; }

		/// <summary>
		/// Passing of the competitor in the day as TimeSpan since daystart
		/// </summary>
		public TimeSpan? PassingDayTime { get; set; }

		/// <summary>
		/// Calculated daytime based on the heat start time. Value is equivalent to "Time"
		/// </summary>
		public TimeSpan? CalculatedDayTime { get; set; }
	}

	public class LiveTeamIntermediateRanking
	{
		//intermediate
		public LiveIntermediateInformation Intermediate { get; set; }

		public List<LiveTeamHeatTrackingStateItem> StateItems { get; set; }
	}

	public class LiveHeatTrackingState
	{
		/// <summary>
		/// Is data invalid?
		/// </summary>
		public bool DataInvalid { get; set; }

		//heat
		public Guid HeatId { get; set; }
		public string HeatName { get; set; }
		public string GfxHeatName { get; set; }

		//intermediate
		public int Distance { get; set; }

		//values
		public List<LiveHeatTrackingStateItem> StateItems { get; set; }
	}
}
