/*
 * Records an exception together with an info text, an owner and a creation time, and formats them
 * as one line. ExceptionHelper joins the messages of an exception and all of its inner exceptions.
 */
using System;
using System.Linq;
using System.Text;

namespace norririo.resources
{
	public class NorririoExcecption
	{
		public NorririoExcecption()
		{
			this.TimeStamp = DateTime.Now;
		}

		public NorririoExcecption(Exception baseexception, string info, object owner)
		{
			this.BaseException = baseexception;
			this.Info = info;
			this.Owner = owner;

			this.TimeStamp = DateTime.Now;
		}

		public Exception BaseException { get; set; }

		public string Info { get; set; }

		public object Owner { get; set; }

		public DateTime TimeStamp { get; set; }

		/// <summary>
		/// One static StringBuilder shared by every instance and reused on each ToString call.
		/// </summary>
		static StringBuilder builder = new StringBuilder();

		/// <summary>
		/// Produces "TimeStamp: Owner - Info: BaseException"; a null part appends nothing, leaving
		/// its separators in place.
		/// </summary>
		public override string ToString()
		{
			builder.Clear();

			builder.Append(this.TimeStamp);
			builder.Append(": ");

			builder.Append(this.Owner);
			builder.Append(" - ");

			builder.Append(this.Info);
			builder.Append(": ");
			builder.Append(this.BaseException);

			return builder.ToString();
		}
	}

	public static class ExceptionHelper
	{
		/// <summary>
		/// Walks from the outer exception to the innermost, skipping empty messages, so "A" with
		/// inner "B" gives "A B"; a null argument throws ArgumentNullException.
		/// </summary>
		public static string GetAllMessages(this Exception ex)
		{
			if (ex == null)
				throw new ArgumentNullException("ex");

			var stringBuilder = new StringBuilder();

			while (ex != null)
			{
				if (!string.IsNullOrEmpty(ex.Message))
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(" ");
					}
					stringBuilder.Append(ex.Message);
				}
				ex = ex.InnerException;
			}

			return stringBuilder.ToString();
		}
	}
}
