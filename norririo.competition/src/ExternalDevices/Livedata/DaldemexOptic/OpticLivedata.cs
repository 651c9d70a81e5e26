/*
 * Turns newline-terminated DALDEMEX frames into heat data held in the inherited HeatResult. The
 * constructor sets Separator to a newline and ProcessProtocol to DoProcessProtocol, which receives
 * a frame's bytes. DoProcessProtocol decodes the frame, splits it at tabs and, when a Sync object
 * requires it, runs HandleContent on Sync's thread. HandleContent treats a line not starting with
 * a digit or tab as a header, which empties the heat's entries and may set the wind. Every other
 * line updates or adds one entry keyed by bib and lane, with its status found through the
 * semicolon-separated Code_ lists.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Helper.Livetiming;
using BRARETEC.Communication;

namespace norririo.competition.ExternalDevices.Livedata.DaldemexOptic
{
    /// <summary>
    /// Parses tab-separated DALDEMEX lines ending in newline: header lines set the wind, and result
    /// lines give rank, time, bib and lane.
    /// </summary>
    [Serializable]
    [ExternalHardware(DisplayName = "Daldemex OPTIc (Legacy) Livedata", Version = "1.0", ShowInManager = true)]
    public class OpticLivedata : SerialLivedataDevice
    {
        [XmlIgnore] private readonly ConcurrentQueue<byte> Buffer;
        /// <summary>
        /// Strips every character that is not a digit, sign, comma or period, along with any
        /// hyphens right before it; e.g. "+1,2 m/s" becomes "+1,2", which the callers then turn
        /// into "+1.2".
        /// </summary>
        private readonly Regex numericRegex = new Regex(@"-*[^-+,.\d]");
        private Encoding comEncoding;

        /// <summary>
        /// Each Code_ property is a semicolon-separated list of status words. A time field gets
        /// that status when its trimmed text appears anywhere inside the string, so a part of a
        /// word also matches.
        /// </summary>
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        /// <summary>
        /// Defaults are a TCP client on port 2020, plus 9600-8-N-1 serial settings stored both in
        /// the port properties and in CommunicatorSettings.Serial.
        /// </summary>
        public OpticLivedata()
        {
            Name = "Daldemex OPTIc (Legacy) Livedata";
            GivenName = "Daldemex OPTIc (Legacy) Livedata";
            SettingsControl = new OpticLivedataSetting();
            SettingsControl.DataContext = this;

            PortName = "COM1";
            Baud = 9600;
            Databits = 8;
            Parity = System.IO.Ports.Parity.None;
            StopBits = System.IO.Ports.StopBits.One;
            Handshake = System.IO.Ports.Handshake.None;

            CommunicatorSettings.Layer = CommunicationLayer.TcpClient;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = System.IO.Ports.Parity.None;
            CommunicatorSettings.Serial.StopBits = System.IO.Ports.StopBits.One;
            CommunicatorSettings.Serial.Handshake = System.IO.Ports.Handshake.None;

            // Frames are decoded with code page 1252. The Code_ lists contain non-ASCII letters
            // such as ü, which match only if the device sends them in that encoding.
            comEncoding = Encoding.GetEncoding(1252);

            Separator = Convert.ToByte('\n');
            ProcessProtocol = DoProcessProtocol;

            Code_DNF = "Nicht im Ziel;aufgegeben;gestürzt;DNF;surrender;fall";
            Code_DNS = "Nicht am Start;DNS";
            Code_CAN = "abgemeldet;checkout;CAN";
            Code_DSQ = "DISQ.;disqualifiziert;DISQ;DSQ;DQ";
        }

        /// <summary>
        /// Decodes the whole frame and splits it at tabs once, so HandleContent gets both the raw
        /// line and its fields.
        /// </summary>
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            string content = comEncoding.GetString(dataBuffer);
            var split = content.Split('\t');

            // When Sync is set and the calling thread has no access to it, parsing runs through
            // Sync.Invoke, so HeatResult is changed on Sync's thread and the result is handed back
            // to this caller.
            if (Sync != null && !Sync.CheckAccess())
            {
                return Sync.Invoke<object>(() => HandleContent(content, split));
            }
            return HandleContent(content, split);
        }

        /// <summary>
        /// Returns HeatResult for a wind header, one FotofinishSingleResult for a result line, and
        /// null for other headers or failed lines.
        /// </summary>
        private object HandleContent(string content, string[] split)
        {


            // A line whose first character is neither a digit nor a tab is a header. A result line
            // starts with a tab when its rank field is empty. Any header, whether or not it holds
            // wind, drops the previous list's entries.
            if (!NumericHelper.IsNumeric(content[0]) && content[0] != '\x09')
            {

                if (HeatResult.SingleResults.Any())
                {
                    HeatResult.SingleResults.Clear();
                }

                // Only headers naming the competition number or wind speed, in English or German
                // and in any letter case, are read. For both kinds the second tab field is parsed
                // as wind; e.g. "Wind speed\t+1,2 m/s" gives 1.2.
                if (content.ToLower().Contains("competition number") || content.ToLower().Contains("wettkampfnummer") || content.ToLower().Contains("wind speed") ||
                    content.ToLower().Contains("windgeschwindigkeit"))
                {
                    try
                    {
                        string windh = numericRegex.Replace(split[1], "");
                        windh = windh.Replace(",", ".");
                        // An empty or unparsable wind field sets the wind to null instead of
                        // keeping the previous value.
                        if (Decimal.TryParse(windh, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal wind))
                        {
                            HeatResult.Wind = wind;
                        }
                        else
                        {
                            HeatResult.Wind = null;
                        }
                        return HeatResult;
                    }
                    catch (Exception e)
                    {
                        // A header with no second tab field ends up here and yields null after
                        // logging.
                        GlobalListener.Instance.NotifyGlobalLog(this, "Parsing DALDEMEX LIVE Error: " + e, GlobalLogLevel.Error);
                        return null;
                    }
                }
                return null;
            }

            try
            {
                // Every result line resets the heat's wind to null.
                HeatResult.Wind = null;
                FotofinishSingleResult fsr = null;

                // Fields come in the order rank, time, bib, lane. A lane that does not parse
                // counts as 0.
                string bib = split[2];
                Int32.TryParse(split[3], out var lane);
                // Bib and lane together identify an entry, so a repeated line for the same athlete
                // updates that entry instead of adding a duplicate.
                var fr = HeatResult.SingleResults.FirstOrDefault(sr => sr.Bib == bib && sr.Lane == lane);
                if (fr != null)
                {
                    fsr = fr;
                }
                else
                {
                    fsr = new FotofinishSingleResult();
                    HeatResult.SingleResults.Add(fsr);

                }

                // Rank is reset first, so an empty or non-numeric rank field leaves 0 rather than
                // an old rank; e.g. "12" gives 12 and "" gives 0.
                fsr.Rank = 0;
                string cleanrank = numericRegex.Replace(split[0], "");
                if (!String.IsNullOrWhiteSpace(cleanrank))
                {
                    if (Int32.TryParse(cleanrank, out var ire))
                    {
                        fsr.Rank = ire;
                    }
                }

                // res starts at 2 and is passed to the helper by reference, so whatever precision
                // the helper leaves there is stored as Resolution. A result of zero or less counts
                // as no time.
                Int32 res = 2;
                Int32 tMS = norririo.resources.TextHelper.TimestringToMillisecondsInt(split[1], ref res);
                // Only a positive time marks the entry Finished. Otherwise an empty field sets
                // None, and other text is checked against DSQ, DNF, DNS and CAN in that order.
                // Text matching none of these leaves the status as it was.
                if (tMS > 0)
                {
                    fsr.Value = tMS;
                    fsr.Resolution = res;
                    fsr.Status = EntryState.Finished;

                }
                else
                {
                    var restime = split[1];

                    if (String.IsNullOrEmpty(restime))
                    {
                        fsr.Status = EntryState.None;
                    }
                    else
                    {
                        restime = restime.Trim();

                        if (Code_DSQ.Contains(restime)) { fsr.Status = EntryState.Dsq; }
                        else
                        if (Code_DNF.Contains(restime)) { fsr.Status = EntryState.Dnf; }
                        else
                        if (Code_DNS.Contains(restime)) { fsr.Status = EntryState.Dns; }
                        else
                        if (Code_CAN.Contains(restime)) { fsr.Status = EntryState.Can; }
                    }
                }

                // Bib and lane are written last, which gives a new entry the key that later lines
                // look it up by.
                fsr.Bib = bib;
                fsr.Lane = lane;
                return fsr;
            }
            catch (Exception e)
            {
                // Missing fields, such as a line with fewer than four tab fields, are logged here
                // and give null.
                GlobalListener.Instance.NotifyGlobalLog(this, "Parsing DALDEMEX LIVE Error: " + e, GlobalLogLevel.Error);
            }
            return null;
        }
    }
}
