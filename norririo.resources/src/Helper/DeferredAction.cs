/*
 * Runs an action on the WPF application dispatcher after a delay. Each Defer call restarts the
 * countdown, so only the last scheduled run fires.
 */
using System;
using System.Threading;
using System.Windows;

namespace norririo.resources.Helper
{
    public class DeferredAction : IDisposable
    {
        public static readonly TimeSpan NoDelay = TimeSpan.Zero;

        private Timer timer;

        private DeferredAction(Action action)
        {
            // The timer starts disarmed. When it fires on a thread-pool thread, Invoke runs the
            // action synchronously on the dispatcher, so Application.Current must exist at that
            // moment.
            timer = new Timer(a => Application.Current.Dispatcher.Invoke(action));
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        public static DeferredAction Create(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            return new DeferredAction(action);
        }

        public void Defer(TimeSpan delay)
        {
            // The -1 ms period makes the timer one-shot, and NoDelay fires it right away. Defer
            // needs the timer, so it cannot be called after Dispose.
            timer.Change(delay, TimeSpan.FromMilliseconds(-1));
        }
    }
}
