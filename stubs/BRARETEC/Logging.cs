// Stands in for the maker's framework library (BRARETEC, formerly YG/Garvotix/Blenet): logging and exception reporting.
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace BRARETEC.Logging
{
    public enum LogLevel
    {
        Trace,
        Verbose,
        Debug,
        Info,
        Information = Info,
        Message,
        Warning,
        Error
    }

    public delegate void LogDelegate(DateTime timestamp, LogLevel level, string info);

    /// <summary>An object that reports log lines (a log view subscribes to any source).</summary>
    public interface ILogSource
    {
        event LogDelegate Log;
    }
}

namespace BRARETEC.Core.Logging
{
    using BRARETEC.Logging;

    public static class LogHelper
    {
        /// <summary>Raises a log event, on the thread of the sync object when one is given and needs it.</summary>
        public static void SignalLog(LogDelegate log, ISynchronizeInvoke sync, LogLevel level, string message)
        {
            if (log == null)
                return;
            if (sync != null && sync.InvokeRequired)
            {
                sync.BeginInvoke(log, new object[] { DateTime.Now, level, message });
                return;
            }
            log(DateTime.Now, level, message);
        }
    }
}

namespace BRARETEC.Exceptions
{
    /// <summary>A handled exception as reported through ExceptionHandler.Exceptions.</summary>
    public class HandledException : System.Exception
    {
        public HandledException(System.Exception inner, string info, object sender) : base(info, inner)
        {
            TimeStamp = DateTime.Now;
            Info = info + (inner != null ? ": " + inner.Message : string.Empty);
            Sender = sender;
        }

        public DateTime TimeStamp { get; }

        public string Info { get; }

        public object Sender { get; }
    }

    /// <summary>
    /// Central place for caught exceptions: writes them to the trace and raises Exceptions; never rethrows.
    /// </summary>
    public static class ExceptionHandler
    {
        public static event Action<HandledException> Exceptions;

        public static void HandleException(System.Exception exception, string info, object sender = null)
        {
            var handled = new HandledException(exception, info, sender);
            Trace.WriteLine(handled.TimeStamp.ToString("HH:mm:ss.fff") + " " + handled.Info + (sender != null ? " [" + sender.GetType().Name + "]" : string.Empty));
            try
            {
                Exceptions?.Invoke(handled);
            }
            catch (System.Exception)
            {
                // a failing listener must not turn a handled exception into an unhandled one
            }
        }
    }
}
