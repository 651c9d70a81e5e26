using System;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;

namespace norririo.resources
{
    /// <summary>
    /// Plain JSON file of a settings object, read and written with Newtonsoft.Json defaults.
    /// </summary>
    public class NewtonsoftJsonSettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null when the file is missing or cannot be read.
        /// </summary>
        public static T Load<T>(string path) where T : NewtonsoftJsonSettings
        {
            try
            {
                if (!File.Exists(path)) return null;
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(null, "Error loading JSON " + path + ": " + ex, GlobalLogLevel.Core);
                return null;
            }
        }

        public void Save(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
