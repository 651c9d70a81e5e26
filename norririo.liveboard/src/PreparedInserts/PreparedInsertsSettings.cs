using System;
using System.Linq;
using norririo.resources;

namespace norririo.liveboard.PreparedInserts
{
    /// <summary>
    /// The prepared-insert groups and playlists of the live board, stored as XML beside the other
    /// settings. Every insert type is named to the serializer.
    /// </summary>
    [Serializable]
    public class PreparedInsertsSettings : XmlSettings
    {
        public PreparedInsertsSettings()
        {
            XmlExtraTypes.AddRange(new[]
            {
                typeof(Inserts.Freetext), typeof(Inserts.FreetextTV), typeof(Inserts.FreetextMultilineTV), typeof(Inserts.Title),
                typeof(Inserts.MultilineTitle), typeof(Inserts.RichText), typeof(Inserts.Image), typeof(Inserts.Slideshow),
                typeof(Inserts.Video), typeof(Inserts.WeatherTV)
            });
        }

        public ObservableList<PreparedInsertGroup> Groups { get; set; } = new ObservableList<PreparedInsertGroup>();

        public ObservableList<PreparedInsertPlaylist> Playlists { get; set; } = new ObservableList<PreparedInsertPlaylist>();

        /// <summary>Removes every playlist entry that shows the given insert.</summary>
        public void DeleteInsertFromPlaylists(PreparedInsert insert)
        {
            foreach (var playlist in Playlists)
                playlist.Entries.RemoveAll(en => ReferenceEquals(en.Insert, insert));
        }
    }
}
