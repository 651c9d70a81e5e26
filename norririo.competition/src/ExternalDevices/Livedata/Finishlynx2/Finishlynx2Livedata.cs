/*
 * Reads FinishLynx output framed as 0x01, a type, optionally 0x02 with pipe-separated fields, then
 * 0x04, and turns it into wind readings, running times, heat headers and finished heat lists.
 * DoProcessProtocol aligns each frame on PREFIX, cuts it at POSTFIX, splits the type off at
 * HEADERSEPERATOR and switches on it. SH and LH set event, round and heat numbers on the inherited
 * HeatResult and look up its HeatGroup through DbHost; SH also calls HandleOnTrackHeat when a
 * group is found. LR rows fill SingleResultCache through SearchOrCreateSingleResult, and LE copies
 * the cache into HeatResult and returns it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Windows;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.Communication;
using norririo.resources.Helper;
using norririo.competition.ExternalDevices.Livewind;
using System.Text.RegularExpressions;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Web;

namespace norririo.competition.ExternalDevices.Livedata.Finishlynx2
{
    [Serializable]
    [ExternalHardware(DisplayName = "FinishLynx Livedata (V2)", Version = "1.0", ShowInManager = true)]
    public class Finishlynx2Livedata : SerialLivedataDevice
    {
        private readonly Regex numericRegex = new Regex(@"[^0-9.,+-]");

        private readonly Regex dataregex = new Regex("O{1}.*D{1}(\\d*).*T([0-9.:]+)\\D*");
        private readonly Regex LiveTimeRegex = new Regex(@"(\d+:)?(\d+:)?(\d{1,2}\.)(\d{1,3})");
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }
        public bool SendsReactionTimes { get; set; }
        private List<FotofinishSingleResult> SingleResultCache;

        /// <summary>
        /// PREFIX starts a frame, and POSTFIX ends it and also serves as the Separator.
        /// HEADERSEPERATOR splits the type from the fields, and SEPERATOR splits the fields from
        /// each other.
        /// </summary>
        public readonly char PREFIX = '\x01';
        public readonly char POSTFIX = '\x04';
        public readonly char SEPERATOR = '|';
        public readonly char HEADERSEPERATOR = '\x02';

        protected IDatabaseHost DbHost;



        public Finishlynx2Livedata()
        {
            Name = "FinishLynx Livedata (V2)";
            GivenName = "FinishLynx Livedata";
            SettingsControl = new Finishlynx2LivedataSetting();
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

            Separator = Convert.ToByte(POSTFIX);
            ProcessProtocol = DoProcessProtocol;

            SingleResultCache = new List<FotofinishSingleResult>();

            Code_DSQ = "disq.;dq.;FS;DQ;DSQ";
            Code_DNF = "aufg.;DNF";
            Code_DNS = "n.a.;DNS";
            Code_CAN = "ab.;CAN";

            // DbHost is null when the running application does not implement IDatabaseHost; the
            // heat-group lookups then get a null series.
            DbHost = Application.Current as IDatabaseHost;
        }

        /// <summary>
        /// Decodes the frame as ASCII and drops anything before PREFIX; a frame with no PREFIX
        /// returns null.
        /// </summary>
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            string data = Encoding.ASCII.GetString(dataBuffer);
            if (data == null || data.Length == 0) return null;

            if (data[0] != PREFIX)
            {
                var idx = data.IndexOf(PREFIX);
                if (idx < 0) return null;
                data = data.Substring(idx);
            }


            int posti = data.IndexOf(POSTFIX);
            // posti below 1 means no POSTFIX after the prefix, so an incomplete frame returns
            // null.
            if (posti < 1) { return null; }

            // Keeps only the text between PREFIX and POSTFIX; e.g.
            // "\x01LR\x021|3|245|10.53|0.145|\x04" becomes "LR\x021|3|245|10.53|0.145|".
            data = data.Substring(1, posti - 1);

            string type = data;

            string extras = "";
            int headerIndex = data.IndexOf(HEADERSEPERATOR);
            // With no header separator, or one at position 0, the whole text is the type and
            // extras stay empty. In the example above the type is "LR" and extras are
            // "1|3|245|10.53|0.145|".
            if (headerIndex > 0)
            {
                type = data.Substring(0, headerIndex);
                if (data.Length > headerIndex + 1)
                {
                    extras = data.Substring(headerIndex + 1, data.Length - headerIndex - 1);
                }
            }

            switch (type)
            {
                case "WL":
                    // The wind comes from the whole extras text. Blank extras fall through to
                    // null, and text that does not parse reports a reset.
                    if (!string.IsNullOrWhiteSpace(extras))
                    {
                        string windstring = extras;
                        string cleanstring = numericRegex.Replace(windstring, "");
                        cleanstring = cleanstring.Replace(",", ".");
                        LivewindData result = new LivewindData();
                        if (Decimal.TryParse(cleanstring, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal ww))
                        {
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
                    string ltstring = extras;
                    Match m = LiveTimeRegex.Match(ltstring);
                    if (!m.Success) return null;
                    GroupCollection groups = m.Groups;
                    // A match always has five groups: the whole match plus the four captures.
                    // Unmatched hour or minute groups come through as empty strings.
                    if (groups.Count == 5)
                    {
                        return LivetimeDataHelper.GenerateLTD(groups[1].ToString(), groups[2].ToString(), groups[3].ToString(), groups[4].ToString());
                    }
                    break;

                case "SH":
                    {
                        // A start header needs at least event, round and heat; with fewer fields
                        // nothing changes and null is returned. Numbers that do not parse become
                        // 0.
                        string[] ecp = extras.Split(SEPERATOR);
                        if (ecp.Length >= 3)
                        {
                            SingleResultCache.Clear();
                            Int32.TryParse(ecp[0], out var eventNum);
                            HeatResult.Eventnumber = eventNum;
                            Int32.TryParse(ecp[1], out var roundNum);
                            HeatResult.Roundnumber = roundNum;
                            Int32.TryParse(ecp[2], out var heatNum);
                            HeatResult.Heatnumber = heatNum;
                            // Starting a heat clears the wind left from the previous list.
                            HeatResult.Wind = null;

                            HeatGroup hg = Fotofinish.Finishlynx.Finishlynx.GetHeatGroup(DbHost?.CurrentCompetition?.Serie, HeatResult.Eventnumber, HeatResult.Roundnumber, HeatResult.Heatnumber);
                            HeatResult.HeatGroup = hg;
                            // HandleOnTrackHeat runs only when the lookup returns a group for
                            // these numbers.
                            if (hg != null)
                            {
                                HandleOnTrackHeat(hg);
                            }
                        }
                        return null;
                    }
                case "LH":
                    {
                        // The cache is emptied before the field count is checked, so even a short
                        // LH frame discards the previous list.
                        SingleResultCache.Clear();
                        string[] ecp = extras.Split(SEPERATOR);
                        if (ecp.Length >= 5)
                        {
                            Int32.TryParse(ecp[0], out var eventNum);
                            HeatResult.Eventnumber = eventNum;
                            Int32.TryParse(ecp[1], out var roundNum);
                            HeatResult.Roundnumber = roundNum;
                            Int32.TryParse(ecp[2], out var heatNum);
                            HeatResult.Heatnumber = heatNum;

                            HeatResult.HeatGroup = Fotofinish.Finishlynx.Finishlynx.GetHeatGroup(DbHost?.CurrentCompetition?.Serie, HeatResult.Eventnumber, HeatResult.Roundnumber, HeatResult.Heatnumber);

                            string o = ecp[3];
                            // The fourth field marks the result official when it starts with "o"
                            // in any letter case; e.g. "Official" is true and "Unofficial" is
                            // false.
                            HeatResult.Official = o.Trim().ToLowerInvariant().StartsWith("o");

                            string ws = ecp[4];
                            string clws = numericRegex.Replace(ws, "");
                            clws = clws.Replace(",", ".");
                            // A fifth field that does not parse, including an empty one, clears
                            // the wind.
                            if (Decimal.TryParse(clws, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal lhWind))
                            {
                                HeatResult.Wind = lhWind;
                            }
                            else
                            {
                                HeatResult.Wind = null;
                            }
                        }

                        // LH returns nothing; its numbers, flag and wind wait in HeatResult until
                        // LE.
                        break;
                    }


                case "LR":
                    string[] ee = extras.Split(SEPERATOR);
                    // A row needs six fields: rank, lane, bib, time, reaction time and comment.
                    // "1|3|245|10.53|0.145|" has six, the last one empty, so its comment is
                    // cleared. Shorter rows reach the break and return null.
                    if (ee.Length >= 6)
                    {
                        string rank = ee[0].Trim();
                        string lane = ee[1].Trim();
                        string bib = ee[2].Trim();
                        string restime = ee[3].Trim();
                        string rt = ee[4].Trim();

                        string comment = ee[5].Trim();
                        if (!String.IsNullOrWhiteSpace(lane) || !String.IsNullOrWhiteSpace(bib) || !String.IsNullOrWhiteSpace(rank) || !String.IsNullOrWhiteSpace(restime) || !String.IsNullOrWhiteSpace(rt))
                        {
                            // Status handling matches the fixed-column device: a row restarts at
                            // Set, a non-numeric rank is matched as a substring of the Code_ lists
                            // in the order DSQ, DNF, DNS, CAN, and a blank rank zeroes the time.
                            FotofinishSingleResult fr = SearchOrCreateSingleResult(bib, lane);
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
                            // Only a positive time is stored, and it raises Set to Finished while
                            // keeping any DSQ, DNF, DNS or CAN status.
                            if (tMS > 0)
                            {
                                fr.Value = tMS;
                                fr.Resolution = res;
                                if (fr.Status == EntryState.Set)
                                {
                                    fr.Status = EntryState.Finished;
                                }
                            }

                            // A blank reaction field keeps the entry's earlier value; e.g. "0.145"
                            // gives 0.145.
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
                        return null;
                    }
                    break;
                case "LE":
                    HeatResult.SingleResults.Clear();
                    // The heat takes the cache contents and is returned. Event, round, heat,
                    // official flag and wind remain as the last SH or LH left them.
                    HeatResult.SingleResults.Add(SingleResultCache);
                    HeatResult.ContainsReactionTimes = SendsReactionTimes;
                    return HeatResult;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Looks up a cache entry by bib and lane, turning a blank bib into "0" and a blank or
        /// unparsable lane into 0. When none is found it appends a new entry carrying
        /// SendsReactionTimes.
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
