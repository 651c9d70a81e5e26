/*
 * Keeps the live display state of a race by listening to a time receiver and a wind receiver,
 * re-raising each of their events and then storing the received value in a bindable Current
 * property. Three flags track the phase: a reset gives pre-start, a running time gives running,
 * and a finish or correction gives finished, after which running times are ignored until the next
 * reset. Round/KM, laps-to-go and intermediate packets stamp InfosOnTimeStamp. A later running
 * time hides those infos once InfoTimeMinimalDuration seconds have passed, and a correction hides
 * them at once. Heat ids are looked up among the current competition's heat groups.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
using norririo.resources;
using BRARETEC;

namespace norririo.competition.LiveCommunicator
{
    public class LiveTimingHandler : SimpleBindableBase
    {
        /// <summary>
        /// Exactly one of these three flags is true at any time: every handler that touches them
        /// sets all three, or, for running times, sets two while IsFinished is known to be false.
        /// </summary>
        public bool IsFinished { get; private set; }
        public bool IsRunning { get; private set; }
        public bool IsPreStart { get; private set; }

        /// <summary>
        /// Last main time from a reset, running, intermediate, finish or correction packet;
        /// secondary times go to CurrentSecondaryTime instead.
        /// </summary>
        public LivetimeData CurrentTime
        {
            get { return _CurrentTime; }
            set { SetProperty(ref _CurrentTime, value); }
        }
        private LivetimeData _CurrentTime;

        public LivetimeData CurrentSecondaryTime
        {
            get { return _CurrentSecondaryTime; }
            set { SetProperty(ref _CurrentSecondaryTime, value); }
        }
        private LivetimeData _CurrentSecondaryTime;

        public LivewindData CurrentWind
        {
            get { return _CurrentWind; }
            set { SetProperty(ref _CurrentWind, value); }
        }
        private LivewindData _CurrentWind;

        /// <summary>
        /// Round and KM are set together from one RoundKM packet, and either can be null when that
        /// side of the packet was empty.
        /// </summary>
        public LivetimeData CurrentRound
        {
            get { return _CurrentRound; }
            set { SetProperty(ref _CurrentRound, value); }
        }
        private LivetimeData _CurrentRound;

        public LivetimeData CurrentKM
        {
            get { return _CurrentKM; }
            set { SetProperty(ref _CurrentKM, value); }
        }
        private LivetimeData _CurrentKM;

        public int CurrentLapsToGo
        {
            get { return _CurrentLapsToGo; }
            set { SetProperty(ref _CurrentLapsToGo, value); }
        }
        private int _CurrentLapsToGo;

        public string CurrentIntermediateName
        {
            get { return _CurrentIntermediateName; }
            set { SetProperty(ref _CurrentIntermediateName, value); }
        }
        private string _CurrentIntermediateName;

        public Guid? CurrentHeatID
        {
            get { return _CurrentHeatID; }
            set { SetProperty(ref _CurrentHeatID, value); }
        }
        private Guid? _CurrentHeatID;

        /// <summary>
        /// CurrentHeatChanged fires only when SetProperty reports a changed value, so repeated ids
        /// for the same group don't fire it again, while the Heat event fires on every heat id.
        /// </summary>
        public HeatGroup CurrentHeat
        {
            get { return _CurrentHeat; }
            set
            {
                if (SetProperty(ref _CurrentHeat, value))
                    CurrentHeatChanged?.Invoke(value);
            }
        }
        private HeatGroup _CurrentHeat;

        private Timer InfoTimer;

        public int InfoTimeDuration { get; set; }

        private int _infoTimeMinimalDuration;
        /// <summary>
        /// Keeps the seconds value and its TimeSpan in step; TimeReceiver_RunningTime compares
        /// against the TimeSpan, and a value of zero or less turns off hiding on running times.
        /// </summary>
        public int InfoTimeMinimalDuration
        {
            get => _infoTimeMinimalDuration;
            set
            {
                _infoTimeMinimalDuration = value;
                InfoTimeMinimalDurationTimeSpan =  TimeSpan.FromSeconds(InfoTimeMinimalDuration);
            }
        }
        protected TimeSpan InfoTimeMinimalDurationTimeSpan { get; set; }

        /// <summary>
        /// Moment the current infos were shown, or null when none are shown; read by the
        /// running-time and correction handlers.
        /// </summary>
        protected DateTime? InfosOnTimeStamp;

        /// <summary>
        /// Starts in pre-start with a reset time and wind, no secondary time, no shown infos and a
        /// minimal info duration of 3 seconds.
        /// </summary>
        public LiveTimingHandler()
        {
            this.InfoTimeDuration = -1;
            this.InfoTimeMinimalDuration = 3;

            // One-shot timer because AutoReset is false; its elapse hides the infos, and a reset
            // stops it.
            this.InfoTimer = new Timer();
            this.InfoTimer.AutoReset = false;
            this.InfoTimer.Elapsed += InfoTimer_Elapsed;

            CurrentTime = new LivetimeData() { IsReset = true };
            CurrentSecondaryTime = null;
            CurrentWind = new LivewindData() { IsReset = true };
            IsFinished = false;
            IsRunning = false;
            IsPreStart = true;
            InfosOnTimeStamp = null;
        }

        // TimeReceiver
        public LiveTimingHandler(LiveTimingReceiver receiver)
            : this()
        {
            ConnectTimingReceiver(receiver);
        }

        /// <summary>
        /// The same receiver object serves as both time source and wind source.
        /// </summary>
        public void ConnectTimingReceiver(LiveTimingReceiver receiver)
        {
            this.ConnectTimeReceiver(receiver);
            this.ConnectWindReceiver(receiver);
        }

        /// <summary>
        /// Only stamps the time; hiding happens later through the running-time check, a correction,
        /// a reset or the timer.
        /// </summary>
        private void StartInfoTimer()
        {
            this.InfosOnTimeStamp = DateTime.Now;
        }

        private void InfoTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            HideInfos();
        }

        private void HideInfos()
        {
            this.InfosOnTimeStamp = null;
            HideInfo?.Invoke();
        }

        public event Action HideInfo;

        public ILiveTimeReceiver TimeReceiver;
        /// <summary>
        /// Stores the receiver even when it is null, so passing null clears TimeReceiver without
        /// subscribing anything. Handlers stay attached to an earlier receiver until
        /// DisconnectTimeReceiver is called with that receiver.
        /// </summary>
        public void ConnectTimeReceiver(ILiveTimeReceiver receiver)
        {
            this.TimeReceiver = receiver;
            if (this.TimeReceiver == null)
                return;
            this.TimeReceiver.Reset += TimeReceiver_ResetTime;
            this.TimeReceiver.RunningTime += TimeReceiver_RunningTime;
            this.TimeReceiver.SecondaryRunningTime += TimeReceiver_SecondaryRunningTime;
            this.TimeReceiver.IntermediateTime += TimeReceiver_IntermediateTime;
            this.TimeReceiver.FinishTime += TimeReceiver_StopTime;
            this.TimeReceiver.CorrectionTime += TimeReceiver_CorrectionTime;
            this.TimeReceiver.RoundKM += TimeReceiver_RoundKM;
            this.TimeReceiver.HeatID += TimeReceiver_HeatID;
            this.TimeReceiver.LapsToGo += TimeReceiver_LapsToGo;
        }

        /// <summary>
        /// Needs the same instance that was connected; the TimeReceiver field is left as it is.
        /// </summary>
        public void DisconnectTimeReceiver(ILiveTimeReceiver receiver)
        {
            if (receiver == null)
                return;
            receiver.Reset -= TimeReceiver_ResetTime;
            receiver.RunningTime -= TimeReceiver_RunningTime;
            receiver.SecondaryRunningTime -= TimeReceiver_SecondaryRunningTime;
            receiver.IntermediateTime -= TimeReceiver_IntermediateTime;
            receiver.FinishTime -= TimeReceiver_StopTime;
            receiver.CorrectionTime -= TimeReceiver_CorrectionTime;
            receiver.RoundKM -= TimeReceiver_RoundKM;
            receiver.HeatID -= TimeReceiver_HeatID;
            receiver.LapsToGo -= TimeReceiver_LapsToGo;
        }

        /// <summary>
        /// Here and in the other handlers, events are raised before the Current properties change,
        /// so subscribers still read the previous values from this object.
        /// </summary>
        void TimeReceiver_RoundKM(LivetimeData round, LivetimeData km)
        {
            this.RoundKM?.Invoke(round, km);
            this.StartInfoTimer();
            this.CurrentKM = km;
            this.CurrentRound = round;
        }

        void TimeReceiver_LapsToGo(int lapsToGo)
        {
            this.LapsToGo?.Invoke(lapsToGo);
            this.StartInfoTimer();
            this.CurrentLapsToGo = lapsToGo;
        }

        /// <summary>
        /// Ends the run: from now on TimeReceiver_RunningTime drops every running time until a
        /// reset, so the finish time stays in CurrentTime.
        /// </summary>
        void TimeReceiver_StopTime(LivetimeData ltd)
        {
            IsFinished = true;
            IsRunning = false;
            IsPreStart = false;
            this.FinishTime?.Invoke(ltd);
            this.Time?.Invoke(ltd);
            this.CurrentTime = ltd;
        }

        /// <summary>
        /// Works like a finish, but also hides any shown infos at once, whatever the minimal
        /// duration.
        /// </summary>
        void TimeReceiver_CorrectionTime(LivetimeData ltd)
        {
            IsFinished = true;
            IsRunning = false;
            IsPreStart = false;
            this.CorrectionTime?.Invoke(ltd);
            this.Time?.Invoke(ltd);
            this.CurrentTime = ltd;
            if (this.InfosOnTimeStamp != null)
                this.HideInfos();
        }

        void TimeReceiver_IntermediateTime(LivetimeData ltd, string name)
        {
            this.IntermediateTime?.Invoke(ltd, name);
            this.Time?.Invoke(ltd);
            this.StartInfoTimer();
            this.CurrentTime = ltd;
            this.CurrentIntermediateName = name;
        }

        /// <summary>
        /// Example with the default minimal duration of 3 seconds: an intermediate stamped at 10.0
        /// s stays shown through running packets at 11 s and 12 s. The packet at 13.0 s finds a
        /// difference of 3 s, which is not below the limit, and hides it.
        /// </summary>
        void TimeReceiver_RunningTime(LivetimeData ltd)
        {
            if (IsFinished == false)
            {
                IsRunning = true;
                IsPreStart = false;
                this.RunningTime?.Invoke(ltd);
                this.Time?.Invoke(ltd);

                if (this.InfosOnTimeStamp != null && InfoTimeMinimalDuration > 0)
                    if (DateTime.Now - this.InfosOnTimeStamp >= this.InfoTimeMinimalDurationTimeSpan)
                        HideInfos();
                CurrentTime = ltd;
            }
        }

        /// <summary>
        /// Secondary times leave the phase flags and infos alone, but still go out through the
        /// shared Time event.
        /// </summary>
        private void TimeReceiver_SecondaryRunningTime(LivetimeData ltd)
        {
            this.SecondaryRunningTime?.Invoke(ltd);
            this.Time?.Invoke(ltd);

            CurrentSecondaryTime = ltd;
        }

        /// <summary>
        /// The heat is resolved only when the id is not null, the application is an IDatabaseHost,
        /// and the current competition's serie has an ObservableList of heat groups that holds that
        /// ObjId. Any other case sets CurrentHeat to null. Heat is raised after CurrentHeat is set,
        /// unlike the other events.
        /// </summary>
        void TimeReceiver_HeatID(Guid? heatGuid)
        {
            this.HeatID?.Invoke(heatGuid);
            this.CurrentHeatID = heatGuid;
            if (heatGuid != null && (Application.Current is IDatabaseHost) &&
                (Application.Current as IDatabaseHost).CurrentCompetition?.Serie?.HeatGroups is ObservableList<HeatGroup> heats &&
                    heats?.FirstOrDefault(hg => hg.ObjId == heatGuid) is HeatGroup hgr)
                CurrentHeat = hgr;
            else
                CurrentHeat = null;
            this.Heat?.Invoke(CurrentHeat);
        }

        /// <summary>
        /// Runs the same path as a received reset, so Reset and Time subscribers are notified too.
        /// </summary>
        public void ResetTimeLocally()
        {
            this.TimeReceiver_ResetTime(new LivetimeData() { IsReset = true });
        }

        /// <summary>
        /// Clears all per-run state, stops the info timer and replaces the wind with a reset value;
        /// CurrentHeatID and CurrentHeat are kept across resets.
        /// </summary>
        void TimeReceiver_ResetTime(LivetimeData ltd)
        {
            this.Reset?.Invoke(ltd);
            this.Time?.Invoke(ltd);
            IsFinished = false;
            IsRunning = false;
            IsPreStart = true;
            this.InfosOnTimeStamp = null;
            this.InfoTimer.Stop();
            CurrentTime = ltd;
            CurrentSecondaryTime = null;
            CurrentKM = null;
            CurrentRound = null;
            CurrentIntermediateName = null;
            CurrentLapsToGo = 0;
            CurrentWind = new LivewindData() { IsReset = true };
        }

        public event Action<LivetimeData> Reset;
        public event Action<LivetimeData> RunningTime;
        public event Action<LivetimeData> SecondaryRunningTime;
        public event Action<LivetimeData, string> IntermediateTime;
        public event Action<LivetimeData, LivetimeData> RoundKM;
        public event Action<LivetimeData> FinishTime;
        public event Action<LivetimeData> CorrectionTime;
        public event Action<LivetimeData> Time;
        public event Action<int> LapsToGo;
        public event Action<Guid?> HeatID;
        public event Action<HeatGroup> Heat;
        public event Action<HeatGroup> CurrentHeatChanged;

        #region "Wind"
        public ILiveWindReceiver WindReceiver;
        public void ConnectWindReceiver(ILiveWindReceiver receiver)
        {
            this.WindReceiver = receiver;
            if (this.WindReceiver == null)
                return;
            this.WindReceiver.Wind += WindReceiver_Wind;
        }

        public void DisconnectWindReceiver(ILiveWindReceiver receiver)
        {
            if (receiver == null)
                return;
            receiver.Wind -= WindReceiver_Wind;
        }

        /// <summary>
        /// Each wind value puts a new LivewindData in CurrentWind instead of changing the old one.
        /// </summary>
        private void WindReceiver_Wind(decimal value)
        {
            this.Wind?.Invoke(value);
            this.CurrentWind = new LivewindData() { Wind = value };
        }

        public event Action<decimal> Wind;
        #endregion "Wind"
    }
}
