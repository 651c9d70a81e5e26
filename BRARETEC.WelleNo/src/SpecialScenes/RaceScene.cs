using System.Collections.Generic;

namespace BRARETEC.WelleNo.SpecialScenes
{
    /// <summary>
    /// partial scene to serve as base for race scenes
    /// with methods to set a time and start or stop the time.
    /// </summary>
    public abstract class RaceScene : Scene
    {
        protected List<string> Actions;
        /// <summary>
        /// No constructor here creates TmrRuntime; a derived class must assign it before calling
        /// PauseTime.
        /// </summary>
        protected System.Timers.Timer TmrRuntime;

        protected const string Wait = "zone";

        public RaceScene(GStudio gstudio, string name)
              : base(gstudio, name)
        {
            Actions = new List<string>();
        }

        public virtual void Activate()
        {
            Draw();
        }

        public virtual void Deactivate()
        {
            Hide();
        }

        public void SetTime(float timeSeconds)
        {
            // Each time method does nothing on an Empty scene, so it is safe to call before the
            // scene is drawn.
            if (State == SceneState.Empty) return;
            Begin();
            // Mode 0 is set both before and after Time, so the timer stays stopped at the new
            // value.
            Set("text_time", "Mode", 0);
            Set("text_time", "Time", timeSeconds);
            Set("text_time", "Mode", 0);
            End();
        }

        public void StartTime(float time)
        {
            if (State == SceneState.Empty) return;
            Begin();
            Set("text_time", "Mode", 0);
            Set("text_time", "Time", time);
            // Time is written while Mode is 0, and only then does Mode 1 start counting from it.
            Set("text_time", "Mode", 1);
            End();
        }

        /// <summary>
        /// starts the race time from its current value
        /// based on a command, not the default start time.
        /// E.g. to transition from a flying start to a start from zero
        /// </summary>
        public void StartTimeFromCurrent()
        {
            if (State == SceneState.Empty) return;
            // There is no Begin/End pair here, so only Mode is changed and the current time keeps
            // running.
            Set("text_time", "Mode", 1);
        }

        public void PauseTime(float time, int runAgain)
        {
            if (State == SceneState.Empty) return;

            Begin();
            Set("text_time", "Mode", 2);
            Set("text_time", "Time", time);
            End();

            // runAgain is an interval in milliseconds; Stop then Start restarts the countdown, for
            // example 3000 gives a 3 s pause.
            TmrRuntime.Interval = runAgain;
            TmrRuntime.Stop();
            TmrRuntime.Start();
        }

        public void StopTime(float time)
        {
            if (State == SceneState.Empty) return;
            Begin();
            Set("text_time", "Mode", 0);
            Set("text_time", "Time", time);
            End();
        }

        /// <summary>
        /// override this method to update for each new value
        /// </summary>
        public virtual void Update(bool waitAfterwards)
        {

        }
    }
}
