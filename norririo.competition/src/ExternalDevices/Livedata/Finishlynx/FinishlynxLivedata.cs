/*
 * Reads FinishLynx output in a fixed-column ASCII layout and turns it into wind readings, running
 * times and finished heat lists. Separator is byte 0x04, and each frame reaches DoProcessProtocol,
 * which aligns it on the 0x01 start byte and switches on the two type letters after it. WL and
 * TR/TS frames return a result at once. LH starts a list by clearing SingleResultCache and setting
 * the heat wind. Each LR row updates the cache through SearchOrCreateSingleResult, and LE copies
 * the cache into HeatResult and returns it, so rows reach callers only once LE arrives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.Livewind;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;


namespace norririo.competition.ExternalDevices.Livedata.Finishlynx
{
    [Serializable]
    [ExternalHardware(DisplayName = "FinishLynx Livedata (V1 - LEGACY)", Version = "1.0", ShowInManager = true)]
    public class FinishlynxLivedata : SerialLivedataDevice
    {
        /// <summary>
        /// Removes everything except digits, signs, commas and periods; e.g. " +0,8m" becomes
        /// "+0,8".
        /// </summary>
        private readonly Regex numericRegex = new Regex(@"[^0-9.,+-]");

        private readonly Regex dataregex = new Regex("O{1}.*D{1}(\\d*).*T([0-9.:]+)\\D*");
        /// <summary>
        /// Captures optional hours and minutes (each with its colon), seconds with their period,
        /// and one to three fraction digits.
        /// </summary>
        private readonly Regex LiveTimeRegex = new Regex(@"(\d+:)?(\d+:)?(\d{1,2}\.)(\d{1,3})");
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }
        /// <summary>
        /// Copied onto each new entry and onto the heat at LE. Reaction times are parsed whenever a
        /// row holds one, whatever this flag says.
        /// </summary>
        public bool SendsReactionTimes { get; set; }
        /// <summary>
        /// Entries of the list being received, filled between LH and LE. The list lives across
        /// frames, so the frames of one list must arrive in order.
        /// </summary>
        private List<FotofinishSingleResult> SingleResultCache;

        /// <summary>
        /// Defaults are a TCP client on port 2020 and 9600-8-N-1 serial. The Code_ lists hold
        /// German and English status abbreviations and are matched as substrings.
        /// </summary>
        public FinishlynxLivedata()
        {
            Name = "FinishLynx Livedata (V1 - LEGACY)";
            GivenName = "FinishLynx Livedata";
            SettingsControl = new FinishlynxLivedataSetting();
            SettingsControl.DataContext = this;

            isHighPriority = true;

            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = System.IO.Ports.Parity.None;
            StopBits = System.IO.Ports.StopBits.One;
            Handshake = System.IO.Ports.Handshake.None;

            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpClient;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = System.IO.Ports.Parity.None;
            CommunicatorSettings.Serial.StopBits = System.IO.Ports.StopBits.One;

            Separator = Convert.ToByte('\x04');
            ProcessProtocol = DoProcessProtocol;

            SingleResultCache = new List<FotofinishSingleResult>();

            Code_DSQ = "disq.;dq.;FS;DQ;DSQ";
            Code_DNF = "aufg.;DNF";
            Code_DNS = "n.a.;DNS";
            Code_CAN = "ab.;CAN";
        }

        /// <summary>
        /// Decodes the frame as ASCII, so non-ASCII bytes become '?' and only plain ASCII status
        /// words can match.
        /// </summary>
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            string data = Encoding.ASCII.GetString(dataBuffer);
            if (data == null || data.Length == 0) return null;
            // Anything before the first 0x01 is dropped. A frame without 0x01, or with fewer than
            // three characters from it, returns null.
            if (data[0] != '\x01')
            {
                var idx=data.IndexOf('\x01');
                if (idx < 0) return null;
                data = data.Substring(idx);
            }
            if (data.Length < 3) return null;

            // The type is the two characters after the start byte, e.g. "LR" in "\x01LR ...".
            string type = data.Substring(1, 2);
            switch (type)
            {
                case "WL":
                    if (data.Length > 5)
                    {
                        // Skips the start byte, the two type letters and one more character, and
                        // drops the last character; e.g. "\x01WL +1.2m" gives "+1.2".
                        string windstring = data.Substring(4, data.Length - 4 - 1);
                        string cleanstring = numericRegex.Replace(windstring, "");
                        cleanstring = cleanstring.Replace(",", ".");
                        LivewindData result = new LivewindData();
                        // A wind field holding no readable number is taken as a wind reset rather
                        // than a reading.
                        decimal ww;
                        if (!String.IsNullOrWhiteSpace(cleanstring) && Decimal.TryParse(cleanstring, NumberStyles.Number, CultureInfo.InvariantCulture, out ww))
                        {
                            // A parsed reading is reported as a final value, not a running one,
                            // and is also stored as the heat wind. Text with no readable number
                            // reports a reset instead.
                            result.Wind = ww;
                            result.IsRunning = false;
                            HeatResult.Wind = ww;
                        }
                        else
                        {
                            result.IsReset = true;
                            HeatResult.Wind = null;
                        }
                        return result;

                    }
                    break;
                case "TR":
                case "TS":
                    string ltstring = data.Substring(4, data.Length - 4 - 1);
                    Match m = LiveTimeRegex.Match(ltstring);
                    if (!m.Success) return null;
                    GroupCollection groups = m.Groups;
                    // Groups.Count counts the four capture groups plus the whole match, so it is
                    // always 5 on a match. Unmatched hour or minute groups arrive as empty
                    // strings; e.g. "23.45" gives "", "", "23." and "45".
                    if (groups.Count == 5)
                    {
                        return LivetimeDataHelper.GenerateLTD(groups[1].ToString(), groups[2].ToString(), groups[3].ToString(), groups[4].ToString());
                    }
                    break;
                case "LH":
                    // LH opens a new list, so the cache is emptied even when the frame is too
                    // short to hold the wind.
                    SingleResultCache.Clear();
                    if (data.Length < 15) return null;
                    // The wind sits in the five characters from column 9; e.g. " +0.8" gives 0.8.
                    // Blank text, or text without digits, clears the wind.
                    string ws = data.Substring(9, 5);
                    string clws = numericRegex.Replace(ws, "");
                    clws = clws.Replace(",", ".");
                    decimal lhWind;
                    if (!string.IsNullOrEmpty(clws) && Decimal.TryParse(clws, NumberStyles.Number, CultureInfo.InvariantCulture, out lhWind))
                    {
                        HeatResult.Wind = lhWind;
                    }
                    else
                    {
                        HeatResult.Wind = null;
                    }
                    break;
                case "LR":
                    // An LR row must reach column 40: rank at 4–8, lane at 10–12, bib at 14–18,
                    // time at 21–32 and reaction time at 34–39, with anything from column 40 on
                    // taken as a comment. Shorter rows return null.
                    if (data.Length >= 40)
                    {
                        string rank = data.Substring(4, 5).Trim();
                        string lane = data.Substring(10, 3).Trim();
                        string bib = data.Substring(14, 5).Trim();
                        string restime = data.Substring(21, 12).Trim();
                        string rt = data.Substring(34, 6).Trim();

                        string comment = "";
                        if (data.Length > 40)
                        {
                            // A trailing 0x04 is trimmed from the comment in case the frame still
                            // ends with it.
                            comment = data.Substring(40).TrimEnd('\x04');

                        }
                        // A row with all five fields blank is ignored; any single non-blank field
                        // is enough to create or update an entry.
                        if (!String.IsNullOrWhiteSpace(lane) || !String.IsNullOrWhiteSpace(bib) || !String.IsNullOrWhiteSpace(rank) || !String.IsNullOrWhiteSpace(restime) || !String.IsNullOrWhiteSpace(rt))
                        {
                            FotofinishSingleResult fr = SearchOrCreateSingleResult(bib, lane);
                            // Status restarts at Set on every row. A numeric rank keeps Set, and a
                            // blank rank also zeroes the time. Any other rank is matched as a
                            // substring of the Code_ lists in the order DSQ, DNF, DNS, CAN, and
                            // stays Set when none matches.
                            fr.Status = EntryState.Set;
                            Int32 i;
                            if (Int32.TryParse(rank, out i))
                            {
                                fr.Rank = i;
                            }
                            else if (String.IsNullOrWhiteSpace(rank))
                            {
                                fr.Status = EntryState.Set;
                                fr.Value = 0;
                            }
                            else
                            {
                                if (Code_DSQ.Contains(rank)) { fr.Status = EntryState.Dsq; }
                                else
                                if (Code_DNF.Contains(rank)) { fr.Status = EntryState.Dnf; }
                                else
                                if (Code_DNS.Contains(rank)) { fr.Status = EntryState.Dns; }
                                else
                                if (Code_CAN.Contains(rank)) { fr.Status = EntryState.Can; }
                            }

                            Int32 res = 2;
                            Int32 tMS = norririo.resources.TextHelper.TimestringToMillisecondsInt(restime, ref res);
                            // A positive time promotes only Set to Finished, so a ranked athlete
                            // with a time ends as Finished, while a DSQ row keeps Dsq but still
                            // stores its time.
                            if (tMS > 0)
                            {
                                fr.Value = tMS;
                                fr.Resolution = res;
                                if (fr.Status == EntryState.Set)
                                {
                                    fr.Status = EntryState.Finished;
                                }
                            }

                            // The reaction time is cut down to numeric characters, e.g. "0.145s"
                            // gives 0.145. A blank field leaves any earlier value, and a field
                            // with no numeric characters clears it.
                            if (!String.IsNullOrWhiteSpace(rt))
                            {
                                string cleaned = numericRegex.Replace(rt, "");
                                if (!String.IsNullOrWhiteSpace(cleaned))
                                {
                                    fr.ReactionTime = Convert.ToDecimal(cleaned.Replace(',', '.'), CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    fr.ReactionTime = null;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(comment))
                            {
                                fr.Comment = comment;
                            }
                            else
                            {
                                fr.Comment = "";
                            }
                        }
                        // LR rows return null; the entries become visible only when LE hands the
                        // cache to the heat.
                        return null;
                    }
                    break;
                case "LE":
                    HeatResult.SingleResults.Clear();
                    // LE replaces the heat's entries with the cache contents and returns the heat.
                    // The cache is not cleared here; the next LH empties it.
                    HeatResult.SingleResults.Add(SingleResultCache);
                    HeatResult.ContainsReactionTimes = SendsReactionTimes;
                    return HeatResult;

            }
            return null;
        }
        /// <summary>
        /// Finds the cache entry for a bib and lane or appends a new one. A blank bib or lane
        /// becomes "0", and a lane that does not parse becomes 0, so e.g. two rows with blank bib
        /// and lane share one entry.
        /// </summary>
        private FotofinishSingleResult SearchOrCreateSingleResult(string bib, string lane)
        {
            Int32 laneNum;
            if (String.IsNullOrWhiteSpace(lane))
            {
                lane = "0";
            }
            if (String.IsNullOrWhiteSpace(bib))
            {
                bib = "0";
            }
            Int32.TryParse(lane, out laneNum);

            FotofinishSingleResult fr = SingleResultCache.FirstOrDefault(sr => sr.Bib == bib && sr.Lane == laneNum);

            if (fr == null)
            {
                fr = new FotofinishSingleResult()
                {
                    Bib = bib,
                    Lane = laneNum,
                    ContainsReactionTime = SendsReactionTimes
                };
                SingleResultCache.Add(fr);
            }

            return fr;
        }
    }
}
