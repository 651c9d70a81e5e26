/*
 * Parses a wind reading for a race into a decimal value. On receipt, it stores that value on the
 * connection's current heat result, if there is one. When live wind is enabled, it also forwards
 * the value as livedata marked as not running.
 */
using System.Collections.Generic;
using BRARETEC;
using norririo.competition.ExternalDevices.Livewind;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// wind results
    /// </summary>
    public class Wind : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public string WindMS { get; set; }

        /// <summary>
        /// Everything except digits, points, commas and signs is removed. For example, "+1,2 m/s"
        /// becomes "+1,2".
        /// </summary>
        readonly System.Text.RegularExpressions.Regex numericRegex = new System.Text.RegularExpressions.Regex("[^0-9.,+-]");
        public decimal? WindValue { get; set; }


        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            if (splittedMessage.Length < 6)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            // Six parts are required; a shorter frame leaves WindMS null, and the regex is never
            // reached.
            WindMS = splittedMessage[5];

            string windStr = numericRegex.Replace( WindMS, "");

            // A comma becomes a point so the invariant parse reads "+1,2" as 1.2. Empty or
            // unparsable text leaves WindValue null.
            windStr = windStr.Replace(",", ".");
            if (!string.IsNullOrWhiteSpace(windStr) && decimal.TryParse(windStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal wind))
            {
                WindValue = wind;
            }
            else
            {
                WindValue = null;
            }
        }

        /// <summary>
        /// Does nothing without a connection. A null WindValue is still passed on, clearing any
        /// wind held on the heat result.
        /// </summary>
        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            if (stgld == null)
            {
                return;
            }

            if (stgld.HeatResult != null)
            {
                stgld.HeatResult.Wind = WindValue;
            }

            if (stgld.UseLiveWind) // LiveWind from TournamentServer
            {
                // IsRunning is set to false for every wind reading forwarded from this message.
                LivewindData lwd = new LivewindData()
                {
                    Wind = WindValue,
                    IsRunning = false
                };
                stgld.HandleLiveData(lwd);
            }
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(Wind), new List<string> { RaceId, WindMS });
        }
    }
}
