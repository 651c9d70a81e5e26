using System;

namespace norririo.resources.Exceptions
{
    /// <summary>
    /// The exception type raised for BradaTro errors, which carries only a message.
    /// </summary>
    public class BradaTroException : Exception
    {
        public BradaTroException(string message) : base(message)
        {
        }
    }
}
