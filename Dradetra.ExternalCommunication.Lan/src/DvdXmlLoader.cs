/*
 * Fetches one event's XML, deserializes it and keeps the first event in DvdEvent, reporting the
 * outcome as one of the four integer codes. PullXml must return OK before the Check methods mean
 * anything, since each returns false while DvdEvent is null. A failed pull leaves DvdEvent
 * unchanged, so an earlier event stays in place.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Dradetra.ExternalCommunication.LanvitorDvd.Evl3;

namespace Dradetra.ExternalCommunication.LanvitorDvd
{
    public class DvdXmlLoader
    {
        public const int OK            = 0;
        public const int NO_INTERNET   = 1;
        public const int ID_INVALID    = 2;
        public const int GENERAL_ERROR = 3;

        public EventsEvent DvdEvent { get; set; }
        private readonly HttpClient    _httpClient;
        private readonly LanvitorDvdOptions _options;
        private readonly ILogger       _logger;

        public DvdXmlLoader(LanvitorDvdOptions options, ILogger logger = null, HttpClient httpClient = null)
        {
            _options    = options    ?? throw new ArgumentNullException(nameof(options));
            _logger     = logger     ?? NullLogger.Instance;
            _httpClient = httpClient ?? new HttpClient();
        }

        /// <summary>
        /// ResponseHeadersRead lets the XML stream straight into the serializer. response is
        /// declared outside the try so the catch can check for 404 after EnsureSuccessStatusCode
        /// throws. A WebException inner error maps to NO_INTERNET, while other HTTP errors,
        /// serializer errors and a non-Events result end in GENERAL_ERROR.
        /// </summary>
        public async System.Threading.Tasks.Task<int> PullXml(string eventid)
        {
            HttpResponseMessage response = null;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol  = SecurityProtocolType.Tls12;

                var url = $"{_options.EventsBaseUrl}/{eventid}?Format=format2023";
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                request.Headers.Add("X-Auth-Token", _options.AuthToken);

                response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();

                using (var r = await response.Content.ReadAsStreamAsync())
                {
                    var        xmlSerializer = new XmlSerializer(typeof(Events));
                    if (xmlSerializer.Deserialize(r) is Events e)
                    {
                        // An empty or missing Event list still returns OK but leaves DvdEvent
                        // null.
                        DvdEvent = e.Event?.FirstOrDefault();
                        return OK;
                    }
                }
            }
            catch (HttpRequestException e)
            {
                if (e.InnerException is System.Net.WebException)
                {
                    _logger.LogWarning("Unable to Pull DVD, No Internet Route");
                    return NO_INTERNET;
                }
                if (response?.StatusCode == HttpStatusCode.NotFound)
                {
                    _logger.LogWarning("Unable to Pull DVD, ID not Found");
                    return ID_INVALID;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "General Error unable to Pull DVD");
            }

            return GENERAL_ERROR;
        }

        public bool CheckDate(DateTime serieCompetitionStart)
        {
            if (DvdEvent == null) return false;
            // DateStart must have the yyyy-MM-dd form or ParseExact throws; only the date parts
            // are compared, so the time of day is ignored.
            var dvdStart = DateTime.ParseExact(DvdEvent.DateStart, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return serieCompetitionStart.Date == dvdStart.Date;
        }

        /// <summary>
        /// True means the loaded event is not cancelled.
        /// </summary>
        public bool CheckCancelation()
        {
            if (DvdEvent == null) return false;
            return !DvdEvent.EventCancelled;
        }

        public bool CheckApproval()
        {
            if (DvdEvent == null) return false;
            // Approval at either nation or state level is enough.
            return DvdEvent.Approval.Nation == ApprovalType.APPROVED ||
                   DvdEvent.Approval.State  == ApprovalType.APPROVED;
        }
    }
}
