/*
 * Converts entity references to and from JSON objects that hold only an ObjId GUID. Writing emits
 * that identifier alone. Reading parses the object, resolves or creates the entity through Create,
 * lets the serializer populate it from the same JSON and then refreshes its navigation. Create
 * first searches the Local collection of the DbSet that matches the requested type. When nothing
 * matches, it instantiates the type and adds it to that collection, so repeated references to one
 * ObjId resolve to the same instance.
 */
namespace norririo.competition.JsonContractResolver
{
    using global::norririo.resources;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Linq;

    public class EntityConverter<T> : CustomCreationConverter<T>
    {
        private const string OBJECT_IDENTIFIER = "ObjId";

        public DataBase DataBase { get; set; }
        public bool SuppressNotifyOnCreation { get; set; }

        /// <summary>
        /// CustomCreationConverter reports by default that it cannot write; returning true makes
        /// Json.NET send serialization to WriteJson below.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Writes a reference object containing only ObjId instead of the entity's fields; a value
        /// that is not an EntityBase yields an object whose ObjId is null.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            EntityBase eb = value as EntityBase;
            writer.WriteStartObject();
            writer.WritePropertyName(OBJECT_IDENTIFIER);
            if (eb != null)
            {
                serializer.Serialize(writer, eb.ObjId);
            }
            else
            {
                serializer.Serialize(writer, null);
            }
            
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = null;

            try
            {
                // A JSON null maps to a null entity, and any exception while loading the object
                // also returns null instead of propagating.
                if (reader.TokenType != JsonToken.Null)
                {
                    jsonObject = JObject.Load(reader);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

            // Create receives a non-null object here, so its ObjId must be present and hold a GUID
            // string, or Guid.Parse throws.
            EntityBase value = Create(objectType, jsonObject);
            if (value != null)
            {
                // Notifications stay off during the populate and the navigation update, and are
                // then set to true whatever they held before.
                if (SuppressNotifyOnCreation) { value.raiseNotifications = false; }
                serializer.Populate(jsonObject.CreateReader(), value);
                value.UpdateNavigation();
                if (SuppressNotifyOnCreation) { value.raiseNotifications = true; }
            }

            return value;
        }

        /// <summary>
        /// Returns a tracked entity for the ObjId in jsonObject, or a new instance when jsonObject
        /// is null or no loaded entity of that type has the identifier. objectType must derive from
        /// EntityBase and have a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public EntityBase Create(Type objectType, JObject jsonObject)
        {
            EntityBase value = null;
            bool createNew = false;
            if (jsonObject == null)
            {
                value = (EntityBase)Activator.CreateInstance(objectType);
                createNew = true;
            }
            else
            {
                Guid id = Guid.Parse((string)jsonObject[OBJECT_IDENTIFIER]);
                // Only the Local view is searched, that is, entities already loaded into or added
                // to the context; no database query is issued.
                if (objectType == typeof(Result))
                {
                    value = DataBase.Context.dbsResults.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(Height))
                {
                    value = DataBase.Context.dbsHeights.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(SingleEntry))
                {
                    value = DataBase.Context.dbsSingleEntries.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(MultiEntry))
                {
                    value = DataBase.Context.dbsMultiEntries.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(Class))
                {
                    value = DataBase.Context.dbsClasses.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(Competitor))
                {
                    value = DataBase.Context.dbsCompetitors.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(Event))
                {
                    value = DataBase.Context.dbsEvents.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(Round))
                {
                    value = DataBase.Context.dbsRounds.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(HeatGroup))
                {
                    value = DataBase.Context.dbsHeatGroups.Local.FirstOrDefault(e => e.ObjId == id);
                }
                if (objectType == typeof(SquadStart))
                {
                    value = DataBase.Context.dbsSquads.Local.FirstOrDefault(e => e.ObjId == id);
                }
            }

            if (value == null)
            {
                value = (EntityBase)Activator.CreateInstance(objectType);
                createNew = true;
            }


            // Adding the new instance to Local lets a later reference with the same ObjId find it
            // in the lookups above; a type outside the ten listed is created but returned without
            // being added anywhere.
            if (createNew)
            {
                if (objectType == typeof(Result))
                {
                    DataBase.Context.dbsResults.Local.Add(value as Result);
                }
                if (objectType == typeof(Height))
                {
                    DataBase.Context.dbsHeights.Local.Add(value as Height);
                }
                if (objectType == typeof(SingleEntry))
                {
                    DataBase.Context.dbsSingleEntries.Local.Add(value as SingleEntry);
                }
                if (objectType == typeof(MultiEntry))
                {
                    DataBase.Context.dbsMultiEntries.Local.Add(value as MultiEntry);
                }
                if (objectType == typeof(Class))
                {
                    DataBase.Context.dbsClasses.Local.Add(value as Class);
                }
                if (objectType == typeof(Competitor))
                {
                    DataBase.Context.dbsCompetitors.Local.Add(value as Competitor);
                }
                if (objectType == typeof(Event))
                {
                    DataBase.Context.dbsEvents.Local.Add(value as Event);
                }
                if (objectType == typeof(Round))
                {
                    DataBase.Context.dbsRounds.Local.Add(value as Round);
                }
                if (objectType == typeof(HeatGroup))
                {
                    DataBase.Context.dbsHeatGroups.Local.Add(value as HeatGroup);
                }
                if (objectType == typeof(SquadStart))
                {
                    DataBase.Context.dbsSquads.Local.Add(value as SquadStart);
                }
            }
            return value;
        }

        /// <summary>
        /// CustomCreationConverter's creation path goes unused because ReadJson is overridden;
        /// callers must pass the JSON through Create(Type, JObject).
        /// </summary>
        [Obsolete("Use specialised Create Method")]
        public override T Create(Type objectType)
        {
            throw new NotSupportedException();
        }
    }
}
