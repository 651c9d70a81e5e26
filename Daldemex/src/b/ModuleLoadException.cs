/*
 * Internal serializable exception for a module that failed to load, with message, inner-exception
 * and deserialization constructors.
 */
using System.Runtime.Serialization;

namespace b
{
	[System.Serializable]
	internal class ModuleLoadException : System.Exception
	{
		/// <summary>
		/// Fixed message text for a further exception raised after the first load failure.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}

	}
}
