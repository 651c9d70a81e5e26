/*
 * Adapts a WPF Dispatcher to the IDispatch interface by forwarding the thread-access check and
 * synchronous invocation to the wrapped dispatcher.
 */
using System;
using System.Windows.Threading;

namespace norririo.UI
{
    public class WpfDispatch : norririo.interop.IDispatch
    {

        private readonly Dispatcher _dispatcher;

        // Constructor
        public WpfDispatch(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        // Interface implementation
        public bool CheckAccess()
        {
            return _dispatcher.CheckAccess();
        }

        public void Invoke(Action action)
        {
            // Blocks the caller until the action has run on the dispatcher's thread.
            _dispatcher.Invoke(action);
        }
    }
}
