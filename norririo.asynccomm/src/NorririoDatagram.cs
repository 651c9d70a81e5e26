/*
 * Wraps domain entities into a typed message that can be turned into bytes and back, and applies
 * received messages to a Serie. On the sending side, a constructor maps each entity to its network
 * JSON form through DbToNetwork, which also records the message type, and stores the JSON text in
 * content. ToBytes then encodes the whole datagram as UTF-8 JSON or as gzip-compressed BSON,
 * depending on a global flag. On the receiving side, the byte[] constructor reverses that
 * encoding, and GetEntity, GetEntityCollectionAsync or DeleteEntity reads content according to
 * type. Before content is deserialized with embedded type names, CheckTypeNames resolves every
 * "$type" value and rejects types outside a fixed set.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using norririo.competition;
using Helper = norririo.competition.Helper;
using norririo.competition.NetworkJson;
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.asynccomm
{
    [Serializable]
    public class NorririoDatagram
    {
        /// <summary>
        /// Holds the payload as text: the serialized network entity or collection for send types,
        /// the entity id as a Guid string for delete types, or "Datagram Error" when building
        /// failed. It is declared as object, but after a JSON or BSON round trip a string value
        /// comes back as a string, which is how every reader here takes it via "as string".
        /// </summary>
        public object content;

        /// <summary>
        /// Selects how content is read: GetEntity and GetEntityCollectionAsync switch on the Send
        /// values, and DeleteEntity switches on the Delete values.
        /// </summary>
        public NorririoDatagramType type;

        /// <summary>
        /// Carried through both encodings, but no method in this class reads or sets it.
        /// </summary>
        public string ClientId;


        /// <summary>
        /// Json.NET uses this public parameterless constructor when it creates the temporary
        /// datagram in the byte[] constructor, so the entity-taking constructors and their side
        /// effects do not run during decoding.
        /// </summary>
        public NorririoDatagram()
        {
        }

        /// <summary>
        /// Decodes bytes produced by ToBytes: a temporary datagram is deserialized and its three
        /// fields are copied into this instance. The format is chosen only from the local
        /// DISABLE_DATA_COMPRESSION flag, so both peers must use the same setting or the bytes will
        /// not parse.
        /// </summary>
        public NorririoDatagram(byte[] input)
        {
            if (BrokerModel.NetworkConfig.DISABLE_DATA_COMPRESSION)
            {
                // Uncompressed path: the bytes are plain UTF-8 JSON text.
                var newDatagram = JsonConvert.DeserializeObject<NorririoDatagram>(System.Text.Encoding.UTF8.GetString(input));
                this.content = newDatagram.content;
                this.type = newDatagram.type;
                this.ClientId = newDatagram.ClientId;
            }
            else
            {
                // Compressed path: the streams are layered memory, then gzip decompression, then
                // the BSON reader, which is the inverse of the writer chain in ToBytes.
                using (var stream = new System.IO.MemoryStream(input))
                {
                    using (var gzip = new GZipStream(stream, CompressionMode.Decompress))
                    {
                        using (var reader = new BsonDataReader(gzip))
                        {
                            var newDatagram = new JsonSerializer().Deserialize<NorririoDatagram>(reader);
                            this.content = newDatagram.content;
                            this.type = newDatagram.type;
                            this.ClientId = newDatagram.ClientId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entities this datagram was built from. JsonIgnore keeps them out of the JSON and BSON
        /// output, so they exist only on the sending instance, and a decoded datagram leaves this
        /// null.
        /// </summary>
        [JsonIgnore]
        public List<EntityBase> sourceEntities
        {
            get => _sourceEntities;
            set => _sourceEntities = value;
        }

        [NonSerialized] private List<EntityBase> _sourceEntities;

        /// <summary>
        /// Builds a SendCollection datagram from many entities, dropping null entries first. Each
        /// DbToNetwork call overwrites type with its per-entity value, and SetCollectionContent
        /// then replaces it with SendCollection, so the final type does not depend on the entities.
        /// An empty input still produces a SendCollection holding an empty list.
        /// </summary>
        public NorririoDatagram(IEnumerable<EntityBase> entities)
        {
            sourceEntities = entities.Where(e => e != null).ToList();
            try
            {
                SetCollectionContent(sourceEntities.Select(DbToNetwork).ToList());
            }
            catch (Exception e)
            {
                // Any conversion failure, including an entity type DbToNetwork has no case for, is
                // rethrown as a plain Exception whose message embeds the original exception text.
                content = "Datagram Error";
                throw new Exception("Datagram Error: " + e);
            }
        }

        /// <summary>
        /// Serializes the network entities inside a NetworkJsonCollection with
        /// TypeNameHandling.All. Each list element therefore carries a "$type" and comes back as
        /// its concrete NetworkJsonEntity subtype in GetEntityCollectionAsync, which reads with the
        /// same settings. These "$type" entries are what CheckTypeNames validates on the receiving
        /// side.
        /// </summary>
        internal void SetCollectionContent(List<NetworkJsonEntity> nwEntities)
        {
            // The same KeyValuePairConverter is registered wherever content is read or written,
            // keeping the JSON shape of key-value pairs identical on both sides.
            var converterSettings = new List<JsonConverter> {new Newtonsoft.Json.Converters.KeyValuePairConverter()};
            content = JsonConvert.SerializeObject(new NetworkJsonCollection {NetworkJsonEntities = nwEntities},
                Formatting.None, new JsonSerializerSettings
                {
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All,
                    Converters = converterSettings
                });

            type = NorririoDatagramType.SendCollection;
        }

        /// <summary>
        /// Builds a single-entity datagram whose type is set by DbToNetwork. Unlike the collection
        /// form, no type names are written, so on receipt the target class T chosen by the switch
        /// in GetEntity alone decides what is rebuilt. If the converter returns null, this
        /// constructor marks content as an error and throws.
        /// </summary>
        public NorririoDatagram(EntityBase entity)
        {
            sourceEntities = new List<EntityBase> {entity};

            var converterSettings = new List<JsonConverter>();
            converterSettings.Add(new Newtonsoft.Json.Converters.KeyValuePairConverter());
            NetworkJsonEntity nwEntity = null;
            nwEntity = DbToNetwork(entity);
            if (nwEntity != null)
                content = JsonConvert.SerializeObject(nwEntity, Formatting.None, converterSettings.ToArray());
            else
            {
                content = "Datagram Error";
                throw new Exception("Datagram Error");
            }
        }

        /// <summary>
        /// Maps a domain entity to its network JSON counterpart by calling its matching
        /// ToNetworkJson method, and as a side effect sets type to the corresponding Send value.
        /// Example: a Round sets type to SendRound and returns ToNetworkJsonRound(). Cases are
        /// tried top to bottom and the first match wins, so if one listed type derives from
        /// another, the derived case must stay above its base. The result is null whenever the
        /// converter returns null.
        /// </summary>
        internal NetworkJsonEntity DbToNetwork(EntityBase entity)
        {
            NetworkJsonEntity networkEntity = null;
            switch (entity)
            {
                case Serie serie:
                    type = NorririoDatagramType.SendSerie;
                    networkEntity = (serie).ToNetworkJsonSerie();
                    break;
                case Competition competition:
                    type = NorririoDatagramType.SendCompetition;
                    networkEntity = (competition).ToNetworkJsonCompetition();
                    break;
                case Event ev:
                    type = NorririoDatagramType.SendEvent;
                    networkEntity = (ev).ToNetworkJsonEvent();
                    break;
                case Result result:
                    type = NorririoDatagramType.SendResult;
                    networkEntity = (result).ToNetworkJsonResult();
                    break;
                case Height height:
                    type = NorririoDatagramType.SendHeight;
                    networkEntity = (height).ToNetworkJsonHeight();
                    break;
                case SingleEntry singleEntry:
                    type = NorririoDatagramType.SendSingleEntry;
                    networkEntity = (singleEntry).ToNetworkJsonSingleEntry();
                    break;
                case MultiEntry multiEntry:
                    type = NorririoDatagramType.SendMultiEntry;
                    networkEntity = (multiEntry).ToNetworkJsonMultiEntry();
                    break;
                case MultiPoint multiPoint:
                    type = NorririoDatagramType.SendMultiPoint;
                    networkEntity = (multiPoint).ToNetworkJsonMultiPoint();
                    break;
                case RoundSquad roundSquad:
                    type = NorririoDatagramType.SendRoundSquad;
                    networkEntity = (roundSquad).ToNetworkJsonRoundSquad();
                    break;
                case Competitor competitor:
                    type = NorririoDatagramType.SendCompetitor;
                    networkEntity = (competitor).ToNetworkJsonCompetitor();
                    break;
                case Round round:
                    type = NorririoDatagramType.SendRound;
                    networkEntity = (round).ToNetworkJsonRound();
                    break;
                case HeatGroup heatGroup:
                    type = NorririoDatagramType.SendHeatGroup;
                    networkEntity = (heatGroup).ToNetworkJsonHeatGroup();
                    break;
                case Club club:
                    type = NorririoDatagramType.SendClub;
                    networkEntity = (club).ToNetworkJsonClub();
                    break;
                case RelayMember relaymember:
                    type = NorririoDatagramType.SendRelayMember;
                    networkEntity = (relaymember).ToNetworkJsonRelayMember();
                    break;
                case IntermediateTime intermediateTime:
                    type = NorririoDatagramType.SendIntermediateTime;
                    networkEntity = (intermediateTime).ToNetworkJsonIntermediateTime();
                    break;
                case Class cl:
                    type = NorririoDatagramType.SendClass;
                    networkEntity = (cl).ToNetworkJsonClass();
                    break;
                case EventsClasses ec:
                    type = NorririoDatagramType.SendEventsClasses;
                    networkEntity = (ec).ToNetworkJsonEventClass();
                    break;
                case SquadStart squad:
                    type = NorririoDatagramType.SendSquadStart;
                    networkEntity = (squad).ToNetworkJsonSquadStart();
                    break;
                case Weather weather:
                    type = NorririoDatagramType.SendWeather;
                    networkEntity = (weather).ToNetworkJsonWeather();
                    break;
                case Subevent subevent:
                    type = NorririoDatagramType.SendSubevent;
                    networkEntity = (subevent).ToNetworkJsonSubevent();
                    break;
                case Helper.EventItem eventItem:
                    type = NorririoDatagramType.SendEventItem;
                    networkEntity = (eventItem).ToNetworkJsonEventItem();
                    break;
                case AlternativeEvaluation alternativeEvaluation:
                    type = NorririoDatagramType.SendAlternativeEvaluation;
                    networkEntity = (alternativeEvaluation).ToNetworkJsonAlternativeEvaluation();
                    break;
                case AlternativeEvaluationValue alternativeEvaluationValue:
                    type = NorririoDatagramType.SendAlternativeEvaluationValue;
                    networkEntity = (alternativeEvaluationValue).ToNetworkJsonAlternativeEvaluationValue();
                    break;
                case IntermediateTimeValue intermediateTimeValue:
                    type = NorririoDatagramType.SendIntermediateTimeValue;
                    networkEntity = (intermediateTimeValue).ToNetworkJsonIntermediateTimeValue();
                    break;
                case Fee fee:
                    type = NorririoDatagramType.SendFee;
                    networkEntity = (fee).ToNetworkJsonFee();
                    break;
                case Category category:
                    type = NorririoDatagramType.SendCategory;
                    networkEntity = (category).ToNetworkJsonCategory();
                    break;
                case Record record:
                    type = NorririoDatagramType.SendRecord;
                    networkEntity = (record).ToNetworkJsonRecord();
                    break;
                case TrackingRecordItem trackingRecordItem:
                    type = NorririoDatagramType.SendTrackingRecordItem;
                    networkEntity = (trackingRecordItem).ToNetworkJsonTrackingRecordItem();
                    break;
                case FeeItem feeItem:
                    type = NorririoDatagramType.SendFeeItem;
                    networkEntity = (feeItem).ToNetworkJsonFeeItem();
                    break;
                case ExtraFee extraFee:
                    type = NorririoDatagramType.SendExtraFee;
                    networkEntity = (extraFee).ToNetworkJsonExtraFee();
                    break;
                case Timeline timeline:
                    type = NorririoDatagramType.SendTimeline;
                    networkEntity = (timeline).ToNetworkJsonTimeline();
                    break;
                case Session session:
                    type = NorririoDatagramType.SendSession;
                    networkEntity = (session).ToNetworkJsonSession();
                    break;
                case CompetitionExternalId competitionExternalId:
                    type = NorririoDatagramType.SendCompetitionExternalId;
                    networkEntity = (competitionExternalId).ToNetworkJsonCompetitionExternalId();
                    break;
                case Timeslot timeslot:
                    type = NorririoDatagramType.SendTimeslot;
                    networkEntity = (timeslot).ToNetworkJsonTimeslot();
                    break;
                case EntryExtraFee entryExtraFee:
                    type = NorririoDatagramType.SendEntryExtraFee;
                    networkEntity = (entryExtraFee).ToNetworkJsonEntryExtraFee();
                    break;
                case CompetitorFeeItem competitorFeeItem:
                    type = NorririoDatagramType.SendCompetitorFeeItem;
                    networkEntity = (competitorFeeItem).ToNetworkJsonCompetitorFeeItem();
                    break;
                case FeeReduction feeReduction:
                    type = NorririoDatagramType.SendFeeReduction;
                    networkEntity = (feeReduction).ToNetworkJsonFeeReduction();
                    break;
                case Communication communication:
                    type = NorririoDatagramType.SendCommunication;
                    networkEntity = (communication).ToNetworkJsonCommunication();
                    break;
                case ReportHardwareDevice device:
                    type = NorririoDatagramType.SendReportHardwareDevice;
                    networkEntity = (device).ToNetworkJsonReportHardwareDevice();
                    break;
                case ParaGuide paraGuide:
                    type = NorririoDatagramType.SendParaGuide;
                    networkEntity = (paraGuide).ToNetworkJsonParaGuide();
                    break;
                // Unlisted types are logged as an error through the global listener and then
                // rejected with an exception. For a new entity type to travel both ways, it needs
                // a case here and a matching case in GetEntity.
                default:
                    GlobalListener.Instance.NotifyGlobalLog(this,
                        "Network-Core Error: Type not implemented" + entity + " " + entity.GetType(), GlobalLogLevel.Error);
                    throw new Exception("Type currently not in Network Stack implemented");
            }
            return networkEntity;
        }

        /// <summary>
        /// Encodes the whole datagram, including content, type and ClientId, as UTF-8 JSON or as
        /// gzip-compressed BSON, matching what the byte[] constructor expects under the same flag.
        /// Any exception during encoding is caught and a one-byte zero array is returned instead,
        /// so this method itself never throws.
        /// </summary>
        public byte[] ToBytes()
        {
            try
            {
                if (BrokerModel.NetworkConfig.DISABLE_DATA_COMPRESSION)
                {
                    var jsonString = JsonConvert.SerializeObject(this);
                    return System.Text.Encoding.UTF8.GetBytes(jsonString);
                }
                // The MemoryStream outlives the inner usings. The BSON writer and gzip stream are
                // disposed first, which flushes the remaining gzip output including its trailer,
                // and only then does ToArray copy the bytes. MemoryStream.ToArray still works
                // after the gzip stream has closed the memory stream.
                using (var stream = new System.IO.MemoryStream())
                {
                    using (var gzip = new GZipStream(stream, CompressionLevel.Optimal))
                    {
                        using (var writer = new BsonDataWriter(gzip))
                        {
                            new JsonSerializer().Serialize(writer, this);
                        }
                    }
                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
            }
            return new byte[1];
        }
        /// <summary>
        /// Applies a delete message to the serie: content must be the id as a Guid string, and type
        /// picks the ObservableList to remove from. The value returned is not the removed entity
        /// but its parent, as found by ResolveLapPruneParent. It is null when nothing matched or
        /// the type has no case here. The deleted flag reports whether anything was removed.
        /// </summary>
        public EntityBase DeleteEntity(Serie serie, out bool deleted)
        {
            // Guid.Parse throws when content is not a valid Guid string, including when content is
            // null or not a string. This runs before the type switch, so it applies even to types
            // the switch ignores.
            var id = Guid.Parse(content as string);
            switch (type)
            {
                case NorririoDatagramType.DeleteCompetitor:
                    deleted = Delete(serie.Competitors, id, out var c);
                    return c;
                case NorririoDatagramType.DeleteClub:
                    deleted = Delete(serie.Clubs, id, out var cl);
                    return cl;
                case NorririoDatagramType.DeleteRelayMember:
                    deleted = Delete(serie.Relaymembers, id, out var rm);
                    return rm;
                case NorririoDatagramType.DeleteSingleEntry:
                    deleted = Delete(serie.SingleEntries, id, out var se);
                    return se;
                case NorririoDatagramType.DeleteMultiEntry:
                    deleted = Delete(serie.MultiEntries, id, out var me);
                    return me;
                case NorririoDatagramType.DeleteHeight:
                    deleted = Delete(serie.Heights, id, out var h);
                    return h;
                case NorririoDatagramType.DeleteHeatGroup:
                    deleted = Delete(serie.HeatGroups, id, out var hg);
                    return hg;
                case NorririoDatagramType.DeleteSquadStart:
                    deleted = Delete(serie.Squads, id, out var hg2);
                    return hg2;
                case NorririoDatagramType.DeleteRound:
                    deleted = Delete(serie.Rounds, id, out var _r);
                    return _r;
                case NorririoDatagramType.DeleteCommunication:
                    deleted = Delete(serie.Communications, id, out var _c);
                    return _c;
                case NorririoDatagramType.DeleteReportHardwareDevice:
                    deleted = Delete(serie.HardwareDevices, id, out var _d);
                    return _d;
                // For a removed Event, ResolveLapPruneParent returns its Competition. After the
                // event is gone, that competition regenerates its single rounds.
                case NorririoDatagramType.DeleteEvent:
                {
                    deleted = Delete(serie.Events, id, out var _e);
                    if (_e is Competition competition)
                    {
                        competition.GenerateSingleRounds();
                    }
                    return _e;
                }
                // Send types, and delete types without a case here, leave the serie untouched.
                default:
                    deleted = false;
                    return null;
            }
        }

        /// <summary>
        /// Removes every item in list whose ObjId equals id and reports whether any matched.
        /// lapParent is taken from the first match before DeleteNavigations runs on the matches.
        /// With no match, it is null because ResolveLapPruneParent maps null to null.
        /// </summary>
        static bool Delete<T>(ObservableList<T> list, Guid id, out EntityBase lapParent) where T : EntityBase
        {
            // ToList materializes the matches, so the loop below does not enumerate the list that
            // RemoveAll later modifies.
            var invalidate = list.Where(e => e.ObjId == id).ToList();
            lapParent = ResolveLapPruneParent(invalidate.FirstOrDefault());
            if (invalidate.Count == 0)
            {
                return false;
            }
            foreach (var i in invalidate)
            {
                i.DeleteNavigations();
            }
            list.RemoveAll(e => e.ObjId == id, true);
            return true;
        }

        /// <summary>
        /// Returns the entity one level up from eb through its navigation property; DeleteEntity
        /// uses this as its return value. Paired properties fall back in order: for example, a
        /// RelayMember yields its MultiEntry, or its SingleEntry when MultiEntry is null. Unlisted
        /// types and null input give null. The first matching case wins, so order matters if listed
        /// types share a base.
        /// </summary>
        public static EntityBase ResolveLapPruneParent(EntityBase eb)
        {
            switch (eb)
            {
                case Round r:
                    return r.Event;
                case HeatGroup hg:
                    return hg.Round;
                case Height h:
                    return h.HeatGroup;
                case RelayMember rm:
                    return (EntityBase) rm.MultiEntry ?? rm.SingleEntry;
                case Entry e:
                    return (EntityBase) e.Competitor ?? e.Round;
                case Event ev:
                    return ev.Competition;
                case EventsClasses ec:
                    return ec.Competition;
                case Class c:
                    return c.Competition;
                case Subevent se:
                    // A subevent yields its Parent, or its Child when Parent is null.
                    return (EntityBase) se.Parent ?? se.Child;
                case Club cl:
                    return cl.Competition;
                case Competitor cm:
                    return cm.Competition;
                case SquadStart s:
                    return s.Competition;
                case Communication com:
                    return com.Competition;
                case ReportHardwareDevice rhd:
                    return rhd.Competition;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Convenience overload that discards the deleted flag and returns only the parent entity.
        /// </summary>
        public EntityBase DeleteEntity(Serie serie)
        {
            return DeleteEntity(serie, out _);
        }

        /// <summary>
        /// Blocking form for the worker threads of the LAN nodes (no synchronization context there).
        /// </summary>
        public List<EntityBase> GetEntityCollection(Serie serie)
        {
            return GetEntityCollectionAsync(serie).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Deserializes content as a NetworkJsonCollection, using the same type-name and converter
        /// settings as SetCollectionContent. Only SendSerie and SendCollection produce a result;
        /// both pass the serie to the collection's own GetEntityCollectionAsync. Other types return
        /// null, but content is still parsed before the type is checked.
        /// </summary>
        public async System.Threading.Tasks.Task<List<EntityBase>> GetEntityCollectionAsync(Serie serie)
        {
            var converterSettings = new List<JsonConverter>();
            converterSettings.Add(new Newtonsoft.Json.Converters.KeyValuePairConverter());
            // Runs before the deserializer, so a disallowed "$type" aborts with a
            // JsonSerializationException before any object of that type is created.
            CheckTypeNames(content as string);
            var collection = JsonConvert.DeserializeObject<NetworkJsonCollection>(content as string, new JsonSerializerSettings {TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All, Converters = converterSettings});
            
            switch (type)
            {
                case NorririoDatagramType.SendSerie:
                    return await collection.GetEntityCollectionAsync(serie);
                case NorririoDatagramType.SendCollection:
                    return await collection.GetEntityCollectionAsync(serie);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Restores a single entity. The type selects the network DTO class, and GetEntity&lt;T&gt;
        /// deserializes it and converts it against the serie. The result is cast with "as", so a
        /// mismatch yields null rather than an exception. SendCollection and delete types return
        /// null here, since collections go through GetEntityCollectionAsync and deletes through
        /// DeleteEntity.
        /// </summary>
        public EntityBase GetEntity(Serie serie)
        {
            switch (type)
            {
                case NorririoDatagramType.SendSerie:
                    return GetEntity<NetworkJsonSerie>(serie) as Serie;
                case NorririoDatagramType.SendCompetition:
                    return GetEntity<NetworkJsonCompetition>(serie) as Competition;
                case NorririoDatagramType.SendEvent:
                    return GetEntity<NetworkJsonEvent>(serie) as Event;
                case NorririoDatagramType.SendCategory:
                    return GetEntity<NetworkJsonCategory>(serie) as Category;
                case NorririoDatagramType.SendSubevent:
                    return GetEntity<NetworkJsonSubevent>(serie) as Subevent;
                case NorririoDatagramType.SendEventItem:
                    return GetEntity<NetworkJsonEventItem>(serie) as Helper.EventItem;
                case NorririoDatagramType.SendResult:
                    return GetEntity<NetworkJsonResult>(serie) as Result;
                case NorririoDatagramType.SendSingleEntry:
                    return GetEntity<NetworkJsonSingleEntry>(serie) as SingleEntry;
                case NorririoDatagramType.SendMultiEntry:
                    return GetEntity<NetworkJsonMultiEntry>(serie) as MultiEntry;
                case NorririoDatagramType.SendMultiPoint:
                    return GetEntity<NetworkJsonMultiPoint>(serie) as MultiPoint;
                case NorririoDatagramType.SendCompetitor:
                    return GetEntity<NetworkJsonCompetitor>(serie) as Competitor;
                case NorririoDatagramType.SendRound:
                    return GetEntity<NetworkJsonRound>(serie) as Round;
                case NorririoDatagramType.SendHeatGroup:
                    // A heat group change is also announced on the global listener, passing the
                    // value even when the cast produced null.
                    var value = GetEntity<NetworkJsonHeatGroup>(serie) as HeatGroup;
                    GlobalListener.Instance.NotifyHeatgroupChanged(this, value);
                    return value;
                case NorririoDatagramType.SendClub:
                    return GetEntity<NetworkJsonClub>(serie) as Club;
                case NorririoDatagramType.SendHeight:
                    return GetEntity<NetworkJsonHeight>(serie) as Height;
                case NorririoDatagramType.SendRelayMember:
                    return GetEntity<NetworkJsonRelayMember>(serie) as RelayMember;
                case NorririoDatagramType.SendIntermediateTime:
                    return GetEntity<NetworkJsonIntermediateTime>(serie) as IntermediateTime;
                case NorririoDatagramType.SendIntermediateTimeValue:
                    return GetEntity<NetworkJsonIntermediateTimeValue>(serie) as IntermediateTimeValue;
                case NorririoDatagramType.SendClass:
                    return GetEntity<NetworkJsonClass>(serie) as Class;
                case NorririoDatagramType.SendEventsClasses:
                    return GetEntity<NetworkJsonEventClass>(serie) as EventsClasses;
                case NorririoDatagramType.SendRoundSquad:
                    return GetEntity<NetworkJsonRoundSquad>(serie) as RoundSquad;
                case NorririoDatagramType.SendSquadStart:
                    return GetEntity<NetworkJsonSquadStart>(serie) as SquadStart;
                case NorririoDatagramType.SendWeather:
                    return GetEntity<NetworkJsonWeather>(serie) as Weather;
                case NorririoDatagramType.SendFee:
                    return GetEntity<NetworkJsonFee>(serie) as Fee;
                case NorririoDatagramType.SendAlternativeEvaluation:
                    return GetEntity<NetworkJsonAlternativeEvaluation>(serie) as AlternativeEvaluation;
                case NorririoDatagramType.SendAlternativeEvaluationValue:
                    return GetEntity<NetworkJsonAlternativeEvaluationValue>(serie) as AlternativeEvaluationValue;
                case NorririoDatagramType.SendRecord:
                    return GetEntity<NetworkJsonRecord>(serie) as Record;
                case NorririoDatagramType.SendTrackingRecordItem:
                    return GetEntity<NetworkJsonTrackingRecordItem>(serie) as TrackingRecordItem;
                case NorririoDatagramType.SendFeeItem:
                    return GetEntity<NetworkJsonFeeItem>(serie) as FeeItem;
                case NorririoDatagramType.SendExtraFee:
                    return GetEntity<NetworkJsonExtraFee>(serie) as ExtraFee;
                case NorririoDatagramType.SendTimeline:
                    return GetEntity<NetworkJsonTimeline>(serie) as Timeline;
                case NorririoDatagramType.SendSession:
                    return GetEntity<NetworkJsonSession>(serie) as Session;
                case NorririoDatagramType.SendCompetitionExternalId:
                    return GetEntity<NetworkJsonCompetitionExternalId>(serie) as CompetitionExternalId;
                case NorririoDatagramType.SendTimeslot:
                    return GetEntity<NetworkJsonTimeslot>(serie) as Timeslot;
                case NorririoDatagramType.SendCompetitorFeeItem:
                    return GetEntity<NetworkJsonCompetitorFeeItem>(serie) as CompetitorFeeItem;
                case NorririoDatagramType.SendEntryExtraFee:
                    return GetEntity<NetworkJsonEntryExtraFee>(serie) as EntryExtraFee;
                case NorririoDatagramType.SendFeeReduction:
                    return GetEntity<NetworkJsonFeeReduction>(serie) as FeeReduction;
                case NorririoDatagramType.SendCommunication:
                    return GetEntity<NetworkJsonCommunication>(serie) as Communication;
                case NorririoDatagramType.SendReportHardwareDevice:
                    return GetEntity<NetworkJsonReportHardwareDevice>(serie) as ReportHardwareDevice;
                case NorririoDatagramType.SendParaGuide:
                    return GetEntity<NetworkJsonParaGuide>(serie) as ParaGuide;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Deserializes content into the DTO class T with type names honored, then calls the DTO's
        /// GetEntity with the serie to produce the domain entity. A "$type" in the payload may
        /// select a subtype of T. Single-entity payloads built by this class carry none, so T alone
        /// decides.
        /// </summary>
        public object GetEntity<T>(Serie serie) where T : NetworkJsonEntity
        {
            var converterSettings = new List<JsonConverter>();
            converterSettings.Add(new Newtonsoft.Json.Converters.KeyValuePairConverter());
            // Same vetting as in GetEntityCollectionAsync; it must precede deserialization to take
            // effect.
            CheckTypeNames(content as string);
            return ((NetworkJsonEntity) Newtonsoft.Json.JsonConvert.DeserializeObject<T>(content as string,
                new JsonSerializerSettings
                {
                    TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All,
                    Converters = converterSettings
                })).GetEntity(serie);
        }

        /// <summary>
        /// Walks the parsed JSON, covering the root and every nested object and array, and resolves
        /// each property named "$type" to a Type. An unresolved or unlisted type throws
        /// JsonSerializationException naming the offending value. Null input, and JSON whose root
        /// is a bare value such as a string or number, pass unchecked because they cannot hold
        /// properties.
        /// </summary>
        private static void CheckTypeNames(string json)
        {
            if (json == null)
                return;
            if (!(JToken.Parse(json) is JContainer root))
                return;
            foreach (var property in root.DescendantsAndSelf().OfType<JProperty>())
            {
                if (property.Name == "$type" && !IsKnownType(ResolveTypeName((string) property.Value)))
                    throw new JsonSerializationException("Type not supported in datagram: " + property.Value);
            }
        }

        /// <summary>
        /// Splits an assembly-qualified type name at its first comma outside square brackets into a
        /// type name and an assembly name. It then binds them through Json.NET's
        /// DefaultSerializationBinder. Example: in "System.Collections.Generic.List`1[[A.B, Lib]],
        /// mscorlib", the comma inside the inner brackets is at depth 2 and is skipped. The comma
        /// after "]]" is at depth 0, giving type "System.Collections.Generic.List`1[[A.B, Lib]]"
        /// and assembly "mscorlib".
        /// </summary>
        private static Type ResolveTypeName(string name)
        {
            var depth = 0;
            for (var i = 0; i < name.Length; i++)
            {
                if (name[i] == '[') depth++;
                else if (name[i] == ']') depth--;
                else if (name[i] == ',' && depth == 0)
                    return new DefaultSerializationBinder().BindToType(name.Substring(i + 1).Trim(), name.Substring(0, i).Trim());
            }
            // A name with no top-level comma carries no assembly part and is bound with a null
            // assembly name.
            return new DefaultSerializationBinder().BindToType(null, name.Trim());
        }

        /// <summary>
        /// Decides whether a resolved type may appear in a datagram. It recurses into array
        /// elements, and into both the definition and every argument of a closed generic. Allowed
        /// leaves are types from the assemblies defining NetworkJsonEntity, EntityBase,
        /// ObservableList and this class; the listed primitives and value types; and open generic
        /// definitions from two collection namespaces. Example: List&lt;Guid&gt; passes, because
        /// List&lt;&gt; is an open System.Collections.Generic definition and Guid is listed.
        /// </summary>
        private static bool IsKnownType(Type t)
        {
            // A name that did not bind to any type counts as unknown.
            if (t == null)
                return false;
            if (t.IsArray)
                return IsKnownType(t.GetElementType());
            if (t.IsGenericType && !t.IsGenericTypeDefinition)
                return IsKnownType(t.GetGenericTypeDefinition()) && t.GetGenericArguments().All(IsKnownType);
            if (t.Assembly == typeof(NetworkJsonEntity).Assembly || t.Assembly == typeof(EntityBase).Assembly ||
                t.Assembly == typeof(ObservableList<>).Assembly || t.Assembly == typeof(NorririoDatagram).Assembly)
                return true;
            // Closed nullable types such as int? reach this line through the generic branch. Their
            // definition matches typeof(Nullable<>) here, and the argument int passes as a
            // primitive.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(Guid) ||
                t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan) || t == typeof(Nullable<>))
                return true;
            // Closed generics have already returned above, so only open definitions can be
            // accepted here. A non-generic type from these namespaces returns false.
            return t.IsGenericTypeDefinition &&
                   (t.Namespace == "System.Collections.Generic" || t.Namespace == "System.Collections.ObjectModel");
        }
    }
}
