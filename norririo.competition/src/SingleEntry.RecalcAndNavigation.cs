/*
 * Builds the ordered result list for an entry, computes its points for a single event or as a
 * sub-event of a MultiEntry parent, and reacts to result changes by recomputing Best, asking the
 * heat group to recompute, raising property-change notifications and re-ranking the finish
 * timeline. The navigation methods add this entry to, or remove it from, the entry collections of
 * its competitor, round, squad, heat group, timeslot and serie, and keep the MultiPoint back
 * references consistent. Squad assignment returns the entities it changed so the caller can act on
 * them. The qualification properties derive their flags from the Qualification string and are
 * refreshed whenever that string changes.
 */
using PointtableType = Dradetra.Athletics.Enums.PointTableType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

using norririo.resources;
using norririo.jsondata;
using Newtonsoft.Json;
using norririo.competition.Helper;
using static norririo.competition.Helper.RankingAndOrdering;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.ComponentModel;
using norririo.resources.Helper;

namespace norririo.competition
{
	public partial class SingleEntry : Entry
	{

		/// <summary>
		/// Missing Round or Event yields a fresh empty list that is not cached. Otherwise the
		/// cached field is replaced by a new filtered and sorted copy taken under the locks. For
		/// example, results with Order 2, -1 and 0 come back as [0, 2].
		/// </summary>
		public ObservableList<Result> generateOrderedResults()
		{
			if (Round == null || Round.Event == null) return new ObservableList<Result>();
			if (_orderedResults == null) _orderedResults = new ObservableList<Result>();
			lock (_orderedResults)
			{
				lock (_results)
				{
					if (Round.Event.Type == EventType.VerticalJump)
					{
						if (Round.Event.Competition.DetailedExecution)
						{
							// In detailed vertical-jump execution, results are sorted by their
							// Height's Order, and results without a Height are dropped.
							_orderedResults = new ObservableList<Result>(_results.ToList().Where(r => r.Height != null).OrderBy(r => r.Height.Order));
						}
						else
						{
							_orderedResults = new ObservableList<Result>(_results.ToList().Where(r => r.Order >= 0).OrderBy(r => r.Order));
						}
					}
					else
					{
						_orderedResults = new ObservableList<Result>(_results.ToList().Where(r => r.Order >= 0).OrderBy(r => r.Order));
					}
				}
			}
			return _orderedResults;
		}

