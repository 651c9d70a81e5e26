/*
 * Looks up or creates the competition entities that network JSON objects refer to, keyed by a Guid
 * ObjId. Instances carry the shared base fields (ObjID, BradatroId, GenericJsonStoreContent)
 * between an EntityBase and its JSON form, and derived types override getEntity to rebuild an
 * entity from a Serie. The static getters search one of the Serie's collections for a matching
 * ObjId and, when allowed, build the missing object on the WPF UI dispatcher so that
 * UpdateNavigation runs on that thread. The generic GetEntity works on an Entity Framework DbSet's
 * local cache instead, and GetResult also matches results whose ObjId came from elsewhere by
 * entry, order and height.
 */
using System;
using System.Linq;
using norririo.resources;
using System.ComponentModel;
using System.Windows;

namespace norririo.competition.NetworkJsonCompetition {
    /// <summary>
    /// Base of the JSON transfer types; the parameterless constructor is there so a deserializer
    /// can build an empty instance and fill its properties.
    /// </summary>
    public class NetworkJsonEntity {
        public NetworkJsonEntity() {

        }
        /// <summary>
        /// Copies only the three base fields out of an existing entity; derived types add their own
        /// fields on top of this.
        /// </summary>
        public NetworkJsonEntity(EntityBase eb) {
            ObjID = eb.ObjId;
            GenericJsonStoreContent = eb.GenericJsonStoreContent;
            BradatroId = eb.BradaTroId;
        }
        /// <summary>
        /// Identity that every getter below compares against EntityBase.ObjId; two objects with the
        /// same Guid are treated as one entity.
        /// </summary>
        public Guid ObjID { get; set; }
        public string BradatroId { get; set; }
        /// <summary>
        /// Marked Obsolete, so any new use raises a compiler warning, but the constructor and
        /// SetBaseData still copy it both ways.
        /// </summary>
        [Obsolete]
        public string GenericJsonStoreContent { set; get; }
        /// <summary>
        /// Returns null here; a derived type must override it to produce a real entity, so callers
        /// have to allow for null.
        /// </summary>
        public virtual EntityBase getEntity(Serie serie) { return null; }
        /// <summary>
        /// Writes back only BradatroId and GenericJsonStoreContent; ObjId is left alone because the
        /// getters already set it when they find or create the entity.
        /// </summary>
        protected void SetBaseData(EntityBase eb) {
            eb.BradaTroId = BradatroId;
            eb.GenericJsonStoreContent = GenericJsonStoreContent;
        }
        /// <summary>
        /// Searches only the DbSet's Local cache, so entities that were never loaded into the
        /// context count as missing. With allowCreate false a miss returns null; with true a new
        /// tracked entity with the requested ID is made.
        /// </summary>
        protected static T GetEntity<T>(System.Data.Entity.DbSet<T> db, Guid ID, DataBase database, bool allowCreate = true) where T : EntityBase {

                // FirstOrDefault means that if two local entries share an ObjId, the first one in
                // Local order wins.
                T fod = db.Local.FirstOrDefault<T>(obj => obj.ObjId == ID);
                if (fod == null && allowCreate) {
                    // Built through the ObjectContext rather than with new, so the context can
                    // hand back its own instance type (for example a change-tracking proxy).
                    fod = (T)database.Context.ObjectContext.CreateObject<T>();
                    fod.ObjId = ID;
                    // Adding to Local makes the context track the new object as Added, so it is
                    // inserted on the next save.
                    db.Local.Add(fod);
                }

                // Reached when nothing matched and allowCreate was false; it also guards the state
                // lookup below, which needs a real object.
                if (fod == null) return default(T);
                // An entity already marked Deleted is reported as missing instead of returned, so
                // a caller cannot keep working with a row that is about to be removed.
                if (database.Context.ObjectContext.ObjectStateManager.GetObjectStateEntry(fod).State == System.Data.Entity.EntityState.Deleted) return default(T);
                return fod;
        }

        /// <summary>
        /// Adds the entity and saves on the UI thread in one step. Invoke blocks the calling thread
        /// until the Background-priority work has run, so higher-priority UI work can run first and
        /// the wait can last a while.
        /// </summary>
        private static void AddToDbInvoked<T>(System.Data.Entity.DbSet<T> db, DataBase database, T entity) where T : EntityBase {
            try {
                // The outer try catches failures of the dispatch itself, such as no current
                // Application or a dispatcher that has shut down; the inner try catches failures
                // in the add or save.
                Application.Current.Dispatcher.Invoke(() => {
                    try {
                        // A null entity skips the add, but the save still runs, so passing null
                        // just flushes pending changes.
                        if (entity != null) db.Local.Add(entity);
                        // The null-conditional call means a null database skips the save without
                        // error.
                        database?.SaveChanges(false);
                    }
                    catch(Exception ex) {
                        // Errors are logged and swallowed, so the caller cannot tell whether the
                        // save worked.
                        GlobalListener.Instance.NotifyGlobalLog(null, "AddToTbInvoked error IN Dispatchment: " + ex, GlobalLogLevel.Error);
                    }
                }, System.Windows.Threading.DispatcherPriority.Background);
            }
            catch (Exception ex) {
                // Also logged and swallowed; this covers exceptions thrown by the Invoke call
                // itself, not by the work it runs.
                GlobalListener.Instance.NotifyGlobalLog(null, "AddToTbInvoked error OUT Dispatchment: " + ex, GlobalLogLevel.Error);
            }
        }

