/*
 * Publishes live competition data. The adapter listens to the global network events and, only
 * while EnableLive is set, turns each batch of changed entities into documents built by
 * DradeZaGenerator. Each document is serialized with the shared JSON settings, written as a local
 * file and posted to the data endpoint. HandleDataChanges decides which documents a batch needs,
 * using cached round states and the last participant and schedule JSON to skip repeats.
 * Photo-finish images take a separate path: heat groups go into a queue that a self-rearming
 * one-shot timer drains, and the image file endpoint receives them as base64 uploads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using System.Text.Json;
using System.Text;
using norririo.resources;
using norririo.resources.Enums;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;
using System.Net;
using System.Collections.Concurrent;
using System.Threading;
using norririo.competition.ExternalInterfaces.ODF;
using System.Text.Json.Serialization;
using MoreLinq;
using RoundState = Dradetra.Athletics.Enums.RoundState;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    /// <summary>
    /// Holds the caches that span batches (round states, the last participant and schedule JSON,
    /// uploaded photo-finish names), so one instance should serve one live feed.
    /// </summary>
    public class DradeZaAdapter
    {
        /// <summary>
        /// When true, Output removes the charset parameter from the JSON Content-Type header.
        /// OutputFile strips it from file uploads regardless of this flag.
        /// </summary>
        private static bool DISABLE_CHARSET_OUTPUT = false;
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Shared by every Output* method: null members are left out of the JSON, and enums are
        /// written by name rather than by number.
        /// </summary>
        private static JsonSerializerOptions JSON_SETTINGS = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
            // RaceResult, RankingResult, RankingInformation and ThrowLongInformation come from the older model
            // generation without JsonPropertyName; camel case gives them the wire names their DataMember
            // attributes state (participantId, ...). Members with JsonPropertyName keep their names.
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters =
            {
                new JsonStringEnumConverter()
            }
        };


        /// <summary>
        /// Gates all live traffic. Both network handlers and the photo-finish timer return at once
        /// while this is false, and the constructor starts it as false.
        /// </summary>
        public bool EnableLive { get; set; }

        /// <summary>
        /// Post target for Output. An empty or whitespace value skips the post, but the local file
        /// is still written.
        /// </summary>
        public string Output_Link_DATA { get; set; }

        /// <summary>
        /// Upload target for OutputFile. An empty value logs a warning, and the method returns
        /// null.
        /// </summary>
        public string Output_Link_FILES { get; set; }
        /// <summary>
        /// Folder for the local copy of each JSON document. An empty value skips the write.
        /// </summary>
        public string Output_FilePath { get; set; }
        /// <summary>
        /// Runs once per arming, because its period is Timeout.Infinite. Each run re-arms it for
        /// 100 ms after it finishes, so two drains never overlap.
        /// </summary>
        private System.Threading.Timer _photoFinishUploadTimer = null;

        /// <summary>
        /// Last round state seen for each round. HandleDataChanges uses it to detect state changes.
        /// Entries are added on first sight and never removed.
        /// </summary>
        private Dictionary<Round, RoundState> roundStateCache = new Dictionary<Round, RoundState>();

        /// <summary>
        /// Builds every document object. Each Output* method serializes what it returns and sends
        /// it under its DocumentKey.
        /// </summary>
        private DradeZaGenerator _stGen = new DradeZaGenerator();
        /// <summary>
        /// Heat groups waiting for a photo-finish upload. HandleDataChanges enqueues them and
        /// DoPhotoFinishUpload dequeues them.
        /// </summary>
        ConcurrentQueue<HeatGroup> photoFinishQueue = null;
        /// <summary>
        /// File name of the last successfully uploaded photo-finish image for each heat group. A
        /// queued group whose current name matches this entry is not sent again.
        /// </summary>
        Dictionary<HeatGroup, string> photoFinishImageFileNameCache = new Dictionary<HeatGroup, string>();

        /// <summary>
        /// Supplies the document key used for photo-finish uploads.
        /// </summary>
        readonly ODF.OdfEventMapper _odfMapper;

        public DradeZaAdapter()
        {
            _httpClient = new System.Net.Http.HttpClient();
            EnableLive = false;

            // Both global events feed the same batch logic in HandleDataChanges.
            GlobalListener.Instance.NetworkInboundData += Instance_NetworkInboundData;
            GlobalListener.Instance.NetworkRelatedChanged += Instance_NetworkRelatedChanged;

            Output_Link_DATA = "https://datastore.example/api/DataStore?code=<DATA_STORE_KEY>";
            Output_Link_FILES = "https://filestore.example/api/FileDataStoreFunction?code=<FILE_STORE_KEY>";
            Output_FilePath = "C:\\test";

            photoFinishQueue = new ConcurrentQueue<HeatGroup>();
            // The first drain starts 100 ms after construction. Each later drain starts 100 ms
            // after the previous one ends.
            _photoFinishUploadTimer = new System.Threading.Timer(DoPhotoFinishUpload, null, 100, Timeout.Infinite);
            _odfMapper = new OdfEventMapper();
        }

        /// <summary>
        /// Timer callback that uploads queued photo-finish images and re-arms the timer in its
        /// finally block. While live is off it returns before dequeuing, so queued groups wait
        /// until live is enabled. Example: a group queued twice with "a.jpg" is uploaded once; the
        /// second pass finds "a.jpg" in the cache and skips it. A later change to "b.jpg" is
        /// uploaded again.
        /// </summary>
        private async void DoPhotoFinishUpload(object state)
        {
            try
            {
                if (!EnableLive)
                {
                    //If here stop -> We dont Live -> no sending
                    return;
                }

                // Sets the process-wide allowed TLS versions before any upload in this run.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                //Get the next hg to handle
                HeatGroup hgToCheck;
                // Drains until the queue is empty, which includes groups enqueued while an earlier
                // upload was being awaited.
                while (photoFinishQueue.TryDequeue(out hgToCheck))
                {
                    try
                    {
                        //Check Chache if we know that file
                        if (photoFinishImageFileNameCache.ContainsKey(hgToCheck) && photoFinishImageFileNameCache[hgToCheck] == hgToCheck.PhotoFinishImageFileName)
                        {
                            //Hd already know it -> just held back.
                            continue;
                        }
                        // Sends the image as document type PHOTOFINISH. The key comes from the ODF
                        // mapper and the code is the competition's WorldAthletics external id.
                        // OutputFile returns null on a missing file, a missing endpoint or an
                        // exception.
                        var uploadLog = await OutputImageFile(hgToCheck.PhotoFinishImageFilePath, "PHOTOFINISH", _odfMapper.GetCodeForHeatgroup(hgToCheck), hgToCheck.Round.Event.Competition.GetExternalId(ExternalIdProvider.WorldAthletics));
                        // The name is cached as sent only after a successful upload, so an
                        // exception, a missing file or a failed HTTP status leaves the old name and
                        // the group is uploaded again the next time it is queued.
                        if (uploadLog != null && uploadLog.IsSuccess)
                            photoFinishImageFileNameCache[hgToCheck] = hgToCheck.PhotoFinishImageFileName;
                    }
                    catch (Exception ex)
                    {
                        // A failure for one group is logged, and the loop carries on with the next
                        // group.
                        GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-group loop. The finally block still re-arms the
                // timer, so uploads keep running after an error.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString());
            }
            finally
            {
                //Start again the Timer
                _photoFinishUploadTimer.Change(100, Timeout.Infinite);
            }
        }


        /// <summary>
        /// Handles one batch in two stages. First it sorts the entities into deduplicated lists of
        /// affected rounds, heat groups, competitors and communications. Then it pushes documents
        /// in this order: phases, units, endurance cup, team events, medals, placings,
        /// participants, schedule, flash quotes and official communications. Each push has its own
        /// try block, so one failed document does not stop the rest.
        /// </summary>
        private async Task HandleDataChanges(IEnumerable<EntityBase> dataEntities)
        {
            //avoid dupe calls
            List<Round> roundUpdates = new List<Round>();
            // Rounds whose event has a team evaluation of type Endurance_Event_Competition; each
            // gets a cup result.
            List<Round> enduranceCupUpdates = new List<Round>();
            List<HeatGroup> heatUpdates = new List<HeatGroup>();
            List<Competitor> competitorUpdates = new List<Competitor>();
            List<Communication> interviewUpdates = new List<Communication>();
            // Rounds that are new to roundStateCache or whose state changed. These drive team
            // events, medal standings and placings.
            List<Round> roundStateUpdates = new List<Round>();
            List<Communication> offComUpdates = new List<Communication>();

            // Materialized once, because every filter below enumerates the batch again.
            var entries = dataEntities.ToList();

            // heatUpdates
            foreach (var tl in entries.Where(se => se is Timeline).Cast<Timeline>())
            {
                // A timeline change only refreshes the heat group of its entry. It adds no round,
                // so no phase document is sent for it.
                if (tl.SingleEntry.HeatGroup != null)
                {
                    heatUpdates.AddIfNotExists(tl.SingleEntry.HeatGroup);
                }
            }

            // heat/round
            foreach (HeatGroup hg in entries.Where(se => se is HeatGroup).Cast<HeatGroup>())
            {
                heatUpdates.AddIfNotExists(hg);
                roundUpdates.AddIfNotExists(hg.Round);
            }

            // single heatgroup entries
            foreach (var sq in entries.Where(se => se is SingleEntry).Cast<SingleEntry>())
            {
                if (sq.HeatGroup != null)
                {
                    heatUpdates.AddIfNotExists(sq.HeatGroup);
                }
                // Every single entry marks its round for a phase push, even when it has no heat
                // group.
                roundUpdates.AddIfNotExists(sq.Round);
            }

            // Checking State
            foreach (Round round in entries.Where(se => se is Round).Cast<Round>())
            {
                if (!roundUpdates.Contains(round))
                {
                    roundUpdates.Add(round);
                }

                // Example: a round first seen as Running is cached and counts as changed. Another
                // Running update is ignored. Finished then counts again and updates the cache. So
                // a round that is already finished when first seen still triggers the finished
                // outputs.
                if (roundStateCache.TryGetValue(round, out var lastKnownState))
                {
                    if (round.State != lastKnownState)
                    {
                        roundStateUpdates.AddIfNotExists(round);
                        roundStateCache[round] = round.State;
                    }
                }
                else
                {
                    roundStateCache.Add(round, round.State);
                    roundStateUpdates.AddIfNotExists(round);
                }
            }


            //ek check
            foreach (var r in roundUpdates)
            {
                // Checks rounds, and the next loop also checks heat groups, so a heat-only change
                // still refreshes the endurance cup of its round.
                if (r.Event.AlternativeEvaluations.Any(ae => ae.Key == EvaluationKeyType.Team && ae.Type == EvaluationType.Endurance_Event_Competition))
                {
                    enduranceCupUpdates.AddIfNotExists(r);
                }
            }

            foreach (var hg in heatUpdates)
            {
                if (hg.Round.Event.AlternativeEvaluations.Any(ae => ae.Key == EvaluationKeyType.Team && ae.Type == EvaluationType.Endurance_Event_Competition))
                {
                    enduranceCupUpdates.AddIfNotExists(hg.Round);
                }
            }

            // checking interview
            foreach (Communication com in entries.Where(se => se is Communication).Cast<Communication>())
            {
                // Interviews need an Entry, because the flash-quote push reads the competition
                // from the first interview's entry competitor.
                if (!interviewUpdates.Contains(com) && com.CommunicationType == CommunicationType.Interview && com.Entry != null)
                {
                    interviewUpdates.AddIfNotExists(com);
                }
            }

            // checking official communication 
            foreach (Communication offCom in entries.Where(se => se is Communication).Cast<Communication>())
            {
                // Official communications are collected whether or not they have an entry.
                if (!offComUpdates.Contains(offCom) && offCom.CommunicationType == CommunicationType.OfficialCommunication)
                {
                    offComUpdates.Add(offCom);
                }
            }

            foreach (Competitor co in entries.Where(se => se is Competitor).Cast<Competitor>())
            {
                if (!competitorUpdates.Contains(co))
                {
                    competitorUpdates.Add(co);
                }
            }

            // checking records
            foreach (IntermediateTimeValue itv in entries.Where(se => se is IntermediateTimeValue).Cast<IntermediateTimeValue>())
            {
                // A new intermediate time republishes its entry's heat group and round, so splits
                // and any record they set reach the phase and unit documents.
                if (itv.Entry != null)
                {
                    if (itv.Entry.HeatGroup != null && !heatUpdates.Contains(itv.Entry.HeatGroup))
                    {
                        heatUpdates.AddIfNotExists(itv.Entry.HeatGroup);
                    }
                    if (itv.Entry.Round != null && !roundUpdates.Contains(itv.Entry.Round))
                    {
                        roundUpdates.AddIfNotExists(itv.Entry.Round);
                    }
                }
            }

            // Single Event
            foreach (Round rd in roundUpdates.Where(r => EventTypeHelper.isSingleEvent(r.Event.Type)))
            {
                try
                {
                    await OutputPhase(rd);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Phase " + rd.Name + " " + ex);
                }
            }

            List<Event> teamEventUpdates = new List<Event>();
            // Handles rounds that reached Finished or a later state. A round with exactly one heat
            // group also gets that group republished as a unit. Rounds with several heats add none
            // here. The round's team-event parents are collected for a ranking push.
            foreach (Round ru in roundStateUpdates)
            {
                if (ru.State >= RoundState.Finished)
                {
                    if (ru.HeatGroups.Count == 1)
                    {
                        heatUpdates.AddIfNotExists(ru.HeatGroups.FirstOrDefault());
                    }
                    // Only parents whose type is a team event are kept, and each appears only once
                    // in teamEventUpdates.
                    foreach (var v in ru.Event.Parents.Select(s => s.Parent).Where(p => EventTypeHelper.isTeamEvent(p.Type)).ToList())
                    {
                        if (!teamEventUpdates.Contains(v))
                        {
                            teamEventUpdates.Add(v);
                        }
                    }
                }
            }

            //Units
            foreach (HeatGroup hg in heatUpdates.Where(h => h.Round != null))
            {
                try
                {
                    await OutputUnit(hg);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Unit " + hg.Name + " " + ex);
                }

                try
                {
                    // Enqueued on every unit push. The timer's file-name cache decides whether an
                    // upload actually happens.
                    if (hg.HasPhotoFinishImage)
                    {
                        //Queue it to Send - the Timer will do the rest
                        this.photoFinishQueue.Enqueue(hg);
                    }
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Unit " + hg.Name + " " + ex);
                }
            }

            // Endurance/Points Cup
            foreach (Round rd in enduranceCupUpdates)
            {
                try
                {
                    await OutputEnduranceCup(rd);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing EnduranceCup " + rd.Name + " " + ex);
                }
            }

            //Output Team Events
            foreach (Event ev in teamEventUpdates)
            {
                try
                {
                    await OutputTeamEvent(ev);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing TeamEvent " + ev.Name + " " + ex);
                }
            }

            // Medalstandings
            List<Event> medalEvents = roundStateUpdates.Where(r => r.State >= RoundState.Finished)
                .Where(r =>
                    r.IsLastRound && r.Event.IsMedalEvent)
                    .Select(s => s.Event)
                    .DistinctBy(d => d.Id)
                    .ToList();
            if (medalEvents.Any())
            {
                try
                {
                    // Both sends share one try block, so if standings fail, medallists are not
                    // sent for this batch.
                    await OutputMedalStandings(medalEvents.FirstOrDefault()?.Competition);
                    await OutputMedallists(medalEvents.FirstOrDefault()?.Competition);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing MedalStandings and Medallists " + ex);
                }
            }


            // Placings
            if (roundStateUpdates.Where(r => r.State >= RoundState.Finished).Where(r => r.IsLastRound).Select(s => s.Event).DistinctBy(d => d.Id).ToList().Any())
            {
                try
                {
                    // Placings cover every single event, so the competition comes from any closed
                    // last round in the batch, not only from a medal event.
                    Competition placingComp = roundStateUpdates.FirstOrDefault(r => r.State >= RoundState.Finished && r.IsLastRound)?.Event.Competition;
                    // Placings and the placing table share one try block, so a failure in the
                    // first skips the second.
                    await OutputPlacings(placingComp);
                    await OutputPlacingTable(placingComp);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing MedalStandings and Medallists " + ex);
                }
            }

            // Participants
            if (competitorUpdates.Any())
            {
                try
                {
                    await OutputParticipants(competitorUpdates.FirstOrDefault()?.Competition);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Participants " + ex);
                }
            }

            // Schedule
            if (roundUpdates.Any() || heatUpdates.Any())
            {
                try
                {
                    Competition comp = roundUpdates.FirstOrDefault()?.Event.Competition;
                    if (comp == null)
                        comp = heatUpdates.FirstOrDefault()?.Round.Event.Competition;
                    await OutputSchedule(comp);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Schedule " + ex);
                }
            }

            // Flash Quotes
            if (interviewUpdates.Any())
            {
                try
                {
                    await OutputFlashQuotes(interviewUpdates.FirstOrDefault().Entry.Competitor.Competition);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Flash Quotes " + ex);
                }
            }

            if (offComUpdates.Any())
            {
                try
                {
                    // Uses the first communication that has a competition. The whole list of
                    // official communications for that competition is regenerated.
                    await OutputOfficialCommunications(
                        offComUpdates.FirstOrDefault(c => c.Competition != null).Competition);
                }
                catch (Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Error pushing Off Comms " + ex);
                }
            }
        }

        /// <summary>
        /// Sends one heat group's results under document type "Results".
        /// </summary>
        private async Task OutputUnit(HeatGroup hg)
        {
            var units = _stGen.GenerateUnitResult(hg);
            var json = JsonSerializer.Serialize(units, JSON_SETTINGS);
            await Output(json, "Results", units.DocumentKey, hg.Round.Event.Competition.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Sends a team event's ranking under document type "Ranking". It is public, so it can also
        /// be called outside the live batch path.
        /// </summary>
        public async Task OutputTeamEvent(Event ev)
        {
            var unit = _stGen.GenerateRankingFromTeamEvent(ev);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Ranking", unit.DocumentKey, ev.Competition.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Sends a round's phase results. It then sends new records if any competition record has
        /// an entry in this round and the round is at least Finished. Example: a record in round R
        /// while R is Running sends nothing extra; once R is Finished, records go out with every
        /// later phase push of R.
        /// </summary>
        private async Task OutputPhase(Round rd)
        {
            var units = _stGen.GeneratePhaseResult(rd);
            var json = JsonSerializer.Serialize(units, JSON_SETTINGS);
            await Output(json, "Results", units.DocumentKey, rd.Event.Competition.GetExternalId(ExternalIdProvider.WorldAthletics));

            if (rd.Event.Competition.Records.Any(r => r.Entry != null && r.Entry.Round == rd && rd.State >= RoundState.Finished))
            {
                await OutputNewRecords(rd.Event.Competition);
            }
        }

        /// <summary>
        /// Sends endurance cup results for the round's event under "Results".
        /// </summary>
        private async Task OutputEnduranceCup(Round rd)
        {
            var units = _stGen.GenerateEnduranceCupResult(rd);
            var json = JsonSerializer.Serialize(units, JSON_SETTINGS);
            await Output(json, "Results", units.DocumentKey, rd.Event.Competition.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// A null competition returns without sending. This happens when a batch yields no
        /// competition.
        /// </summary>
        public async Task OutputMedalStandings(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateMedalStandings(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Ranking", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Same pattern as OutputMedalStandings, for the placings ranking.
        /// </summary>
        public async Task OutputPlacings(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GeneratePlacings(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Ranking", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Same pattern, for the placing table ranking.
        /// </summary>
        public async Task OutputPlacingTable(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GeneratePlacingTable(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Ranking", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Same pattern, for the medallists ranking.
        /// </summary>
        public async Task OutputMedallists(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateMedallists(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Ranking", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Last participant JSON sent. Any difference in the serialized string triggers a full
        /// resend. The empty start value makes the first call always send.
        /// </summary>
        string lastParticipantJson="";
        /// <summary>
        /// ignoreCache forces a send of unchanged JSON, and the cache is still updated.
        /// </summary>
        public async Task OutputParticipants(Competition comp, bool ignoreCache = false)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateParticipants(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            if(json == lastParticipantJson && !ignoreCache)
            {
                return;
            }
            lastParticipantJson = json;
            await Output(json, "Participants", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }


        /// <summary>
        /// Last schedule JSON sent; it works like lastParticipantJson.
        /// </summary>
        string lastScheduleJson = "";
        public async Task OutputSchedule(Competition comp, bool ignoreCache = false)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateSchedule(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            if (json == lastScheduleJson && !ignoreCache)
            {
                return;
            }
            lastScheduleJson = json;
            await Output(json, "Schedule", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Sends the competition's new-records document under "NewRecords".
        /// </summary>
        public async Task OutputNewRecords(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateNewRecords(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "NewRecords", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Flash quotes and official communications share document type "Communications"; they
        /// differ only in DocumentKey.
        /// </summary>
        public async Task OutputFlashQuotes(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateFlashQuotes(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Communications", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        public async Task OutputOfficialCommunications(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            var unit = _stGen.GenerateOfficialCommunications(comp);
            var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
            await Output(json, "Communications", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
        }

        /// <summary>
        /// Sends one "Records" document per record type, in the order MR, SR, AR, WR. A null result
        /// from the generator skips that type. HandleDataChanges does not call this method.
        /// </summary>
        public async Task OutputRecords(Competition comp)
        {
            if (comp == null)
            {
                return;
            }
            List<RecordType> recordTypesToOutput = new List<RecordType>
            {
                RecordType.MR,
                RecordType.SR,
                RecordType.AR,
                RecordType.WR
            };
            foreach (var rt in recordTypesToOutput)
            {
                var unit = _stGen.GenerateRecords(comp, rt);
                if (unit != null)
                {
                    var json = JsonSerializer.Serialize(unit, JSON_SETTINGS);
                    await Output(json, "Records", unit.DocumentKey, comp.GetExternalId(ExternalIdProvider.WorldAthletics));
                }
            }
        }

        /// <summary>
        /// Uploads a file as image/jpeg. The result is OutputFile's UploadLog or null.
        /// </summary>
        public async Task<UploadLog> OutputImageFile(string file, string documentType, string documentKey, string competitionCode)
        {
            return await OutputFile(file, documentType, documentKey, competitionCode, "image/jpeg");
        }
        /// <summary>
        /// Uploads a file as application/pdf.
        /// </summary>
        public async Task<UploadLog> OutputPdfReportFile(string file, string documentType, string documentKey, string competitionCode)
        {
            return await OutputFile(file, documentType, documentKey, competitionCode, "application/pdf");
        }


        /// <summary>
        /// Reads the whole file into memory and posts it as base64 text. It returns an UploadLog
        /// holding the server response and status, with IsSuccess false for a non-success status.
        /// It returns null if the file is missing, the endpoint is empty or the send throws.
        /// </summary>
        [Obsolete("Use the OutputImage or OutputPDF instead!")]
        public async Task<UploadLog> OutputFile(string file, string documentType, string documentKey, string competitionCode, string mediaType = "application/pdf")
        {
            if (!File.Exists(file))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "File " + file + " not found for upload");
                return null;
            }

            var bytes = File.ReadAllBytes(file);
            var byteStr = Convert.ToBase64String(bytes);

            // A blank competition code becomes "UNKNWNCC", so the X-CompetitionCode header always
            // has a value.
            if (string.IsNullOrWhiteSpace(competitionCode) == true)
                competitionCode = "UNKNWNCC";

            try
            {
                if (string.IsNullOrWhiteSpace(Output_Link_FILES) == false)
                {
                    var uploadmessage = new HttpRequestMessage(HttpMethod.Post, Output_Link_FILES);
                    uploadmessage.Content = new StringContent(byteStr, Encoding.UTF8, mediaType);
                    // Leaves the Content-Type header as the bare media type, without a charset.
                    uploadmessage.Content.Headers.ContentType.CharSet = string.Empty;
                    uploadmessage.Headers.Add("X-DocumentType", documentType);
                    uploadmessage.Headers.Add("X-DocumentKey", documentKey);
                    uploadmessage.Headers.Add("X-CompetitionCode", competitionCode);

                    var response = await _httpClient.SendAsync(uploadmessage);

                    UploadLog ul = new UploadLog()
                    {
                        ServerResponse = await response.Content.ReadAsStringAsync(),
                        DocumentType = documentType,
                        DocumentKey = documentKey,
                        CompetitionCode = competitionCode,
                        StatusCode = response.StatusCode,
                        IsSuccess = response.IsSuccessStatusCode
                    };

                    return ul;
                }
                else
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "No Files Endpoint Set", GlobalLogLevel.Warning);
                }
            }
            catch (Exception exc)
            {
                // Send failures are logged here and fall through to the final null.
                GlobalListener.Instance.NotifyGlobalLog(this, "Output File" + DateTime.Now.ToString("HH:mm:ss.fff") + " " + exc);
            }
            return null;
        }


        /// <summary>
        /// Writes the local copy and then posts the JSON. The two steps are in separate try blocks,
        /// so either can fail without stopping the other. The post's response is not inspected and
        /// nothing is retried.
        /// </summary>
        public async Task Output(string content, string documentType, string documentKey, string competitionCode)
        {
            if (string.IsNullOrWhiteSpace(competitionCode) == true)
                competitionCode = "UNKNWNCC";

            // The file name is built as yyyyMMdd_HHmmssfff_type_key_code with no extension. The
            // same name within one millisecond makes StreamWriter overwrite the earlier file.
            string date = DateTime.Now.Date.ToString("yyyyMMdd");
            string time = DateTime.Now.ToString("HHmmssfff");
            try
            {
                if (string.IsNullOrWhiteSpace(Output_FilePath) == false)
                {
                    using (StreamWriter outputFile = new StreamWriter(Path.Combine(Output_FilePath, date + "_" + time + "_" + documentType + "_" + documentKey + "_" + competitionCode)))
                    {
                        await outputFile.WriteAsync(content);
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, time + " " + DateTime.Now.ToString("HH:mm:ss.fff") + " " + exc);
            }

            try
            {
                if (string.IsNullOrWhiteSpace(Output_Link_DATA) == false)
                {
                    var uploadmessage = new HttpRequestMessage(HttpMethod.Post, Output_Link_DATA);
                    uploadmessage.Content = new StringContent(content, Encoding.UTF8, "application/json");
                    if (DISABLE_CHARSET_OUTPUT)
                    {
                        uploadmessage.Content.Headers.ContentType.CharSet = string.Empty;
                    }
                    uploadmessage.Headers.Add("X-ATH-JSON-DocumentType", documentType);
                    uploadmessage.Headers.Add("X-ATH-JSON-DocumentKey", documentKey);
                    uploadmessage.Headers.Add("X-ATH-JSON-CompetitionCode", competitionCode);

                    // Document type, key and competition code travel only in the X-ATH-JSON
                    // headers; the body is the bare JSON.
                    await _httpClient.SendAsync(uploadmessage);
                }
            }
            catch (Exception exc)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, time + " " + DateTime.Now.ToString("HH:mm:ss.fff") + " " + exc);
            }
        }


        // on network related data changed
        private async Task Instance_NetworkRelatedChanged(object sender, NetworkRelatedChangedEventArgs<object> e)
        {
            if (!EnableLive)
            {
                return;
            }

            try
            {
                if (e.Sender == null && e.SenderCollection != null)
                {
                    await HandleDataChanges(e.SenderCollection);
                    return;
                }

                if (e.Sender is EntityBase ebd)
                {
                    await HandleDataChanges(new List<EntityBase> { ebd });
                }
            }
            catch (Exception)
            {
                // Any failure escaping HandleDataChanges is logged here, so the event source never
                // sees it.
                GlobalListener.Instance.NotifyGlobalLog(this, DateTime.Now.ToString("HH:mm:ss.fff") + " " + e?.ToString());
            }
        }

        // on network data received
        private async Task Instance_NetworkInboundData(object sender, NetworkRelatedChangedEventArgs<Object> e)
        {
            if (!EnableLive)
            {
                return;
            }

            try
            {
                if (e.Sender == null && e.SenderCollection != null)
                {
                    await HandleDataChanges(e.SenderCollection);
                    return;
                }

                if (e.Sender is EntityBase ebd)
                {
                    await HandleDataChanges(new List<EntityBase> { ebd });
                }
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, DateTime.Now.ToString("HH:mm:ss.fff") + " " + e?.ToString());
            }
        }
    }
}