		/// <summary>
		/// A null parent means a single event, scored by the event's own point table. A non-null
		/// parent means this entry is a sub-event of that MultiEntry, scored by the parent's table
		/// type. An entry without a competitor scores 0.
		/// </summary>
		public double getMultiPoints(MultiEntry parent, ref List<SingleEntry> countedEntries, ref List<SingleEntry> scratchedEntries, int lastindex = 100)
		{
			if (Competitor == null) return 0;

			// Failed entries score nothing, except when the parent's table is RankingPoints, which
			// still scores them. For a single event the parent is null, so the comparison is
			// always unequal and a fail state always returns 0.
			if (HasFailState() && parent?.Round?.Event?.PointsTable?.intType != (int)PointtableType.RankingPoints)
			{
				return 0.0;

			}
		
			// Null Parent -> Single Event
			if (parent == null)
			{
				#region Null Parent and PointtableId -> Point Calculation with different Pointtables
				// Single event: the event's own table decides the points. Ids are checked in this
				// order; a PointsTable of type Formula or Table is used only if no named id matched, and
				// any other intType falls through to return 0.
				if (!string.IsNullOrEmpty(Round?.Event.PointtableId))
				{

					// With no Best the value is 0. Runs are then normalised so every point table
					// receives a comparable value.
					double bestResolutionValue = Best != null ? Best.ResolutionValue : 0;
					var resolution = Best?.Resolution;
					// Centimeter-resolution runs get hand-time correction. Runs of any resolution
					// ordered above Millimeter use the parsed seconds string instead, and a failed
					// parse gives 0.
					switch (resolution)
					{
						case Resolution.Centimeter:
							if (EventTypeHelper.isRun(Round.Event.Type))
							{
								bestResolutionValue = Result.GetHandTimeCorrectedResolutionValue(bestResolutionValue, Round.Event);
							}
							break;
						default:
							if (resolution > Resolution.Millimeter && EventTypeHelper.isRun(Round.Event.Type))
							{

								bestResolutionValue = double.TryParse(Best.GetTimeSecondsString(), out bestResolutionValue) ? bestResolutionValue : 0;
							}
							break;
					}
					if (Round.Event.PointtableId == JsonRazas.RAZAID)
					{
						return getRazaPoints(Round, bestResolutionValue);
					}
					else if (Round.Event.PointtableId == JsonRazas.RAZA_YOUTH_ID)
					{
						return getRazaYouthPoints(Round, bestResolutionValue);
					}
					else if (Round.Event.PointtableId == JsonNationalParapoints.GERMAN_PARAPOINTS_ID)
					{
						// Lower values give more points. With constant 10, value 10 gives
						// ((1-1)*10+5)/5*1000 = 1000, and value 8 gives ((1.25-1)*10+5)/5*1000 =
						// 1500.
						return getNationalParaPoints(StaticJsonStore.JGermanParapoints.Values, (constant, value) => (((constant / value - 1) * 10 + 5) / 5) * 1000,
							Round, bestResolutionValue
							);
					}
					else if (Round.Event.PointtableId == JsonNationalParapoints.AUSTRIAN_PARAPOINTS_ID)
					{
						return getNationalParaPoints(StaticJsonStore.JAustrianParapoints.Values, (constant, value) => (((constant / value - 1) * 10 + 5) / 5) * 1000,
							Round, bestResolutionValue
							);
					}
					else if (Round.Event.PointtableId == JsonNationalParapoints.SWISS_PARAPOINTS_ID)
					{
						// Linear formula: with constant 10, value 10 gives 2000-1000 = 1000, and
						// value 8 gives 2000-800 = 1200.
						return getNationalParaPoints(StaticJsonStore.JSwissParapoints.Values, (constant, value) => 2000 - value * 1000 / constant,
							Round, bestResolutionValue
							);
					}
					else if (Round.Event.PointtableId == JsonWorldAthleticsScorePoints.WASCOREID.ToString())
					{
						return getWaScorePoints(Round, bestResolutionValue);
					}
					else if (Round.Event.PointtableId == JsonDbsjScorePoints.DBSJ_SCOREID.ToString())
					{
						return getDbsjScorePoints(Round, bestResolutionValue);
					}
					else if (Round.Event.PointsTable != null)
					{
						if (Round.Event.PointsTable.intType == (int)PointtableType.Formula)
						{

							return getPointtablePoints(Round, bestResolutionValue);
							
						}
						if (Round.Event.PointsTable.intType == (int)PointtableType.Table)

						{
							return lookupTablePoints(Round, bestResolutionValue);
							
						}
					}
					else
					{
						// Reached only when the id matched none of the named tables and the event
						// has no PointsTable. The error is logged and the method then falls
						// through to return 0.
						GlobalListener.Instance.NotifyGlobalLog(this, $"PointsTable for Event {Round.Event}" +
							$" of {this} is Null, unable to calculate Points! Hint: Check Definitions", GlobalLogLevel.Error);
					}

				}
				#endregion
			}
		

			// Any single-event case that did not return above, such as an empty id or an unhandled
			// table type, scores 0.
			if (parent == null)
			{
				return 0;
			}

			if (parent?.Round.Event != null)
			{
				// Without a parent table no type can be chosen, so the error is logged and 0 is
				// returned.
				if (parent.Round.Event.PointsTable == null)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Pointtable for Parent of " + this + " is Null, unable to calculate Points", GlobalLogLevel.Error);
					return 0;
				}
				// Same normalisation as the single-event branch, except that hand-time correction
				// applies only to positive values, so a missing Best stays 0.
				double resolutionValue = Best != null ? Best.ResolutionValue : 0;
				var resolution = Best?.Resolution;
				switch (resolution)
				{
					case Resolution.Centimeter:
						if (resolutionValue > 0 && EventTypeHelper.isRun(Round.Event.Type))
						{					
							resolutionValue = Result.GetHandTimeCorrectedResolutionValue(resolutionValue, Round.Event);
						}
						break;
					default:
						if (resolution > Resolution.Millimeter && EventTypeHelper.isRun(Round.Event.Type))
						{

							resolutionValue = double.TryParse(Best.GetTimeSecondsString(),
								out resolutionValue) ? resolutionValue : 0;

						}
						break;
				}
				// Masters factors are matched by event short name and class short name. Runs are
				// rounded up to two decimals and other events are floored. For example, 10.00 *
				// 0.9537 = 9.537 becomes 9.54 for a run and 9.53 for a jump.
				if (parent.Round.Event.UseMasterFactors)
				{
					Mastersfactor mf = StaticJsonStore.JMastersfactors.Values.FirstOrDefault(jm => jm.Event == Round.Event.Short && jm.Class == Class.Short);
					if (mf != null)
					{
						resolutionValue *= mf.Factor;
						if (EventTypeHelper.isRun(Round.Event.Type))
							resolutionValue = (double)MathHelper.CeilingAfterPoint((decimal)resolutionValue, 2);
						else
							resolutionValue = (double)(Math.Floor((decimal)resolutionValue * 100) / 100);
					}
				}

				double points = 0.0;
				var parentRound = parent.Round;

				var parentPointTableType = PointTableHelper.GetPointTableType(parentRound.Event.PointsTable.intType);
				switch (parentPointTableType)
				{
					//Pointengenerierung anhand WA Score
					case PointtableType.Formula:
						// For the WA and DBSJ ids, the parent's id selects the formula but it is
						// fed this entry's Round. Other formulas use the parent's Round.
						if (parentRound.Event.PointtableId == JsonWorldAthleticsScorePoints.WASCOREID.ToString())
						{
							points = getWaScorePoints(Round, resolutionValue);
						}
						else if (parentRound.Event.PointtableId == JsonDbsjScorePoints.DBSJ_SCOREID.ToString())
						{
							points = getDbsjScorePoints(Round, resolutionValue);
						}
						else
						{
							points = getPointtablePoints(parent.Round, resolutionValue);
						}
						break;
					case PointtableType.Table:
						points = lookupTablePoints(parent.Round, resolutionValue);
						break;
					// For these types the normalised value itself is the points, with negatives
					// clamped to 0.
					case PointtableType.Addition:
					case PointtableType.Average:
					case PointtableType.ReversedAddition:
						points = resolutionValue < 0 ? 0 : resolutionValue;
						break;
					case PointtableType.Manual:
						// Manual points come from the MultiPoint linking this entry to this
						// parent. If there is no link, the points stay 0.
						MultiPoint multiPoint = Parents.FirstOrDefault(p => p.MultiEntry == parent);
						if (multiPoint != null)
						{
							points = multiPoint.Points;
						}
						break;
					case PointtableType.Cup:
						points = getCupPoints(parent);
						break;
					case PointtableType.RankingPoints:
						// Get Points INSTEAD OF Rankvalue
						var relevantEntries = Round.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList();
						SingleEntryToRankDelegate toRank = EntryToRoundRank;

						#region Define Maximum Points Starting in First Level
						int levelMaxValue = 0;
						if (EventTypeHelper.isKilaTeamEvent(parent.Round.Event.Type) && Round.Event.IsKiLaSingleCompetitorEvent)
						{
							// Single competitors - otherwise swap ranking points will not work
							relevantEntries = Round.TeamCalcHelperSingleEntries;
						}
						// The level is the number of ranked entries plus one. With 5 ranked
						// entries the level is 6.
						levelMaxValue = relevantEntries.Count(se => toRank(se).HasValue) + 1;
						if (EventAndEvaluationTypeHelper.IsKiLaMultiEvent(parent.Round.Event.Type, parent.Round.Event.EvaluationType))

						{
							// KiLa multi evaluations rank within the class, so only entries of the
							// same class are counted for the level.
							toRank = EntryToClassRank;
							levelMaxValue = relevantEntries.Count(se => se.Class == Class && toRank(se).HasValue) + 1;

						}

						#endregion
						// With the direction swapped, higher is better: level 6 gives rank 1 → 5
						// points and rank 5 → 1 point, while failed or unranked entries get 0.
						// Otherwise the rank is the points (lower is better), and failed or
						// unranked entries get the level, one worse than last place.
						if (parent.Round.Event.SwapRankingPointsDirection)
						{
							if (parent.Round.Event.UseParentForRankingPointsCount)
							{
								// Here the level is based on the number of entries in the parent
								// round instead of the ranked count.
								levelMaxValue = (parent?.Round?.Entries?.Count() ?? 0) + 1;
							}
							if (!HasFailState() && (toRank(this).HasValue))
							{
							points = levelMaxValue - toRank(this).Value;
							}
							else
							{
								points = 0;
							}
						}

						else
						{
							if (!HasFailState() && (toRank(this).HasValue))
							{
								points = toRank(this).Value;
							}
							else
							{
								points = levelMaxValue;
							}
						}
						break;
					default:
						points = 0;
						break;
				}
				// Handel joker
				if (parent.Round.Event.IsTeamEvent)
				{
					// In team events, a joker event multiplies this sub-event's points by its
					// multiplicator.
					EventItem ei = parent.JokerEvents.FirstOrDefault(je => je.Evt == Round.Event);
					if (ei != null)
					{
						points *= ei.Multiplicator;
					}
				}

				// This check runs after the joker multiplication, so any UBS Kids Cup result below
				// 1 point, including 0, is raised to 1.
				if (
					parent != null && parent.EventClass != null && parent.EventClass.Event != null &&
					parent.EventClass.Event.IsUBSKidsCup &&
					points < 1)
				{
					return 1;
				}

				return points;
			}



