/*
 * Turns framed text from the device's serial link into timing events. TimingDevice hands each
 * received string to ParseString, which strips the framing bytes, splits on '|', dispatches on the
 * family and message codes, builds the matching message object from the Messages namespace and
 * raises MeasurementRecord, StartStage, IRM, Skip, RunningTime or DayTime events through Events.
 * Channel names built here ("0", interval numbers, "S" plus an order) are translated with
 * GetSimplifiedChannel, so they only get a number when SetDefaultChannelMappings or the stored
 * settings hold the same names. StTimeStringToSportTime is shared by the message parsers for their
 * time fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dradetra.Timing.Messages;
using Dradetra.Timing.DradeZa.Quantum.Messages;
using BRARETEC.Buffer;
using BRARETEC.Communication;
using BRARETEC.Communication.Communicator;
using BRARETEC.Exceptions;
using BRARETEC.Serialization;
using BRARETEC.SportTime;

namespace Dradetra.Timing.DradeZa.Quantum
{
    /// <summary>
    /// Reads pipe-separated messages from a DradeZa Quantum. Field 1 selects the message
    /// family and field 2 the message inside it.
    /// </summary>
    public class DradeZa_Quantum : TimingDevice
    {
        /// <summary>
        /// Without settings the base constructor creates them and calls SetDefaultSettings, which
        /// reaches the overrides below.
        /// </summary>
        public DradeZa_Quantum(ISynchronizeInvoke sync) : base(sync)
        {
        }

        /// <summary>
        /// With settings supplied the base constructor skips SetDefaultSettings, so the stored
        /// name, mappings and communicator settings are used unchanged.
        /// </summary>
        public DradeZa_Quantum(ISynchronizeInvoke sync, TimingDeviceSettings settings) : base(sync, settings)
        {
        }
        protected override void SetAvailableOptions()
        {
            // ProvidesRunningDayTime is left false, so CanProvideRunningTime is true through this
            // flag alone.
            ProvidesRunningTimes = true;
        }

        protected override void SetAvailableChannels()
        {
            // The order of this list fixes the order of Settings.ChannelMappings, because
            // AddOrUpdateChannelMapping sorts by each channel's index here; the base constructor
            // fills it before any default mapping is added.
            AvailableChannels = new List<string>
            {
                "0", "99", "1", "2", "3", "4", "5", "6", "7", "8", "9", "S1", "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9"
            };
        }

        public override void SetDefaultSettings()
        {
            // The base call comes last so the Quantum overrides for channel mappings and
            // communicator settings fill the settings after name, type and SendsTotalTime are set.
            if (Settings == null) return;
            Settings.Name = "ST Quantum";
            Settings.Type = TimingDeviceType.DradeZa_Quantum;
            Settings.SendsTotalTime = true;
            base.SetDefaultSettings();
        }

        public override void SetDefaultCommunicatorSettings()
        {
            if (Settings?.Communicator == null) return;
            Settings.Communicator.Layer = CommunicationLayer.Serial;
            Settings.Communicator.Serial.BaudRate = 115200;
            // Frames begin with byte 0x01 and end with byte 0x04 at 115200 baud; with
            // CutOffSignature false these bytes can remain in the received text, which is why
            // ParseString removes both before splitting.
            Settings.Communicator.Buffer.StartSignature = new[] { Convert.ToByte('\x01') };
            Settings.Communicator.Buffer.Signature = new[] { Convert.ToByte('\x04') };
            Settings.Communicator.Buffer.Mode = ByteBufferMode.HasStartAndEndSignature;
            Settings.Communicator.Buffer.CutOffSignature = false;
            Settings.Communicator.Serialisation = SerializationMode.StringAscii;
        }

        public override void SetDefaultChannelMappings()
        {
            // Numeric channels map to the same number and each S channel maps to 20 plus its
            // digit, e.g. S3 to 23; the speed records below use these S channels.
            AddOrUpdateChannelMapping("0", 0);
            AddOrUpdateChannelMapping("99", 99);
            AddOrUpdateChannelMapping("1", 1);
            AddOrUpdateChannelMapping("2", 2);
            AddOrUpdateChannelMapping("3", 3);
            AddOrUpdateChannelMapping("4", 4);
            AddOrUpdateChannelMapping("5", 5);
            AddOrUpdateChannelMapping("6", 6);
            AddOrUpdateChannelMapping("7", 7);
            AddOrUpdateChannelMapping("8", 8);
            AddOrUpdateChannelMapping("9", 9);
            AddOrUpdateChannelMapping("S1", 21);
            AddOrUpdateChannelMapping("S2", 22);
            AddOrUpdateChannelMapping("S3", 23);
            AddOrUpdateChannelMapping("S4", 24);
            AddOrUpdateChannelMapping("S5", 25);
            AddOrUpdateChannelMapping("S6", 26);
            AddOrUpdateChannelMapping("S7", 27);
            AddOrUpdateChannelMapping("S8", 28);
            AddOrUpdateChannelMapping("S9", 29);
        }

        protected override void ParseString(string data)
        {
            // Raised before any checks, so malformed and ignored messages are still reported as
            // raw data.
            Events.OnRawData(this, data);
            try
            {
                // Every framing byte is removed wherever it occurs, and the cleaned line, not the
                // raw one, is what the message objects keep.
                var cleanData = data.Replace('\x01'.ToString(), "").Replace('\x04'.ToString(), "");
                var splittedData = cleanData.Split('|');
                // Fewer than two fields cannot name a family, so the message is dropped without an
                // exception.
                if (splittedData.Count() < 2)
                {
                    return;
                }

                // Only families "252" and "2" are handled; any other value leaves the switch with
                // no event. Both families need a third field for the message code, e.g. fields 1
                // and 2 of "2" and "12" select the ChronoTime branch.
                switch (splittedData[1].Trim())
                {
                    case "252":
                        if (splittedData.Count() < 3)
                        {
                            return;
                        }
                        switch (splittedData[2].Trim())
                        {
                            case "251":
                                // Every case below ends without an event when its parser returns
                                // null.
                                var rtme = RunningTimeMessage.ParseSplittedString(splittedData, cleanData, this);
                                if (rtme == null)
                                {
                                    break;
                                }
                                // Only net running times are forwarded, and only while the
                                // settings enable running time; other running types are parsed and
                                // dropped.
                                if (rtme.Type == RunningTimeMessage.RunningType.NetTime)
                                {
                                    if (Settings.EnableRunningTime)
                                    {
                                        Events.OnRunningTime(this, rtme.Bib, rtme.RunningTime);
                                    }
                                }
                                break;

                        }
                        break;

                    case "2":
                        if (splittedData.Count() < 3) 
                        {
                            return;
                        }
                        switch (splittedData[2].Trim())
                        {
                            case "11":
                                var st = StartTime.ParseSplittedString(splittedData, cleanData, this);
                                if (st == null)
                                {
                                    break;
                                }
                                // Up to three bibs share one start and a bib of 0 is skipped, e.g.
                                // bibs 12, 0, 0 raise a single record. All records use channel
                                // "0", simplified once before the loop, and the same action, heat
                                // and time of day; a message not marked new becomes a Restart.
                                int[] bibs = new[] { st.Bib1, st.Bib2, st.Bib3 };
                                ChannelActionType action = st.IsNew ? ChannelActionType.Regular : ChannelActionType.Restart;
                                var channel = "0";
                                var simplifiedChannel = GetSimplifiedChannel(channel);
                                foreach (var bib in bibs)
                                {
                                    if (bib == 0) continue;
                                    MeasurementRecord mr = new MeasurementRecord();
                                    mr.Device = this;
                                    mr.IsFromMainDevice = Settings.IsMain;
                                    mr.DeviceChannel = channel;
                                    mr.SimplifiedChannel = simplifiedChannel;
                                    mr.BibInteger = bib;
                                    mr.Bib = bib.ToString();
                                    mr.Action = action;
                                    mr.TimeOfDay = st.DayTime.Copy();
                                    mr.Heat = st.Heat;
                                    Events.OnMeasurementRecord(this, mr);
                                }
                                break;

                            case "12":
                                // The channel comes from the interval number, e.g. InterNo 3 gives
                                // "3" and simplified channel 3 under the default mappings; the net
                                // time goes to TotalTime.
                                var ct = ChronoTime.ParseSplittedString(splittedData, cleanData, this);
                                if (ct == null)
                                {
                                    break;
                                }
                                MeasurementRecord mr2 = new MeasurementRecord();
                                mr2.Device = this;
                                mr2.IsFromMainDevice = Settings.IsMain;
                                mr2.DeviceChannel = ct.InterNo.ToString();
                                mr2.SimplifiedChannel = GetSimplifiedChannel(mr2.DeviceChannel);
                                mr2.BibInteger = ct.Bib;
                                mr2.Bib = ct.Bib.ToString();
                                mr2.Action = ct.IsNew ? ChannelActionType.Regular : ChannelActionType.Restart;
                                mr2.TotalTime = ct.NetTime;
                                mr2.TimeOfDay = ct.DayTime;
                                mr2.Heat = ct.Heat;
                                Events.OnMeasurementRecord(this, mr2);
                                break;

                            case "15":
                                // The channel is "S" plus the order, e.g. Order 2 gives "S2" and
                                // 22; an order outside 1 to 9 has no default mapping and yields
                                // -1. Besides device and channel only bib and speed are filled.
                                var sm = SpeedMeasure.ParseSplittedString(splittedData, cleanData, this);
                                if (sm == null)
                                {
                                    break;
                                }
                                MeasurementRecord mr3 = new MeasurementRecord();
                                mr3.Device = this;
                                mr3.IsFromMainDevice = Settings.IsMain;
                                mr3.DeviceChannel = "S" + sm.Order.ToString();
                                mr3.SimplifiedChannel = GetSimplifiedChannel(mr3.DeviceChannel);
                                mr3.BibInteger = sm.Bib;
                                mr3.Bib = sm.Bib.ToString();
                                mr3.Speed = sm.Speed;
                                Events.OnMeasurementRecord(this, mr3);
                                break;

                            case "21":
                                // Raised on start channel "0" with the three bibs and the heat; no
                                // time is attached.
                                var sa = StartArmed.ParseSplittedString(splittedData, cleanData, this);
                                if (sa == null)
                                {
                                    break;
                                }
                                StartStage ss = new StartStage
                                {
                                    Device = this,
                                    IsFromMainDevice = Settings.IsMain,
                                    Bib1 = sa.Bib1,
                                    Bib2 = sa.Bib2,
                                    Bib3 = sa.Bib3,
                                    Heat = sa.Heat,
                                    DeviceChannel = "0",
                                };
                                ss.SimplifiedChannel = GetSimplifiedChannel(ss.DeviceChannel);
                                Events.OnStartStage(this, ss);
                                break;

                            case "22":
                                // A recover message becomes a record with the Deleted action for
                                // that bib, heat and interval channel, with no times set.
                                var rm = RecoverMessage.ParseSplittedString(splittedData, cleanData, this);
                                if (rm == null)
                                {
                                    break;
                                }
                                MeasurementRecord mr4 = new MeasurementRecord();
                                mr4.Device = this;
                                mr4.IsFromMainDevice = Settings.IsMain;
                                mr4.Action = ChannelActionType.Deleted;
                                mr4.Heat = rm.Heat;
                                mr4.BibInteger = rm.Bib;
                                mr4.Bib = rm.Bib.ToString();
                                mr4.DeviceChannel = rm.InterNo.ToString();
                                mr4.SimplifiedChannel = GetSimplifiedChannel(mr4.DeviceChannel);
                                Events.OnMeasurementRecord(this, mr4);
                                break;

                            case "23":
                                // The status change reaches subscribers through the IRM event with
                                // the parser's converted value; no channel or heat is set.
                                var irmm = IrmMessage.ParseSplittedString(splittedData, cleanData, this);
                                if (irmm == null)
                                {
                                    break;
                                }
                                SetIRM irm = new SetIRM();
                                irm.Device = this;
                                irm.IsFromMainDevice = Settings.IsMain;
                                irm.Bib = irmm.Bib;
                                irm.IRM = irmm.IrmEnumConverted;
                                Events.OnIRM(this, irm);
                                break;

                            case "24":
                                // The interval channel is mapped the same way as in ChronoTime
                                // records.
                                var skipm = SkipMessage.ParseSplittedString(splittedData, cleanData, this);
                                if (skipm == null)
                                {
                                    break;
                                }
                                Skip skip = new Skip();
                                skip.Device = this;
                                skip.IsFromMainDevice = Settings.IsMain;
                                skip.Bib = skipm.Bib;
                                skip.Heat = skipm.Heat;
                                skip.DeviceChannel = skipm.InterNo.ToString();
                                skip.SimplifiedChannel = GetSimplifiedChannel(skip.DeviceChannel);
                                skip.Bib = skipm.Bib;
                                Events.OnSkip(this, skip);
                                break;

                            case "25":
                                var neut = Neutralize.ParseSplittedString(splittedData, cleanData, this);
                                if (neut == null)
                                {
                                    break;
                                }
                                break;

                            case "28":
                                var comtv = CompetitorOnTv.ParseSplittedString(splittedData, cleanData, this);
                                if (comtv == null)
                                {
                                    break;
                                }
                                break;

                            case "29":
                                var rrt = RestartRollingTime.ParseSplittedString(splittedData, cleanData, this);
                                if (rrt == null)
                                {
                                    break;
                                }
                                break;

                            case "31":
                                // A presence test carries the device's time of day; it is raised
                                // as DayTime and shown as status text to hundredths.
                                var tpsb = TestPresenceMessage.ParseSplittedString(splittedData, cleanData, this);
                                if (tpsb == null)
                                {
                                    break;
                                }
                                Events.OnDayTime(this, tpsb.DayTime);
                                StatusInfoText = tpsb.DayTime.ToTimeOfDayString(Precision.Hundredths);
                                break;

                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Catches anything raised while building or raising events and hands it to
                // ExceptionHandler with the uncleaned data, so the exception does not leave
                // ParseString and later messages are still parsed.
                ExceptionHandler.HandleException(e, "Parse ST Quantum: " + data, this);
            }
        }

        /// <summary>
        /// Removes every "P2" occurrence and surrounding whitespace before parsing, e.g. "P2
        /// 1:02.34 " becomes "1:02.34"; a null argument throws, which the calling parsers catch.
        /// </summary>
        public static SportTime StTimeStringToSportTime(string stTimeString)
        {
            return SportTime.ParseFormatted(stTimeString.Replace("P2", "").Trim());
        }
    }
}
