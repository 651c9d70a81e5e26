/*
 * Stores a log message stamped with local creation time and renders it as "time: message" text.
 */
using System;

namespace vMixConnector
{
	public class MessageLogEntry
	{
		public string MessageText { get; set; }
		public DateTime Timestamp { get; set; }

		public MessageLogEntry(string messageText)
		{
			Timestamp = DateTime.Now;
			MessageText = messageText;
		}

		/// <summary>
		/// Shows time of day to ten-thousandths of a second, without the date.
		/// </summary>
		public string TimestampFormatted => Timestamp.ToString("HH:mm:ss.ffff");
		public override string ToString()
		{
			return TimestampFormatted + ": " + MessageText;
		}
	}
}