			// A parent whose round has no event scores 0.
			return 0;
		}

		/// <summary>
		/// Does nothing while global notifications are off. Otherwise it refreshes EntryStatus and
		/// OrderedResults for every entry in the heat group, because one result change can shift
		/// the others' status.
		/// </summary>
		public void RecalculateHeatGroupStatus()
		{
			if (!GlobalListener.Instance.Notificate) return;
			Notify("Best");
			if (HeatGroup?.Entries != null)
			{
				foreach (SingleEntry se in HeatGroup.Entries)
				{
					se.Notify("EntryStatus");
					se.Notify("OrderedResults");
				}
			}
			Notify("GrouprankObj");
			Notify("CommentObj");
		}

		/// <summary>
		/// Same notifications as RecalculateHeatGroupStatus, but for this entry only.
		/// </summary>
		public void UpdateHeatGroupStatus()
		{
			if (!GlobalListener.Instance.Notificate) return;
			Notify("Best");
			Notify("EntryStatus");
			Notify("OrderedResults");
			Notify("GrouprankObj");
			Notify("CommentObj");
		}

		public void RecalcOnUpdate()
		{
			// RecalcBest runs first so that the notifications below report the new Best.
			RecalcBest();
			Notify("Best");
			Notify("OrderedResults");
			UpdateHeatGroupStatus();
		}


