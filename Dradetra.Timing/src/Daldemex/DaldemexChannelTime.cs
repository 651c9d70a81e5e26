/*
 * Holds one channel time with its channel, bib, time, track, group and action. The constructor
 * fills placeholders, so a fresh record reads as channel "-", bib 0, zero time, no track, group 0
 * and a regular action.
 */
using System;
using BRARETEC.SportTime;

namespace Dradetra.Timing.Daldemex
{
    public class DaldemexChannelTime
    {

        public string Channel { get; set; }
        public int BibId { get; set; }
        public SportTime Time { get; set; }
        public TrackIdentification Track { get; set; }
        public int Group { get; set; }

        public ChannelActionType Action { get; set; } 

        public DaldemexChannelTime()
        {
            Channel = "-";
            BibId = 0;
            Time = SportTime.Zero;
            Track = TrackIdentification.None;
            Group = 0;
            Action = ChannelActionType.Regular;
        }

    }
}
