using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using norririo.resources;

namespace norririo.liveboard.PreparedInserts
{
    /// <summary>
    /// Base of the prepared inserts (texts, titles, images, videos...) the operator keeps in groups
    /// and sends to a feed. Name is the operator's label, Info the one-line summary each insert
    /// builds from its fields, FileName the layout the insert fills.
    /// </summary>
    [Serializable]
    public abstract class PreparedInsert : INotifyPropertyChanged
    {
        private string _name;
        private string _info;
        private string _fileName;

        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }
        public string Info { get => _info; set { _info = value; OnPropertyChanged(); } }
        public string FileName { get => _fileName; set { _fileName = value; OnPropertyChanged(); } }

        /// <summary>Whether the insert may be shown for a fixed time (in a playlist).</summary>
        public bool CanFixedDuration { get; set; }

        public abstract PreparedInsert Clone();

        /// <summary>Copies the values every insert shares; the insert's own fields are set by Clone.</summary>
        public void CopyFrom(PreparedInsert other)
        {
            if (other == null) return;
            Name = other.Name;
            CanFixedDuration = other.CanFixedDuration;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Prepared inserts that can fill a streaming-graphics layout (the same layout calls as the display board).</summary>
    public interface IDradetraStreamingGraphicsPreparedInsert : IDradetraDisplayBoardPreparedInsert
    {
    }

    /// <summary>A named group of prepared inserts.</summary>
    [Serializable]
    public class PreparedInsertGroup
    {
        public string Name { get; set; }

        public ObservableList<PreparedInsert> Inserts { get; set; } = new ObservableList<PreparedInsert>();
    }

    /// <summary>One insert of a playlist with how long it stays and its place in the list.</summary>
    [Serializable]
    public class PreparedInsertPlaylistEntry
    {
        public int Order { get; set; }

        public PreparedInsert Insert { get; set; }

        [XmlIgnore]
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>Duration as seconds for the settings file (TimeSpan is not stored by XmlSerializer).</summary>
        public double DurationSeconds { get => Duration.TotalSeconds; set => Duration = TimeSpan.FromSeconds(value); }
    }

    /// <summary>Inserts shown one after the other, optionally repeated.</summary>
    [Serializable]
    public class PreparedInsertPlaylist
    {
        public string Name { get; set; }

        public bool Repeat { get; set; }

        public List<PreparedInsertPlaylistEntry> Entries { get; set; } = new List<PreparedInsertPlaylistEntry>();

        public IEnumerable<PreparedInsertPlaylistEntry> GetEntriesOrdered()
        {
            return Entries.OrderBy(en => en.Order);
        }
    }
}
