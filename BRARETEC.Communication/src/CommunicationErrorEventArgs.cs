using System;

namespace BRARETEC.Communication
{
    public class CommunicationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the error exception.
        /// </summary>
        /// <value>
        /// The error exception.
        /// </value>
        public Exception Exception { get; set; }

        /// <summary>
        /// Gets or sets the error sender.
        /// </summary>
        /// <value>
        /// The error sender.
        /// </value>
        public object Sender { get; set; }

        /// <summary>
        /// Gets or sets the error info.
        /// </summary>
        /// <value>
        /// The error info.
        /// </value>
        public string Info { get; set; }

        /// <summary>
        /// Trim only strips the trailing space, so without an exception the colon stays: Info
        /// "timeout" gives "timeout:", and a null Info gives ":".
        /// </summary>
        public string InfoWithException { get { return (Info + ": " + (Exception?.ToString() ?? "")).Trim(); } }

        public override string ToString()
        {
            // A null Sender still leaves the separator, so the text then starts with ": ".
            return (Sender?.ToString() ?? "") + ": " + InfoWithException;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationErrorEventArgs"/> class.
        /// </summary>
        /// <param name="sender">The error causing sender.</param>
        /// <param name="info">The error info text.</param>
        /// <param name="ex">The causing exception.</param>
        public CommunicationErrorEventArgs(object sender, string info, Exception ex = null)
        {
            // All three values are stored as given; null is accepted for each.
            Sender = sender;
            Info = info;
            Exception = ex;
        }
    }
}
