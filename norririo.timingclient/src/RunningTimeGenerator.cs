/*
 * Produces a running time that advances in fixed steps of 100 from a starting offset and reports
 * each step through Tick. A 10 ms timer polls a stopwatch. Whenever the stopwatch passes the next
 * due span, the span and the running value both move forward one step. Start aligns the first step
 * to the offset's remainder below 100, and Stop clears all state to a reset value without raising
 * Tick.
 */
using System;
using System.Timers;
using System.Diagnostics;

using norririo.competition.ExternalDevices.Livetime;

namespace norririo.timingclient
{
    public class RunningTimeGenerator
    {
        private Timer _tickTimer;
        private Stopwatch _stopwatch;

        private TimeSpan _nextTickSpan;
        private TimeSpan _tickIncrementSpan;

        private double _timeInkrement;

        private double _offsetTimeValue;
        private double _runningTimeValue;

        public LivetimeData OffsetTime { get; private set; }
        public LivetimeData RunningTime { get; private set; }

        public bool IsRunning { get; private set; }

        public event Action<LivetimeData> Tick;

        public RunningTimeGenerator()
        {
            _stopwatch = new Stopwatch();
            
            _tickIncrementSpan = TimeSpan.FromMilliseconds(100);

            // Polls every 10 ms, and its Elapsed handler runs on a thread-pool thread, so a Tick
            // raised from there is not on the thread that called Start.
            _tickTimer = new Timer(10);
            _tickTimer.Elapsed += TickTimer_Elapsed;

            _timeInkrement = 100;

            this.GenerateRunningTime();
        }

        private void TickTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Adds at most one step per poll, so if the handler falls several spans behind it
            // catches up by one step every 10 ms.
            if (_stopwatch.Elapsed >= _nextTickSpan)
            {
                _nextTickSpan += _tickIncrementSpan;
                
                _runningTimeValue += _timeInkrement;

                this.GenerateRunningTime();

                this.Tick?.Invoke(this.RunningTime);
            }
        }

        private void GenerateRunningTime()
        {
            LivetimeData running = LivetimeData.FromValue(_runningTimeValue);
            
            running.IsRunning = true;

            this.RunningTime = running;
        }

        public void Start(LivetimeData offset)
        {
            _tickTimer.Stop();

            if (offset == null)
                offset = new LivetimeData();

            // With Milliseconds 1234, calcTime is 34 and fillTime is 66. The first step then falls
            // about 66 ms after start and raises the running value from offset minus 34 by 100.
            int calcTime = offset.Milliseconds % 100;
            int fillTime = 100 - calcTime;

            _stopwatch.Reset();
            _stopwatch.Start();

            _nextTickSpan = (fillTime > 0) ? TimeSpan.FromMilliseconds(fillTime) : _tickIncrementSpan;

            this.OffsetTime = offset;

            _offsetTimeValue = this.OffsetTime.ToFullPrecisionValue();

            _runningTimeValue = _offsetTimeValue - calcTime; // running time gets incremented, so start lower

            this.GenerateRunningTime();

            _tickTimer.Start();
            this.IsRunning = true;

            this.Tick?.Invoke(this.RunningTime);
        }

        public void Stop()
        {
            _tickTimer.Stop();

            _stopwatch.Reset();
            
            this.IsRunning = false;

            _runningTimeValue = 0;
            this.RunningTime = new LivetimeData { IsReset = true };

            _offsetTimeValue = 0;
            this.OffsetTime = new LivetimeData();
        }
    }
}
