/*
 * Serializable settings for the streaming graphics feed: FeedSetting holds an active switch, a
 * show-directly switch and three client endpoints (preview and two outputs), each with an IP, port
 * and channel. The constructors give every instance, including one created by XML deserialization,
 * non-null endpoints with defaults. The XmlType attributes fix the type names used in XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using BRARETEC.Core;

namespace norririo.liveboard.DradetraStreamingGraphics
{
    [Serializable()]
    [System.Xml.Serialization.XmlType("DradetraStreamingGraphicsFeedClientSetting")]
    public class FeedClientSetting
    {
        public string IP { get; set;}
        public int Port { get; set;}
        public int ChannelID { get; set;} = 0;
    
        /// <summary>
        /// Defaults to an empty IP, port 18690 and channel 0; the property initializer and the
        /// constructor set the same channel.
        /// </summary>
        public FeedClientSetting()
        {
            IP = "";
            Port = 18690;
            ChannelID = 0;
        }
    }
        
    [Serializable()]
    [System.Xml.Serialization.XmlType("DradetraStreamingGraphicsFeedSetting")]
    public class FeedSetting
    {
        public bool IsActive { get; set; }
        public bool ShowDirectly { get; set;}
        public FeedClientSetting Preview { get; set;}
        public FeedClientSetting Output1 { get; set;}
        public FeedClientSetting Output2 { get; set;}

        /// <summary>
        /// Preview and Output1 point to the local host on channels 1 and 0; Output2 keeps the empty
        /// default IP.
        /// </summary>
        public FeedSetting()
        {
            IsActive = false;
            ShowDirectly = false;
            Preview = new FeedClientSetting();
            Preview.IP = "127.0.0.1";
            Preview.ChannelID = 1;
            Output1 = new FeedClientSetting();
            Output1.IP = "127.0.0.1";
            Output1.ChannelID = 0;
            Output2 = new FeedClientSetting();
        }
    }
}
