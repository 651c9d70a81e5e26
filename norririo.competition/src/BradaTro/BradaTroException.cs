using System;

namespace norririo.competition.BradaTro
{
	/// <summary>
	/// Raised for BradaTro failures; it carries only a message, with no inner exception.
	/// </summary>
	public class BradaTroException : Exception
	{
		public BradaTroException(string message)
			: base(message)
		{
		}
	}
}
