using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace norririo.resources
{
	/// <summary>
	/// Delays an action on a dispatcher, either debounced or throttled. All three methods share one
	/// timer, so a call to any of them cancels an action that another one left pending.
	/// </summary>
	public class DebounceDispatcher
	{
		private DispatcherTimer timer;
		/// <summary>
		/// Starts a year in the past so the first Throttle call runs with its full interval.
		/// </summary>
		private DateTime timerStarted { get; set; } = DateTime.UtcNow.AddYears(-1);

		/// <summary>
		/// Debounce an event by resetting the event timeout every time the event is 
		/// triggered until the timeout elapses.
		/// </summary>
		/// <param name="interval">Timeout interval</param>
		/// <param name="action">Action<object> to fire when debounced event fires</param>
		/// <param name="param">optional parameter</param>
		/// <param name="priority">optional priority for the dispatcher</param>
		/// <param name="disp">optional dispatcher. If not passed or null CurrentDispatcher is used.</param>
		public void Debounce(int interval, Action<object> action, object param = null, DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
		{
			// Every call drops the pending timer, so only the last call's action and param run,
			// interval ms after that call.
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}

			if (disp == null)
			{ disp = Dispatcher.CurrentDispatcher; }

			timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
			{
				// Returns if the tick arrives after the timer has already been cleared.
				if (timer == null)
				{ return; }

				timer?.Stop();
				timer = null;
				action.Invoke(param);
			}, disp);
			timer.Start();
		}

		/// <summary>
		/// This method throttles an event by allowing an event to fire no
		/// faster than the given timeout interval. The first event fires
		/// and then waits for the timeout to elapse before the next event 
		/// is allowed to fire
		/// </summary>
		/// <param name="interval">Timeout in milliseconds</param>
		/// <param name="action">the action to fire when timeout fires</param>
		/// <param name="param">optional parameter</param>
		/// <param name="priority">optional priority for the dispatcher</param>
		/// <param name="disp">optional dispatcher. If not passed or null CurrentDispatcher is used.</param>
		public void Throttle(int interval, Action<object> action, object param = null,
			DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
		{
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}

			if (disp == null)
				disp = Dispatcher.CurrentDispatcher;

			DateTime now = DateTime.UtcNow;
			// Shortens the delay by the time since the previous call. For example, with interval
			// 500 and a previous call 200 ms ago, the timer fires in 300 ms. The earlier pending
			// action is still replaced.
			if (now.Subtract(timerStarted).TotalMilliseconds < interval)
			{
				// adjust the timeout to that few milliseconds that have elapsed
				interval -= (int)now.Subtract(timerStarted).TotalMilliseconds;
			}

			timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
			{
				if (timer == null)
				{ return; }

				timer?.Stop();
				timer = null;
				action.Invoke(param);
			}, disp);
			timer.Start();
			// Records when the call was made, not when the action fires.
			timerStarted = now;
		}

		/// <summary>
		/// Same timing as Throttle. The returned task completes once the timer is scheduled, not
		/// when the action runs.
		/// </summary>
		public async Task ThrottleAsync(int interval, Func<object, Task> action, object param = null,
					DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
		{
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}

			if (disp == null)
			{ disp = Dispatcher.CurrentDispatcher; }

			DateTime now = DateTime.UtcNow;
			if (now.Subtract(timerStarted).TotalMilliseconds < interval)
			{
				// adjust the timeout to that few milliseconds that have elapsed
				interval -= (int)now.Subtract(timerStarted).TotalMilliseconds;
			}

			timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, async (s, e) =>
			{
				if (timer == null)
				{ return; }

				timer?.Stop();
				timer = null;
				await action.Invoke(param);
			}, disp);
			timer.Start();
			timerStarted = now;
		}

	}
}
