/*
 * Turns live competition objects into JSON snapshots and sends each snapshot to a local folder and
 * to HTTP endpoints for track and field. The constructor subscribes two handlers to
 * GlobalListener. While EnableLive is set, they collect the distinct rounds touched by a change
 * and pass each one to PushLiveRoundData. That method builds the text with GenerateLiveRoundData,
 * which creates one heat per heat group and one entry per single entry through FromSingleEntry,
 * and then hands it to Output with a track-or-field flag. PushFullCompetition sends a serialized
 * full competition through the same Output path, and one shared HttpClient makes every post.
 */
using SyvotoStructure;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using norririo.resources;
using norririo.resources.SyvotoHelpers;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Syvoto
{
    public class NorririoSyvotoLiveAdapter
    {
        /// <summary>
        /// Builds a flat live entry from one SingleEntry: state, ids, ranks, round type, timing,
        /// heat data, attempts and competitor details. A run gets a single attempt that holds the
        /// best time, while a technical event gets one attempt per ordered result. se.Competitor,
        /// se.EventClass and se.Round are read without checks, so they must be set.
        /// </summary>
        private static LiveSyvotoEntry FromSingleEntry(SingleEntry se)
        {
            LiveSyvotoEntry le = new LiveSyvotoEntry();
            le.State = se.State.FromEntryState();
            le.Id = se.Id.ToString();
            le.CompetitorId = se.Competitor.Id.ToString();
            le.AgegroupId = se.EventClass.Id.ToString();
            // A missing rank becomes 0 rather than null, so 0 is how a consumer sees "no rank" for
            // all three rank fields.
            if (se.Roundrank.HasValue)
            {
                le.RoundRank = se.Roundrank.Value;
            }
            else
            {
                le.RoundRank = 0;
            }
            if (se.Grouprank.HasValue)
            {
                le.HeatRank = se.Grouprank.Value;
            }
            else
            {
                le.HeatRank = 0;
            }
            if (se.Classrank.HasValue)
            {
                le.AgegroupRank = se.Classrank.Value;
            }
            else
            {
                le.AgegroupRank = 0;
            }

            // Final and Run_PreliminaryHeats map differently depending on the event. A Final of a
            // run becomes Run_Final, and a Final of any other event becomes Tech_Final.
            // Preliminary heats of a non-run event become Tech_PreEndRound. Run_IntermediateHeats
            // is reported as Run_SemiFinal.
            switch (se.Round.Type)
            {
                case Dradetra.Athletics.Enums.RoundType.Tech_Qualification:
                    le.RoundType = SyvotoRoundType.Tech_Qualification;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Tech_PreEndRound:
                    le.RoundType = SyvotoRoundType.Tech_PreEndRound;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Final:
                    le.RoundType = EventTypeHelper.isRun(se.Round.Event.Type) ? SyvotoRoundType.Run_Final : SyvotoRoundType.Tech_Final;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Run_IntermediateHeats:
                    le.RoundType = SyvotoRoundType.Run_SemiFinal;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Run_TimedHeats:
                    le.RoundType = SyvotoRoundType.Run_TimedHeats;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Run_ABFinal:
                    le.RoundType = SyvotoRoundType.Run_ABFinal;
                    break;

                case Dradetra.Athletics.Enums.RoundType.Run_PreliminaryHeats:
                    if (EventTypeHelper.isRun(se.Round.Event.Type))
                    {
                        le.RoundType = SyvotoRoundType.Run_PreliminaryHeats;
                    }
                    else
                    {
                        le.RoundType = SyvotoRoundType.Tech_PreEndRound;
                    }
                    break;

                // Any round type not listed above throws, which aborts GenerateLiveRoundData for
                // the whole round.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Takes the date from Round.Date and the time of day from Round.Time. Fractions of a
            // second are dropped.
            le.RoundDateTime = new System.DateTime(se.Round.Date.Year, se.Round.Date.Month, se.Round.Date.Day,
                se.Round.Time.Hours, se.Round.Time.Minutes, se.Round.Time.Seconds);

            // Lane, heat number and heat time are only filled for entries placed in a heat group.
            // The heat time borrows the round's calendar date.
            if (se.HeatGroup != null)
            {
                le.Lane = se.PositionForDisplay;
                le.Heat = se.HeatGroup.HeatNr.ToString();
                le.HeatDateTime = new System.DateTime(se.Round.Date.Year, se.Round.Date.Month, se.Round.Date.Day,
                    se.HeatGroup.Time.Hours, se.HeatGroup.Time.Minutes, se.HeatGroup.Time.Seconds);
            }

            if (se.Squad != null)
            {
                le.Squad = se.Squad.Name;
            }


            // Attempts is always a new list, so an event that is neither a run nor technical
            // yields an empty list, not null.
            le.Attempts = new List<SyvotoPerformance>();
            if (EventTypeHelper.isRun(se.Round.Event.Type))
            {
                // Track-Event
                var ap = new SyvotoPerformance();
                le.Attempts.Add(ap);
                // Only a positive best value is treated as a time in milliseconds. A value of zero
                // or below leaves the attempt without a time.
                if (se.Best.Value > 0)
                {
                    try
                    {
                        // If building the TimeSpan throws, the printed value is stored in Comment
                        // instead, and the attempt keeps no time and no IsBest flag.
                        var ts = TimeSpan.FromMilliseconds(se.Best.Value);
                        ap.TimePerformance = ts;
                        ap.IsBest = true;
                        ap.FormattedPerformance = se.Best.PrintString(true, false,
                            System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        le.Comment = se.Best.PrintString(true, false, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                if (se.NettoFinishtime.HasValue)
                {
                    try
                    {
                        double d = se.NettoFinishtime.Value;
                        int roundDigits = (int) Math.Pow(10, 1); // round to 1/10th of second
                        // Rounds up to the next multiple of 10 milliseconds. For example, 10234 ms
                        // gives ceil(1023.4) = 1024, then × 10 = 10240 ms, while 10230 ms stays as
                        // it is. Any exception here is swallowed, and then the net time is simply
                        // absent.
                        d = (Math.Ceiling(1.0 * d / roundDigits) * roundDigits);
                        var ts = TimeSpan.FromMilliseconds(d);
                        ap.NettoTimePerformance = ts;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reaction time comes from the entry itself. Wind comes from the heat group and is
                // only copied when the entry has a heat group that holds a wind value.
                ap.Reaction = se.ReactionTime;
                if (se.HeatGroup != null)
                {
                    if (se.HeatGroup.Wind != null)
                    {
                        ap.Wind = se.HeatGroup.Wind;
                    }
                }

                if (se.Round.Event.IsRelayEvent)
                {
                    // Relay event

                    if (se.RelayMembers != null && se.RelayMembers.Any())
                    {
                        le.SubPerformances = new List<SyvotoSubPerformance>();
                        // Members without a competitor are skipped and the rest are sorted by
                        // Order. Substitutes stay in the list with IsParticipating set to false.
                        // SubPerformances stays null when the relay has no members.
                        foreach (var rm in se.RelayMembers.Where(r=>r.Competitor != null).OrderBy(s => s.Order))
                        {
                            le.SubPerformances.Add(new SyvotoSubPerformance()
                            {
                                Order = rm.Order,
                                ChildCompetitorId = rm.Competitor.Id.ToString(),
                                IsParticipating = !rm.IsSubstitute
                            });
                        }
                    }
                }
            }
            else if (EventTypeHelper.isTechnicalEvent(se.Round.Event.Type))
            {
                // For this event type, only results with a non-blank tries string become attempts.
                // Attempt takes the height's own Order instead of a running count, and Detail
                // holds the raw tries string. re.Height is dereferenced for Order, so such a
                // result needs a height.
                if (se.Round.Event.Type == EventType.VerticalJump)
                {
                    foreach (var re in se.OrderedResults)
                    {
                        if (!string.IsNullOrWhiteSpace(re.Highjumptries))
                        {
                            SyvotoPerformance ap = new SyvotoPerformance()
                            {
                                DistancePerformance = re.Height?.Value,
                                Attempt = re.Height.Order,
                                Detail = re.Highjumptries
                            };
                            // Flags the result that compares equal to se.Best. All other attempts
                            // keep the default IsBest.
                            if (se.Best == re)
                            {
                                ap.IsBest = true;
                            }

                            le.Attempts.Add(ap);
                        }
                    }
                }
                else
                {
                    // Every ordered result becomes an attempt, including ones without a positive
                    // value. Attempt is Order + 1, so a result with Order 0 is reported as attempt
                    // 1.
                    foreach (var re in se.OrderedResults)
                    {
                        var ap = new SyvotoPerformance()
                        {
                            Wind = re.Wind,
                            Attempt = re.Order + 1,
                            FormattedPerformance = re.PrintString(false, false,
                                System.Globalization.CultureInfo.InvariantCulture)
                        };

                        // -1 becomes Detail "x". -2 becomes "r" when Highjumptries is exactly "r",
                        // and "-" otherwise. Only a positive value sets DistancePerformance, so 0
                        // and other negative values leave both Detail and distance unset, with
                        // just the formatted text.
                        if (re.Value == -1)
                        {
                            ap.Detail = "x";
                        }
                        else
                        {
                            if (re.Value == -2)
                            {
                                if (re.Highjumptries == "r")
                                {
                                    ap.Detail = "r";
                                }
                                else
                                {
                                    ap.Detail = "-";
                                }
                            }
                            else if (re.Value > 0)
                            {
                                ap.DistancePerformance = (decimal) re.Value;
                            }
                        }

                        if (se.Best == re)
                        {
                            ap.IsBest = true;
                        }

                        if (se.Best == re)
                        {
                            ap.IsBest = true;
                        }

                        le.Attempts.Add(ap);
                    }
                }
            }

            // Copied last and without null checks on the fields. Null values vanish from the JSON
            // because of NullValueHandling.Ignore on these properties.
            le.CompetitorFirstname = se.Competitor.Firstname;
            le.CompetitorLastname = se.Competitor.Lastname;
            le.CompetitorNation = se.Competitor.Nation;
            le.Bib = se.Competitor.Bib;
            return le;
        }

        /// <summary>
        /// Starts with live pushing off and event codes used as EventId. The two post targets and
        /// the output folder get fixed defaults that callers can overwrite through the properties.
        /// The handlers are attached here, so they stay attached and only need EnableLive to be
        /// turned on later.
        /// </summary>
        public NorririoSyvotoLiveAdapter()
        {
            _httpClient = new HttpClient();

            EnableLive = false;
            GlobalListener.Instance.NetworkInboundData += Instance_NetworkInboundData;
            GlobalListener.Instance.NetworkRelatedChanged += Instance_NetworkRelatedChanged;

            Output_FieldLink = @"http://192.168.8.115:8082/field/";
            Output_TrackLink = @"http://192.168.8.115:8082/track/";
            Output_FilePath = @"C:\test";
            UseGMSCode = true;
        }

        /// <summary>
        /// Created once and reused by every post in Output.
        /// </summary>
        readonly HttpClient _httpClient;

        /// <summary>
        /// Checked only at the start of the two GlobalListener handlers. Direct calls to
        /// PushLiveRoundData or PushFullCompetition send regardless of this flag.
        /// </summary>
        public bool EnableLive { get; set; }

        /// <summary>
        /// Chooses in GenerateLiveRoundData between the event's EventCode and its database Id for
        /// EventId.
        /// </summary>
        public bool UseGMSCode { get; set; }

        /// <summary>
        /// Field target for Output. A blank value disables posting to it, and the same holds for
        /// the track link and the file path below.
        /// </summary>
        public string Output_FieldLink { get; set; }

        public string Output_TrackLink { get; set; }

        public string Output_FilePath { get; set; }

        /// <summary>
        /// Gathers the rounds behind a change and pushes them one after another, awaiting each push
        /// before the next. A sender that is an EntityBase but not a Round becomes null, which
        /// PushLiveRoundData skips because GenerateLiveRoundData returns null for it. Exceptions
        /// from a push are not caught here.
        /// </summary>
        private async Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if (!EnableLive) return;

            var roundsToSend = new List<Round>();
            if (e.Sender == null && e.SenderCollection != null)
            {
                // es werden mehrere änderungen gemeldet - muss daher verarbeitet werden
                foreach (var r in e.SenderCollection.Where(se => se is HeatGroup).Cast<HeatGroup>())
                {
                    // Several changed heat groups of one round would otherwise queue that round
                    // several times. The Contains check makes each round go out once per
                    // notification.
                    if (!roundsToSend.Contains(r.Round))
                    {
                        roundsToSend.Add(r.Round);
                    }
                }

                foreach (var r in e.SenderCollection.Where(se => se is Round).Cast<Round>())
                {
                    if (!roundsToSend.Contains(r))
                    {
                        roundsToSend.Add(r);
                    }
                }
            }
            else if (e.Sender is EntityBase)
            {
                roundsToSend.Add(e.Sender as Round);
            }

            foreach (var rd in roundsToSend)
            {
                await PushLiveRoundData(rd);
            }
        }

        /// <summary>
        /// Works like the change handler, and also maps intermediate time values to their entry's
        /// round, skipping those whose entry or round is null. Every exception is caught and
        /// dropped, so a failing push ends the rest of the batch without any log entry.
        /// </summary>
        private async Task Instance_NetworkInboundData(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if (!EnableLive) return;

            try
            {
                var roundsToSend = new List<Round>();
                if (e.Sender == null && e.SenderCollection != null)
                {
                    // es werden mehrere änderungen gemeldet - muss daher verarbeitet werden
                    foreach (var r in e.SenderCollection.Where(se => se is HeatGroup).Cast<HeatGroup>())
                    {
                        if (!roundsToSend.Contains(r.Round))
                        {
                            roundsToSend.Add(r.Round);
                        }
                    }

                    foreach (var r in e.SenderCollection.Where(se => se is Round).Cast<Round>())
                    {
                        if (!roundsToSend.Contains(r))
                        {
                            roundsToSend.Add(r);
                        }
                    }

                    foreach (var r in e.SenderCollection.Where(se => se is IntermediateTimeValue)
                        .Cast<IntermediateTimeValue>())
                    {
                        if (r.Entry != null && r.Entry.Round != null && !roundsToSend.Contains(r.Entry.Round))
                        {
                            roundsToSend.Add(r.Entry.Round);
                        }
                    }
                }
                else if (e.Sender is EntityBase)
                {
                    roundsToSend.Add(e.Sender as Round);
                }

                foreach (var rd in roundsToSend)
                {
                    await PushLiveRoundData(rd);
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task PushFullCompetition(Competition comp)
        {
            var output = GenerateFullCompetition(comp);
            // The file name is the local time of day plus a fixed suffix, for example
            // 14_05_09_12345_competition_full.json. Passing null for isTrack makes Output post to
            // both endpoints.
            var identifier = System.DateTime.Now.ToString("HH_mm_ss_fffff_") + "competition_full.json";
            await Output(output, null, identifier);
        }

        /// <summary>
        /// Delivers one payload to up to three targets, each in its own try block so one failure
        /// does not stop the others. The routing is: null sends to both links, true sends to the
        /// track link only, false sends to the field link only, and the file is written whenever a
        /// path is set. Each error is logged with the start time and the time of failure.
        /// </summary>
        public async Task Output(string content, bool? isTrack, string identifier)
        {
            var outputStartTime = System.DateTime.Now.ToString("HH:mm:ss.fff");
            try
            {
                if (!string.IsNullOrWhiteSpace(Output_FilePath))
                {
                    // The folder must already exist. An existing file with the same name is
                    // overwritten.
                    using (System.IO.StreamWriter outputFile =
                        new System.IO.StreamWriter(System.IO.Path.Combine(Output_FilePath, identifier)))
                    {
                        await outputFile.WriteAsync(content);
                    }
                }
            }
            catch (System.Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this,
                    outputStartTime + " " + System.DateTime.Now.ToString("HH:mm:ss.fff") + " " + ex,
                    GlobalLogLevel.Error);
            }

            try
            {
                if (!isTrack.HasValue || isTrack.Value)
                {
                    if (!string.IsNullOrWhiteSpace(Output_TrackLink))
                    {
                        await _httpClient.PostAsync(Output_TrackLink, new StringContent(content));
                    }
                }
            }
            catch (System.Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this,
                    outputStartTime + " " + System.DateTime.Now.ToString("HH:mm:ss.fff") + " " + ex,
                    GlobalLogLevel.Error);
            }

            try
            {
                // && binds tighter than ||, so this returns when isTrack is true or when the field
                // link is blank.
                if (isTrack.HasValue && isTrack == true || string.IsNullOrWhiteSpace(Output_FieldLink))
                {
                    return;
                }

                await _httpClient.PostAsync(Output_FieldLink, new StringContent(content));
            }
            catch (System.Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this,
                    outputStartTime + " " + System.DateTime.Now.ToString("HH:mm:ss.fff") + " " + ex,
                    GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Converts the competition with NorririoSyvotoAdapter and serializes the result on one
        /// line. Null members are omitted and reference loops are skipped rather than throwing.
        /// </summary>
        public string GenerateFullCompetition(Competition comp)
        {
            var list = NorririoSyvotoAdapter.FromNorririoCompetition(comp);

            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.NullValueHandling = NullValueHandling.Ignore;
            jsonSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

            return Newtonsoft.Json.JsonConvert.SerializeObject(list, Newtonsoft.Json.Formatting.None, jsonSettings);
        }

        /// <summary>
        /// A null round produces no output and nothing is sent. Otherwise the file name combines
        /// the time of day with the round Id, and runs are routed to the track link while all other
        /// event types go to the field link.
        /// </summary>
        public async Task PushLiveRoundData(Round rd)
        {
            var output = GenerateLiveRoundData(rd);
            if (output == null)
            {
                return;
            }

            var identifier = System.DateTime.Now.ToString("HH_mm_ss_fffff_") + rd.Id.ToString() + ".json";
            var isTrack = EventTypeHelper.isRun(rd.Event.Type);
            await Output(output, isTrack, identifier);
        }

        /// <summary>
        /// Returns null only for a null round. Heats are only filled for single events that have
        /// heat groups, so any other round is serialized with an empty heat list.
        /// </summary>
        public string GenerateLiveRoundData(Round rd)
        {
            if (rd == null)
            {
                return null;
            }

            LiveSyvotoRound liveRound = new LiveSyvotoRound();
            liveRound.AgegroupName = rd.ClassesString;
            liveRound.EventName = rd.Event.NameWithInfo;
            if (UseGMSCode)
            {
                // With UseGMSCode on and no EventCode, EventId stays null and is left out of the
                // JSON. There is no fallback to the database Id.
                if (rd.Event.EventCode != null)
                {
                    liveRound.EventId = rd.Event.EventCode;
                }
            }
            else
            {
                liveRound.EventId = rd.Event.Id.ToString();
            }

            liveRound.Id = rd.Id.ToString();
            liveRound._Dradetra_Guid = rd.ObjId;
            liveRound.QualifiedByRight = rd.BestofHeat;
            liveRound.QualifiedByTime = rd.Fastest;
            liveRound.RoundState = rd.State;
            liveRound.EventType = rd.Event.Type;
            // Uses the same date-plus-time rule as the entries, so precision is whole seconds.
            liveRound.RoundDateTime = new System.DateTime(rd.Date.Year, rd.Date.Month, rd.Date.Day, rd.Time.Hours,
                rd.Time.Minutes,
                rd.Time.Seconds);
            liveRound.RoundNumber = rd.Order;

            liveRound.LiveSyvotoHeats = new List<LiveSyvotoHeat>();
            if (EventTypeHelper.isSingleEvent(rd.Event.Type) && rd.HeatGroups != null && rd.HeatGroups.Any())
            {
                foreach (var hg in rd.HeatGroups)
                {
                    LiveSyvotoHeat lah = new LiveSyvotoHeat();
                    lah.Entries = new List<LiveSyvotoEntry>();
                    liveRound.LiveSyvotoHeats.Add(lah);
                    lah.HeatName = hg.Name;
                    lah.HeatNumber = hg.HeatNr;
                    lah.HeatState = hg.State;
                    lah.HeatDateTime = new System.DateTime(rd.Date.Year, rd.Date.Month, rd.Date.Day,
                        hg.Time.Hours, hg.Time.Minutes, hg.Time.Seconds);

                    if (hg.CurrentEntry != null)
                    {
                        lah.CurrentEntry = hg.CurrentEntry.Id.ToString();
                        if (hg.CurrentEntry.Competitor != null)
                        {
                            lah.CurrentEntryBib = hg.CurrentEntry.Competitor.Bib;
                        }
                    }

                    if (hg.NextEntry != null)
                    {
                        lah.NextEntry = hg.NextEntry.Id.ToString();
                        if (hg.NextEntry.Competitor != null)
                        {
                            lah.NextEntryBib = hg.NextEntry.Competitor.Bib;
                        }
                    }

                    // Vertical jumps report heights and leave 0 when a height is null. Other
                    // events report the tries plus one, so a CurrentTry of 0 is sent as 1.
                    if (rd.Event.Type == EventType.VerticalJump)
                    {
                        if (hg.CurrentHeight != null)
                        {
                            lah.CurrentAttemptOrHeight = hg.CurrentHeight.Value;
                        }

                        if (hg.NextHeight != null)
                        {
                            lah.NextAttemptOrHeight = hg.NextHeight.Value;
                        }
                    }
                    else
                    {
                        lah.CurrentAttemptOrHeight = hg.CurrentTry + 1;
                        lah.NextAttemptOrHeight = hg.NextTry + 1;
                    }

                    // When a heat has no values, IntermediateTimes stays null and is omitted from
                    // the JSON.
                    if (hg.IntermediateTimeValues != null && hg.IntermediateTimeValues.Count > 0)
                    {
                        lah.IntermediateTimes = new List<LiveSyvotoIntermediateTime>();
                        // Values whose intermediate time is null sort first by order. They are
                        // then sent without a name.
                        foreach (var iv in hg.IntermediateTimeValues.OrderBy(h => h.IntermediateTime?.Order))
                        {
                            LiveSyvotoIntermediateTime lait = new LiveSyvotoIntermediateTime();
                            lah.IntermediateTimes.Add(lait);
                            if (iv.Entry != null)
                            {
                                // Requires the entry to have a competitor. Without an entry, Bib
                                // stays null. TimeValue is read as milliseconds.
                                lait.Bib = iv.Entry.Competitor.Bib;
                            }

                            lait.Time = TimeSpan.FromMilliseconds(iv.TimeValue);
                            lait.Name = iv.IntermediateTime?.Name;
                        }
                    }

                    // Each entry passes through FromSingleEntry, so an unknown round type there
                    // throws out of this whole method. Heat and date fields are cleared because
                    // the heat and round objects already carry them, and with
                    // NullValueHandling.Ignore they drop out of the JSON.
                    foreach (var se in hg.Entries)
                    {
                        LiveSyvotoEntry entry = FromSingleEntry(se);
                        entry.HeatDateTime = null;
                        entry.RoundDateTime = null;

                        entry.Heat = null;
                        lah.Entries.Add(entry);
                    }
                }
            }

            // Uses the same serializer settings as GenerateFullCompetition, so both payloads omit
            // nulls in the same way.
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.NullValueHandling = NullValueHandling.Ignore;
            jsonSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

            return Newtonsoft.Json.JsonConvert.SerializeObject(liveRound, Newtonsoft.Json.Formatting.None, jsonSettings);
        }
    }
}
