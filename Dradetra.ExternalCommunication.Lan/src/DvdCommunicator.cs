/*
 * Talks to the DVD results service over HTTP to list, upload, download and delete an event's
 * files, with the configured token in an X-Auth-Token header on each request. The upload overloads
 * all lead into one private method that posts a multipart form. The replace-and-delete helpers
 * combine ListFiles, UploadFile and DeleteFile, matching files by type string, file name and the
 * configured system name. A non-success status never throws here: it is logged and turned into
 * null, false or an empty list, and a rejected upload also sends a support mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace Dradetra.ExternalCommunication.LanvitorDvd
{
    public enum DvdFileType
    {
        XML,
        JSON,
        PDF,
        HTML
    }

    public static class DvdFileTypeExtension
    {
        /// <summary>
        /// Maps each value to the upper-case type string found in a listing's type field; a value
        /// outside the enum yields an empty string, which matches no listed file.
        /// </summary>
        public static string ToDvdName(this DvdFileType filetype)
        {
            switch (filetype)
            {
                case DvdFileType.XML:  return "XML";
                case DvdFileType.JSON: return "JSON";
                case DvdFileType.PDF:  return "PDF";
                case DvdFileType.HTML: return "HTML";
                default:               return string.Empty;
            }
        }
    }

    /// <summary>
    /// One entry of the file listing, with property names following the JSON keys; guid stays a
    /// string here, so FindResultFileGuid parses it before use.
    /// </summary>
    public class DvdFile
    {
        public string event_id { get; set; }
        public string type     { get; set; }
        public string md5      { get; set; }
        public string guid     { get; set; }
        public string name     { get; set; }
        public string system   { get; set; }
    }

    public class DvdCommunicator
    {
        private readonly HttpClient    _client;
        private readonly ILogger       _logger;
        private readonly LanvitorDvdOptions _options;

        public const string RAW_SYVOTO_RESULT       = "Original-Ergebnisliste";
        public const string CONVERTED_SYVOTO_RESULT = "Konvertierte-Ergebnisliste";
        /// <summary>
        /// File name that FindResultFileGuid looks for among XML files.
        /// </summary>
        public const string XML_RESULT             = "Ergebnisliste";
        public const string PDF_RESULT             = "PDF-Ergebnisliste";

        /// <summary>
        /// Appended to list and download URLs only; upload and delete URLs go without it.
        /// </summary>
        private const string FormatParam = "?Format=format2023";

        /// <summary>
        /// Throws on a null client or options, and a missing logger becomes a no-op logger. The
        /// ServicePointManager settings are static, so each construction sets them for the whole
        /// process.
        /// </summary>
        public DvdCommunicator(HttpClient client, LanvitorDvdOptions options, ILogger logger = null)
        {
            ServicePointManager.Expect100Continue          = true;
            ServicePointManager.SecurityProtocol           = SecurityProtocolType.Tls12;
            _client  = client  ?? throw new ArgumentNullException(nameof(client));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _logger  = logger  ?? NullLogger.Instance;
        }

        /// <summary>
        /// Deletes, one by one, every listed file of this type, name and system whose guid differs
        /// from excludeFileGuid, so passing a fresh upload's guid keeps that file. A failed delete
        /// is only logged by DeleteFile and the loop goes on, and a failed listing comes back
        /// empty, so nothing is deleted.
        /// </summary>
        public async Task DeleteAllFilesFromTypeAndFilename(string filename, DvdFileType filetype, string eventId, string excludeFileGuid = null)
        {
            var files = await ListFiles(eventId);
            foreach (var f in files.Where(af => af.type == filetype.ToDvdName() && af.name == filename && af.system == _options.DradetraSystem && af.guid != excludeFileGuid))
                await DeleteFile(eventId, f.guid);
        }

        public async Task<Guid?> UploadFileAndDeletePrevious(string filecontent, string filename, DvdFileType filetype, string eventId)
        {
            // Previous files are listed before the upload and deleted only once the upload has
            // returned a guid, so a failed upload leaves them in place.
            var previous = (await ListFiles(eventId)).Where(af => af.type == filetype.ToDvdName() && af.name == filename && af.system == _options.DradetraSystem).ToList();
            var uploaded = await UploadFile(filecontent, filename, filetype, eventId);
            if (uploaded.HasValue)
                foreach (var f in previous)
                    await DeleteFile(eventId, f.guid);
            return uploaded;
        }

        public async Task<Guid?> UploadFileAndDeletePrevious(Stream filestream, string filename, DvdFileType filetype, string eventId)
        {
            // Listing before the upload keeps the new file out of the delete list, since it has
            // the same type, name and system.
            var previous = (await ListFiles(eventId)).Where(af => af.type == filetype.ToDvdName() && af.name == filename && af.system == _options.DradetraSystem).ToList();
            var uploaded = await UploadFile(filestream, filename, filetype, eventId);
            if (uploaded.HasValue)
                foreach (var f in previous)
                    await DeleteFile(eventId, f.guid);
            return uploaded;
        }

        /// <summary>
        /// The SmtpClient gets no host or credentials here, so it uses its default configuration.
        /// Any failure, including a bad address, is caught and logged, so the caller still gets the
        /// upload's own null result.
        /// </summary>
        private async Task SendErrorMail(string competition, string servermessage)
        {
            _logger.LogInformation("Sending report to Dradetra Support");
            try
            {
                var mail = new MailMessage();
                mail.From = new MailAddress(_options.ErrorNotificationFrom);
                mail.To.Add(_options.ErrorNotificationTo);
                mail.Subject = "Push an DVD Fehler für " + competition;
                mail.Body = "Die DVD hat einen upload abgelehnt. HTTP " + servermessage + Environment.NewLine
                    + "Link: https://ergebnisse.leichtathletik.de/Competitions/external/LANVITOR_DVD/" + competition;
                using (var smtp = new SmtpClient())
                {
                    await smtp.SendMailAsync(mail);
                }
            }
            catch (Exception af)
            {
                _logger.LogError(af, "Unable to send Mail to support");
            }
        }

        /// <summary>
        /// Adds type and name fields to the form and posts it to the event's results URL. It
        /// returns null on a non-success status (logged and mailed), on a body that fails to parse,
        /// or on a body that parses to null. Otherwise it returns the stored file's guid.
        /// </summary>
        private async Task<Guid?> UploadFile(MultipartFormDataContent content, string filename, DvdFileType filetype, string eventId)
        {
            content.Add(new StringContent(filetype.ToString()), "type");
            content.Add(new StringContent(filename), "name");
            var httpRequestMessage = new HttpRequestMessage
            {
                Method     = HttpMethod.Post,
                RequestUri = new Uri($"{_options.ResultsBaseUrl}/{eventId}"),
                Headers    = { { "X-Auth-Token", _options.AuthToken } },
                Content    = content
            };
            var message = await _client.SendAsync(httpRequestMessage);
            var body    = await message.Content.ReadAsStringAsync();

            if (message.IsSuccessStatusCode)
            {
                _logger.LogInformation("Success sending file to DVD for event {EventId}. Server returned {Status}: {Body}", eventId, message.StatusCode, body);
                try
                {
                    var result = JsonConvert.DeserializeObject<DvdHookPayload>(body);
                    return result?.guid;
                }
                catch (Exception dd)
                {
                    _logger.LogError(dd, "Unable to parse Response from DVD after sending result");
                    return null;
                }
            }

            _logger.LogError("Error sending file to DVD for event {EventId}. Server returned {Status}: {Body}", eventId, message.StatusCode, body);
            await SendErrorMail(eventId, $"{message.StatusCode}: {body}");
            return null;
        }

        /// <summary>
        /// Sends the stream as the part named data, with a lower-case type extension: name
        /// Ergebnisliste with PDF goes as Ergebnisliste.pdf. Disposing the form also disposes the
        /// caller's stream.
        /// </summary>
        public async Task<Guid?> UploadFile(Stream filestream, string filename, DvdFileType filetype, string eventId)
        {
            using (var content = new MultipartFormDataContent())
            {
                content.Add(new StreamContent(filestream), "data", filename + "." + filetype.ToString().ToLower());
                return await UploadFile(content, filename, filetype, eventId);
            }
        }

        /// <summary>
        /// GetBytes writes no byte-order mark, and the stream overload disposes this stream after
        /// the upload.
        /// </summary>
        public async Task<Guid?> UploadFile(string filecontent, string filename, DvdFileType filetype, string eventId)
        {
            var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(filecontent));
            memoryStream.Position = 0L;
            return await UploadFile(memoryStream, filename, filetype, eventId);
        }

        /// <summary>
        /// Returns an empty list when the status is not a success or the body parses to null, so a
        /// failed listing looks like an event with no files. A malformed JSON body throws from
        /// here.
        /// </summary>
        public async Task<List<DvdFile>> ListFiles(string eventId)
        {
            _logger.LogInformation("Listing DVD files for {EventId}", eventId);
            var httpRequestMessage = new HttpRequestMessage
            {
                Method     = HttpMethod.Get,
                RequestUri = new Uri($"{_options.ResultsBaseUrl}/{eventId}{FormatParam}"),
                Headers    = { { "X-Auth-Token", _options.AuthToken } }
            };
            var message = await _client.SendAsync(httpRequestMessage);
            var body    = await message.Content.ReadAsStringAsync();

            if (message.IsSuccessStatusCode)
            {
                var files = JsonConvert.DeserializeObject<List<DvdFile>>(body);
                if (files != null)
                {
                    _logger.LogInformation("Success listing DVD files. Deserialized {Count} files", files.Count);
                    return files;
                }
            }
            else
            {
                _logger.LogError("Problem listing DVD files. Server returned {Status}: {Body}", message.StatusCode, body);
            }

            return new List<DvdFile>();
        }

        /// <summary>
        /// Returns true only for a success status; failures are logged, not thrown.
        /// </summary>
        public async Task<bool> DeleteFile(string eventId, string fileId)
        {
            _logger.LogInformation("Deleting DVD File {EventId} {FileId}", eventId, fileId);
            var httpRequestMessage = new HttpRequestMessage
            {
                Method     = HttpMethod.Delete,
                RequestUri = new Uri($"{_options.ResultsBaseUrl}/{eventId}/{fileId}"),
                Headers    = { { "X-Auth-Token", _options.AuthToken } }
            };
            var message = await _client.SendAsync(httpRequestMessage);
            var body    = await message.Content.ReadAsStringAsync();

            if (message.IsSuccessStatusCode)
            {
                _logger.LogInformation("Success deleting DVD File. Server returned {Status}: {Body}", message.StatusCode, body);
                return true;
            }

            _logger.LogError("Problem deleting DVD File. Server returned {Status}: {Body}", message.StatusCode, body);
            return false;
        }

        /// <summary>
        /// Returns the body as text, or null after logging a non-success status.
        /// </summary>
        public async Task<string> DownloadFile(string eventId, string fileGuid)
        {
            _logger.LogInformation("Downloading DVD file {FileGuid} for event {EventId}", fileGuid, eventId);
            var httpRequestMessage = new HttpRequestMessage
            {
                Method     = HttpMethod.Get,
                RequestUri = new Uri($"{_options.ResultsBaseUrl}/{eventId}/{fileGuid}{FormatParam}"),
                Headers    = { { "X-Auth-Token", _options.AuthToken } }
            };
            var message = await _client.SendAsync(httpRequestMessage);
            var body    = await message.Content.ReadAsStringAsync();

            if (message.IsSuccessStatusCode)
            {
                _logger.LogInformation("Successfully downloaded DVD file {FileGuid} for event {EventId}", fileGuid, eventId);
                return body;
            }

            _logger.LogError("Failed to download DVD file {FileGuid} for event {EventId}. Server: {Status} {Body}",
                fileGuid, eventId, message.StatusCode, body);
            return null;
        }

        /// <summary>
        /// Yields a guid only when exactly one XML file named XML_RESULT is listed and its guid
        /// parses; zero or several matches give null. It matches files from any system, not just
        /// the configured one.
        /// </summary>
        public async Task<Guid?> FindResultFileGuid(string eventId)
        {
            var list = (await ListFiles(eventId)).Where(l => l.type == "XML" && l.name == XML_RESULT).ToList();
            if (list.Count == 1 && Guid.TryParse(list[0].guid, out var result))
                return result;
            return null;
        }
    }
}
