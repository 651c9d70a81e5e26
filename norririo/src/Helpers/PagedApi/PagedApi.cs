/*
 * Fetches a paged HTTP API one page at a time and gathers the results into a bindable list. Each
 * read builds its query from Metadata's current page and page size plus ExtraQueryParams, then
 * sends it with the stored method and headers. On success it deserializes a PagedList<T>, copies
 * its metadata over the local paging state and adds its entities to Entities. ReadNextPage and
 * ReadAllPages only move Metadata.CurrentPage before calling ReadCurrentPage, so Metadata is the
 * shared state behind every request. Request and parsing failures are logged rather than thrown,
 * which leaves Metadata and Entities unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using norririo.resources;
using BRARETEC;

namespace norririo.Helpers.PagedApi
{
    /// <summary>
    /// Used to pull from api -> generic wrapper class for pulling paged results.
    /// contains Entities and Metadata
    /// </summary>
    public class PagedApi<T> : SimpleBindableBase
    {
        private readonly HttpClient _client;
        private readonly IEnumerable<KeyValuePair<string, string>> _headers;
        private readonly HttpMethod _method;

        private readonly string _uri;
        private ObservableList<T> _entities;

        private PagedListMetaData _metadata;

        public PagedApi(string uri, HttpMethod method, IEnumerable<KeyValuePair<string, string>> headers)
        {
            Entities = new ObservableList<T>();
            // One client per instance, reused for every page read.
            _client = new HttpClient();
            // A value of -1 marks the totals as unknown until the first successful response. Page
            // 0 is what ReadCurrentPage requests if it is called first.
            Metadata = new PagedListMetaData { TotalCount = -1, PageSize = 10, CurrentPage = 0, TotalPages = -1 };
            _headers = headers;
            _uri = uri;
            _method = method;
        }

        public ObservableList<T> Entities
        {
            get => _entities;
            set => SetProperty(ref _entities, value, "Entities");
        }

        public PagedListMetaData Metadata
        {
            get => _metadata;
            set => SetProperty(ref _metadata, value, "Metadata");
        }

        /// <summary>
        /// These are merged into every query. A key equal to PageNumberName or PageSizeName makes
        /// Dictionary.Add throw before the request is sent, outside the try block.
        /// </summary>
        public Dictionary<string, string> ExtraQueryParams { get; set; } = new Dictionary<string, string>();

        public string PageNumberName { get; set; } = "pagenumber";
        public string PageSizeName { get; set; } = "pagesize";

        public async Task ReadCurrentPage()
        {
            GlobalListener.Instance.NotifyGlobalLog(this, "Pulling Current Page from Paged Api", GlobalLogLevel.Info);
            var build = new UriBuilder(_uri);
            var currentParams = new Dictionary<string, string>
            {
                { PageNumberName, Metadata.CurrentPage.ToString() },
                { PageSizeName, Metadata.PageSize.ToString() }
            };

            foreach (var qParam in ExtraQueryParams) currentParams.Add(qParam.Key, qParam.Value);

            // Example: page 2 with size 10 and no extras gives "pagenumber=2&pagesize=10", which
            // replaces any query already present on _uri.
            var query = new FormUrlEncodedContent(currentParams).ReadAsStringAsync().Result;
            build.Query = query;
            var req = new HttpRequestMessage { Method = _method, RequestUri = build.Uri };
            foreach (var head in _headers) req.Headers.Add(head.Key, head.Value);

            try
            {
                var httpResponse = await _client.SendAsync(req);
                if (httpResponse.IsSuccessStatusCode)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Response was fine, parse and return", GlobalLogLevel.Info);
                    var res = JsonConvert.DeserializeObject<PagedList<T>>(await httpResponse.Content.ReadAsStringAsync());
                    parseResponse(res);
                }
                else
                {
                    var errorContent = await httpResponse.Content.ReadAsStringAsync();
                    GlobalListener.Instance.NotifyGlobalLog(this,
                        "Error from Api: " + httpResponse.StatusCode + ": " + errorContent, GlobalLogLevel.Info);
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "General Error pulling from API: " + e, GlobalLogLevel.Info);
            }
        }

        public async Task ReadNextPage()
        {
            // A failed read still leaves the page advanced, so a second call skips ahead.
            Metadata.CurrentPage++;
            await ReadCurrentPage();
        }

        public async Task ReadAllPages()
        {
            // Trace: page 1 is read and the server reports TotalPages 3. The loop then reads pages
            // 2 and 3 and stops when the page reaches 4. If the first read fails, TotalPages stays
            // -1 and the loop ends after that one attempt.
            Metadata.CurrentPage = 1;
            do
            {
                await ReadCurrentPage();
                Metadata.CurrentPage++;
            } while (Metadata.CurrentPage <= Metadata.TotalPages);
        }

        private void parseResponse(PagedList<T> res)
        {
            // Server values overwrite the local ones, so ReadAllPages increments the page the
            // server reported.
            Metadata.PageSize = res.paginationMetadata.PageSize;
            Metadata.CurrentPage = res.paginationMetadata.CurrentPage;
            Metadata.TotalPages = res.paginationMetadata.TotalPages;
            Metadata.TotalCount = res.paginationMetadata.TotalCount;
            foreach (var ent in res.entities) Entities.AddIfNotExists(ent);
        }
    }
}
