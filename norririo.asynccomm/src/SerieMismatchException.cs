/*
 * Declares an exception that carries only a message and an optional inner exception, using the
 * standard set of constructors.
 */
using System;
using System.Runtime.Serialization;

namespace norririo.asynccomm
{
    [Serializable]
    public class SerieMismatchException : Exception
    {
        public SerieMismatchException()
        {
        }

        public SerieMismatchException(string message) : base(message)
        {
        }

        public SerieMismatchException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; the class adds no fields of its own to
        /// restore.
        /// </summary>
        protected SerieMismatchException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
