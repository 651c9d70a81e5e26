/*
 * Parses one result line of a race and turns its time text into milliseconds. When a separate
 * seconds field is present, it also builds a thousandth-resolution value. On receipt, a finish
 * line updates the single result the connection finds or creates for the start order and bib:
 * either a time or a status taken from the time text. A live line, marked by sequence 0 of 0,
 * first clears the connection's result data. Whenever the line's sequence number equals the total,
 * the connection publishes its result cache.
 */
using System;
using System.Collections.Generic;
using BRARETEC;
using norririo.resources;
using norririo.competition.Helper;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// On request this message with rank and time results of a given race 
    /// </summary>
    public class Results : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public int Rank { get; set; }

        public string Bib { get; set; }

        public int StartOrder { get; set; }

        /// <summary>
        /// Result time not available if competitor has been withdrawn or disqualified
        /// Should be 00:00:00 if competitor has been declared out of competition
        /// </summary>
        public string Time { get; set; }


        public string Millisecond { get; set; }

        /// <summary>
        /// Normally blank, not for Photo Finish
        /// </summary>
        public string ReactionTime { get; set; }

        /// <summary>
        /// 0     Result 
        /// >0     Split intermed. result  in meter
        /// -300   Start DNS
        /// -200   Start DNF
        /// -400   Start DSQ
        /// -100   Start CAN
        /// </summary>
        public int Distance { get; set; }

        public int SeqId { get; set; }

        /// <summary>
        /// 0x0 to be used on line for live results
        /// </summary>
        public int TotalSeqId { get; set; }

        /// <summary>
        /// Live lines are the ones sent with sequence 0 of 0; see TotalSeqId.
        /// </summary>
        public bool IsLive => SeqId == 0 && TotalSeqId == 0;
        /// <summary>
        /// Also true for every live line, since 0 equals 0, so each live line triggers a publish.
        /// </summary>
        public bool IsLast => SeqId == TotalSeqId;
        public bool IsFinish => Distance == 0;

        public decimal? ReactionTimeValue { get; set; }

        public double? TimeValue { get; set; }

        public int TimeResolution { get; set; }

        public double? ThousandthTimeValue { get; set; }

        public int ThousandthTimeResolution { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Content runs from index 4 to 13, so fourteen parts are required. A shorter frame
            // leaves all fields at their defaults.
            if (splittedMessage.Length < 14)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            Rank = splittedMessage[5].ToIntInvariant();
            Bib = splittedMessage[6];
            StartOrder = splittedMessage[7].ToIntInvariant();
            Time = splittedMessage[8];
            Millisecond = splittedMessage[9];
            ReactionTime = splittedMessage[10];
            Distance = splittedMessage[11].ToIntInvariant();

            SeqId = splittedMessage[12].ToIntInvariant();
            TotalSeqId = splittedMessage[13].ToIntInvariant();

            // Parsed with invariant culture, so "0.145" becomes 0.145 whatever the machine locale.
            // Blank or unparsable text leaves the value null.
            if (!string.IsNullOrWhiteSpace(ReactionTime) && decimal.TryParse(ReactionTime, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal reactionTime))
            {
                ReactionTimeValue = reactionTime;
            } else
            {
                ReactionTimeValue = null;
            }

            // Derived values are reset before parsing, so a time that fails to convert leaves
            // TimeValue null. HandleAfterReceive treats that as a status line.
            TimeResolution = 0;
            TimeValue = null;
            ThousandthTimeValue = null;
            ThousandthTimeResolution = 0;

            // Resolution starts at 2 and is passed by ref, so the helper can report a different
            // one. Only a positive millisecond result is kept.
            int resolution = 2;
            int time = norririo.resources.TextHelper.TimestringToMillisecondsInt(Time, ref resolution);
            if (time > 0)
            {
                TimeValue = time;
                TimeResolution = resolution;

                // AllowDecimalPoint accepts digits and one point but no sign. So "3.621" parses,
                // while "-3.621" fails and no thousandth value is built.
                if (!string.IsNullOrWhiteSpace(Millisecond) && double.TryParse(Millisecond, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double millisecond))
                {
                    // The whole minutes of the time are kept and the seconds are replaced by the
                    // more precise field. For 183620 ms, rest is 3620 and timesec is 180000; a
                    // seconds field of "3.621" gives 3621, so the result is 183621.
                    int rest = time % 60000; // 3559
                    double timesec = 0d;

                    if (rest > 0)
                    {
                        timesec = time - rest; // 3559 - 3559 = 0 or 183620 - 3559 = 180061
                    }
                    else
                    { 
                        // An exact multiple of a minute has rest 0, so one minute is taken off
                        // instead. For 120000, timesec is 60000, and a seconds field of "60.000"
                        // brings the value back to 120000.
                        timesec = time - 60000;  // 60000
                    }

                    double timemms = millisecond * 1000d; // calc to mms

                    double outVal = timesec + timemms; // Value for thousandth in mms

                    // Only a positive combined value is stored, and it is always tagged with
                    // resolution 3.
                    if (outVal > 0)
                    {
                        ThousandthTimeValue = outVal;
                        ThousandthTimeResolution = 3;
                    }
                }
            }
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // Only finish lines (Distance 0) update results. Split lines and lines with negative
            // status distances store nothing here.
            if (IsFinish) // finish situation not split ?
            {
                // A live line clears the connection's result data before its own values are
                // stored.
                if (IsLive)
                {
                    stgld?.ClearResultData();
                }

                FotofinishSingleResult sr = stgld.SearchOrCreateSingleResult(StartOrder, Bib);
                if (sr != null)
                {
                    sr.Rank = Rank;
                    sr.ReactionTime = ReactionTimeValue;

                    // With no usable time, the status is read from the time text. The DSQ codes
                    // are checked before DNF, DNS and CAN, so text matching several lists takes
                    // the first match. Empty text gives Dnf, and text in no list leaves the status
                    // as it was.
                    if (TimeValue == null)
                    {
                        if (string.IsNullOrEmpty(Time))
                        {
                            sr.Status = EntryState.Dnf; // N ?!?
                        }
                        else if (stgld.Code_DSQ.Contains(Time))
                        {
                            sr.Status = EntryState.Dsq; // DSQ ?!?
                        }
                        else if (stgld.Code_DNF.Contains(Time))
                        {
                            sr.Status = EntryState.Dnf; // DNF ?!?
                        }
                        else if (stgld.Code_DNS.Contains(Time))
                        {
                            sr.Status = EntryState.Dns; // DNS ?!?
                        }
                        else if (stgld.Code_CAN.Contains(Time))
                        {
                            sr.Status = EntryState.Can; // CAN ?!?
                        }
                    }
                    else
                    {
                        // The thousandth value is used only when one was built and the connection
                        // has UseThousandth set. Otherwise the time at the parsed resolution is
                        // stored.
                        if (ThousandthTimeValue != null && stgld.UseThousandth)
                        {
                            sr.Value = (double)ThousandthTimeValue;
                            sr.Resolution = ThousandthTimeResolution;
                        }
                        else
                        {
                            sr.Value = (double)TimeValue;
                            sr.Resolution = TimeResolution;
                        }
                        
                        sr.Status = EntryState.Finished;
                    }
                }


            }

            // This check sits outside the finish branch, so a last line that is a split or a
            // status distance still publishes the cache.
            if (IsLast)
            {
                stgld?.PublishResultsCache();
            }
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            // The fields are written in the same order as the parse reads indexes 4 to 13, so a
            // message round-trips through ParseSplittedMessage.
            return ToMessage(typeof(Results), new List<string> { RaceId, Rank.ToString(), Bib, StartOrder.ToString(), Time, Millisecond, ReactionTime, Distance.ToString(), SeqId.ToString(), TotalSeqId.ToString() });
        }
    }
}
