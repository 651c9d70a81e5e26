/*
 * Internal serializable exception type in namespace b, with message, inner-exception and
 * deserialization constructors.
 */
using System.Runtime.Serialization;

namespace b
{
	[System.Serializable]
	internal class Exception : System.Exception
	{
		protected Exception(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public Exception(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

		public Exception(string message)
			: base(message)
		{
		}
	}
}
