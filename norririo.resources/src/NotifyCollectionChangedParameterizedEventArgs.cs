using System;
using System.Collections.Specialized;

namespace norririo.resources
{
    /// <summary>
    /// A collection change together with a parameter the sender adds.
    /// </summary>
    public class NotifyCollectionChangedParameterizedEventArgs : EventArgs
    {
        public NotifyCollectionChangedParameterizedEventArgs(NotifyCollectionChangedEventArgs args, object parameter)
        {
            Args = args;
            Parameter = parameter;
        }

        public NotifyCollectionChangedEventArgs Args { get; }
        public object Parameter { get; }
    }
}
