/*
 * Turns deserialized network JSON DTOs into the competition model's entities, and finds or creates
 * those entities by their Guid. GetEntity picks each DTO's converter by its runtime type. The two
 * collection methods run GetEntity over a whole NetworkJsonCollection, then recalculate the
 * affected single entries and rounds, regenerate single rounds when a round asks for it, and
 * notify listeners about changed heat groups. Most Get* helpers share one pattern: search a Serie
 * collection by ObjId and, when allowed, build the missing entity synchronously on the WPF
 * dispatcher thread. GetDbEntity and AddToDbInvoked work directly on Entity Framework DbSets, and
 * SyncChildCollection deletes children whose ids are missing from a received id list.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MoreLinq;
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
	/// <summary>
	/// Holds no state of its own; the state these methods read and change lives in the Serie, the
	/// DataBase context and GlobalListener.Instance that each method is given or reaches.
	/// </summary>
	public static class NetworkJsonExtensions
	{
		/// <summary>
		/// Picks the converter from the DTO's runtime type. Inside each case, x has that concrete
		/// class as its static type, so the call binds to the GetEntity overload for that class and
		/// not back to this method. A null dto matches no type pattern, so it falls through, as
		/// does any DTO type without a case.
		/// </summary>
		public static EntityBase GetEntity(this NetworkJsonEntity dto, Serie serie)
		{
			switch (dto)
			{
				case NetworkJsonAlternativeEvaluation x:
					return x.GetEntity(serie);
				case NetworkJsonAlternativeEvaluationValue x:
					return x.GetEntity(serie);
				case NetworkJsonCategory x:
					return x.GetEntity(serie);
				case NetworkJsonClass x:
					return x.GetEntity(serie);
				case NetworkJsonClub x:
					return x.GetEntity(serie);
				case NetworkJsonCommunication x:
					return x.GetEntity(serie);
				// Written in full because the bare name NetworkJsonCompetition resolves first to
				// the namespace norririo.competition.NetworkJsonCompetition, not to the class
				// inside it.
				case norririo.competition.NetworkJsonCompetition.NetworkJsonCompetition x:
					return x.GetEntity(serie);
				case NetworkJsonCompetitionExternalId x:
					return x.GetEntity(serie);
				case NetworkJsonCompetitor x:
					return x.GetEntity(serie);
				case NetworkJsonCompetitorFeeItem x:
					return x.GetEntity(serie);
				case NetworkJsonEntryExtraFee x:
					return x.GetEntity(serie);
				case NetworkJsonEvent x:
					return x.GetEntity(serie);
				case NetworkJsonEventItem x:
					return x.GetEntity(serie);
				case NetworkJsonEventClass x:
					return x.GetEntity(serie);
				case NetworkJsonExtraFee x:
					return x.GetEntity(serie);
				case NetworkJsonFee x:
					return x.GetEntity(serie);
				case NetworkJsonFeeItem x:
					return x.GetEntity(serie);
				case NetworkJsonFeeReduction x:
					return x.GetEntity(serie);
				case NetworkJsonHeatGroup x:
					return x.GetEntity(serie);
				case NetworkJsonHeight x:
					return x.GetEntity(serie);
				case NetworkJsonIntermediateTime x:
					return x.GetEntity(serie);
				case NetworkJsonIntermediateTimeValue x:
					return x.GetEntity(serie);
				case NetworkJsonMultiEntry x:
					return x.GetEntity(serie);
				case NetworkJsonMultiPoint x:
					return x.GetEntity(serie);
				case NetworkJsonParaGuide x:
					return x.GetEntity(serie);
				case NetworkJsonRecord x:
					return x.GetEntity(serie);
				case NetworkJsonRelayMember x:
					return x.GetEntity(serie);
				case NetworkJsonReportHardwareDevice x:
					return x.GetEntity(serie);
				case NetworkJsonResult x:
					return x.GetEntity(serie);
				case NetworkJsonRound x:
					return x.GetEntity(serie);
				case NetworkJsonRoundSquad x:
					return x.GetEntity(serie);
				case NetworkJsonSerie x:
					return x.GetEntity(serie);
				case NetworkJsonSession x:
					return x.GetEntity(serie);
				case NetworkJsonSingleEntry x:
					return x.GetEntity(serie);
				case NetworkJsonSquadStart x:
					return x.GetEntity(serie);
				case NetworkJsonSubevent x:
					return x.GetEntity(serie);
				case NetworkJsonTimeline x:
					return x.GetEntity(serie);
				case NetworkJsonTimeslot x:
					return x.GetEntity(serie);
				case NetworkJsonTrackingRecordItem x:
					return x.GetEntity(serie);
				case NetworkJsonWeather x:
					return x.GetEntity(serie);
			}

			// Reached for a null dto or an unhandled DTO type; both collection methods below drop
			// null results.
			return null;
		}

		/// <summary>
		/// Converts a whole received batch first and only then runs the follow-up recalculations
		/// once per batch, so every entity and link from the batch already exists when the
		/// recalculations read them. Returns the non-null converted entities in input order. An
		/// empty collection gives an empty list but still sends the heat group notification.
		/// </summary>
		public static async Task<List<EntityBase>> GetEntityCollectionAsync(this NetworkJsonCollection coll, Serie serie)
		{
			var entities = new List<EntityBase>();
			foreach (var ne in coll.NetworkJsonEntities)
			{
				// A null DTO in the batch is skipped by the null-conditional call, and a DTO whose
				// conversion yields null is not added.
				var e = ne?.GetEntity(serie);
				if (e != null) entities.Add(e);
			}

			//Single-Rounds-Rekalk
			foreach (var item in entities.Where(e => e is SingleEntry))
				(item as SingleEntry)?.RecalcOnUpdate();

			//Rounds-Rekalk
			foreach (var round in entities.OfType<Round>().Concat(entities.OfType<HeatGroup>().Select(hg => hg.Round)).Distinct().ToList())
			{
				// Distinct means a round that arrives directly and also through one or more of its
				// heat groups is recalculated once. The ?. covers a heat group whose Round is
				// null, which the Select passes through as a null item.
				round?.RecalcOnSingleUpdate(false);
			}

			//GenerateSingleRounds-Regen
			if (coll.NetworkJsonEntities.Any(ne => ne is NetworkJsonRound jr && jr.triggerGenerateSingleRounds))
				serie.Competitions.ForEach(c => c.GenerateSingleRounds());

			// Awaited after every recalculation and regeneration step, so listeners see heat
			// groups whose rounds are already updated; both the batch and the heat groups
			// converted from it are passed along.
			await GlobalListener.Instance.NotifyHeatgroupChanged(coll, entities.OfType<HeatGroup>());

			return entities;
		}

		/// <summary>
		/// Synchronous counterpart of GetEntityCollectionAsync. Through the out list it also
		/// returns the round data each affected round reports for the network that is not already
		/// among the returned entities. extraLapEntities is assigned before any work, so callers
		/// always get a non-null list, empty for an empty batch.
		/// </summary>
		public static List<EntityBase> GetEntityCollection(this NetworkJsonCollection coll, Serie serie, out List<EntityBase> extraLapEntities)
		{
			var entities = new List<EntityBase>();
			extraLapEntities = new List<EntityBase>();
			foreach (var ne in coll.NetworkJsonEntities)
			{
				// Same conversion as the async version: null DTOs and null conversion results are
				// dropped.
				var e = ne?.GetEntity(serie);
				if (e != null) entities.Add(e);
			}

			//Single-Rounds-Rekalk
			foreach (var item in entities.Where(e => e is SingleEntry))
				(item as SingleEntry)?.RecalcOnUpdate();

			//Rounds-Rekalk
			var rounds = entities.OfType<Round>().Concat(entities.OfType<HeatGroup>().Select(hg => hg.Round)).Distinct().ToList();
			// The rounds are materialized once with ToList, so this recalculation and the
			// round-data collection below walk the same rounds, including a possible null item
			// from a heat group without a Round.
			foreach (var round in rounds)
				round?.RecalcOnSingleUpdate(false);

			//GenerateSingleRounds-Regen
			if (coll.NetworkJsonEntities.Any(ne => ne is NetworkJsonRound jr && jr.triggerGenerateSingleRounds))
				serie.Competitions.ForEach(c => c.GenerateSingleRounds());

			// Runs after GenerateSingleRounds, so the round data gathered here reflects any single
			// rounds that were just regenerated.
			foreach (var round in rounds)
			{
				// Skips the null item that a heat group with no Round contributes.
				if (round != null)
				{
					norririo.resources.Helper.EventTypeHelper.isTeamEvent(round.Event.Type);
					extraLapEntities.AddRange(round.GetRoundDataForNetwork());
				}
			}

			// Except is a set operation, so it removes items already in entities and also
			// collapses repeats within the extra list; for example, gathered data [A, B, B] with
			// entities [A] leaves [B].
			extraLapEntities = extraLapEntities.Except(entities).ToList();


			GlobalListener.Instance.NotifyHeatgroupChanged(coll, entities.OfType<HeatGroup>());

			return entities;
		}

		/// <summary>
		/// Copies the two shared base fields from any DTO onto its entity and overwrites whatever
		/// the entity held before.
		/// </summary>
		internal static void SetBaseData(this NetworkJsonEntity dto, EntityBase eb)
		{
			eb.BradaTroId = dto.BradatroId;
			eb.GenericJsonStoreContent = dto.GenericJsonStoreContent;
		}

		/// <summary>
		/// Finds an entity by ObjId among the DbSet's locally tracked objects only; it sends no
		/// query to the store. If the entity is missing and allowCreate is true, the ObjectContext
		/// creates it and it is added to Local, so the context tracks it as new. An object whose
		/// state entry is Deleted yields null.
		/// </summary>
		internal static T GetDbEntity<T>(DbSet<T> db, Guid ID, DataBase database, bool allowCreate = true) where T : EntityBase
		{
			var obj = db.Local.FirstOrDefault(o => o.ObjId == ID);
			if (obj == null && allowCreate)
			{
				obj = database.Context.ObjectContext.CreateObject<T>();
				obj.ObjId = ID;
				db.Local.Add(obj);
			}

			// With allowCreate false, an id not found in Local ends here with null.
			if (obj == null) return null;
			if (database.Context.ObjectContext.ObjectStateManager.GetObjectStateEntry(obj).State == System.Data.Entity.EntityState.Deleted) return null;

			return obj;
		}

		/// <summary>
		/// Adds the entity to the DbSet's Local collection and then saves, both on the WPF
		/// dispatcher thread. Dispatcher.Invoke is synchronous, so the caller blocks until the UI
		/// thread has run the work at Background priority. Either argument may be null: a null
		/// entity means only a save, and a null database means only an add.
		/// </summary>
		internal static void AddToDbInvoked<T>(DbSet<T> db, DataBase database, T entity) where T : EntityBase
		{
			try
			{
				Application.Current.Dispatcher.Invoke(
					() =>
					{
						// Failures while adding or saving are logged at Debug level and swallowed,
						// so the caller gets no exception if the entity was not stored.
						try
						{
							if (entity != null) db.Local.Add(entity);
							if (database != null)
							{
								database.SaveChanges(false, false);
							}
						}
						catch (Exception ex)
						{
							GlobalListener.Instance.NotifyGlobalLog(
								null, "AddToTbInvoked error IN Dispatchment: " + ex, GlobalLogLevel.Debug);
						}
					}, DispatcherPriority.Background);
			}
			catch (Exception ex)
			{
				// Catches failures of the dispatch itself, for example a NullReferenceException
				// when Application.Current is null because no WPF application is running; these
				// are logged too and not rethrown.
				GlobalListener.Instance.NotifyGlobalLog(null, "AddToTbInvoked error OUT Dispatchment: " + ex, GlobalLogLevel.Debug);
			}
		}

		/// <summary>
		/// Returns the series' MultiEntry with this ObjId, or creates one when none exists and
		/// allowCreate is true. With allowCreate false, a missing id returns null. The
		/// type-specific Get* helpers below repeat this shape, each over its own Serie collection.
		/// </summary>
		internal static MultiEntry GetMultiEntry(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.MultiEntries.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				// The search above runs on the calling thread, but construction goes through a
				// synchronous Dispatcher.Invoke. The new object is therefore built on the UI
				// thread, and obj is assigned before the method returns.
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new MultiEntry(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// GetResult calls this with allowCreate false, so a result never creates a placeholder
		/// single entry there.
		/// </summary>
		internal static SingleEntry GetSingleEntry(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.SingleEntries.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new SingleEntry(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Same find-or-create pattern over serie.Sessions.
		/// </summary>
		internal static Session GetSession(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Sessions.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Session(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		/// <summary>
		/// GetResult also calls this without creating, to match a result against an existing
		/// height.
		/// </summary>
		internal static Height GetHeight(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Heights.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Height(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		internal static IntermediateTime GetIntermediateTime(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.IntermediateTimes.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new IntermediateTime(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		internal static IntermediateTimeValue GetIntermediateTimeValue(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.IntermediateTimeValues.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new IntermediateTimeValue(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		/// <summary>
		/// Same pattern over serie.HeatGroups; the collection methods above pass on heat groups
		/// built here to recalculation and listener notification.
		/// </summary>
		internal static HeatGroup GetHeatGroup(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.HeatGroups.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new HeatGroup(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		internal static Club GetClub(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Clubs.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Club(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static CompetitionExternalId GetCompetitionExternalId(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.CompetitionExternalIds.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new CompetitionExternalId(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static EntryExtraFee GetEntryExtraFee(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.EntryExtraFees.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new EntryExtraFee(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Same pattern over serie.Competitions, the collection that GenerateSingleRounds is run
		/// over after a triggering round.
		/// </summary>
		internal static Competition GetCompetition(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Competitions.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Competition(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Fee GetFee(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Fees.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Fee(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Record GetRecord(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Records.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Record(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}


		internal static TrackingRecordItem GetTrackingRecordItem(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.TrackingRecordItems.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new TrackingRecordItem(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		
		internal static MultiPoint GetMultiPoint(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.MultiPoints.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new MultiPoint(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static RoundSquad GetRoundSquad(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.RoundSquads.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new RoundSquad(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static AlternativeEvaluation GetAlternativeEvaluation(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.AlternativeEvaluations.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new AlternativeEvaluation(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static CompetitorFeeItem GetCompetitorFeeItem(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.CompetitorFeeItems.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new CompetitorFeeItem(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Reads serie.AlternativeEvaluationsValues, whose name is not simply the plural of the
		/// type name.
		/// </summary>
		internal static AlternativeEvaluationValue GetAlternativeEvaluationValue(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.AlternativeEvaluationsValues.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new AlternativeEvaluationValue(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}


		/// <summary>
		/// Searches serie.EventItems and creates the Helper.EventItem type when allowed.
		/// </summary>
		internal static Helper.EventItem GetEventItem(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.EventItems.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Helper.EventItem(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Weather GetWeather(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Weathers.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Weather(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Returns the first Serie the context is already tracking locally, or null when none is
		/// loaded.
		/// </summary>
		internal static Serie GetSerie(DataBase db, Guid ID)
		{
			return db.Context.dbsSeries.Local.FirstOrDefault();
		}

		/// <summary>
		/// Same pattern over serie.Relaymembers, whose casing differs from the type name.
		/// </summary>
		internal static RelayMember GetRelayMember(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Relaymembers.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new RelayMember(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Resolves the target of a received result in three steps. First it looks up the result
		/// id. Failing that, it matches an existing result of the same entry and order, and also of
		/// the same height when that height is known. Only when that fails too does it create a new
		/// result. It never creates entries or heights; without an EntryID, an unknown result id
		/// returns null.
		/// </summary>
		internal static Result GetResult(this Serie serie, NetworkJsonResult result)
		{
			var obj = serie.Results.FirstOrDefault(o => o.ObjId == result.ObjID);
			if (obj == null)
			{
				if (result.EntryID != null)
				{
					// allowCreate is false, so an unknown entry id returns null instead of
					// creating a placeholder entry.
					var se = GetSingleEntry(serie, (Guid)result.EntryID, false);
					if (se == null)
					{
						return null;
					}
					else
					{
						// If a height id is sent but not found, matching falls back to entry and
						// order only, the same as when no height id is sent.
						if (result.HeightID != null)
						{
							var height = GetHeight(serie, (Guid)result.HeightID, false);
							if (height != null)
							{
								// Example: an incoming result R2 with entry E, order 3 and height
								// H matches an existing R1 that has E, order 3 and H; R1 is then
								// reused.
								obj = serie.Results.FirstOrDefault(r => r.Entry == se && r.Order == result.Order && r.Height == height);
							}
							else
							{
								obj = serie.Results.FirstOrDefault(r => r.Entry == se && r.Order == result.Order);
							}
						}
						else
						{
							obj = serie.Results.FirstOrDefault(r => r.Entry == se && r.Order == result.Order);
						}

						if (obj != null)
						{
							// Gives the matched result the incoming id, so the next lookup by
							// result.ObjID finds it directly without this matching.
							obj.ObjId = result.ObjID;
						}
						else
						{
							// Nothing matched entry, order and height, so a new result is built on
							// the UI thread and given the incoming id.
							Application.Current.Dispatcher.Invoke(() =>
							{
								obj = new Result(serie) { ObjId = result.ObjID };
								obj.UpdateNavigation();
							}, DispatcherPriority.Normal);
						}
					}
				}
			}

			// Null when the id is unknown and either EntryID is null or the entry is not found.
			return obj;
		}


		/// <summary>
		/// Id-only variant without GetResult's matching by entry, order and height; with
		/// allowCreate false, an unknown id returns null.
		/// </summary>
		internal static Result GetResultById(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Results.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Result(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		
		/// <summary>
		/// Same pattern over serie.EventsClasses.
		/// </summary>
		internal static EventsClasses GetEventsClasses(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.EventsClasses.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new EventsClasses(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}
		
		internal static Category GetCategory(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Categories.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Category(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Class GetClass(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Classes.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Class(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static FeeItem GetFeeItem(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.FeeItems.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new FeeItem(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Same pattern over serie.Competitors.
		/// </summary>
		internal static Competitor GetCompetitor(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Competitors.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Competitor(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Subevent GetSubevent(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Subevents.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Subevent(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Timeline GetTimeline(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Timelines.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Timeline(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static ExtraFee GetExtraFee(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.ExtraFees.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new ExtraFee(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Communication GetCommunication(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Communications.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Communication(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Searches serie.HardwareDevices for ReportHardwareDevice objects; the collection name
		/// differs from the type name.
		/// </summary>
		internal static ReportHardwareDevice GetReportHardwareDevice(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.HardwareDevices.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new ReportHardwareDevice(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Event GetEvent(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Events.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Event(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Same pattern over serie.Rounds; the collection methods recalculate rounds found or
		/// created here.
		/// </summary>
		internal static Round GetRound(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Rounds.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Round(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static ParaGuide GetParaGuide(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.ParaGuides.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new ParaGuide(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static Timeslot GetTimeslot(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Timeslots.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new Timeslot(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		internal static FeeReduction GetFeeReduction(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.FeeReductions.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new FeeReduction(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Returns a SquadStart from serie.Squads; the method name follows the collection rather
		/// than the type.
		/// </summary>
		internal static SquadStart GetSquad(this Serie serie, Guid ID, bool allowCreate = true)
		{
			var obj = serie.Squads.FirstOrDefault(c => c.ObjId == ID);
			if (obj == null && allowCreate)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					obj = new SquadStart(serie) { ObjId = ID };
					obj.UpdateNavigation();
				}, DispatcherPriority.Normal);
			}

			return obj;
		}

		/// <summary>
		/// Deletes every existing child whose ObjId is not in the received id list, through that
		/// child's DeleteNavigations, and keeps the others. The search uses List.Contains, so each
		/// check is linear in the received count.
		/// </summary>
		internal static bool SyncChildCollection<T>(IList<T> existing, List<Guid> received) where T : norririo.resources.EntityBase
		{
			// A null list means no ids were sent, so nothing is removed and the method returns
			// false. An empty list, by contrast, deletes every child.
			if (received == null) return false;
			bool deleted = false;
			// Iterates a reversed copy, so existing may change while children are deleted. The
			// explicit <T> selects LINQ's Reverse, because List<T>.Reverse() reverses in place and
			// returns nothing to iterate.
			foreach (var child in existing.ToList().Reverse<T>())
			{
				// Example: existing children A, B and C with received ids A and C; only B is
				// deleted, and the method returns true.
				if (!received.Contains(child.ObjId))
				{
					child.DeleteNavigations();
					deleted = true;
				}
			}

			// True when at least one child was deleted.
			return deleted;
		}
	}
}
