/*
 * Turns lines from a Daldemex TDC 8001 in split mode into start and measurement events.
 * ParseString raises the raw line and drops short lines or lines that start with two spaces. It
 * then reads the first character as an action for a timed record; when it is not an action, it
 * reads it as a stage marker that can yield a StartStage event. Uppercase channels C1 to C9 carry
 * times of day, which are remembered per channel in LastTimeOfDay. RT, TT and lowercase c2 to c9
 * carry elapsed times and borrow the remembered time of day of C1 or of their uppercase twin, so
 * the uppercase line must arrive first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using BRARETEC.SportTime;
using Dradetra.Timing.Messages;

namespace Dradetra.Timing.Daldemex.TDC8001
{
    public class Daldemex_TDC8001_Split : TimingDevice
    {
        /// <summary>
        /// Last time of day seen on each channel, keyed by the upper-cased channel name so that
        /// "c3" and "C3" share one entry. Uppercase C lines write it; RT, TT and lowercase c lines
        /// read it.
        /// </summary>
        protected ConcurrentDictionary<string, SportTime> LastTimeOfDay;

        public Daldemex_TDC8001_Split(ISynchronizeInvoke sync) : base(sync)
        {
            LastTimeOfDay = new ConcurrentDictionary<string, SportTime>();
        }

        public Daldemex_TDC8001_Split(ISynchronizeInvoke sync, TimingDeviceSettings settings) : base(sync, settings)
        {
            LastTimeOfDay = new ConcurrentDictionary<string, SportTime>();
        }
        
        protected override void SetAvailableOptions()
        {
            CanSendTotalTime = true;
        }

        protected override void SetAvailableChannels()
        {
            AvailableChannels = new List<string>() {
                "C0", "RT", "TT", "C1", "c2", "c3", "c4", "c5", "c6", "c7", "c8", "c9",
                "C2", "C3", "C4",
                "C5", "C6", "C7", "C8", "C9" };
        }

        public override void SetDefaultSettings()
        {
            if (Settings == null)
                return;

            Settings.Name = "Daldemex TDC 8001 Split";
            Settings.Type = TimingDeviceType.Daldemex_TDC8001_Split;
            Settings.SendsTotalTime = true;
            base.SetDefaultSettings();
        }

        public override void SetDefaultChannelMappings()
        {
            AddOrUpdateChannelMapping("C0", (int)ChannelDescription.Start);
            // RT goes to channel number 99 rather than to a ChannelDescription value; this method
            // adds no default mapping for TT, C1 to C9 or c1.
            AddOrUpdateChannelMapping("RT", 99);
            
            AddOrUpdateChannelMapping("c2", (int)ChannelDescription.Intermediate1);
            AddOrUpdateChannelMapping("c3", (int)ChannelDescription.Intermediate2);
            AddOrUpdateChannelMapping("c4", (int)ChannelDescription.Intermediate3);
            AddOrUpdateChannelMapping("c5", (int)ChannelDescription.Intermediate4);
            AddOrUpdateChannelMapping("c6", (int)ChannelDescription.Intermediate5);
            AddOrUpdateChannelMapping("c7", (int)ChannelDescription.Intermediate6);
            AddOrUpdateChannelMapping("c8", (int)ChannelDescription.Intermediate7);
            AddOrUpdateChannelMapping("c9", (int)ChannelDescription.Intermediate8);
        }

        /// <summary>
        /// Returns null when the channel is blank or has not been stored yet, so a split that
        /// arrives before its time-of-day line gets a null TimeOfDay.
        /// </summary>
        protected SportTime GetLastTimeOfDay(string channel)
        {
            if (string.IsNullOrWhiteSpace(channel) || LastTimeOfDay == null)
                return null;

            var ch = channel.ToUpperInvariant();

            if (LastTimeOfDay.ContainsKey(ch))
            {
                return LastTimeOfDay[ch];
            }
            return null;
        }

        protected void SetLastTimeOfDay(string channel, SportTime time)
        {
            if (string.IsNullOrWhiteSpace(channel) || LastTimeOfDay == null)
                return;

            var ch = channel.ToUpperInvariant();
            LastTimeOfDay[ch] = time;
        }

        protected override void ParseString(string data)
        {
            Events.OnRawData(this, data);

            if (data.Length < 5)
            {
                return;
            }

            // Lines that start with two spaces are dropped, whereas a single leading space still
            // counts as a regular action below.
            if (data.StartsWith("  "))
            {
                return;
            }

            ChannelActionType actionType = DaldemexHelper.GetActionTypeFromChannelString(data);

            // A first character that is not an action letter is read as a stage marker: s raises a
            // StartStage on C0 carrying the bib, n is accepted but ignored, and anything else is
            // dropped.
            if (actionType == ChannelActionType.Unkown)
            {
                StageType? sType = DaldemexHelper.GetStageTypeFromChannelString(data);

                if (sType == null)
                    return;

                switch (sType)
                {
                    case StageType.Start:
                        {
                            StartStage eventData2 = new StartStage();
                            eventData2.Device = this;
                            eventData2.IsFromMainDevice = Settings.IsMain;
                            eventData2.DeviceChannel = "C0";
                            eventData2.SimplifiedChannel = GetSimplifiedChannel(eventData2.DeviceChannel);
                            eventData2.Bib1 = DaldemexHelper.GetBibFromString(data);

                            Events.OnStartStage(this, eventData2);
                            break;
                        }
                    case StageType.Finish:
                        {
                            break;
                        }
                }

                return;
            }

            MeasurementRecord eventData = new MeasurementRecord();
            eventData.Device = this;
            eventData.IsFromMainDevice = Settings.IsMain;
            eventData.Action = actionType;

            // A bib that does not parse stays -1 and is sent as the text "-1".
            eventData.BibInteger = DaldemexHelper.GetBibFromString(data);
            eventData.Bib = eventData.BibInteger.ToString();

            eventData.DeviceChannel = DaldemexHelper.GetChannelFromChannelString(data);
            eventData.SimplifiedChannel = GetSimplifiedChannel(eventData.DeviceChannel);

            var timeOfDay = DaldemexHelper.GetTimeFromChannelString(data);

            // The switch is case-sensitive, so C-prefixed and c-prefixed channels take different
            // branches; C0 sets the time of day without storing it.
            switch (eventData.DeviceChannel)
            {
                case "C0":
                    {
                        eventData.TimeOfDay = timeOfDay;
                        break;
                    }
                case "C1":
                    {
                        eventData.TimeOfDay = timeOfDay;
                        SetLastTimeOfDay(eventData.DeviceChannel, timeOfDay);
                        break;
                    }
                // RT and TT carry elapsed time and take their time of day from the last C1 line.
                case "RT":
                    {
                        eventData.TimeOfDay = GetLastTimeOfDay("C1");
                        eventData.RunTime = timeOfDay;
                        break;
                    }
                case "TT":
                    {
                        eventData.TimeOfDay = GetLastTimeOfDay("C1");
                        eventData.TotalTime = timeOfDay;
                        break;
                    }
                default:
                    {
                        // Example: a C3 line at 10:15:02.12 is stored under C3. A later c3 line
                        // reading 1:02.45 is sent with that time of day and with 1:02.45 as
                        // TotalTime, or as RunTime if SendsTotalTime is off; missing settings
                        // count as on.
                        if (eventData.DeviceChannel.StartsWith("C"))
                        {
                            eventData.TimeOfDay = timeOfDay;
                            SetLastTimeOfDay(eventData.DeviceChannel, timeOfDay);
                        }
                        else if (eventData.DeviceChannel.StartsWith("c"))
                        {
                            eventData.TimeOfDay = GetLastTimeOfDay(eventData.DeviceChannel);

                            if (Settings?.SendsTotalTime ?? true)
                            {
                                eventData.TotalTime = timeOfDay;
                            }
                            else
                            {
                                eventData.RunTime = timeOfDay;
                            }
                        }
                        else
                        {
                            // Channels that start with neither C nor c raise no measurement.
                            return;
                        }

                        break;
                    }
            }

            Events.OnMeasurementRecord(this, eventData);

        }
    }
}
