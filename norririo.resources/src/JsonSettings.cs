using System;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace norririo.resources
{
    /// <summary>
    /// Base for settings and definition tables stored as JSON. With FullTypeSerialization the file
    /// carries the .NET types ($type) of its objects; without it a subclass rebuilds itself from
    /// the plain JSON in BuildObject.
    /// </summary>
    [Serializable]
    public class JsonSettings : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [JsonIgnore]
        public bool FullTypeSerialization { get; set; } = true;

        public virtual void Init()
        {
        }

        /// <summary>
        /// Builds an instance of this type from plain JSON; subclasses override it to read their
        /// own shape.
        /// </summary>
        public virtual object BuildObject(JObject o)
        {
            return o.ToObject(GetType());
        }

        /// <summary>
        /// Reads path: with buildObject through BuildObject (plain JSON, e.g. downloaded
        /// definitions), otherwise as written by Save. A missing or unreadable file gives a fresh
        /// instance with Init applied, which saveDefaultIfMissing also writes to path.
        /// </summary>
        public static T Load<T>(string path, bool saveDefaultIfMissing = false, bool buildObject = true) where T : JsonSettings, new()
        {
            try
            {
                if (File.Exists(path))
                {
                    string json = File.ReadAllText(path);
                    var template = new T();
                    T obj = buildObject
                        ? (T)template.BuildObject(JObject.Parse(json))
                        : JsonConvert.DeserializeObject<T>(json, SerializerSettings(true));
                    if (obj != null) return obj;
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(null, "Error loading settings JSON " + path + ": " + ex, GlobalLogLevel.Core);
            }

            var result = new T();
            result.Init();
            if (saveDefaultIfMissing && !File.Exists(path)) result.Save(path);
            return result;
        }

        public virtual void Save(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, SerializerSettings(FullTypeSerialization)));
        }

        public void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static JsonSerializerSettings SerializerSettings(bool fullTypes)
        {
            return new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = fullTypes ? TypeNameHandling.Auto : TypeNameHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
        }
    }
}
