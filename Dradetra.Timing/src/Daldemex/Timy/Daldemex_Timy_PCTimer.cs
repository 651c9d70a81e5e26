/*
 * Reads lines from a Daldemex Timy in PC-timer mode and sorts them by their first character. A
 * line starting with a digit is the running clock: its first 12 characters become a time of day
 * that is shown as status text and, when enabled, raised as a running day time. Any other line is
 * a channel record whose action, channel and time of day are raised as a measurement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRARETEC;
using BRARETEC.SportTime;
using Dradetra.Timing.Messages;

namespace Dradetra.Timing.Daldemex.Timy
{
    public class Daldemex_Timy_PCTimer : TimingDevice
    {
        public Daldemex_Timy_PCTimer(ISynchronizeInvoke sync) : base(sync)
        {

        }

        public Daldemex_Timy_PCTimer(ISynchronizeInvoke sync, TimingDeviceSettings settings) : base(sync, settings)
        {
        }

        protected override void SetAvailableOptions()
        {
            ProvidesRunningDayTime = true;
        }

        protected override void SetAvailableChannels()
        {
            AvailableChannels = new List<string>() { "C0", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9" };
        }

        public override void SetDefaultSettings()
        {
            if (Settings == null)
                return;

            Settings.Name = "Daldemex Timy PC-Timer";
            Settings.Type = TimingDeviceType.Daldemex_Timy_PCTimer;
            base.SetDefaultSettings();
        }

        public override void SetDefaultChannelMappings()
        {
            AddOrUpdateChannelMapping("C0", (int)ChannelDescription.Start);
            // C1 goes to channel number 99 rather than to a ChannelDescription value.
            AddOrUpdateChannelMapping("C1", 99);
            AddOrUpdateChannelMapping("C2", (int)ChannelDescription.Intermediate1);
            AddOrUpdateChannelMapping("C3", (int)ChannelDescription.Intermediate2);
            AddOrUpdateChannelMapping("C4", (int)ChannelDescription.Intermediate3);
            AddOrUpdateChannelMapping("C5", (int)ChannelDescription.Intermediate4);
            AddOrUpdateChannelMapping("C6", (int)ChannelDescription.Intermediate5);
            AddOrUpdateChannelMapping("C7", (int)ChannelDescription.Intermediate6);
            AddOrUpdateChannelMapping("C8", (int)ChannelDescription.Intermediate7);
            AddOrUpdateChannelMapping("C9", (int)ChannelDescription.Intermediate8);
        }

        protected override void ParseString(string data)
        {
            Events.OnRawData(this, data);

            // Lines under five characters are dropped after the raw event has been raised.
            if (data.Length < 5)
            {
                return;
            }

            // length of 25 packets are useless
            if (data.Length == 25)
            {
                return;
            }        

            if(NumericHelper.IsNumeric(data[0]))
            {
                // A digit-led line shorter than 12 characters cannot hold a clock time and is
                // dropped.
                if (data.Length < 12)
                    return;

                var timeOfDay = SportTime.ParseFormatted(data.Substring(0, 12).TrimEnd());

                // The tick check means a zero clock still updates the status text but raises no
                // running time event.
                if (Settings.EnableRunningTime && timeOfDay.Ticks > 0)
                {
                    Events.OnRunningDayTime(this, timeOfDay);
                }

                StatusInfoText = timeOfDay.ToTimeOfDayString();
            }
            else
            {
                ChannelActionType actionType = DaldemexHelper.GetActionTypeFromChannelString(data);

                // Unrecognised first characters are dropped; this device has no stage handling.
                if (actionType == ChannelActionType.Unkown)
                {
                    return;
                }

                MeasurementRecord eventData = new MeasurementRecord();
                eventData.Device = this;
                eventData.IsFromMainDevice = Settings.IsMain;

                eventData.Action = actionType;

                // QuickOrRadio lines are passed on as Regular rather than dropped.
                if (eventData.Action == ChannelActionType.QuickOrRadio)
                {
                    eventData.Action = ChannelActionType.Regular;
                }

                eventData.DeviceChannel = DaldemexHelper.GetChannelFromChannelString(data);
                eventData.SimplifiedChannel = GetSimplifiedChannel(eventData.DeviceChannel);
                // Only the time of day is filled; bib and elapsed times are never set by this
                // parser.
                eventData.TimeOfDay = DaldemexHelper.GetTimeFromChannelString(data);

                Events.OnMeasurementRecord(this, eventData);
            }
        }
        
    }
}
