/*
 * HTTP client for the service at BASE_URL. Each call builds a request under BASE_URL, adds the API
 * key header, sends it through the injected HttpClient and reads the body as a string. GET lookups
 * share GetWaTokenService and then deserialize the body into a private wrapper class whose single
 * list property matches the top-level JSON key, returning that list. QueryVenues and UploadResults
 * build their own requests. Failures inside the try blocks are logged and turned into a null
 * result, and success is judged by a non-empty body, not by the status code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ExternalInterfaces.WorldAthletics.DataModel;
using ExternalInterfaces.WorldAthletics.FinalConfirmation;
using ExternalInterfaces.WorldAthletics.FinalEntry;
using ExternalInterfaces.WorldAthletics.RelayDeclaration;
using ExternalInterfaces.WorldAthletics.Results;
using Newtonsoft.Json;
using NLog;
using norririo.resources;

namespace ExternalInterfaces.WorldAthletics
{
    public class WorldAthleticsBaseConnector
    {
        /// <summary>
        /// Injected and shared by all calls. This class never disposes it, so its lifetime belongs
        /// to the caller.
        /// </summary>
        protected readonly HttpClient _client;
        private readonly ILogger _logger;
        /// <summary>
        /// Header name sent with ApiToken on every request built here.
        /// </summary>
        private string ApiHeader = "ApiKey";
        /// <summary>
        /// Protected static, so derived connectors build URLs from the same root, and a change
        /// affects all instances.
        /// </summary>
        protected static string BASE_URL = "https://tokenservice.example/";
        private static string ApiToken = "YOUR_API_TOKEN";

        public WorldAthleticsBaseConnector(HttpClient client, ILogger logger)
        {
            _logger = logger;
            _client = client;
        }

        /// <summary>
        /// Query final confirmation entries
        /// </summary>
        /// <param name="competitionWaId"></param>
        /// <returns></returns>
        public async Task<List<WorldAthleticsFinalConfirmation>> PullConfirmationEntries(string competitionWaId)
        {
            // Any failure, including a null body from GetWaTokenService that makes
            // DeserializeObject throw, lands in the catch and yields null. This method reports
            // through GlobalListener rather than _logger.
            try
            {
                string response = await GetWaTokenService($"v2/entries/finalconfirmations/{competitionWaId}");
                return JsonConvert.DeserializeObject<FinalConfirmationResponse>(response).finalConfirmations;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Pull Final Confirmations from Service",
                    GlobalLogLevel.Error);
            }

            return null;
        }

        /// <summary>
        /// Search venues of a nation
        /// </summary>
        /// <param name="nationIoc"></param>
        /// <param name="search"></param>
        /// <returns></returns>
        public async Task<string> QueryVenues(string nationIoc, string search)
        {
            try
            {
                // The nation code fills two path segments, and search is appended as given:
                // nationIoc FIN with search Hel gives searchvenues/FIN/FIN/Hel.
                var request = new HttpRequestMessage
                {
                    RequestUri = new Uri(BASE_URL + "searchvenues/" + nationIoc + "/" + nationIoc + "/" + search),
                    Method = HttpMethod.Get
                };


                request.Headers.Add(ApiHeader, ApiToken);

                try
                {
                    var response = await _client.SendAsync(request);
                    string retVal = null;
                    try
                    {
                        // A failed body read is logged but not rethrown, which leaves retVal null
                        // so the method falls through to return null.
                        retVal = await response.Content.ReadAsStringAsync();
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "Unable to Read Response string");
                    }

                    // A non-success status is only logged, and a non-empty body is still returned,
                    // so callers cannot tell an error body from data by the result alone.
                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.Error(
                            $"Unable to upload results to Tokenizer Service, Service returned Status {response.StatusCode}");
                    }

                    if (!string.IsNullOrWhiteSpace(retVal))
                    {
                        _logger.Info("Successfully uploaded results to Tokenizer Service");
                        return retVal;
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Unable to upload results to Tokenizer Service");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query venues from Service");
            }

            return null;
        }

        /// <summary>
        /// Upload the results of a competition
        /// </summary>
        /// <param name="waCompetition"></param>
        /// <param name="ioc"></param>
        /// <returns></returns>
        public async Task<string> UploadResults(WaResultCompetition waCompetition, string ioc)
        {
            _logger.Info("Uploading Results to World Athletics Tokenizer Service");
            // Serialization runs before the try blocks, so a JsonSerializationException from a
            // Required member, such as a null Athlete.Birthdate, reaches the caller instead of
            // being logged.
            var json = JsonConvert.SerializeObject(waCompetition);


            try
            {
                var request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(BASE_URL + "sendresults/" + ioc),
                    Method = HttpMethod.Post
                };
                // The payload goes as UTF-8 JSON in the POST body; ioc only selects the path
                // segment.
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                request.Headers.Add(ApiHeader, ApiToken);

                try
                {
                    var response = await _client.SendAsync(request);
                    string retVal = null;
                    try
                    {
                        retVal = await response.Content.ReadAsStringAsync();
                        // The full response body is logged at Info level before the status is
                        // checked.
                        _logger.Info($"World Athletics Server Response: {retVal}");
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "Unable to Read Response string");
                    }

                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.Error(
                            $"Unable to upload results to Tokenizer Service, Service returned Status {response.StatusCode}");
                    }

                    // The service's body is returned whenever it has text, whatever the status; an
                    // empty or whitespace body gives null.
                    if (!string.IsNullOrWhiteSpace(retVal))
                    {
                        _logger.Info("Successfully uploaded results to Tokenizer Service");
                        return retVal;
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Unable to upload results to Tokenizer Service");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to upload results to Tokenizer Service");
            }

            return null;
        }

        /// <summary>
        /// Shared GET helper that appends url to BASE_URL as-is, for example
        /// v2/entries/finalentries/123. It returns the body text when that is non-empty, even on an
        /// error status. It returns null when the body is empty, cannot be read, or the send
        /// throws.
        /// </summary>
        private async Task<string> GetWaTokenService(string url)
        {
            try
            {
                // The outer try covers building the Uri, which throws on a malformed url, and the
                // inner one covers the send.
                var request = new HttpRequestMessage()
                {
                    RequestUri = new Uri(BASE_URL + $"{url}"),
                    Method = HttpMethod.Get
                };
                request.Headers.Add(ApiHeader, ApiToken);

                try
                {
                    var response = await _client.SendAsync(request);
                    string retVal = null;
                    try
                    {
                        retVal = await response.Content.ReadAsStringAsync();
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "Unable to Read Response string from Tokenizer");
                    }

                    if (!response.IsSuccessStatusCode)
                    {
                        _logger.Error(
                            $"Unable to GET from Tokenizer, Service returned Status {response.StatusCode}");
                    }

                    if (!string.IsNullOrWhiteSpace(retVal))
                    {
                        _logger.Info("Successfully GETed from WaToken Service");
                        return retVal;
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Unable to GET from Tokenizer Service");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to GET from Tokenizer Service");
            }

            return null;
        }

        /// <summary>
        /// Query final entries based on WAId of competition
        /// </summary>
        /// <param name="competitionWaid"></param>
        /// <returns></returns>
        public async Task<List<WorldAthleticsFinalEntry>> QueryFinalEntries(string competitionWaid)
        {
            try
            {
                // A null body is checked here, so only a malformed payload reaches the catch.
                var response = await GetWaTokenService($"v2/entries/finalentries/{competitionWaid}");
                if (response != null)
                {
                    var json = JsonConvert.DeserializeObject<FinalEntriesResponse>(response);
                    // If the body lacks the finalEntries key, that property stays null and the
                    // null is returned unchanged.
                    return json.finalEntries;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query Final Entries from Service");
            }

            return null;
        }
        
        /// <summary>
        /// Query European All-Time Toplist based on WaId of event
        /// </summary>
        /// <param name="waEventId"></param>
        /// <returns></returns>
        public async Task<List<WaAllTimeBestResult>> QueryEuropeanAllTimeToplist(string  waEventId)
        {
            try
            {
                // Uses the same WaAllTimeBestResponse wrapper as the annual list; the two differ
                // only by the alltime or annual path segment.
                var response = await GetWaTokenService($"v2/toplists/alltime/european/{waEventId}");
                if (response != null)
                {
                    var json = JsonConvert.DeserializeObject<WaAllTimeBestResponse>(response);
                    return json.result;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query European AllTime Toplist from Service");
            }

            return null;
        }

        /// <summary>
        /// Query Annual Toplist based on WaId of event ( for example 3211)
        /// </summary>
        /// <param name="waEventId"></param>
        /// <returns></returns>
        public async Task<List<WaAllTimeBestResult>> QueryEuropeanAnnualToplist(string waEventId)
        {
            try
            {
                var response = await GetWaTokenService($"v2/toplists/annual/european/{waEventId}");
                if (response != null)
                {
                    var json = JsonConvert.DeserializeObject<WaAllTimeBestResponse>(response);
                    return json.result;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query European Annual Toplist from Service");
            }

            return null;
        }

        /// <summary>
        /// Query Relay Declarations for a competition based on the WAid of a competition
        /// </summary>
        /// <param name="competitionWaid"></param>
        /// <returns></returns>
        public async Task<List<WorldAthleticsRelayDeclaration>> QueryRelayDeclarations(string competitionWaid)
        {
            try
            {
                var response = await GetWaTokenService($"v2/entries/relaydeclarations/{competitionWaid}");
                if (response != null)
                {
                    var json = JsonConvert.DeserializeObject<RelayDeclarationResponse>(response);
                    return json.relayDeclarations;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query Relay Declarations from Service");
            }

            return null;
        }

        /// <summary>
        /// Query an athlete based on the WAid of the athlete
        /// </summary>
        /// <param name="waId"></param>
        /// <returns></returns>
        public async Task<WorldAthleticsAthlete> SearchAthleteByWaId(int waId)
        {
            try
            {
                // The int id is formatted into the path, so 14201 gives v2/wa/athlete/14201. The
                // body is deserialized directly, with no wrapper.
                var response = await GetWaTokenService($"v2/wa/athlete/{waId.ToString()}");
                if (response != null)
                {
                    return JsonConvert.DeserializeObject<WorldAthleticsAthlete>(response);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query Relay Declarations from Service");
            }

            return null;
        }

        /// <summary>
        /// Query the bests of athletes based on their WAids
        /// </summary>
        /// <param name="waIds"></param>
        /// <returns></returns>
        protected async Task<List<WorldAthleticsAthleteBest>> AthleteBests(string waIds)
        {
            try
            {
                var response = await GetWaTokenService($"v2/athletebests/{waIds}");

                if (response != null)
                {
                    var json = JsonConvert.DeserializeObject<WorldAthleticsAthleteBestResponse>(response);
                    return json.result;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Unable to query AthleteBests from Service");
            }

            return null;
        }

        #region InternalClasses

        /// <summary>
        /// Each wrapper mirrors the top-level JSON key of one response. Renaming its property would
        /// leave that key unmatched and the returned list null.
        /// </summary>
        private class FinalConfirmationResponse
        {
            public List<WorldAthleticsFinalConfirmation> finalConfirmations { get; set; }
        }

        private class FinalEntriesResponse
        {
            public List<WorldAthleticsFinalEntry> finalEntries { get; set; }
        }

        private class WaAllTimeBestResponse
        {
            public List<WaAllTimeBestResult> result { get; set; }
        }

        private class RelayDeclarationResponse
        {
            public List<WorldAthleticsRelayDeclaration> relayDeclarations { get; set; }
        }

        private class WorldAthleticsAthleteBestResponse
        {
            public List<WorldAthleticsAthleteBest> result { get; set; }
        }

        #endregion
    }
}