		/// <summary>
		/// The order matters: Best is recomputed before the heat group recalculates, and
		/// notifications follow both. When notifications are off, the method returns before the
		/// finish re-rank and record recalculation.
		/// </summary>
		public async Task RecalcResultChange(object oldvalue = null, object newvalue = null, bool fullRecalc = false)
		{
			bool hasRecord = RecalcBest();
			HeatGroup?.RecalcOnSingleResultChange();

			RecalculateHeatGroupStatus();
			Notify("Best");
			Notify("OrderedResults");
			if (!GlobalListener.Instance.Notificate) return;

			// check Finish and Block
			#region Optimize Finish Timelines
			RerankFinishIfStale();
			#endregion

			// Records are recalculated only when RecalcBest reported one or the caller forced a
			// full recalculation.
			if (fullRecalc | hasRecord)
			{
				ReCalcRecords();
			}
		}

		/// <summary>
		/// The finish ranking is recalculated only when it is stale: a valid entry has a positive
		/// finish time but no rank, or a failed entry still holds a rank. Without a heat group or a
		/// finish timeline nothing happens.
		/// </summary>
		private void RerankFinishIfStale()
		{
			if (HeatGroup == null) return;
			var finishLine = Timelines?
							.FirstOrDefault(t => t.IntermediateTime != null && t.IntermediateTime.IsFinish);
			if (finishLine == null) return;
			if ((!HasFailState() && (finishLine.TimeValue ?? 0) > 0 && finishLine.Rank == null) ||
				(HasFailState() && finishLine.Rank != null))
			{
				finishLine.IntermediateTime.CalculateRanking(HeatGroup, true);
			}
		}

