/*
 * Lets code written against ISynchronizeInvoke run delegates on the thread of a WPF Dispatcher.
 * InvokeRequired asks the dispatcher whether the caller is on its thread. Invoke runs the delegate
 * there and waits for it. BeginInvoke queues it and wraps the DispatcherOperation, so EndInvoke
 * can later wait on that same operation and return its result.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Threading;

namespace norririo.resources
{
    /// <summary>
    /// ISynchronizeInvoke over a WPF Dispatcher, for the classes that marshal their calls and
    /// events through an ISynchronizeInvoke (database, printing, network client).
    /// </summary>
    public class DispatcherISynchronizeInvoke : ISynchronizeInvoke
    {
        private readonly Dispatcher dispatcher;

        public DispatcherISynchronizeInvoke(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public bool InvokeRequired
        {
            get { return !dispatcher.CheckAccess(); }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // A null args becomes an empty array, so the delegate is queued with no arguments; the
            // operation is wrapped so EndInvoke can reach it again.
            return new DispatcherAsyncResult(dispatcher.BeginInvoke(method, args ?? new object[0]));
        }

        public object EndInvoke(IAsyncResult result)
        {
            // Only results from this class's BeginInvoke pass this cast; any other IAsyncResult
            // throws InvalidCastException.
            var operation = ((DispatcherAsyncResult)result).Operation;
            operation.Wait();
            return operation.Result;
        }

        public object Invoke(Delegate method, object[] args)
        {
            return dispatcher.Invoke(method, args ?? new object[0]);
        }

        private class DispatcherAsyncResult : IAsyncResult
        {
            public DispatcherAsyncResult(DispatcherOperation operation)
            {
                Operation = operation;
            }

            public DispatcherOperation Operation { get; }

            public bool IsCompleted
            {
                // An aborted operation also counts as completed, so pollers stop waiting for a
                // delegate that will never run.
                get { return Operation.Status == DispatcherOperationStatus.Completed || Operation.Status == DispatcherOperationStatus.Aborted; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return ((IAsyncResult)Operation.Task).AsyncWaitHandle; }
            }

            public object AsyncState
            {
                get { return null; }
            }

            public bool CompletedSynchronously
            {
                // Always false, because BeginInvoke only queues the delegate.
                get { return false; }
            }
        }
    }
}
