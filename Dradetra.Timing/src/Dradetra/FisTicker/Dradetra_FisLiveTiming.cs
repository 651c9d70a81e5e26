/*
 * Adapts a FIS ticker feed to the timing-device events. Each received string has its framing bytes
 * removed and is split into a message name and a JSON body. The body is then deserialized by name
 * into Stage, OnTrack, Timing or Speed. Stage raises a start-stage event and the others raise
 * measurement records, while IRM text found in OnTrack or Timing goes through IrmFilter and
 * SendIRM instead. Channel names built during parsing must match those set in
 * SetDefaultChannelMappings, because GetSimplifiedChannel turns them into the numbers stored on
 * each record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Newtonsoft.Json;

using BRARETEC.SportTime;
using BRARETEC.Communication;

using Dradetra.Timing.Messages;

using Dradetra.Timing.Dradetra.FisTicker.Messages;

namespace Dradetra.Timing.Dradetra.FisTicker
{
    /// <summary>
    /// This class implements the interface to Dradetra FIS LiveTiming.
    /// The communication is handled via IP (UDP/TCP) on port 4488. 
    /// JSON is used to pass data.
    /// </summary>
    public class Dradetra_FisLiveTiming : TimingDevice
    {

        #region members

        /// <summary>
        /// This list is checked with a substring test, so "DQ" and "DSQ" pass, and so does a
        /// fragment such as "DN"; SendIRM then drops any text it cannot map.
        /// </summary>
        protected string IrmFilter = "DNS;DNF;DSQ;DQ;DQP";

        #endregion

        #region constructor / destructor

        /// <summary>
        /// Constructs a Dradetra.FisLiveTiming object with the specified settings.
        /// </summary>
        /// <param name="sync"></param>
        public Dradetra_FisLiveTiming(ISynchronizeInvoke sync) : base(sync)
        {

        }

        /// <summary>
        /// Constructs a Dradetra.FisLiveTiming object with the specified settings.
        /// </summary>
        /// <param name="sync"></param>
        /// <param name="settings"></param>
        public Dradetra_FisLiveTiming(ISynchronizeInvoke sync, TimingDeviceSettings settings) : base(sync, settings)
        {

        }

        #endregion

        #region methods

        #region initialisation

        #region setup stuff for settings

        protected override void SetAvailableOptions()
        {
            // Set because Timing messages deliver a total time rather than a time of day.
            this.CanSendTotalTime = true;
        }

        protected override void SetAvailableChannels()
        {
            // I1 to I9 and S1 to S9 match the names ParseString builds as "I" or "S" plus the
            // message Order, so an Order of 10 yields "I10", which is not listed here.
            this.AvailableChannels = new List<string>() { "Start", "Finish", "OnTrack", "I1", "I2", "I3", "I4", "I5", "I6", "I7", "I8", "I9", "S1", "S2", "S3", "S4", "S5", "S6", "S7", "S8", "S9" };
        }

        #endregion

        #region default settings

        public override void SetDefaultSettings()
        {
            // With no settings object nothing is set, and the base defaults are skipped as well.
            if (Settings == null)
                return;

            Settings.Name = "Dradetra FIS LiveTiming Adapter";
            Settings.Type = TimingDeviceType.Dradetra_FisLiveTiming;

            Settings.SendsTotalTime = true;

            base.SetDefaultSettings();
        }

        public override void SetDefaultCommunicatorSettings()
        {
            // A missing settings object or communicator leaves everything unchanged.
            if (Settings?.Communicator == null)
                return;

            // A TCP client is the active layer, yet the UDP local port is set too, so switching
            // the layer keeps the same port 4488.
            Settings.Communicator.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;
            Settings.Communicator.TcpClient.ServerAddress.Port = Definitions.ServerPort;
            Settings.Communicator.Udp.LocalEndPoint.Port = Definitions.BroadcastPort;

            Settings.Communicator.Buffer = Definitions.BufferSettings;
            Settings.Communicator.Serialisation = Definitions.SerializationMode;
        }

        public override void SetDefaultChannelMappings()
        {
            // Start and OnTrack share number 0, Finish is 99, intermediates use their own number,
            // and speed points use 20 plus their number, so "S3" resolves to 23.
            this.AddOrUpdateChannelMapping("Start", 0);
            this.AddOrUpdateChannelMapping("Finish", 99);
            this.AddOrUpdateChannelMapping("OnTrack", 0);
            this.AddOrUpdateChannelMapping("I1", 1);
            this.AddOrUpdateChannelMapping("I2", 2);
            this.AddOrUpdateChannelMapping("I3", 3);
            this.AddOrUpdateChannelMapping("I4", 4);
            this.AddOrUpdateChannelMapping("I5", 5);
            this.AddOrUpdateChannelMapping("I6", 6);
            this.AddOrUpdateChannelMapping("I7", 7);
            this.AddOrUpdateChannelMapping("I8", 8);
            this.AddOrUpdateChannelMapping("I9", 9);
            this.AddOrUpdateChannelMapping("S1", 21);
            this.AddOrUpdateChannelMapping("S2", 22);
            this.AddOrUpdateChannelMapping("S3", 23);
            this.AddOrUpdateChannelMapping("S4", 24);
            this.AddOrUpdateChannelMapping("S5", 25);
            this.AddOrUpdateChannelMapping("S6", 26);
            this.AddOrUpdateChannelMapping("S7", 27);
            this.AddOrUpdateChannelMapping("S8", 28);
            this.AddOrUpdateChannelMapping("S9", 29);
        }

        #endregion

        #endregion

        #region message types

        /// <summary>
        /// Converts IRM text to an IrmType after trimming and upper-casing it, so " dq " becomes
        /// IrmType.DSQ, then raises an IRM event for the bib; null text raises nothing.
        /// </summary>
        protected void SendIRM(int bib, string irmText)
        {

            IrmType irm = IrmType.None;

            if (irmText == null)
            {

            }
            else
            {
                switch(irmText.Trim().ToUpperInvariant())
                {
                    case "DNS":
                        irm = IrmType.DNS;
                        break;

                    case "DNF":
                        irm = IrmType.DNF;
                        break;

                    case "DSQ":
                    case "DQ":
                        irm = IrmType.DSQ;
                        break;

                    case "DQP":
                        irm = IrmType.DQP;
                        break;
                }

                // Text that passed IrmFilter but matches no case, such as "DN", ends here with no
                // event.
                if (irm == IrmType.None)
                {
                    return;
                }

                // Marked as coming from the main device when this adapter's settings say so.
                SetIRM irmMsg = new SetIRM()
                {
                    Bib = bib,
                    Device = this,
                    IRM = irm,
                    IsFromMainDevice = Settings.IsMain
                };

                this.Events.OnIRM(this, irmMsg);
            }
        }

        #endregion

        #region parsing

        /// <summary>
        /// Type names in the JSON are not honoured; the target type comes only from the message
        /// name in front of the body.
        /// </summary>
        protected static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.None,
            Formatting = Formatting.None
        };

        protected override void ParseString(string data)
        {
            // Listeners see the raw string before any checks, so even frames rejected below are
            // reported.
            this.Events.OnRawData(this, data);

            // Removes every start and end byte anywhere in the text, not only at its ends.
            string converted = data.Replace('\u0001'.ToString(), "").Replace('\u0004'.ToString(), "");

            string[] parts = converted.Split('\u0002');

            // Both the name and the body must be non-blank, otherwise the frame is dropped without
            // an event.
            if (!((parts.Count() >= 2) && (!string.IsNullOrWhiteSpace(parts[0])) && (!string.IsNullOrWhiteSpace(parts[1]))))
            {
                return;
            }

            string msgType = parts[0];

            // Names are matched case-sensitively, and an unknown name produces no event.
            switch (msgType)
            {
                case "Stage":
                    // Malformed JSON makes Newtonsoft throw, and nothing in this method catches
                    // it.
                    object objStage = JsonConvert.DeserializeObject(parts[1], typeof(Stage), JsonSettings);
                    Stage stage = objStage as Stage;

                    if ((stage != null) && !string.IsNullOrWhiteSpace(stage.Bib))
                    {
                        StartStage startStage = new StartStage();
                        startStage.Device = this;
                        startStage.IsFromMainDevice = Settings.IsMain;
                        startStage.DeviceChannel = "Start";
                        startStage.SimplifiedChannel = GetSimplifiedChannel(startStage.DeviceChannel);

                        int bib;
                        // A non-numeric bib such as "A1" leaves Bib1 at its default, yet the
                        // start-stage event is still raised.
                        if (int.TryParse(stage.Bib, out bib))
                        {
                            startStage.Bib1 = bib;
                        }

                        this.Events.OnStartStage(this, startStage);
                    }
                    break;

                case "OnTrack":
                    object objEnd = JsonConvert.DeserializeObject(parts[1], typeof(OnTrack), JsonSettings);
                    OnTrack end = objEnd as OnTrack;

                    if ((end != null) && !string.IsNullOrWhiteSpace(end.Bib))
                    {
                        // An OnTrack carrying IRM text never becomes a measurement: it raises an
                        // IRM event when the text passes IrmFilter, or nothing otherwise, and
                        // return leaves the whole method.
                        if (!string.IsNullOrWhiteSpace(end.IRM))
                        {
                            if (IrmFilter.Contains(end.IRM.Trim().ToUpperInvariant()))
                            {
                                SendIRM(BRARETEC.NumberConverter.ToInt(end.Bib), end.IRM);
                            }

                            return;
                        }
                        
                        // Without IRM text the competitor is recorded on the Start channel and
                        // stamped with the local clock at the moment of parsing, since the message
                        // carries no time.
                        MeasurementRecord measurement = new MeasurementRecord();
                        measurement.Device = this;
                        measurement.IsFromMainDevice = Settings.IsMain;
                        measurement.DeviceChannel = "Start";
                        measurement.SimplifiedChannel = GetSimplifiedChannel(measurement.DeviceChannel);
                        measurement.BibInteger = BRARETEC.NumberConverter.ToInt(end.Bib);
                        measurement.Bib = end.Bib;
                        measurement.Action = ChannelActionType.Regular;
                        measurement.TimeOfDay = SportTime.Now;

                        this.Events.OnMeasurementRecord(this, measurement);
                    }
                    break;

                case "Timing":
                    object objTiming = JsonConvert.DeserializeObject(parts[1], typeof(Messages.Timing), JsonSettings);
                    Messages.Timing timing = objTiming as Messages.Timing;

                    if ((timing != null) && !string.IsNullOrWhiteSpace(timing.Bib))
                    {
                        // The Time field may carry IRM text instead of a time: "DNF" goes to
                        // SendIRM, while any text that does not pass the filter is handed to
                        // SportTime.Parse below.
                        if (IrmFilter.Contains(timing.Time.Trim().ToUpperInvariant()))
                        {
                            SendIRM(BRARETEC.NumberConverter.ToInt(timing.Bib), timing.Time.Trim());
                        }
                        else
                        {
                            MeasurementRecord measurement = new MeasurementRecord();
                            measurement.Device = this;
                            measurement.IsFromMainDevice = Settings.IsMain;
                            // Finish messages go to "Finish", which maps to 99; the others go to
                            // "I" plus Order, so Order 2 becomes "I2" and maps to 2.
                            measurement.DeviceChannel = (timing.isFinish ? "Finish" : ("I" + timing.Order));
                            measurement.SimplifiedChannel = GetSimplifiedChannel(measurement.DeviceChannel);
                            measurement.BibInteger = BRARETEC.NumberConverter.ToInt(timing.Bib);
                            measurement.Bib = timing.Bib;
                            measurement.Action = ChannelActionType.Regular;
                            // Only TotalTime is filled from the message; TimeOfDay is not assigned
                            // here, unlike in the OnTrack record.
                            measurement.TotalTime = SportTime.Parse(timing.Time);

                            this.Events.OnMeasurementRecord(this, measurement);
                        }
                    }
                    break;

                case "Speed":
                    object objSpeed = JsonConvert.DeserializeObject(parts[1], typeof(Speed), JsonSettings);
                    Speed speed = objSpeed as Speed;

                    if ((speed != null) && !string.IsNullOrWhiteSpace(speed.Bib))
                    {
                        MeasurementRecord measurement = new MeasurementRecord();
                        measurement.Device = this;
                        measurement.IsFromMainDevice = Settings.IsMain;
                        // Order 4 builds "S4", which the default mappings turn into 24.
                        measurement.DeviceChannel = ("S" + speed.Order);
                        measurement.SimplifiedChannel = GetSimplifiedChannel(measurement.DeviceChannel);
                        measurement.BibInteger = BRARETEC.NumberConverter.ToInt(speed.Bib);
                        measurement.Bib = speed.Bib;
                        measurement.Action = ChannelActionType.Regular;
                        // The value is passed on unchanged, so its units are whatever the ticker
                        // sends.
                        measurement.Speed = speed.Value;

                        this.Events.OnMeasurementRecord(this, measurement);
                    }
                    break;
            }
            

        }

        #endregion

        #endregion

    }
}
