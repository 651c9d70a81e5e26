// Stand-in for the layout packets of the display-board packet library
// (DisplayBoard.Communication.Packets): commands a client sends for one channel of the server.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DisplayBoard.Communication.Packets
{
    public class LoadLayout
    {
        public int Channel { get; set; }
        public string FileName { get; set; }
        public string Name { get; set; }
    }

    public class ShowLayout
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public bool ClearOthers { get; set; }
        public bool SendCurrenView { get; set; }
    }

    public class HideLayout
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public bool SendCurrenView { get; set; }
    }

    public class UnloadLayout
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public bool SendCurrenView { get; set; }
    }

    public class Clear
    {
        public int Channel { get; set; }
        public bool SendCurrenView { get; set; }
    }

    public class ShowLayoutPlaylist
    {
        public int Channel { get; set; }
        public string PlaylistName { get; set; }
        public List<LayoutPlaylistEntry> Entries { get; set; }
        public bool Repeat { get; set; }
        public bool SendCurrenView { get; set; }
    }

    public class LayoutPlaylistEntry
    {
        public string LayoutName { get; set; }

        [XmlIgnore]
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Duration as xs:duration text: XmlSerializer writes no TimeSpan content by itself.
        /// </summary>
        [XmlElement(nameof(Duration))]
        public string DurationXml
        {
            get { return XmlConvert.ToString(Duration); }
            set { Duration = XmlConvert.ToTimeSpan(value); }
        }
    }
}
