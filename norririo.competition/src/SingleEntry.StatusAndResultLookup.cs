/*
 * Computes the status, positions and points of one competitor's entry in a round. It covers a
 * validation status for the entry, a cached qualification object, points read from or written to
 * parent multi-event entries, simplified and drop-startlist positions, vertical jump try strings,
 * a points-table lookup and cup points. Most members only read the entry's Round, HeatGroup,
 * Results and Parents. DeleteHeatGroupStart, both setters and the caching QualificationObj getter
 * also change state. The status and cup point code compare nullable ranks so that two missing
 * ranks are equal, but a missing rank never equals a present one.
 */
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.competition.Helper;
using norririo.competition.JsonData;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
	public partial class SingleEntry : Entry
	{
		/// <summary>
		/// Picks a status for the entry by testing the conditions in a fixed order, and the first
		/// one that matches decides the result. Moving a branch changes which status wins, for
		/// example a failed entry with no results reads Good, not NoData.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public EntryStatus EntryStatus
		{
			get
			{
				// The status starts as newly constructed, and it is returned that way when there
				// is no heat group, on an exception, or when a vertical jump branch sets nothing.
				EntryStatus entryStatus = new EntryStatus();
				try
				{
					if (this.HeatGroup == null)
						return entryStatus;
					// An entry with no state counts as Good once it has an applied rule code or a
					// comment; otherwise it is flagged NoComment.
					if (State == EntryState.None)
					{
						if (!string.IsNullOrWhiteSpace(this.AppliedRuleCode))
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
						else if (!string.IsNullOrEmpty(this.CommentObj.CommentValue))
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
						else
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.NoComment, "");
					}
					else if (this.HasFailState())
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
					else if (!this.AnyResultSubmitted)
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.NoData, "");
					else if (this.GrouprankObj.IsOverriden)
					{
						// The count includes this entry itself, so a result above 1 means at least
						// one other competing entry has the same overridden rank value.
						if (this.HeatGroup.RealCompetingSingleEntries.Count<SingleEntry>(e =>
						{
							int? rankValue = e.GrouprankObj.RankValue;
							int? rankValue2 = this.GrouprankObj.RankValue;
							if (rankValue.GetValueOrDefault() == rankValue2.GetValueOrDefault())
								return rankValue.HasValue == rankValue2.HasValue;
							return false;
						}) > 1)
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.DoubleOverridenRank, "");
						else
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
					}
					else if (!this.GrouprankObj.IsUnique)
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.DoubleRank, "");
					else if (this.Round.Event.Type == EventType.VerticalJump && this.remainingXcount(this.OrderedResults.Last<Result>()) < 3)
					{
						if (!this.JumpOffAvailable())
							entryStatus.SetStatus(norririo.competition.Helper.EntryStates.MissingData, "");
					}
					else if (this.Round.Event.Type == EventType.VerticalJump && this.remainingXcount(this.OrderedResults.Last<Result>()) >= 3)
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
					else if (this.Round.Event.Type != EventType.VerticalJump && !this.AllResultSubmitted && (this.Round.Type != RoundType.Tech_Qualification || !this.Qualification.Contains("Q")))
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.MissingData, "");
					else
						entryStatus.SetStatus(norririo.competition.Helper.EntryStates.Good, "");
					return entryStatus;
				}
				catch (Exception ex)
				{
					// Errors are logged rather than thrown, so a caller still gets a status
					// object, possibly holding a status set before the failure.
					GlobalListener.Instance.NotifyGlobalLog(this, "EntryStatus Error: " + ex, GlobalLogLevel.Error);
				}
				return entryStatus;
			}
		}

		[NotMapped]
		[JsonIgnore]
		public Qualification QualificationObj
		{
			get
			{
				// The cached object is rebuilt when it is missing or belongs to another entry, and
				// only while the entry has a round; without one the getter returns whatever is
				// cached, which may be null.
				if (this._qualificationObj == null || this._qualificationObj.Owner != this)
				{
					if (this.Round != null)
					{
						this._qualificationObj = new Qualification(this.Qualification, this.IsQualificationOverridden, this);
						// Subscribing here lets changes inside the qualification object reach this
						// entry's handler.
						this._qualificationObj.PropertyChanged += new PropertyChangedEventHandler(this.QualificationObj_PropertyChanged);
						this.Notify(nameof(QualificationObj));
					}
				}
				return this._qualificationObj;
			}
			set
			{
				// The handler is detached from the old object before it is replaced, so the old
				// object no longer reports into this entry.
				if (this._qualificationObj != null)
					this._qualificationObj.PropertyChanged -= new PropertyChangedEventHandler(this.QualificationObj_PropertyChanged);
				this._qualificationObj = value;
				this._qualificationObj.PropertyChanged += new PropertyChangedEventHandler(this.QualificationObj_PropertyChanged);
				// The round recomputes its qualification flags whenever an object is assigned
				// directly, which the lazy rebuild in the getter does not do.
				if (this.Round != null)
					this.Round.setQualificationFlags(false);
				this.Notify(nameof(QualificationObj));
			}
		}

		[NotMapped]
		[JsonIgnore]
		public double? FirstParentPoints
		{
			// Returns null when there are no parents or none are present.
			get
			{
				if (this.Parents == null)
					return new double?();
				if (this.Parents.Any<MultiPoint>())
				{
					// Parents whose multi event uses a Manual points table are preferred, and
					// otherwise the first parent is used.
					MultiPoint multiPoint = this.Parents.FirstOrDefault<MultiPoint>(p =>
					{
						if (p.MultiEntry != null && p.MultiEntry.Round.Event.PointsTable != null)
							return p.MultiEntry.Round.Event.PointsTable.intType == (int)PointTableType.Manual;
						return false;
					});
					if (multiPoint != null)
						return new double?(multiPoint.Points);
					MultiPoint first = this.Parents.FirstOrDefault<MultiPoint>();
					if (first != null)
						return new double?(first.Points);
				}
				return new double?();
			}
			// Writes the value to every parent whose multi event uses a Manual points table. If
			// there is no such parent, it writes only to the first parent. A null value is stored
			// as 0.0.
			set
			{
				if (this.Parents == null)
					return;
				if (this.Parents.Any<MultiPoint>())
				{
					List<MultiPoint> list = this.Parents.Where<MultiPoint>(p =>
					{
						// Like the getter, this filter checks for a missing points
						// table.
						if (p.MultiEntry != null && p.MultiEntry.Round.Event.PointsTable != null)
							return p.MultiEntry.Round.Event.PointsTable.intType == (int)PointTableType.Manual;
						return false;
					}).ToList<MultiPoint>();
					if (list.Any<MultiPoint>())
					{
						foreach (MultiPoint multiPoint in list)
							multiPoint.Points = value.HasValue ? value.Value : 0.0;
					}
					else
					{
						MultiPoint first = this.Parents.FirstOrDefault<MultiPoint>();
						if (first == null)
							return;
						first.Points = value.HasValue ? value.Value : 0.0;
					}
				}
			}
		}

		[NotMapped]
		[JsonIgnore]
		public double ParentMultiPoints
		{
			// Takes the parent multi entry whose event has the most child events and returns its
			// multi points. -1.0 marks that there is no usable parent.
			get
			{
				if (this.Parents == null || this.Parents.Count == 0)
					return -1.0;
				MultiEntry multiEntry = this.Parents.Where<MultiPoint>(p => p.MultiEntry != null).OrderByDescending<MultiPoint, int>(p => p.MultiEntry.Round.Event.Children.Count).Select<MultiPoint, MultiEntry>(mp => mp.MultiEntry).FirstOrDefault<MultiEntry>();
				if (multiEntry != null)
					return multiEntry.getMultiPoints(100);
				return -1.0;
			}
		}

		public string ParentMultiPointsString
		{
			get
			{
				// Negative values show as an empty string; a value of 0 also formats to empty,
				// because "#,###" prints no digits for zero.
				if (this.ParentMultiPoints >= 0.0)
					return this.ParentMultiPoints.ToString("#,###");
				return "";
			}
		}

		/// <summary>
		/// Maps a heat position and sub position to one running number. When the round has no set
		/// mode, or it is neither Double nor Groups, the heat position is returned unchanged.
		/// </summary>
		public static int GetSimplifiedPosition(HeatGroup hg, int heatPosition, int heatSubPosition)
		{
			if (hg == null)
				return 0;
			SetMode? effectiveSetMode = hg?.Round?.EffectiveSetMode;
			if (effectiveSetMode.HasValue)
			{
				// Double puts two sub positions under each heat position: position 3, sub 2
				// gives (3-1)*2+2 = 6. Groups counts the competing entries at earlier positions and
				// adds the sub position.
				switch (effectiveSetMode.GetValueOrDefault())
				{
					case SetMode.Double:
						return (heatPosition - 1) * 2 + heatSubPosition;
					case SetMode.Groups:
						// For example, with three competing entries at heat positions 1 and 2,
						// heat position 3 with sub position 2 gives 3 + 2 = 5.
						return hg.RealCompetingSingleEntries.Count<SingleEntry>(se => se.HeatPosition < heatPosition) + heatSubPosition;
				}
			}
			return heatPosition;
		}

		/// <summary>
		/// Builds a string from the first result's tries, followed by the remaining results' tries
		/// in parentheses, for example "XO (O,XXO)".
		/// </summary>
		public string HighjumpTriesForResults([NotNull] List<Result> results)
		{
			string str = "";
			if (results.Count > 0)
			{
				str += results[0].Highjumptries;
				if (results.Count > 1)
					str = str + " (" + results.GetRange(1, results.Count - 1).Select<Result, string>(r => r.Highjumptries).ToDelimitedString(",") + ")";
			}
			// If the text contains no X, O, dash or r, nothing meaningful was recorded, so an
			// empty string is returned.
			if (!str.Contains<char>('X') && !str.Contains<char>('O') && (!str.Contains<char>('-') && !str.Contains<char>('r')))
				str = "";
			return str;
		}

		/// <summary>
		/// Returns the results recorded at exactly this height and jump-off flag. It returns an
		/// empty list for events other than vertical jumps, for missing round data and for heights
		/// of zero or less.
		/// </summary>
		public List<Result> ResultsForHeightValue(decimal searchVal, bool isJumpoff)
		{
			if (this.Round == null || this.Round.Event == null || this.Round.Event.Type != EventType.VerticalJump || searchVal <= 0M)
				return new List<Result>();
			List<Result> list = this.Results.Where<Result>(r =>
			{
				if (r.Height != null && r.Height.Value == searchVal)
					return r.Height.IsJumpOff == isJumpoff;
				return false;
			}).OrderBy<Result, bool>(r => r.Height.IsJumpOff).ToList<Result>();
			if (list.Any<Result>())
				return list;
			return new List<Result>();
		}

		/// <summary>
		/// For throws and horizontal jumps, DropStartlist maps a try number to the position used
		/// from that try on.
		/// </summary>
		public int CurrentPosition(int numbertry)
		{
			if (this.Round == null || this.Round.Event == null || this.HeatGroup == null || numbertry <= 0)
				return this.HeatPosition;
			if (this.Round.Event.Type == EventType.Throw || this.Round.Event.Type == EventType.HorizontalJump)
			{
				// Steps back to the latest try that has an entry. With a key only at 4, try 6
				// checks 5 and then 4 and returns that position. Try 3 reaches 0 and falls back to
				// HeatPosition.
				while (numbertry > 0 && !this.DropStartlist.ContainsKey(numbertry))
					--numbertry;
				if (this.DropStartlist.ContainsKey(numbertry))
					return this.DropStartlist[numbertry];
			}
			return this.HeatPosition;
		}

		/// <summary>
		/// Detaches the entry from its heat group and resets both positions to 1. Passing false
		/// leaves the group's Entries list untouched, for callers that handle that list themselves.
		/// </summary>
		public virtual void DeleteHeatGroupStart(bool clearHeatGroupEntries = true)
		{
			if (clearHeatGroupEntries)
			{
				HeatGroup heatGroup = this.HeatGroup;
				if (heatGroup != null)
					heatGroup.Entries.Remove(this);
			}
			this.HeatGroup = null;
			this.HeatPosition = 1;
			this.HeatSubPosition = 1;
		}

		public Result GetResult(Height height)
		{
			return this.Results.FirstOrDefault<Result>(res => res.Height == height);
		}

		/// <summary>
		/// The index is zero-based into OrderedResults; indexes past the end return null.
		/// </summary>
		public Result GetResult(int tryIndex)
		{
			if (this.OrderedResults != null && this.OrderedResults.Count > tryIndex)
				return this.OrderedResults[tryIndex];
			return null;
		}

		/// <summary>
		/// Finds points for a performance in the shared table rows that match the competitor's
		/// gender and the event's international short code. Missing event, competition or table
		/// data gives 0.
		/// </summary>
		protected double lookupTablePoints(Round baseRound, double value)
		{
			if (this.Round.Event == null || this.Round.Event.Competition == null || (StaticJsonStore.JIaafPoints == null || StaticJsonStore.JIaafPoints.Values == null) || StaticJsonStore.JIaafPoints.Values.Count == 0)
				return 0.0;
			List<IaafPoint> matchingPoints = StaticJsonStore.JIaafPoints.Values.Where<IaafPoint>(jif =>
			{
				if (jif.intSex == this.Competitor.Gender)
					return string.Equals(jif.strIdEvent, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase);
				return false;
			}).ToList<IaafPoint>();
			// Runs are sorted from largest value down and other events from smallest up, so the
			// loop always walks from the weakest performance toward the best.
			List<IaafPoint> sortedPoints = !EventTypeHelper.isRun(this.Round.Event.Type) ? matchingPoints.OrderBy<IaafPoint, double>(sl => sl.curValue).ToList<IaafPoint>() : matchingPoints.OrderByDescending<IaafPoint, double>(sl => sl.curValue).ToList<IaafPoint>();
			for (int index = 0; index < sortedPoints.Count; ++index)
			{
				if (EventTypeHelper.isRun(this.Round.Event.Type))
				{
					if (Math.Abs(value - sortedPoints[index].curValue) < 0.001)
						return sortedPoints[index].intPoints;
					// With run values 12.0, 11.5 and 11.0, a value of 11.7 first exceeds 11.5 at
					// index 1, so it gets the points for 12.0. A value above 12.0 gets 0, and a
					// value within 0.001 of a row gets that row's points.
					if (value > sortedPoints[index].curValue)
					{
						if (index == 0)
							return 0.0;
						return sortedPoints[index - 1].intPoints;
					}
				}
				else
				{
					if (Math.Abs(value - sortedPoints[index].curValue) < 0.001)
						return sortedPoints[index].intPoints;
					if (value < sortedPoints[index].curValue)
					{
						if (index == 0)
							return 0.0;
						return sortedPoints[index - 1].intPoints;
					}
				}
			}
			// A performance beyond every row gets the points of the last row.
			return sortedPoints.Count > 0 ? sortedPoints[sortedPoints.Count - 1].intPoints : 0.0;
		}

		/// <summary>
		/// Returns cup points for this entry's rank among the evaluated entries of a parent multi
		/// event. It returns -1.0 without a parent event, and 0.0 without a round rank, without a
		/// cup points setting, or when the entry is not evaluated.
		/// </summary>
		protected double getCupPoints(MultiEntry parent)
		{
			if (parent == null || parent.Round.Event == null)
				return -1.0;
			Event evt = parent.Round.Event;
			if (this.Roundrank.HasValue)
			{
				if (!parent.Round.Event.UseParentForRankingPointsCount && !this.Round.Event.IsRelayEvent && string.IsNullOrWhiteSpace(parent.Round.Event.CupPointsSingle))
					return 0.0;
				if (!parent.Round.Event.UseParentForRankingPointsCount && this.Round.Event.IsRelayEvent && string.IsNullOrWhiteSpace(parent.Round.Event.CupPointsRelay))
					return 0.0;
				IEnumerableComparer<MultiEntry> equalityComparer = new IEnumerableComparer<MultiEntry>();
				List<SingleEntry> evaluatedEntries = new List<SingleEntry>();
				// An EvaluatedMembers value of 0 means every competing entry counts. Otherwise
				// entries are grouped by their set of team multi entries, and only the best-ranked
				// entries of each team count, up to EvaluatedRelays or EvaluatedMembers.
				if (evt.EvaluatedMembers == 0)
				{
					evaluatedEntries = this.Round.Event.EvaluationRound(parent.Round.Event.EvaluateFirstRound).RealCompetingSingleEntries.ToList<SingleEntry>();
				}
				else
				{
					// Unranked entries are sorted last and the rest by round rank, so taking the
					// first count of each group keeps the team's best entries.
					foreach (IGrouping<IEnumerable<MultiEntry>, SingleEntry> group in this.Round.Event.EvaluationRound(parent.Round.Event.EvaluateFirstRound).RealCompetingSingleEntries.Where<SingleEntry>(et => et.HeatGroup != null).OrderBy<SingleEntry, bool>(et => !et.Roundrank.HasValue).ThenBy<SingleEntry, int?>(et => et.Roundrank).GroupBy<SingleEntry, IEnumerable<MultiEntry>>(et => et.TeamRelations.Where<Entry>(c => c is MultiEntry).Cast<MultiEntry>(), equalityComparer).ToList<IGrouping<IEnumerable<MultiEntry>, SingleEntry>>())
					{
						List<SingleEntry> groupEntries = group.ToList<SingleEntry>();
						int count = group.Count<SingleEntry>();
						if (this.Competitor.Type == CompetitorType.Relay)
						{
							if (count > evt.EvaluatedRelays)
								count = evt.EvaluatedRelays;
						}
						else if (count > evt.EvaluatedMembers)
							count = evt.EvaluatedMembers;
						for (int index = 0; index < count; ++index)
							evaluatedEntries.Add(groupEntries[index]);
					}
				}
				List<SingleEntry> rankedEntries = evaluatedEntries.Where<SingleEntry>(et => et.HeatGroup != null).OrderBy<SingleEntry, bool>(et => !et.Roundrank.HasValue).ThenBy<SingleEntry, int?>(et => et.Roundrank).ToList<SingleEntry>();
				int rank = 1;
				int position = 1;
				SingleEntry previous = rankedEntries.FirstOrDefault<SingleEntry>();
				if (!rankedEntries.Contains(this))
					return 0.0;
				// Ranks are recounted among the evaluated entries with ties sharing a rank. Round
				// ranks 1, 2, 2, 4 give ranks 1, 2, 2, 4. Round ranks 1 and 3, with rank 2 not
				// evaluated, give ranks 1 and 2.
				foreach (SingleEntry se in rankedEntries)
				{
					int? roundrank1 = previous.Roundrank;
					int? roundrank2 = se.Roundrank;
					if (!(roundrank1.GetValueOrDefault() == roundrank2.GetValueOrDefault() & roundrank1.HasValue == roundrank2.HasValue))
						rank = position;
					if (se != this)
					{
						++position;
						previous = se;
					}
					else
						break;
				}
				if (rank == 0)
					return 0.0;
				double points = 0.0;
				if (rankedEntries.Count<SingleEntry>(et =>
				{
					int? roundrank1 = et.Roundrank;
					int? roundrank2 = this.Roundrank;
					if (roundrank1.GetValueOrDefault() == roundrank2.GetValueOrDefault())
						return roundrank1.HasValue == roundrank2.HasValue;
					return false;
				}) == 1)
					points = this.Competitor.Type == CompetitorType.Relay ? evt.getRelayCupPointsForRank(rank) : evt.getSingleCupPointsForRank(rank);
				else if (parent.Round.Event.SplitCupPoints)
				{
					// Tied entries share the points of the places they occupy. Two entries tied at
					// rank 2 each get (points for 2 + points for 3) / 2.
					int tiedCount = rankedEntries.Count<SingleEntry>(et =>
					{
						int? roundrank1 = et.Roundrank;
						int? roundrank2 = this.Roundrank;
						if (roundrank1.GetValueOrDefault() == roundrank2.GetValueOrDefault())
							return roundrank1.HasValue == roundrank2.HasValue;
						return false;
					});
					for (int index = 0; index < tiedCount; ++index)
					{
						if (this.Competitor.Type == CompetitorType.Relay)
							points += evt.getRelayCupPointsForRank(rank + index);
						else
							points += evt.getSingleCupPointsForRank(rank + index);
					}
					points /= tiedCount;
				}
				else if (this.Competitor.Type == CompetitorType.Relay)
					points += evt.getRelayCupPointsForRank(rank);
				else
					points += evt.getSingleCupPointsForRank(rank);
				// A joker event set up for this entry's event multiplies the points.
				EventItem eventItem = parent.JokerEvents.Where<EventItem>(je =>
				{
					if (je.Competition != null)
						return je.Serie != null;
					return false;
				}).FirstOrDefault<EventItem>(je => je.Evt == this.Round.Event);
				if (eventItem != null)
					points = points * eventItem.Multiplicator;
				// NaN points are returned as 0.0.
				return double.IsNaN(points) ? 0.0 : points;
			}
			return 0.0;
		}
	}
}