        #region public static GetXXX() - Methods

        /// <summary>
        /// Every Get method in this region works the same way: search the matching Serie collection
        /// by ObjId, and if nothing matches and allowCreate is true, build a new object bound to
        /// the serie on the UI dispatcher. For example, an unknown ID with allowCreate false
        /// returns null, while the same ID with true returns a new MultiEntry whose ObjId is that
        /// ID.
        /// </summary>
        public static MultiEntry GetMultiEntry(Serie serie, Guid ID, bool allowCreate = true) {
            // The search is a linear scan of the in-memory collection, and the first match wins.
            MultiEntry fod = serie.MultiEntries.FirstOrDefault<MultiEntry>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                // Invoke is synchronous, so fod is set by the lambda before the method goes on to
                // return it.
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new MultiEntry(serie) { ObjId = ID };
                    // Run right after the ObjId is assigned and still on the UI thread, so
                    // navigation is set up with the final ID in place.
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// Also called by GetResult with allowCreate false, so that it only checks whether an entry
        /// exists.
        /// </summary>
        public static SingleEntry GetSingleEntry(Serie serie, Guid ID, bool allowCreate = true) {
            SingleEntry fod = serie.SingleEntries.FirstOrDefault<SingleEntry>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new SingleEntry(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static Session GetSession(Serie serie, Guid ID, bool allowCreate = true) {
            Session fod = serie.Sessions.FirstOrDefault<Session>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Session(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// GetResult calls this with allowCreate false as well, so an unknown height just widens
        /// the result match instead of creating a height.
        /// </summary>
        public static Height GetHeight(Serie serie, Guid ID, bool allowCreate = true) {
            Height fod = serie.Heights.FirstOrDefault<Height>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Height(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static IntermediateTime GetIntermediateTime(Serie serie, Guid ID, bool allowCreate = true) {
            IntermediateTime fod = serie.IntermediateTimes.FirstOrDefault<IntermediateTime>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new IntermediateTime(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static IntermediateTimeValue GetIntermediateTimeValue(Serie serie, Guid ID, bool allowCreate = true) {
            IntermediateTimeValue fod = serie.IntermediateTimeValues.FirstOrDefault<IntermediateTimeValue>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new IntermediateTimeValue(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static HeatGroup GetHeatGroup(Serie serie, Guid ID, bool allowCreate = true) {
            HeatGroup fod = serie.HeatGroups.FirstOrDefault<HeatGroup>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new HeatGroup(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static Club GetClub(Serie serie, Guid ID, bool allowCreate = true) {
            Club fod = serie.Clubs.FirstOrDefault<Club>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Club(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static CompetitionExternalId GetCompetitionExternalId(Serie serie, Guid ID, bool allowCreate = true) {
            CompetitionExternalId fod = serie.CompetitionExternalIds.FirstOrDefault<CompetitionExternalId>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new CompetitionExternalId(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static EntryExtraFee GetEntryExtraFee(Serie serie, Guid ID, bool allowCreate = true) {
            EntryExtraFee fod = serie.EntryExtraFees.FirstOrDefault<EntryExtraFee>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new EntryExtraFee(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static Competition GetCompetition(Serie serie, Guid ID, bool allowCreate = true) {
            Competition fod = serie.Competitions.FirstOrDefault<Competition>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Competition(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static Fee GetFee(Serie serie, Guid ID, bool allowCreate = true) {
            Fee fod = serie.Fees.FirstOrDefault<Fee>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Fee(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static Record GetRecord(Serie serie, Guid ID, bool allowCreate = true) {
            Record fod = serie.Records.FirstOrDefault<Record>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Record(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static TrackingRecordItem GetTrackingRecordItem(Serie serie, Guid ID, bool allowCreate = true) {
            TrackingRecordItem fod = serie.TrackingRecordItems.FirstOrDefault<TrackingRecordItem>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new TrackingRecordItem(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static MultiPoint GetMultiPoint(Serie serie, Guid ID, bool allowCreate = true) {
            MultiPoint fod = serie.MultiPoints.FirstOrDefault<MultiPoint>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new MultiPoint(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static RoundSquad GetRoundSquad(Serie serie, Guid ID, bool allowCreate = true) {
            RoundSquad fod = serie.RoundSquads.FirstOrDefault<RoundSquad>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new RoundSquad(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static AlternativeEvaluation GetAlternativeEvaluation(Serie serie, Guid ID, bool allowCreate = true) {
            AlternativeEvaluation fod = serie.AlternativeEvaluations.FirstOrDefault<AlternativeEvaluation>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new AlternativeEvaluation(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static CompetitorFeeItem GetCompetitorFeeItem(Serie serie, Guid ID, bool allowCreate = true) {
            CompetitorFeeItem fod = serie.CompetitorFeeItems.FirstOrDefault<CompetitorFeeItem>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new CompetitorFeeItem(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// Searches the Serie's AlternativeEvaluationsValues collection, the one whose name differs
        /// from the method name.
        /// </summary>
        public static AlternativeEvaluationValue GetAlternativeEvaluationValue(Serie serie, Guid ID, bool allowCreate = true) {
            AlternativeEvaluationValue fod = serie.AlternativeEvaluationsValues.FirstOrDefault<AlternativeEvaluationValue>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new AlternativeEvaluationValue(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// The type is written out in full inside the lambda; both names point to the same
        /// Helper.EventItem type.
        /// </summary>
        public static Helper.EventItem GetEventItem(Serie serie, Guid ID, bool allowCreate = true) {
            Helper.EventItem fod = serie.EventItems.FirstOrDefault<Helper.EventItem>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new norririo.competition.Helper.EventItem(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
		public static Weather GetWeather(Serie serie, Guid ID, bool allowCreate = true) {
            Weather fod = serie.Weathers.FirstOrDefault<Weather>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Weather(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// Not shaped like the other getters: it takes the DataBase, not a Serie, and never creates
        /// anything.
        /// </summary>
        public static Serie GetSerie(DataBase db, Guid ID) {
            // Returns the first Serie in the context's local set, or null if none is loaded; the
            // ID argument does not affect which Serie comes back.
            Serie fod = db.Context.dbsSeries.Local.FirstOrDefault();
            return fod;
        }

		/// <summary>
		/// Searches the Serie's Relaymembers collection; otherwise the same pattern as the other
		/// getters.
		/// </summary>
		public static RelayMember GetRelayMember(Serie serie, Guid ID, bool allowCreate = true) {
            RelayMember fod = serie.Relaymembers.FirstOrDefault<RelayMember>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new RelayMember(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        /// <summary>
        /// Resolves an incoming result that may carry an ObjId from an outside source. An ObjId
        /// match wins; otherwise entry, order and optional height are used to recognise an existing
        /// result before a new one is created.
        /// </summary>
        public static Result GetResult(Serie serie, NetworkJsonResult result){
            // The fast path: if the ObjId is already known, none of the fallback matching below
            // runs.
            Result fod = serie.Results.FirstOrDefault<Result>(obj => obj.ObjId == result.ObjID);

            // With no ObjId match and no EntryID, nothing further is tried and null is returned.
            if (fod == null) {
                //special case where the ObjId of the Result has been generated by webresults and does not match that of the competition
                // --> check for otherparameters of the result to see whether it really is a new thing or just an updated object case
                if (result.EntryID != null) {
                    // allowCreate is false so an unknown entry is never made just to hold a
                    // result; without the entry there is nothing to match on, so null is returned.
                    SingleEntry ent = GetSingleEntry(serie, (Guid)result.EntryID, false);
                    if (ent == null)
                        return null;
                    // Height narrows the match only when it is present and known. Example: ObjID X
                    // is unknown, EntryID is E, Order is 2 and HeightID is H. If H exists the
                    // search is E, 2 and H; if H is not found it falls back to E and 2.
                    if (result.HeightID != null) {
                        Height height = GetHeight(serie, (Guid)result.HeightID, false);
                        if (height != null)
                            fod = serie.Results.FirstOrDefault<Result>(r => r.Entry == ent && r.Order == result.Order && r.Height == height);
                        else
                            fod = serie.Results.FirstOrDefault<Result>(r => r.Entry == ent && r.Order == result.Order);
                    }
                    else
                        fod = serie.Results.FirstOrDefault<Result>(r => r.Entry == ent && r.Order == result.Order);
                    // A match is re-keyed to the incoming ObjID, so later lookups by that Guid hit
                    // the fast path and no duplicate result is created.
                    if (fod != null)
                        fod.ObjId = result.ObjID;
                    else {
                        // create dummy result
                        Application.Current.Dispatcher.Invoke(() => {
                            // No match on entry and order: a new result is built on the UI thread
                            // with the incoming ObjID and is returned for the caller to fill in.
                            fod = new Result(serie);
                            fod.ObjId = result.ObjID;
                            fod.UpdateNavigation();
                        }, System.Windows.Threading.DispatcherPriority.Normal);
                    }
                }
            }
            // Returns the ObjId match, the re-keyed or new result, or null when EntryID is missing
            // or its entry is unknown.
            return fod;
        }

        /// <summary>
        /// The plain ID overload; unlike the overload above, it does no matching by entry or order
        /// and creates a result whenever allowCreate is true.
        /// </summary>
        public static Result GetResult(Serie serie, Guid ID, bool allowCreate = true) {
            Result fod = serie.Results.FirstOrDefault<Result>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Result(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        /// <summary>
        /// Same lookup-or-create pattern, against the Serie's EventsClasses collection.
        /// </summary>
        public static EventsClasses GetEventsClasses(Serie serie, Guid ID, bool allowCreate = true) {
            EventsClasses fod = serie.EventsClasses.FirstOrDefault<EventsClasses>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new EventsClasses(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Category GetCategory(Serie serie, Guid ID, bool allowCreate = true) {
            Category fod = serie.Categories.FirstOrDefault<Category>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Category(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Class GetClass(Serie serie, Guid ID, bool allowCreate = true) {
            Class fod = serie.Classes.FirstOrDefault<Class>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Class(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static FeeItem GetFeeItem(Serie serie, Guid ID, bool allowCreate = true) {
            FeeItem fod = serie.FeeItems.FirstOrDefault<FeeItem>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new FeeItem(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        /// <summary>
        /// Same pattern for competitors; with allowCreate true a lookup never returns null, only an
        /// existing or a new competitor.
        /// </summary>
        public static Competitor GetCompetitor(Serie serie, Guid ID, bool allowCreate = true) {
            Competitor fod = serie.Competitors.FirstOrDefault<Competitor>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Competitor(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Subevent GetSubevent(Serie serie, Guid ID, bool allowCreate = true) {
            Subevent fod = serie.Subevents.FirstOrDefault<Subevent>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Subevent(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Timeline GetTimeline(Serie serie, Guid ID, bool allowCreate = true) {
            Timeline fod = serie.Timelines.FirstOrDefault<Timeline>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Timeline(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static ExtraFee GetExtraFee(Serie serie, Guid ID, bool allowCreate = true) {
            ExtraFee fod = serie.ExtraFees.FirstOrDefault<ExtraFee>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new ExtraFee(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Communication GetCommunication(Serie serie, Guid ID, bool allowCreate = true) {
            Communication fod = serie.Communications.FirstOrDefault<Communication>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Communication(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        /// <summary>
        /// Same lookup-or-create pattern for events.
        /// </summary>
        public static Event GetEvent(Serie serie, Guid ID, bool allowCreate = true) {
            Event fod = serie.Events.FirstOrDefault<Event>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Event(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static Round GetRound(Serie serie, Guid ID, bool allowCreate = true) {
            Round fod = serie.Rounds.FirstOrDefault<Round>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Round(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

        public static ParaGuide GetParaGuide(Serie serie, Guid ID, bool allowCreate = true) {
            ParaGuide fod = serie.ParaGuides.FirstOrDefault<ParaGuide>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new ParaGuide(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

		public static Timeslot GetTimeslot(Serie serie, Guid ID, bool allowCreate = true) {
            Timeslot fod = serie.Timeslots.FirstOrDefault<Timeslot>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new Timeslot(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        public static FeeReduction GetFeeReduction(Serie serie, Guid ID, bool allowCreate = true) {
            FeeReduction fod = serie.FeeReductions.FirstOrDefault<FeeReduction>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new FeeReduction(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }

		/// <summary>
		/// The name says Squad, but the method works on SquadStart objects held in the Serie's
		/// Squads collection.
		/// </summary>
		public static SquadStart GetSquad(Serie serie, Guid ID, bool allowCreate = true) {
            SquadStart fod = serie.Squads.FirstOrDefault<SquadStart>(c => c.ObjId == ID);
            if (fod == null && allowCreate) {
                Application.Current.Dispatcher.Invoke(() => {
                    fod = new SquadStart(serie) { ObjId = ID };
                    fod.UpdateNavigation();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            return fod;
        }
        #endregion


        /// <summary>
        /// JSON settings that skip any property that would loop back to an object already being
        /// written, instead of throwing, and that emit no reference metadata, so repeated objects
        /// are written out again in full.
        /// </summary>
        private static Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings() {
            ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore,
            PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.None
        };
    }
}
