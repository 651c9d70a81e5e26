using System;

namespace norririo.liveboard.DradetraDisplayBoard
{
    /// <summary>
    /// Connection of one display board (Feed1 or Feed2 of the live board): a DisplayBoard server
    /// channel, by default on the local machine, port 18690, channel 0.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlType("DradetraDisplayBoardFeedSetting")]
    public class FeedSetting
    {
        public bool IsActive { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public int ChannelID { get; set; }

        public FeedSetting()
        {
            IsActive = false;
            IP = "127.0.0.1";
            Port = 18690;
            ChannelID = 0;
        }
    }
}
