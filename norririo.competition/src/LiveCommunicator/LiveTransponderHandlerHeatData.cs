/*
 * Holds one heat's identity together with its intermediates, which are kept sorted by ascending
 * distance. GetOrCreateIntermediateData matches entries by IntermediateId. It inserts a new one
 * after every entry of equal or smaller distance, and moves an existing one when its updated
 * distance puts it out of order.
 */
using System;
using System.Linq;

using norririo.resources;

using BRARETEC;

namespace norririo.competition.LiveCommunicator
{

	public class LiveTransponderHandlerHeatData : SimpleBindableBase
	{
		#region Properties

		private Guid _heatId;
		public Guid HeatId { get => _heatId; set => SetProperty(ref _heatId, value); }

		private string _heatName;
		public string HeatName { get => _heatName; set => SetProperty(ref _heatName, value); }

		private string _gfxHeatName;
		public string GfxHeatName { get => _gfxHeatName; set => SetProperty(ref _gfxHeatName, value); }

		private ObservableList<LiveTransponderHandlerIntermediateData> _Intermediates;
		public ObservableList<LiveTransponderHandlerIntermediateData> Intermediates {
			get => _Intermediates;
			set => SetProperty(ref _Intermediates, value);
		}

		#endregion

		public LiveTransponderHandlerHeatData()
		{
			Intermediates = new ObservableList<LiveTransponderHandlerIntermediateData>();
		}

		public LiveTransponderHandlerIntermediateData GetOrCreateIntermediateData(LiveIntermediateInformation intermediate)
		{
			var entry = Intermediates.FirstOrDefault(i => i.Intermediate.IntermediateId == intermediate.IntermediateId);
			if (entry == null)
			{
				entry = new LiveTransponderHandlerIntermediateData() { Intermediate = intermediate };

				//find right place
				var intermediateIndex = 0;
				// Example: distances [0, 400, 800] and a new 400 stop at index 2, giving [0, 400,
				// new 400, 800].
				while (intermediateIndex < Intermediates.Count && Intermediates[intermediateIndex].Intermediate.Distance <= intermediate.Distance)
					intermediateIndex++;

				//add entry
				Intermediates.Insert(intermediateIndex, entry);
			}
			else
			{
				// The existing entry takes the new info; its distance may have changed, so its
				// place is checked in both directions.
				entry.Intermediate = intermediate;

				var indexOld = Intermediates.IndexOf(entry);
				int indexNew = indexOld;

				//search up
				while (indexNew > 0 && Intermediates[indexNew - 1].Intermediate.Distance > intermediate.Distance)
					indexNew--;

				//search down
				while (indexNew < Intermediates.Count - 1 && Intermediates[indexNew + 1].Intermediate.Distance < intermediate.Distance)
					indexNew++;

				//move if required
				if (indexNew != indexOld)
					Intermediates.Move(indexOld, indexNew);
			}

			return entry;
		}
	}
}
