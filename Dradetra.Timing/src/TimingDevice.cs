/*
 * Defines the stored settings of a timing device, the abstract base each device type derives from,
 * and the event hub devices report through. A device's constructor fills its channel list and
 * options, creates or adopts settings, builds a Communicator from the communicator settings and
 * routes every received string to the overridable ParseString. Subclasses decode that text and
 * call the On methods of their TimingEvents, which first pass each event to the shared
 * AllTimingEvents instance and then raise it directly or through the supplied ISynchronizeInvoke.
 * Channel mappings in the settings translate device channel names into simplified numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRARETEC;
using BRARETEC.Buffer;
using BRARETEC.Collections;
using BRARETEC.Communication;
using BRARETEC.Communication.Communicator;
using BRARETEC.Serialization;
using BRARETEC.SportTime;
using Dradetra.Timing.Daldemex.TDC8001;
using Dradetra.Timing.Daldemex.Timy;
using Dradetra.Timing.DradeZa.Quantum;
using Dradetra.Timing.Messages;
using Dradetra.Timing.Dradetra.FisTicker;

namespace Dradetra.Timing
{
    /// <summary>
    /// Holds what identifies and configures one device: type, name, communicator settings and
    /// channel mappings, plus flags read while parsing, such as IsMain, which the Quantum parser
    /// copies into its records, and EnableRunningTime, which gates its running-time events.
    /// </summary>
    [Serializable]
    public class TimingDeviceSettings : SimpleBindableBase
    {
        private TimingDeviceType _type;
        public TimingDeviceType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        private CommunicatorSettings _communicator;
        public CommunicatorSettings Communicator
        {
            get { return _communicator; }
            set { SetProperty(ref _communicator, value); }
        }

        /// <summary>
        /// Not routed through SetProperty like the other properties; the mapping helpers in
        /// TimingDevice edit this list in place.
        /// </summary>
        public ObservableList<ChannelMapping> ChannelMappings { get; set; }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private bool _isMain;
        public bool IsMain
        {
            get { return _isMain; }
            set { SetProperty(ref _isMain, value); }
        }

        private bool _enableRunningTime;
        public bool EnableRunningTime
        {
            get { return _enableRunningTime; }
            set { SetProperty(ref _enableRunningTime, value); }
        }

        private bool _sendsTotalTime;
        public bool SendsTotalTime
        {
            get { return _sendsTotalTime; }
            set { SetProperty(ref _sendsTotalTime, value); }
        }

        /// <summary>
        /// Defaults describe a main device with running time enabled and an empty mapping list; a
        /// device that creates its own settings then overwrites type, name and flags in
        /// SetDefaultSettings.
        /// </summary>
        public TimingDeviceSettings()
        {
            Type = TimingDeviceType.Daldemex_Timy_PCTimer;
            IsMain = true;
            EnableRunningTime = true;
            SendsTotalTime = false;
            ChannelMappings = new ObservableList<ChannelMapping>();
            Communicator = new CommunicatorSettings();
        }
    }

    public abstract class TimingDevice : SimpleBindableBase
    {
        public ISynchronizeInvoke Sync { get; set; }

        public List<string> AvailableChannels { get; protected set; }
        public Communicator Communicator { get; protected set; }
        public TimingEvents Events { get; protected set; }

        private TimingDeviceSettings _settings;
        public TimingDeviceSettings Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value); }
        }

        public bool ProvidesRunningTimes { get; protected set; }
        public bool ProvidesRunningDayTime { get; protected set; }
        public bool CanProvideRunningTime { get { return ProvidesRunningDayTime || ProvidesRunningTimes; } }
        public bool CanSendTotalTime { get; protected set; }

        private string _statusInfoText;
        public string StatusInfoText
        {
            get { return _statusInfoText; }
            set { SetProperty(ref _statusInfoText, value); }
        }

        public TimingDevice(ISynchronizeInvoke sync)
            : this(sync, null)
        {
        }

        /// <summary>
        /// Order matters: AvailableChannels must exist and be filled before SetDefaultSettings,
        /// because adding a mapping sorts by index in that list. Defaults are applied only when no
        /// settings are passed, and these virtual calls run before any derived constructor body.
        /// </summary>
        public TimingDevice(ISynchronizeInvoke sync, TimingDeviceSettings settings)
        {
            Sync = sync;
            AvailableChannels = new List<string>();
            SetAvailableChannels();
            SetAvailableOptions();
            if (settings == null)
            {
                Settings = new TimingDeviceSettings();
                SetDefaultSettings();
            }
            else
            {
                Settings = settings;
            }
            // The communicator is built from whichever settings were chosen above, and its
            // received objects feed ParseString.
            Communicator = new Communicator(Settings.Communicator);
            Communicator.ObjectReceived += Communicator_ObjectReceived;
            Events = new TimingEvents(Sync);
        }

        /// <summary>
        /// Connect, Disconnect and ApplySettings do nothing when no communicator exists.
        /// </summary>
        public void Connect()
        {
            Communicator?.Connect();
        }

        public void Disconnect()
        {
            Communicator?.Disconnect();
        }

        public void ApplySettings()
        {
            Communicator?.ReConnect();
        }

        protected abstract void SetAvailableOptions();
        protected abstract void SetAvailableChannels();

        /// <summary>
        /// Mappings are set before communicator settings; overrides that set name or type call this
        /// after their own changes.
        /// </summary>
        public virtual void SetDefaultSettings()
        {
            SetDefaultChannelMappings();
            SetDefaultCommunicatorSettings();
        }

        /// <summary>
        /// Base framing is 9600 baud serial with no start signature, frames ending at a carriage
        /// return and UTF-8 text; the Quantum override replaces each of these values.
        /// </summary>
        public virtual void SetDefaultCommunicatorSettings()
        {
            if (Settings?.Communicator == null) return;
            Settings.Communicator.Layer = CommunicationLayer.Serial;
            Settings.Communicator.Serial.BaudRate = 9600;
            Settings.Communicator.Buffer.StartSignature = new byte[]{ };
            Settings.Communicator.Buffer.Signature = new[]{Convert.ToByte('\r')};
            Settings.Communicator.Buffer.Mode = ByteBufferMode.HasSignature;
            Settings.Communicator.Buffer.CutOffSignature = false;
            Settings.Communicator.Serialisation = SerializationMode.StringUtf8;
        }

        /// <summary>
        /// Sets the default devicechannel to simplified channel mappings that this timing device should use
        /// </summary>
        public virtual void SetDefaultChannelMappings()
        {

        }

        /// <summary>
        /// Exact, case-sensitive match on the device channel name, first match wins; a missing
        /// settings object, list or match gives -1. E.g. with the Quantum defaults "S3" gives 23
        /// and "s3" gives -1.
        /// </summary>
        public int GetSimplifiedChannel(string deviceChannel)
        {
            var channelMapping = Settings?.ChannelMappings?.FirstOrDefault(cm => cm.DeviceChannel == deviceChannel);
            if (channelMapping == null) return -1;
            return channelMapping.SimplifiedChannel;
        }

        /// <summary>
        /// An existing mapping is updated in place and keeps its position; a new one is appended
        /// and the whole list is reloaded in AvailableChannels order. A channel absent from
        /// AvailableChannels has index -1 and sorts to the front, and OrderBy keeps ties in
        /// insertion order. ToList fixes the sorted order before the list it was read from is
        /// reloaded.
        /// </summary>
        public void AddOrUpdateChannelMapping(string deviceChannel, int simplifiedChannel)
        {
            if (Settings?.ChannelMappings == null) return;
            var channelMapping = Settings.ChannelMappings.FirstOrDefault(cm => cm.DeviceChannel == deviceChannel);
            if (channelMapping == null)
            {
                Settings.ChannelMappings.Add(new ChannelMapping(deviceChannel, simplifiedChannel));
                Settings.ChannelMappings.LoadFrom(Settings.ChannelMappings.OrderBy(cm => AvailableChannels.IndexOf(cm.DeviceChannel)).ToList());
            }
            else
            {
                channelMapping.SimplifiedChannel = simplifiedChannel;
            }
        }

        /// <summary>
        /// Does nothing when the settings hold no mapping list.
        /// </summary>
        public void RemoveChannelMapping(ChannelMapping channelMapping)
        {
            if (Settings?.ChannelMappings == null) return;
            Settings.ChannelMappings.Remove(channelMapping);
        }

        /// <summary>
        /// Only string payloads are parsed; any other received object is ignored.
        /// </summary>
        private void Communicator_ObjectReceived(object sender, object from, object o)
        {
            if (o is string stringMessage)
            {
                ParseString(stringMessage);
            }
        }

        /// <summary>
        /// Does nothing by default; devices override it to decode their own text format.
        /// </summary>
        protected virtual void ParseString(string data)
        {

        }

        /// <summary>
        /// Builds a device with fresh default settings for the given type; an unhandled type
        /// returns null, so callers must check the result.
        /// </summary>
        public static TimingDevice Create(TimingDeviceType type, ISynchronizeInvoke sync)
        {
            switch (type)
            {
                case TimingDeviceType.Daldemex_TDC8001_Split:
                    return new Daldemex_TDC8001_Split(sync);
                case TimingDeviceType.Daldemex_TDC8001_WC_Split:
                    return new Daldemex_TDC8001_WC_Split(sync);
                case TimingDeviceType.Daldemex_Timy_PCTimer:
                    return new Daldemex_Timy_PCTimer(sync);
                case TimingDeviceType.DradeZa_Quantum:
                    return new DradeZa_Quantum(sync);
                case TimingDeviceType.Dradetra_FisLiveTiming:
                    return new Dradetra_FisLiveTiming(sync);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same type switch as above but keeps the supplied settings and takes the type from them;
        /// a null settings argument throws when its Type is read.
        /// </summary>
        public static TimingDevice Create(ISynchronizeInvoke sync, TimingDeviceSettings settings)
        {
            switch (settings.Type)
            {
                case TimingDeviceType.Daldemex_TDC8001_Split:
                    return new Daldemex_TDC8001_Split(sync, settings);
                case TimingDeviceType.Daldemex_TDC8001_WC_Split:
                    return new Daldemex_TDC8001_WC_Split(sync, settings);
                case TimingDeviceType.Daldemex_Timy_PCTimer:
                    return new Daldemex_Timy_PCTimer(sync, settings);
                case TimingDeviceType.DradeZa_Quantum:
                    return new DradeZa_Quantum(sync, settings);
                case TimingDeviceType.Dradetra_FisLiveTiming:
                    return new Dradetra_FisLiveTiming(sync, settings);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Each device owns one instance; the static AllTimingEvents gathers the events of every device
    /// that raises through its own instance.
    /// </summary>
    public class TimingEvents
    {
        public ISynchronizeInvoke Sync { get; set; }

        public bool IsAllEvents { get; set; }
        /// <summary>
        /// Created with the parameterless constructor, so its Sync is null and its handlers run on
        /// whichever thread raised the event; IsAllEvents stops it from forwarding to itself.
        /// </summary>
        public static TimingEvents AllTimingEvents = new TimingEvents { IsAllEvents = true };

        public TimingEvents()
            : this(null)
        {
        }

        public TimingEvents(ISynchronizeInvoke sync)
        {
            Sync = sync;
        }

        public event Action<TimingDevice, string> RawData;
        /// <summary>
        /// Pattern shared by every On method: forward to AllTimingEvents unless this is that
        /// instance, stop if nobody subscribed, then marshal through Sync when it requires an
        /// invoke, otherwise call the handlers directly. Sync.Invoke waits for the handlers, and
        /// the shared hub's subscribers run before this instance's own.
        /// </summary>
        public void OnRawData(TimingDevice device, string data)
        {
            if (!IsAllEvents) AllTimingEvents?.OnRawData(device, data);
            if (RawData == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(RawData, new object[] { device, data });
            else RawData?.Invoke(device, data);
        }

        public event Action<TimingDevice, SportTime> DayTime;
        public void OnDayTime(TimingDevice device, SportTime time)
        {
            if (!IsAllEvents) AllTimingEvents?.OnDayTime(device, time);
            if (DayTime == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(DayTime, new object[] { device, time });
            else DayTime?.Invoke(device, time);
        }

        public event Action<TimingDevice, SportTime> RunningDayTime;
        public void OnRunningDayTime(TimingDevice device, SportTime time)
        {
            if (!IsAllEvents) AllTimingEvents?.OnRunningDayTime(device, time);
            if (RunningDayTime == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(RunningDayTime, new object[] { device, time });
            else RunningDayTime?.Invoke(device, time);

        }

        public event Action<TimingDevice, int, SportTime> RunningTime;
        public void OnRunningTime(TimingDevice device, int bib, SportTime time)
        {
            if (!IsAllEvents) AllTimingEvents?.OnRunningTime(device, bib, time);
            if (RunningTime == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(RunningTime, new object[] { device, bib, time });
            else RunningTime?.Invoke(device, bib, time);

        }

        public event Action<TimingDevice, SetIRM> IRM;
        public void OnIRM(TimingDevice device, SetIRM irm)
        {
            if (!IsAllEvents) AllTimingEvents?.OnIRM(device, irm);
            if (IRM == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(IRM, new object[] { device, irm });
            else IRM?.Invoke(device, irm);
        }

        public event Action<TimingDevice, Skip> Skip;
        public void OnSkip(TimingDevice device, Skip skip)
        {
            if (!IsAllEvents) AllTimingEvents?.OnSkip(device, skip);
            if (Skip == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(Skip, new object[] { device, skip });
            else Skip?.Invoke(device, skip);
        }


        public event Action<TimingDevice, MeasurementRecord> MeasurementRecord;
        public void OnMeasurementRecord(TimingDevice device, MeasurementRecord mr)
        {
            if (!IsAllEvents) AllTimingEvents?.OnMeasurementRecord(device, mr);
            if (MeasurementRecord == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(MeasurementRecord, new object[] { device, mr });
            else MeasurementRecord?.Invoke(device, mr);
        }

        public event Action<TimingDevice, StartStage> StartStage;
        /// <summary>
        /// Start stages follow the same forwarding and marshalling, so a subscriber to
        /// AllTimingEvents sees them from every device.
        /// </summary>
        public void OnStartStage(TimingDevice device, StartStage ss)
        {
            if (!IsAllEvents) AllTimingEvents?.OnStartStage(device, ss);
            if (StartStage == null) return;
            if (Sync != null && Sync.InvokeRequired) Sync.Invoke(StartStage, new object[] { device, ss });
            else StartStage?.Invoke(device, ss);
        }
    }
}
