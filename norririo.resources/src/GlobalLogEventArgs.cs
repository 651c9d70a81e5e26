using System;

namespace norririo.resources
{
	/// <summary>
	/// This argument type holds details on a processed General Log Event
	/// </summary>
	public class GlobalLogEventArgs : EventArgs
	{
		/// <summary>
		/// Sender is the log source passed to NotifyGlobalLog, not the object that raises the
		/// event.
		/// </summary>
		public GlobalLogEventArgs(object sender, string message, GlobalLogLevel level)
		{
			Sender = sender;
			Message = message;
			Level = level;
			// Local time taken when the args are built, not when a handler runs.
			LogTime = DateTime.Now;
		}

		/// <summary>
		/// Gets the object we have recieved the changed value from
		/// </summary>
		public virtual object Sender { get; private set; }
		/// <summary>
		/// Gets the message of the log event
		/// </summary>
		public virtual string Message { get; }
		/// <summary>
		/// Gets the type of log event
		/// </summary>
		public virtual GlobalLogLevel Level { get; }

		/// <summary>
		/// Gets the time when the log event is fired
		/// </summary>
		public virtual DateTime LogTime { get; private set; }

		public override string ToString()
			=> $"{Level.ToString()}: {Message}";
	}
}
