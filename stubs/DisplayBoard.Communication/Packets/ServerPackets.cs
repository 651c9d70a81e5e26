// Stand-in for the connection and server packets of the display-board packet library
// (DisplayBoard.Communication.Packets): the client's announcement and settings, and what the
// server reports back (server info, channel status, pagination, the current view of a channel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace DisplayBoard.Communication.Packets
{
    public class ClientInfo
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public string ApplicationName { get; set; }
        public string ApllicationVersion { get; set; }
    }

    public class SetBrightness
    {
        public int Channel { get; set; }
        public int Brightness { get; set; }
    }

    public class SetServerTimeOfDay
    {
        public long Ticks { get; set; }
        public string FormattedTimeOfDay { get; set; }
    }

    public class ChannelInfo
    {
        public int ChannelID { get; set; }
        public string Name { get; set; }
        public bool IsLayoutPackage { get; set; }
    }

    public class ServerInfo
    {
        public string ApllicationVersion { get; set; }
        public List<ChannelInfo> Channels { get; set; }

        /// <summary>
        /// (ChannelID, Name) pairs of older servers. Tuples have no XML form; clients rebuild
        /// them from Channels when they are missing.
        /// </summary>
        [XmlIgnore]
        public List<Tuple<int, string>> LegacyChannels { get; set; }
    }

    public class ChannelStatus
    {
        public int ChannelID { get; set; }
        public bool IsLayoutPackage { get; set; }
    }

    public class PaginationInfo
    {
        public int Channel { get; set; }
        public int CurrentPage { get; set; }
        public int TotalPages { get; set; }
    }

    public class CurrentView
    {
        public int Channel { get; set; }
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// The channel's rendered picture as encoded image bytes (PNG or JPEG).
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// Decodes Image into a frozen bitmap, so it can be shown on another thread than the one
        /// that received it.
        /// </summary>
        public BitmapImage GetBitmapImage()
        {
            var bitmap = new BitmapImage();
            using (var stream = new MemoryStream(Image))
            {
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }
            bitmap.Freeze();
            return bitmap;
        }
    }
}
