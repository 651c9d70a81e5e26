/*
 * Pushes one or two result URLs for an event to a remote endpoint as JSON. PushDedExternalLink
 * posts straight away. PushDedLink first loads the event's XML record through DvdXmlLoader and
 * posts only if the load code and the date, approval and cancellation checks all pass. Both paths
 * end in Post, which builds the per-event URL, adds the auth header and reduces the outcome to a
 * bool. The HttpClient and options are shared across all calls.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace Dradetra.ExternalCommunication.LanvitorDvd
{
    public class DvdDedLinkClient
    {
        private readonly HttpClient    _client;
        private readonly LanvitorDvdOptions _options;
        private readonly ILogger       _logger;

        /// <summary>
        /// Client and options are required and throw ArgumentNullException when null. A missing
        /// logger falls back to NullLogger, so no log call needs a null check.
        /// </summary>
        public DvdDedLinkClient(HttpClient client, LanvitorDvdOptions options, ILogger logger = null)
        {
            _client  = client  ?? throw new ArgumentNullException(nameof(client));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _logger  = logger  ?? NullLogger.Instance;
        }

        /// <summary>
        /// Sends no pre-checks, and the live URL is always sent as an explicit null.
        /// </summary>
        public Task<bool> PushDedExternalLink(string eventId, string resultUrl)
        {
            var payload = new DedLinkPayload
            {
                ded_live_result_url = null,
                ded_result_url      = resultUrl
            };
            // Returns Post's task directly, so this method adds no async state machine of its own.
            return Post(eventId, payload);
        }

        public async Task<bool> PushDedLink(string eventId, DateTime compStartDate, string liveUrl, string resultUrl)
        {
            // The loader shares this client's HttpClient, so repeated pushes open no new ones.
            var loader = new DvdXmlLoader(_options, _logger, _client);
            // The checks below run on this same loader instance after PullXml has returned, and a
            // code other than DvdXmlLoader.OK is treated as failure.
            var res    = await loader.PullXml(eventId);
            // All four checks must pass; the first failure stops before anything is posted.
            if (res != DvdXmlLoader.OK)
            {
                _logger.LogWarning("DVD pre-check failed (code {Code}) for event {EventId}", res, eventId);
                return false;
            }
            if (!loader.CheckDate(compStartDate))
            {
                _logger.LogWarning("DVD date mismatch for event {EventId}", eventId);
                return false;
            }
            if (!loader.CheckApproval())
            {
                _logger.LogWarning("DVD approval check failed for event {EventId}", eventId);
                return false;
            }
            if (!loader.CheckCancelation())
            {
                _logger.LogWarning("DVD cancellation check failed for event {EventId}", eventId);
                return false;
            }
            var payload = new DedLinkPayload
            {
                ded_live_result_url = liveUrl,
                ded_result_url      = resultUrl
            };
            return await Post(eventId, payload);
        }

        /// <summary>
        /// Never throws: every failure, including exceptions, becomes false with a log entry.
        /// </summary>
        private async Task<bool> Post(string eventId, DedLinkPayload payload)
        {
            // Joins the base URL and the event id with one slash; for example, base B and event 42
            // give B/42. The event id is inserted unescaped.
            var url = $"{_options.DedLinkBaseUrl}/{eventId}";
            _logger.LogInformation("Pushing DedLink for event {EventId} to {Uri}", eventId, url);
            try
            {
                // These are static ServicePointManager settings, so they are reassigned on every
                // push and apply process-wide, not only to this request.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol  = SecurityProtocolType.Tls12;

                // Both properties use NullValueHandling.Include, so a null resultUrl also reaches
                // the server as a JSON null.
                var jsonString = JsonConvert.SerializeObject(payload);
                var httpRequestMessage = new HttpRequestMessage
                {
                    Method     = HttpMethod.Post,
                    RequestUri = new Uri(url),
                    Headers    = { { "X-Auth-Token", _options.AuthToken } },
                    Content    = new StringContent(jsonString, Encoding.UTF8, "application/json")
                };

                // The body is read before the status is checked, so it can be logged on success
                // and on failure alike.
                var res  = await _client.SendAsync(httpRequestMessage);
                var body = await res.Content.ReadAsStringAsync();
                // IsSuccessStatusCode covers only the 2xx range, so redirects and errors that
                // reach this point all return false.
                if (res.IsSuccessStatusCode)
                {
                    _logger.LogInformation("DedLink push succeeded for {EventId}. Server: {Status} {Body}",
                        eventId, res.StatusCode, body);
                    return true;
                }

                _logger.LogError("DedLink push failed for {EventId}. Server: {Status} {Body}",
                    eventId, res.StatusCode, body);
                return false;
            }
            catch (Exception dd)
            {
                // Catches failures before a response exists, such as a malformed URL rejected by
                // new Uri, or network errors from SendAsync.
                _logger.LogError(dd, "Exception on DedLink push for {EventId}", eventId);
                return false;
            }
        }

        /// <summary>
        /// No PropertyName is set, so the property names are the JSON keys exactly as written.
        /// </summary>
        private class DedLinkPayload
        {
            /// <summary>
            /// Null is written as JSON null rather than omitted, so the server receives both keys
            /// on every push.
            /// </summary>
            [JsonProperty(NullValueHandling = NullValueHandling.Include)]
            public string ded_live_result_url { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Include)]
            public string ded_result_url { get; set; }
        }
    }
}
