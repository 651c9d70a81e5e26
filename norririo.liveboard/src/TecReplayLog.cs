/*
 * Tracks technical-event heat groups that are in progress and reports when their next, current or
 * previous result changes. Each GlobalListener notification is reduced to heat groups.
 * HandleHeatGroupChange then compares the live results with copies kept in one
 * HeatGroupTechnicalLogData per heat group and raises NextChanged, CurrentChanged or
 * PreviousChanged. When the settings ask for technical log data, changed current and previous
 * results are also logged per entry, newest first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using norririo.competition;
using norririo.liveboard.InsertData;
using norririo.resources;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;

namespace norririo.liveboard
{
	public class TecReplayLog
	{
		public class HeatGroupTechnicalLogData : BRARETEC.SimpleBindableBase
		{
			public HeatGroupTechnicalLogData(HeatGroup hg)
			{
				this.HG = hg;
				this.LogData = new ObservableList<EntryTechnicalLogData>();
			}

			public void AddLog(AthleteTechnicalData atd)
			{
				// A null data object, or one without a Result, is ignored; entries are matched by
				// reference, and a bucket is created the first time an entry appears.
				if (atd?.Result == null)
					return;
				var etld = LogData.FirstOrDefault(l => l.Entry == atd.Result.Entry);
				if (etld == null)
				{
					etld = new EntryTechnicalLogData(atd.Result.Entry);
					LogData.Add(etld);
				}
				etld.AddLog(atd);
			}

			public HeatGroup HG { get; protected set; }

			public ObservableList<EntryTechnicalLogData> LogData { get; set; }

			private DateTime _lastLogChange;
			public DateTime LastLogChange { get { return _lastLogChange; } set { SetProperty(ref _lastLogChange, value); } }

			private Result _nextResult;
			public Result NextResult { 
				get { return _nextResult; } 
				set { SetProperty(ref _nextResult, value); } 
			}

            private Result _currentResult;
			public Result CurrentResult
			{ 
				get { return _currentResult; } 
				set { SetProperty(ref _currentResult, value); } 
			}

            private Result _previousResult;
			public Result PreviousResult
			{ 
				get { return _previousResult; } 
				set { SetProperty(ref _previousResult, value); } 
			}

			public string CurrentResultHighJumpTries { get; set; }	
			public string PreviousResultHighJumpTries { get; set; }	
		}

		public class EntryTechnicalLogData : BRARETEC.SimpleBindableBase
		{
			public EntryTechnicalLogData(SingleEntry entry)
			{
				this.Entry = entry;
				this.LogData = new ObservableList<AthleteTechnicalData>();
			}

			public void AddLog(AthleteTechnicalData atd)
			{
				// Items the list already contains are skipped, and new ones go to index 0, so the
				// list reads newest first.
				if (LogData.Contains(atd))
					return;

				LogData.Insert(0, atd);
			}

			public SingleEntry Entry { get; set; }

			public ObservableList<AthleteTechnicalData> LogData { get; set; }
		}

		public App App { get; protected set; }

		public ObservableList<HeatGroupTechnicalLogData> Log { get; protected set; }

		public TecReplayLog()
		{
			this.App = System.Windows.Application.Current as App;
			this.Log = new ObservableList<HeatGroupTechnicalLogData>();

			// From here on, every heat group notification from GlobalListener reaches this log.
			GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
		}

		private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
		{
			// A notification carries either one heat group or, with Heatgroup null, a collection;
			// Distinct keeps a group listed twice from being handled twice.
			if (heatgroupChangedEventArgs.Heatgroup == null)
			{
				if (heatgroupChangedEventArgs.HeatgroupCollection != null && heatgroupChangedEventArgs.HeatgroupCollection.Any())
				{
					foreach (var hg in heatgroupChangedEventArgs.HeatgroupCollection.OfType<HeatGroup>().Distinct())
					{
						HandleHeatGroupChange(hg);
					}
				}
			}
			else
			{
				var hg = heatgroupChangedEventArgs.Heatgroup as HeatGroup;
				if (hg != null)
				{
					HandleHeatGroupChange(hg);
				}
			}
		}

		private void HandleHeatGroupChange(HeatGroup hg)
		{
			if (hg == null)
				return;

			// Only in-progress groups of technical events are tracked; any other group returns
			// before a log bucket is created.
			if (hg.State != HeatgroupState.InProgress)
				return;

			if (hg.Round == null || hg.Round.Event == null || !norririo.resources.Helper.EventTypeHelper.isTechnicalEvent(hg.Round.Event.Type))
				return;

			var hgtld = Log.FirstOrDefault(l => l.HG == hg);
			if (hgtld == null)
			{
				hgtld = new HeatGroupTechnicalLogData(hg);
				Log.Add(hgtld);
			}

			// Check if Result were changed
			var hgNext = hgtld.NextResult;
			// The stored value is replaced before the comparison, so a repeated call with the same
			// next result raises nothing.
			hgtld.NextResult = hg.NextResult;
			if (hgNext != hgtld.NextResult)
			{
				OnNextChanged(hg, hgtld.NextResult);
			}

			var hgCurr = hgtld.CurrentResult;
			hgtld.CurrentResult = hg.CurrentResult;
			// Besides a new current result, this also fires when the current result is also the
			// stored previous result, the next result is that same result or null, and the high
			// jump tries changed. PreviousResult and its tries still hold the last call's values
			// here, because that section runs later. Example: stored current tries "O", stored
			// previous tries "XO" and live tries "OX", with unchanged references, satisfy every
			// clause and raise CurrentChanged.
			if (hgCurr != hg.CurrentResult || (hg.CurrentResult == hgtld.PreviousResult && (hg.CurrentResult == hg.NextResult || hg.NextResult == null) && hgtld.CurrentResultHighJumpTries != hgtld.PreviousResultHighJumpTries && hgtld.CurrentResultHighJumpTries != hg.CurrentResult?.Highjumptries))
			{
				OnCurrentChanged(hg, hgtld.CurrentResult);
				hgtld.CurrentResultHighJumpTries = hg.CurrentResult?.Highjumptries;

				AthleteTechnicalData atd = hg.CurrentResult == null ? null : new AthleteTechnicalData(hg.CurrentResult, true);
				
				// A null result gives a null data object, which AddLog ignores, yet LastLogChange
				// is still updated.
				if (App.Settings != null && App.Settings.ShouldGatherTecLogData)
				{
					hgtld.AddLog(atd);
				}
				hgtld.LastLogChange = DateTime.Now;
			}

			var hgPrev = hgtld.PreviousResult;
			hgtld.PreviousResult = hg.PreviousResult;
			// The previous result also counts as changed when only its high jump tries differ from
			// the stored copy.
			if (hgPrev != hg.PreviousResult || hgtld.PreviousResultHighJumpTries != hg.PreviousResult?.Highjumptries)
			{
				OnLastChanged(hg, hg.PreviousResult);
				hgtld.PreviousResultHighJumpTries = hg.PreviousResult?.Highjumptries;

				AthleteTechnicalData atd = hg.PreviousResult == null ? null : new AthleteTechnicalData(hg.PreviousResult, false);

				if (App.Settings != null && App.Settings.ShouldGatherTecLogData)
				{
					hgtld.AddLog(atd);
				}
				hgtld.LastLogChange = DateTime.Now;
			}
		}
		
		public event Action<HeatGroup> NextChanged;
		/// <summary>
		/// The result argument is not passed on; subscribers receive only the heat group and read
		/// its results themselves.
		/// </summary>
		private void OnNextChanged(HeatGroup hg, norririo.competition.Result result)
		{
			NextChanged?.Invoke(hg);
		}

		public event Action<HeatGroup> CurrentChanged;
		private void OnCurrentChanged(HeatGroup hg, norririo.competition.Result result)
		{
			CurrentChanged?.Invoke(hg);
		}

		public event Action<HeatGroup> PreviousChanged;
		private void OnLastChanged(HeatGroup hg, norririo.competition.Result result)
		{
			PreviousChanged?.Invoke(hg);
		}
	}
}
