/*
 * Turns carriage-return-terminated ASCII lines from a serial timing device into live results. A
 * line of 6 to 19 characters becomes a running time read from index 5. A line of at least 184
 * characters is a complete heat: a 39-character prefix is dropped, the wind is read from a
 * 145-character header, and then each 57-character athlete record is read. Records fill
 * SingleResultCache, keyed by bib and lane, and the cache is copied into HeatResult, which is
 * returned. The cache is emptied at the start of every complete line, so each heat line stands
 * alone. The constructor wires DoProcessProtocol, the CR separator and the serial defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using norririo.competition.Enums;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.ExternalDevices.Livedata.OmegaGalacticaLivedata
{
    [Serializable]
    [ExternalHardware(DisplayName="Omega Galactica Livedata", Version="1.0", ShowInManager=true)]
    public class OmegaGalacticaLivedata : SerialLivedataDevice
    {
        /// <summary>
        /// CR serves both as the frame separator and as the character trimmed from the end of each
        /// line before its length is checked.
        /// </summary>
        protected const char SeparatorAsChar = ((char)CommandValues.CR);
        /// <summary>
        /// Holds the entries being built from the current complete line. It is cleared per line and
        /// then copied into HeatResult.SingleResults.
        /// </summary>
        private List<Fotofinish.FotofinishSingleResult> SingleResultCache;
        

        /// <summary>
        /// The result field counts as this status when the code string contains it, so a field "Q"
        /// also matches "DQ". The codes are tested in the order DSQ, DNF, DNS, CAN.
        /// </summary>
        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        public OmegaGalacticaLivedata()
        {
            this.Name = "Omega Galactica Livedata";
            this.GivenName = "Omega Galactica Livedata";

            this.SettingsControl = new OmegaGalacticaLivedataSetting();
            this.SettingsControl.DataContext = this;

            this.PortName = "COM1";
            this.Baud = 9600;
            this.Databits = 8;
            this.Parity = Parity.None;
            this.StopBits = StopBits.One;
            this.Handshake = Handshake.None;

            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
            CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;

            CommunicatorSettings.Serial.BaudRate = 9600;
            CommunicatorSettings.Serial.DataBits = 8;
            CommunicatorSettings.Serial.Parity = Parity.None;
            CommunicatorSettings.Serial.StopBits = StopBits.One;

            // Hands the CR byte and DoProcessProtocol to the serial device base as the frame
            // separator and the handler for each received buffer.
            this.Separator = Convert.ToByte(SeparatorAsChar);
            this.ProcessProtocol = DoProcessProtocol;

            this.SingleResultCache = new List<Fotofinish.FotofinishSingleResult>();

            this.Code_DNF = "DNF";
            this.Code_DNS = "DNS";
            // The cancel status defaults to "USER1", not a three-letter code like the others.
            this.Code_CAN = "USER1";
            this.Code_DSQ = "DQ";
        }
        /// <summary>
        /// Removes every character except digits, '.', ',', '+' and '-'. For example, " +1.2 m/s"
        /// becomes "+1.2".
        /// </summary>
        private readonly Regex numericRegex = new Regex(@"[^0-9.,+-]");
        private readonly Regex windRegex = new Regex(@"(([-]|[+])?\d{1,2}.\d)");
        /// <summary>
        /// Returns null for lines it ignores, a live time object for short lines, or the shared
        /// HeatResult for complete heat lines.
        /// </summary>
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            string logText = Encoding.ASCII.GetString(dataBuffer);
            if (string.IsNullOrWhiteSpace(logText)) return null;
            logText = logText.TrimEnd(new char[] { SeparatorAsChar  });
            // Any trimmed line shorter than 6 characters is ignored. Lines of 20 to 183 characters
            // also fall through to the final null.
            if (logText.Length < 6) return null;
            // A short line holds only a time starting at index 5. For example, a 12-character line
            // passes a 7-character time text on.
            if (logText.Length < 6 + 14)
            {
                return LivetimeDataHelper.TimeTextToLiveTimeData(logText.Substring(5));
            }
            if (logText.Length >=  6 + 14  + 164)  // Komplette Livedatenzeile mindestens
            {
                SingleResultCache.Clear();
                // After the prefix is dropped, the 8-character status starts at index 0. Because
                // the line had at least 184 characters, at least 145 remain, so the header check
                // below holds.
                logText = logText.Substring(39);
                if (logText.Length >= 145)
                {
                    string status = logText.Substring(0, 8);
                    // Header offsets: wind speed at 110–119, wind direction at 120–123, and
                    // elapsed-time parts at 124–125 and 127–129.
                    string windspeed = logText.Substring(110, 10);
                    string windDirection = logText.Substring(120, 4);
                    string elapsedTimeHH = logText.Substring(124, 2);
                    string elapsedTimeMS = logText.Substring(127, 3);

                    bool windRecognized = (string.IsNullOrWhiteSpace(status)) ? false : status.ToLowerInvariant() == "official";
                    // The wind is parsed with the invariant culture after a comma is turned into a
                    // point. For example, " -0,8 m/s" gives "-0.8", which is -0.8.
                    var numsOnly = numericRegex.Replace(windspeed, "");
                    numsOnly = numsOnly.Replace(",", ".");
                    if (decimal.TryParse(numsOnly, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal windValue))
                    {
                        // Danger: Dradetra.Arithmetics.Convert also exists!!!
                        HeatResult.Wind = windValue;
                    }
                    else
                    {
                        // A blank or unparsable wind field clears the wind instead of keeping the
                        // previous heat's value.
                        HeatResult.Wind = null;
                    }
                }
                if (logText.Length > 145)
                {
                    // Drops the header so that each loop pass sees one record at index 0.
                    logText = logText.Substring(145);
                    // Record layout: rank at 0–2, lane at 3–4, athlete id at 5–10, result at
                    // 45–56. A trailing fragment shorter than 57 characters is ignored.
                    while (logText.Length >= 57)
                    {
                        string atDataRank = logText.Substring(0, 3);
                        string atDataPosition = logText.Substring(3, 2);
                        string atDataAthleteId = logText.Substring(5, 6);
                        string atDataResutl = logText.Substring(45, 12).Trim();
                        
                        string bib = this.GetBib(atDataAthleteId);
                        int laneNum = this.GetLane(atDataPosition);
                        int rank = this.GetRank(atDataRank);

                        // A record with a blank id and no numeric lane creates no entry, but it
                        // still uses up its 57 characters below.
                        if (bib != "0" || laneNum > 0)
                        {
                            // A repeated bib and lane pair within one line reuses the first entry,
                            // so that entry keeps its first rank while the later record's time or
                            // status overwrites it.
                            Fotofinish.FotofinishSingleResult sre = SingleResultCache.FirstOrDefault(sr => sr.Bib == bib && sr.Lane == laneNum);
                            if (sre == null)
                            {
                                sre = new Fotofinish.FotofinishSingleResult { Bib = bib, Lane = laneNum, Rank = rank };
                                SingleResultCache.Add(sre);
                            }
                            // The resolution starts at 2 and is passed by reference, so the helper
                            // can change it for the stored entry.
                            int resolution = 2;
                            var in10ms = TextHelper.TimestringToMilliseconds(atDataResutl?.Trim(), ref resolution);
                            if(in10ms > 0)
                            {
                                sre.Value = in10ms;
                                sre.Resolution = resolution;
                                sre.Status = EntryState.Finished;
                            }
                            else
                            {
                                // A blank result resets the status to None. Text that matches no
                                // code leaves the status as it was.
                                if (String.IsNullOrEmpty(atDataResutl))
                                {
                                    sre.Status = EntryState.None;
                                }
                                else
                                {
                                    if (Code_DSQ.Contains(atDataResutl))
                                    {
                                        sre.Status = EntryState.Dsq;
                                    }
                                    else if (Code_DNF.Contains(atDataResutl))
                                    {
                                        sre.Status = EntryState.Dnf;
                                    }
                                    else if (Code_DNS.Contains(atDataResutl))
                                    {
                                        sre.Status = EntryState.Dns;
                                    }
                                    else if (Code_CAN.Contains(atDataResutl))
                                    {
                                        sre.Status = EntryState.Can;
                                    }
                                }
                            }
                        }
                        if (logText.Length > 57)
                        {
                            // Moves on to the next 57-character record. When exactly one record
                            // was left, the text becomes empty and the loop ends.
                            logText = logText.Substring(57);
                        }
                        else
                        {
                            logText = "";
                        }
                    }
                }
                // Replaces HeatResult's single results with the cache contents before HeatResult
                // is returned.
                HeatResult.SingleResults.Clear();
                HeatResult.SingleResults.Add(SingleResultCache);
                return HeatResult;

                
            }
            return null;
        }

        /// <summary>
        /// Trims the text and parses it as an integer. Blank or non-numeric text gives lane 0.
        /// </summary>
        private int GetLane(string idText)
        {
            string overrideLane = "0"; ;
            if (!string.IsNullOrWhiteSpace(idText))
            {
                overrideLane = idText.Trim();
            }
            int.TryParse(overrideLane, out int laneNum);

            return laneNum;
        }
        /// <summary>
        /// Returns the trimmed id, or "0" when the id is blank. The caller uses "0" to mean "no
        /// bib".
        /// </summary>
        private string GetBib(string idText)
        {
            string bib = "0";
            if (!string.IsNullOrWhiteSpace(idText))
            {
                bib = idText.Trim();
            }
            return bib;
        }

        /// <summary>
        /// Strips non-numeric characters before parsing. " 12" gives 12, while blank text or "DNF"
        /// gives 0.
        /// </summary>
        private int GetRank(string rankText)
        {
            if (!string.IsNullOrWhiteSpace(rankText))
            {
                var numsOnly = numericRegex.Replace(rankText, "");

                if (!string.IsNullOrWhiteSpace(numsOnly))
                {
                    if (int.TryParse(numsOnly, out int rank))
                    {
                        return rank;
                    }
                }
            }
            return 0;
        }

        
    }
    
}