		private void GrouprankObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Copies the rank object's value and override flag into the plain properties so both
			// stay in sync.
			Grouprank = _grouprankObj.RankValue;
			IsGroupRankOverridden = _grouprankObj.IsOverriden;

			Notify("GrouprankObj");
			Notify("EntryStatus");

		}

		private void QualificationObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Mirrors the qualification object's value and override flag into the plain
			// properties.
			Qualification = _qualificationObj.QualificationValue;
			IsQualificationOverridden = _qualificationObj.IsOverriden;
			Notify("QualificationObj");
		}

		public bool getsMultiPoints(int lastindex = 100)
		{

			List<SingleEntry> checkEvalEntries = new List<SingleEntry>(); // entries that really need to be valid

			// Entries whose subevent order under this round's event exceeds lastindex are
			// excluded. The remaining ones fail the check if any is Dsq or Can, or if any was
			// never placed in a heat group although its round is finished.
			checkEvalEntries.RemoveAll(ce =>
			{
				Subevent subevent = ce.Round.Event.Parents.FirstOrDefault(se => se.Parent == Round.Event);
				return subevent != null && subevent.Order > lastindex;
			});

			// exit if there are marking failures in this MulitRound
			if (checkEvalEntries.Any(c => c.State == EntryState.Dsq || c.State == EntryState.Can)) return false;

			// Check if athlete was started in heatgroup
			if (checkEvalEntries.Any(c => c.HeatGroup == null && c.Round.State >= RoundState.Finished)) return false;

			return true;

		}

		public override void UpdateNavigation()
		{

			// AddIfNotExists keeps repeated calls from adding duplicates.
			Competitor?.SingleEntries.AddIfNotExists(this);
			Round?.SingleEntries.AddIfNotExists(this);
			Squad?.SingleEntries.AddIfNotExists(this);
			HeatGroup?.Entries.AddIfNotExists(this);
			Timeslot?.SingleEntries.AddIfNotExists(this);
			if (Parents != null && Parents.Count > 0)
			{
				// Each parent link is pointed back at this entry so the MultiPoint and entry
				// references agree.
				foreach (MultiPoint mp in Parents)
				{
					mp.SingleEntry = this;
				}
			}
			Serie?.SingleEntries.AddIfNotExists(this);

			if (Competitor != null)
			{
				// Collection membership changed, so the competitor recomputes its warnings last.
				Competitor.NotifyWarnings();
			}
		}

		/// <summary>
		/// An entry placed in a heat group keeps its squad, and an empty list is returned. An
		/// unknown start number passes null on, which clears the squad.
		/// </summary>
		public override IEnumerable<EntityBase> SetSquad(int number)
		{

			//If start in a Heatgroup and was set Startnumber, don't remove it
			if (HeatGroup != null)
			{
				return new List<EntityBase>();
			}

			RoundSquad rs = Round.RoundSquads.FirstOrDefault(ss => ss.SquadStart.Number == number);
			return SetSquad(rs?.SquadStart);
		}

		/// <summary>
		/// Adopts the squad of the first parent Multi entry whose squad is one of this round's
		/// squads. Exceptions are logged and give an empty list, as does finding no match.
		/// </summary>
		public IEnumerable<EntityBase> SetDefaultSquad()
		{
			try
			{
				//Set to squad of last Stageheat
				MultiEntry meSquad = Parents.
					Where(m => m.MultiEntry != null).
					Select(mp => mp.MultiEntry).FirstOrDefault(me => me.Round.Event.Type == EventType.Multi &&
					Round.RoundSquads.Any(rs => rs.SquadStart == me.Squad));
				if (meSquad != null)
				{
					return SetSquad(meSquad.Squad);
				}
			}
			catch (Exception e)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);

			}
			return new List<EntityBase>();
		}

		/// <summary>
		/// Returns the entities that changed. Moving from squad A to B returns [this, A, B], and
		/// setting the current squad again returns an empty list. A squad that is null or not part
		/// of the round clears the squad, so [this, old] is returned.
		/// </summary>
		public override IEnumerable<EntityBase> SetSquad(SquadStart st)
		{
			List<EntityBase> ret = new List<EntityBase>();

			//If start in a Heatgroup and was set Startnumber, don't remove it
			if (HeatGroup != null)
			{
				return ret;
			}
			// Abort for KiLaChefCoach as it shares its squad with the TeamCalcHelper
			if (IsTeamCalcHelper && Round.GetRoundSquadState(Squad) >= RoundState.StartlistOfficial)
			{
				return ret;
			}
			SquadStart old = Squad;

			// remove Competitor from Squad
			Squad?.SingleEntries.Remove(this);

			Squad = null;

			//if squad is valid set squad
			if (st != null && Round.RoundSquads.Any(rs => rs.SquadStart == st))
			{
				st.SingleEntries.AddIfNotExists(this);
				Squad = st;
			}

			if (old != Squad)		
			{
				ret.Add(this); 	//add Entry

				if (old != null)
				{
					ret.Add(old); 	//add Oldsquad
				}
				if (Squad != null)
				{
					ret.Add(Squad); 	//add Newsquad
				}
			}

			return ret;
		}

		/// <summary>
		/// Enumerable.Reverse buffers the sequence, so child DeleteNavigations calls can change the
		/// underlying collection without breaking the loop. Every related collection is left
		/// without this entry, and the method always returns true.
		/// </summary>
		public override bool DeleteNavigations()
		{
			foreach (var p in Parents.Reverse<MultiPoint>())
			{
				p.DeleteNavigations();
			}
			Parents.Clear();

			Competitor?.SingleEntries.Remove(this);
			Competitor = null;

			Timeslot?.SingleEntries.Remove(this);
			Timeslot = null;

			Round?.SingleEntries.Remove(this);
			Round = null;

			Class = null;

			HeatGroup?.Entries.Remove(this);
			HeatGroup = null;

			foreach (var t in Results.Reverse<Result>())
			{
				t.DeleteNavigations();
				t.Entry = null;
			}
			Results.Clear();

			foreach (var pg in ParaGuides.Reverse<ParaGuide>())
			{
				pg.DeleteNavigations();
				pg.SingleEntry = null;
			}
			ParaGuides.Clear();

			foreach (var rm in RelayMembers.Reverse<RelayMember>())
			{
				rm.DeleteNavigations();
			}
			RelayMembers.Clear();

			foreach (var tl in Timelines.Reverse<Timeline>())
			{
				tl.DeleteNavigations();
			}
			Timelines.Clear();

			Squad?.SingleEntries.Remove(this);
			Squad = null;

			Serie?.SingleEntries.Remove(this);
			Serie = null;

			return true;
		}
		public SingleEntry() : this(null) { }
		/// <summary>
		/// Sets defaults: -1 marks an unset EntryValue, Seasonbest, Personalbest and ShortID, and
		/// DropStartlist is seeded with key 0 mapped to the initial HeatPosition of 1. It also
		/// subscribes to its own PropertyChanged so lane infringement changes trigger their
		/// handler.
		/// </summary>
		public SingleEntry(Serie serie)
			: base(serie)
		{
			Serie = serie;
			if (Serie != null)
			{
				Serie.SingleEntries.AddIfNotExists(this);
			}
			EntryValue = -1;
			Evaluating = "";

			Seasonbest = -1;
			Personalbest = -1;

			Entryinfo = "";
			Entrymoment = DateTime.Now;

			Pending = false;
			QualificationObj = new norririo.competition.Helper.Qualification();
			GrouprankObj = new Rank();
			Evaluations = new ObservableList<AlternativeEvaluationSingleEntry>();
			Records = new ObservableList<Record>();
			Results = new ObservableList<Result>();
			Timelines = new ObservableList<Timeline>();
			ParaGuides = new ObservableList<ParaGuide>();
			Fee = FeeType.Normal;
			Comment = "";
			Type = EntryType.NO;
			State = EntryState.None;
			ShortID = -1;
			HeatPosition = 1;
			HeatSubPosition = 1;
			DropStartlist = new Dictionary<int, int>();
			DropStartlist.Add(0, HeatPosition);
			FreeEvaluations = new ObservableList<Guid>();

			ExecutionInfo = 0;
			IsGrouprankUnique = true;

			this.PropertyChanged += SingleEntry_PropertyChanged;
		}

		#region OnValueChanges

		#region ExtraTimes
		private void SingleEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(LaneInfringement))
			{
				NotifyOnLaneInfringement();
			}
		}

		#region Compunction
		public bool Compunction
		{
			get { return _compunction; }
			set { SetProperty(ref _compunction, value); }
		}

		public bool OnlineDiscount
		{
			get { return _onlinediscount; }
			set { SetProperty(ref _onlinediscount, value); }
		}

		#endregion

		#endregion ExtraTimes

		#endregion OnValueChanges

		#region StartListInformation
		/// <summary>
		/// For the entry's own round, the stored flag decides. For other rounds a wildcard passes
		/// immediately, skipping every later check. Otherwise the entry needs a group rank and a
		/// qualification, no heat-placed entry of the competitor may be Dsq, and the competitor
		/// must not hold a red card.
		/// </summary>
		public bool GetStartListStartCheck(Round startListRound)
		{
			if (startListRound == null) return false;

			if (Round == startListRound)
			{
				return StartlistCheck;
			}

			//if athlete marked as wildcard don't check for other disqalification criteria only if startlist check is done
			if (Wildcard) return true;

			//disqualify athletes only if they have a be qualified for a further higher round and have do not meet the qualification
			if (!Grouprank.HasValue) return false;


			if (!HasQualification) return false;

			//if athlete has been disqualified in another heat don't allow start
			if (Competitor.SingleEntries.Any(e => e.HeatGroup != null && e.State == EntryState.Dsq)) return false;

			// if Athlete has active RedCard dont allow start
			if (Competitor.Warnings == CompetitorWarnings.RedCard) return false;



			return true;
		}
		/// <summary>
		/// Always 0. It is neither stored nor serialized.
		/// </summary>
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public int Genderrank { get { return 0; } }

		public string Record { get => _record; set => SetProperty(ref _record, value); }

		
		/// <summary>
		/// Returns the same competitor's Qualification from the previous round. The result is ""
		/// when there is no distinct previous round or no matching entry.
		/// </summary>
		public string PreviousQualification
		{
			get
			{
				if (Round.PreviousRound != null && Round.PreviousRound != Round)
				{
					SingleEntry se = Round.PreviousRound.RealCompetingSingleEntries.FirstOrDefault(s => s.Competitor == Competitor);
					if (se != null) return se.Qualification;

				}
				return "";
			}
		}

		public string Qualification { 
			get => _qualifiction;
			set {
				// Dependent flags are notified only when SetProperty reports an actual change.
				if (SetProperty(ref _qualifiction, value))
				{
					Notify(nameof(HasDirectQualification));
					Notify(nameof(DirectQualification));
					Notify(nameof(HasPerformanceQualification));
					Notify(nameof(PerformanceQualification));
					Notify(nameof(HasQualification));
				}
			} }

		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasDirectQualification
		{
			get
			{
				// Only the exact string "Q" counts as direct.
				return Qualification == "Q";
			}
		}
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public string DirectQualification
		{
			get
			{
				if (!HasDirectQualification) return "";
				return Qualification;
			}
		}

		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasPerformanceQualification
		{
			get
			{
				// The check is case-sensitive: "q" counts as performance qualification, "Q" does
				// not.
				return Qualification != null && Qualification.Contains("q");
			}
		}
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public string PerformanceQualification
		{
			get
			{
				if (!HasPerformanceQualification) return "";
				return Qualification;
			}
		}

		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		public bool HasQualification
		{
			get
			{
				return HasDirectQualification || HasPerformanceQualification;
			}
		}

		#endregion StartListInformation


	}

}
