/*
 * Holds a named date range and formats it for display as the name followed by both dates in
 * year-month-day form.
 */
using System;

namespace norririo.UI.BradaTroConnection
{
    public class SeasonSelector
    {
        public string                           Name        { get; set; }
        public DateTime                         From        { get; set; }
        public DateTime                         To          { get; set; }

        public override string ToString()
        {
            return Name + " [" + From.ToString("yyyy-MM-dd") + " / " + To.ToString("yyyy-MM-dd") + "]";
        }
    }
}
