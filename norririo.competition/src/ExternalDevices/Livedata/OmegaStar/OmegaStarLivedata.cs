/*
 * Turns EOT-terminated telegrams from a serial timing device into live results. A telegram starts
 * at an SOH character, has DC3 as its second character and a three-letter message id at indexes
 * 4–6, and its payload starts at index 8. Most messages update the shared HeatResult or
 * SingleResultCache and return null. RFC returns HeatResult with the whole cache, and RCS returns
 * a delete record. SNR clears the cache to start a heat. RCC and RTC lap 9999 store times or
 * statuses, RTC lap 0 stores reaction times, and RCF can refine a time stored earlier. RCF
 * therefore has to arrive after the time entry it refines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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


namespace norririo.competition.ExternalDevices.Livedata.OmegaStar
{
    [Serializable]
    [ExternalHardware(DisplayName="Omega Scan'O'Vision Star Livedata", Version="1.0", ShowInManager=true)]
    public class OmegaStarLivedata : SerialLivedataDevice
    {
        private Encoding comEncoding;
        /// <summary>
        /// Holds entries keyed by bib and lane across telegrams until SNR clears them, or until an
        /// RTC 9999 clears them when SendsAllResultsOnChange is false.
        /// </summary>
        private List<Fotofinish.FotofinishSingleResult> SingleResultCache;


        public string Code_DSQ { get; set; }
        public string Code_DNF { get; set; }
        public string Code_CAN { get; set; }
        public string Code_DNS { get; set; }

        /// <summary>
        /// Copied into ContainsReactionTime on new cache entries, on delete records and on the
        /// published HeatResult.
        /// </summary>
        public bool SendsReactionTimes { get; set; }

        /// <summary>
        /// When false, each RTC 9999 telegram empties the cache first and returns HeatResult at
        /// once with only that entry, instead of waiting for RFC.
        /// </summary>
        public bool SendsAllResultsOnChange { get; set; }
        /// <summary>
        /// Enables RCF handling. Without it, RCF telegrams are ignored.
        /// </summary>
        public bool UseThousandth { get; set; }

        public OmegaStarLivedata()
        {
            this.Name = "Omega Scan'O'Vision Star Livedata";
            this.GivenName = "Omega OSV-Star Livedata";

            this.SettingsControl = new OmegaStarLivedataSetting();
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

            // EOT ends each telegram. The SOH search below then finds where the telegram starts
            // within the buffer.
            this.Separator = Convert.ToByte((char)EndOfDataChar.EOT);
            this.ProcessProtocol = DoProcessProtocol;

            this.SingleResultCache = new List<Fotofinish.FotofinishSingleResult>();

            this.Code_DNF = "DNF";
            this.Code_DNS = "DNS";
            this.Code_CAN = "USER1";
            this.Code_DSQ = "DQ";

            this.UseThousandth = true;
            this.SendsAllResultsOnChange = true;
        }

        /// <summary>
        /// Removes every character except digits, '.', ',', '+' and '-' before wind, reaction times
        /// and ranks are parsed.
        /// </summary>
        private readonly Regex numericRegex = new Regex(@"[^0-9.,+-]");
        private readonly Regex windRegex = new Regex(@"(([-]|[+])?\d{1,2}.\d)");
        private object DoProcessProtocol(byte[] dataBuffer)
        {
            string logText = Encoding.ASCII.GetString(dataBuffer);
            if (logText == null || logText.Length == 0) return null;
            int idx;
            // Skips bytes received before the SOH. A buffer without an SOH is ignored.
            if (logText[0] != '\u0001')
            {
                idx = logText.IndexOf('\u0001');
                if (idx < 0) return null;
                else logText = logText.Substring(idx);
            }
            if (logText.Length < 8) return null;
            // Telegrams whose second character is not the DC3 command value are ignored.
            if (logText[1] != (byte)SoftwareCommands.DC3) return null;
            // The message id takes the three characters at indexes 4–6.
            string dId = logText.Substring(4, 3);
            switch (dId)
            {
                case "SNR":
                    // Starts a new heat. Earlier entries are discarded, but HeatResult is only
                    // refreshed at the next RFC or publish.
                    SingleResultCache.Clear();
                    break;
                case "ISV":         // Fake Reading in ActiveOSV
                    // Needs at least 20 characters and reads 12 characters from index 8 as a
                    // TimeSpan. If parsing fails, the heat time is reset instead of left stale.
                    if (logText.Length >= (7 + 13))
                    {
                        TimeSpan measuredResult;
                        if (TimeSpan.TryParse(logText.Substring(7 + 1, 12), out measuredResult))
                        {
                            HeatResult.Time = measuredResult;
                        }
                        else
                        {
                            HeatResult.ResetTime();
                        }
                    }
                    break;
                case "RWM":         // Wind message
                    // Reads 5 characters from index 8. For example, " -0,3" becomes "-0.3", which
                    // is -0.3, while unparsable text sets the wind to null.
                    if (logText.Length > 7 + 5)
                    {
                        {
                            string winddString = logText.Substring(7 + 1, 5);
                            var numsOnly = numericRegex.Replace(winddString, "");
                            numsOnly = numsOnly.Replace(",", ".");
                            if (decimal.TryParse(numsOnly, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal windValue))
                            {
                                HeatResult.Wind = windValue;
                            }
                            else
                            {
                                HeatResult.Wind = null;
                            }
                        }
                    }
                    break;
                case "RCC":         // Countdown message
                    // Payload layout: rank at 8–10, id at 11–17 (bib at 11–15, lane at 16–17) and
                    // result at 18–29. Only the cache is updated; publishing waits for RFC.
                    if (logText.Length >= (7 + 23))
                    {
                        string rankText = logText.Substring(7 + 1, 3);
                        string idText = logText.Substring(7 + 4, 7);
                        string resText = logText.Substring(7 + 11, 12).Trim();

                        Fotofinish.FotofinishSingleResult res = SearchOrCreateSingleResult(idText);
                        res.Rank = GetRank(rankText);

                        int resolution = 2;
                        // The resolution starts at 2 and is passed by reference. A positive value
                        // means a time was read and marks the entry Finished.
                        var in10ms = TextHelper.TimestringToMilliseconds(resText, ref resolution);
                        if(in10ms > 0)
                        {
                            res.Value = in10ms;
                            res.Resolution = resolution;
                            res.Status = EntryState.Finished;
                        }
                        else
                        {
                            // A blank result resets the status to None. Otherwise the result
                            // counts as a code when the code string contains it, tested in the
                            // order DSQ, DNF, DNS, CAN. Text that matches no code leaves the
                            // status unchanged.
                            if (String.IsNullOrEmpty(resText))
                            {
                                res.Status = EntryState.None;
                            }
                            else
                            {
                                if (Code_DSQ.Contains(resText))
                                {
                                    res.Status = EntryState.Dsq;
                                }
                                else if (Code_DNF.Contains(resText))
                                {
                                    res.Status = EntryState.Dnf;
                                }
                                else if (Code_DNS.Contains(resText))
                                {
                                    res.Status = EntryState.Dns;
                                }
                                else if (Code_CAN.Contains(resText))
                                {
                                    res.Status = EntryState.Can;
                                }
                            }
                        }
                    }
                    break;
                case "RCF":
                    if (UseThousandth && logText.Length >= 23)
                    {
                        string rankText = logText.Substring(7 + 1, 3);
                        string idText = logText.Substring(7 + 4, 7);
                        // The result runs from index 18 to just before the final character, and
                        // only a 5-character result is used.
                        string resText = logText.Substring(7 + 11, logText.Length - (7 + 11) - 1).Trim();
                        if (resText.Length == 5)
                        {
                            Fotofinish.FotofinishSingleResult res = SearchOrCreateSingleResult(idText);
                            var storedValue = res.Value;
                            double secondaryTime = 0.0;
                            // Works only when the text parses with a decimal point and the entry
                            // already holds a positive value from an earlier result message.
                            if (double.TryParse(resText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out secondaryTime) && storedValue > 0)
                            {
                                // Splits the stored value at multiples of TicksPerMillisecond
                                // (10000) and replaces the remainder with the parsed text × 1000.
                                // For example, a stored 12340 with text "2.345" gives 10000 + 2345
                                // = 12345 at resolution 3. A stored value that is an exact
                                // multiple of 10000 loses one whole 10000 instead.
                                double subMillisecondPart = storedValue % TimeSpan.TicksPerMillisecond;
                                double impTime = 0;
                                if (subMillisecondPart > 0)
                                {
                                    impTime = storedValue - subMillisecondPart;
                                }
                                else // Could not be!
                                {
                                    impTime = storedValue - TimeSpan.TicksPerMillisecond;
                                }
                                long secondaryTicks = (long)Math.Round(secondaryTime * 1000);
                                double finalTime = (impTime + secondaryTicks);

                                if (finalTime > 0)
                                {
                                    res.Value = finalTime;
                                    res.Resolution = 3;
                                }
                            }
                       

                        }
                    }
                    break;
                case "RTC":         // Reaction Time
                    // Payload layout: lap at 8–11, rank at 12–14, id at 15–21 and result at 22–33.
                    // Only lap "0" (reaction time) and lap "9999" (final result) are handled;
                    // other laps are ignored.
                    if (logText.Length >= (7 + 27))
                    {
                        string lap = logText.Substring(7 + 1, 4).Trim();
                        string rankText = logText.Substring(7 + 5, 3);
                        string idText = logText.Substring(7 + 8, 7);
                        string resText = logText.Substring(7 + 15, 12).Trim();
                        switch (lap)
                        {
                            case "0":
                                {
                                    if (!string.IsNullOrWhiteSpace(resText))
                                    {
                                        Fotofinish.FotofinishSingleResult res = SearchOrCreateSingleResult(idText);

                                        // For example, "0.145 s" is stripped to "0.145" and stored
                                        // as 0.145. If nothing numeric remains, the reaction time
                                        // is cleared.
                                        var numsOnly = numericRegex.Replace(resText, "");
                                        numsOnly = numsOnly.Replace(",", ".");

                                        if (!string.IsNullOrWhiteSpace(numsOnly))
                                        {
                                            // Danger: Dradetra.Arithmetics.Convert also exists!!!
                                            res.ReactionTime = Convert.ToDecimal(numsOnly, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            res.ReactionTime = null;
                                        }
                                    }
                                    break;
                                }
                                             
                            case "9999":
                                {
                                    // In per-result mode the cache holds only this entry, so the
                                    // HeatResult returned below carries just one single result.
                                    if (!SendsAllResultsOnChange)
                                        SingleResultCache.Clear();
                                    Fotofinish.FotofinishSingleResult res = SearchOrCreateSingleResult(idText);
                                    res.Rank = GetRank(rankText);

                                    int resolution = 2;
                                    var in10ms = TextHelper.TimestringToMilliseconds(resText, ref resolution);
                                    if(in10ms > 0)
                                    {
                                        res.Value = in10ms;
                                        res.Resolution = resolution;
                                        res.Status = EntryState.Finished;
                                    }
                                    else
                                    {
                                        if (String.IsNullOrEmpty(resText))
                                        {
                                            res.Status = EntryState.None;
                                        }
                                        else
                                        {
                                            if (Code_DSQ.Contains(resText))
                                            {
                                                res.Status = EntryState.Dsq;
                                            }
                                            else if (Code_DNF.Contains(resText))
                                            {
                                                res.Status = EntryState.Dnf;
                                            }
                                            else if (Code_DNS.Contains(resText))
                                            {
                                                res.Status = EntryState.Dns;
                                            }
                                            else if (Code_CAN.Contains(resText))
                                            {
                                                res.Status = EntryState.Can;
                                            }
                                        }
                                    }
                                    if (!SendsAllResultsOnChange)
                                    {
                                        // Fills HeatResult without calling HandleLiveData, because
                                        // returning it already hands it to the caller.
                                        PublishResultsCache(false);
                                        return HeatResult;
                                    }
                                    break;
                                }
                        }
                    }
                    break;
                case "RFC":
                    // Publishes every cached entry collected since SNR as the heat result.
                    HeatResult.SingleResults.Clear();
                    HeatResult.SingleResults.Add(SingleResultCache);
                    HeatResult.ContainsReactionTimes = SendsReactionTimes;
                    return HeatResult;
                case "RCS":
                    // Reads the 7-character id at index 8, with the same bib and lane split as in
                    // result messages.
                    if (logText.Length >= (7 + 8))
                    {
                        // ID der zu löschenden Zeile
                        string idText = logText.Substring(7 + 1, 7);
                        var sreDel = new Fotofinish.FotofinishDeleteSingleResult
                        {
                            Bib = GetBib(idText),
                            Lane = GetLane(idText),
                            ContainsReactionTime = SendsReactionTimes
                        };

                        // Copies the delete record's Value, Resolution and Status onto the cached
                        // entry, creating the entry if it is missing, so a later RFC publishes it
                        // with those values.
                        Fotofinish.FotofinishSingleResult sre = SearchOrCreateSingleResult(idText);
                        sre.Value = sreDel.Value;
                        sre.Resolution = sreDel.Resolution;
                        sre.Status = sreDel.Status;

                        return sreDel;
                    }
                    break;
                // The running clock is ignored. Unknown message ids also end in null.
                case "RDC":         // Running clock -> ignore
                    break;
            }
            return null;
        }

        /// <summary>
        /// Finds the entry with the same bib and lane or adds a new one. New entries take
        /// SendsReactionTimes, and their rank is left to the caller.
        /// </summary>
        private Fotofinish.FotofinishSingleResult SearchOrCreateSingleResult(string idText)
        {
            string bib = GetBib(idText);
            int laneNum = GetLane(idText);
            Fotofinish.FotofinishSingleResult sre = SingleResultCache.FirstOrDefault(sr => sr.Bib == bib && sr.Lane == laneNum);
            if (sre == null)
            {
                sre = new Fotofinish.FotofinishSingleResult { Bib = bib, Lane = laneNum, ContainsReactionTime = SendsReactionTimes };
                SingleResultCache.Add(sre);
            }

            return sre;
        }

        /// <summary>
        /// The lane is the two characters at positions 5–6 of a 7-character id. For example, "
        /// 12304" gives lane 4. Shorter or null ids give 0.
        /// </summary>
        private int GetLane(string idText)
        {
            string overrideLane = "0"; ;
            if (idText != null && idText.Length >= 7)
            {
                overrideLane = idText.Substring(5, 2).Trim();
            }
            int.TryParse(overrideLane, out int laneNum);

            return laneNum;
        }
        /// <summary>
        /// The bib is the trimmed first 5 characters of a 7-character id. For example, "  12304"
        /// gives "123". Shorter or null ids give "0".
        /// </summary>
        private string GetBib(string idText)
        {
            string bib = "0";
            if (idText != null && idText.Length >= 7)
            {
                bib = idText.Substring(0, 5).Trim();
            }
            return bib;
        }

        /// <summary>
        /// " 3 " gives 3. Blank or non-numeric rank text gives 0.
        /// </summary>
        private int GetRank(string rankText)
        {
            var numsOnly = numericRegex.Replace(rankText, "");
         
            if (!string.IsNullOrWhiteSpace(numsOnly))
            {
                if (int.TryParse(numsOnly, out int rank))
                {
                    return rank;
                }
            }
            return 0;

        }

        /// <summary>
        /// Copies the cache into HeatResult along with the reaction-time flag. When
        /// triggerHandleLiveData is true, it also pushes HeatResult through HandleLiveData without
        /// waiting for a telegram's return value.
        /// </summary>
        public void PublishResultsCache(bool triggerHandleLiveData)
        {
            HeatResult.SingleResults.Clear();
            HeatResult.SingleResults.Add(SingleResultCache);
            HeatResult.ContainsReactionTimes = SendsReactionTimes;
            if (triggerHandleLiveData)
            {
                this.HandleLiveData(HeatResult);
            }
        }
    }


}
