/*
 * Turns lines from a Daldemex TDC 8001 in WC split mode into start and measurement events, with a
 * default serial rate of 19200 baud. ParseString raises the raw line, drops short or space-led
 * lines and tries the first character as an action; when it is not one, it reads it as a stage
 * marker that can yield a StartStage event. Only uppercase channels are used. C0 and C1 carry
 * times of day, and C1's is kept in LastTimeOfDay for RT and TT, while C2 to C9 carry elapsed
 * times with no time of day.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using BRARETEC.SportTime;
using Dradetra.Timing.Messages;

namespace Dradetra.Timing.Daldemex.TDC8001
{
    public class Daldemex_TDC8001_WC_Split : TimingDevice
    {
        /// <summary>
        /// Keyed by the upper-cased channel name; in this class only C1 writes to it and only RT
        /// and TT read it.
        /// </summary>
        protected ConcurrentDictionary<string, SportTime> LastTimeOfDay;

        public Daldemex_TDC8001_WC_Split(ISynchronizeInvoke sync) : base(sync)
        {
            LastTimeOfDay = new ConcurrentDictionary<string, SportTime>();
        }

        public Daldemex_TDC8001_WC_Split(ISynchronizeInvoke sync, TimingDeviceSettings settings) : base(sync, settings)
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
                "C0", "RT", "TT", "C1", "C2", "C3", "C4",
                "C5", "C6", "C7", "C8", "C9" };
        }

        public override void SetDefaultSettings()
        {
            if (Settings == null)
                return;

            Settings.Name = "Daldemex TDC 8001 - WC - Split";
            Settings.Type = TimingDeviceType.Daldemex_TDC8001_WC_Split;
            Settings.SendsTotalTime = true;
            base.SetDefaultSettings();
        }

        public override void SetDefaultCommunicatorSettings()
        {
            // Base defaults are applied first, so only the baud rate is overridden; without
            // communicator settings nothing changes.
            base.SetDefaultCommunicatorSettings();

            if (Settings?.Communicator == null)
                return;

            Settings.Communicator.Serial.BaudRate = 19200;
        }

        public override void SetDefaultChannelMappings()
        {
            AddOrUpdateChannelMapping("C0", (int)ChannelDescription.Start);
            // RT goes to channel number 99 rather than to a ChannelDescription value; C1 and TT
            // get no default mapping here.
            AddOrUpdateChannelMapping("RT", 99);
            AddOrUpdateChannelMapping("C2", (int)ChannelDescription.Intermediate1);
            AddOrUpdateChannelMapping("C3", (int)ChannelDescription.Intermediate2);
            AddOrUpdateChannelMapping("C4", (int)ChannelDescription.Intermediate3);
            AddOrUpdateChannelMapping("C5", (int)ChannelDescription.Intermediate4);
            AddOrUpdateChannelMapping("C6", (int)ChannelDescription.Intermediate5);
            AddOrUpdateChannelMapping("C7", (int)ChannelDescription.Intermediate6);
            AddOrUpdateChannelMapping("C8", (int)ChannelDescription.Intermediate7);
            AddOrUpdateChannelMapping("C9", (int)ChannelDescription.Intermediate8);
        }

        /// <summary>
        /// Returns null for a blank channel or one not yet stored, so an RT or TT line before any
        /// C1 line gets a null TimeOfDay.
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

            // Two leading spaces drop the line; a single space still parses as a regular action.
            if (data.StartsWith("  "))
            {
                return;
            }

            ChannelActionType actionType = DaldemexHelper.GetActionTypeFromChannelString(data);

            // Not an action letter: s raises a StartStage on C0 with the bib, n is accepted but
            // ignored, and anything else is dropped.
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

            // QuickOrRadio lines are dropped here, after the stage check, so they never reach a
            // measurement event.
            if (eventData.Action == ChannelActionType.QuickOrRadio)
            {
                return;
            }

            // An unparsable bib stays -1 and is sent as "-1".
            eventData.BibInteger = DaldemexHelper.GetBibFromString(data);
            eventData.Bib = eventData.BibInteger.ToString();

            eventData.DeviceChannel = DaldemexHelper.GetChannelFromChannelString(data);
            eventData.SimplifiedChannel = GetSimplifiedChannel(eventData.DeviceChannel);

            var timeOfDay = DaldemexHelper.GetTimeFromChannelString(data);

            // Matching is case-sensitive, so a lowercase channel falls to the default branch and
            // is dropped.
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
                        // Example: a C4 line reading 1:02.45 is sent with TotalTime 1:02.45, or
                        // with RunTime if SendsTotalTime is off, and with no TimeOfDay; missing
                        // settings count as on. These lines do not update LastTimeOfDay.
                        if (eventData.DeviceChannel.StartsWith("C"))
                        {
                            if(Settings?.SendsTotalTime ?? true)
                            {
                                eventData.TotalTime = timeOfDay;
                            }
                            else
                            {
                                eventData.RunTime = timeOfDay;
                            }

                            break;
                        }
                        // Channels that do not start with C raise no measurement.
                        return;
                    }
            }

            Events.OnMeasurementRecord(this, eventData);

        }
    }
}
