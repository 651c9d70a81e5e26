/*
 * Tests how DvdCommunicator, DvdDedLinkClient and DvdXmlLoader talk over HTTP. Each test runs them
 * against a LoopbackServer whose responder picks a status and body from the request method and
 * path. The test then checks the requests the server recorded: method, path, token and body, in
 * the order they arrived. Options points every endpoint at that one server, so each response is
 * chosen only by the test.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dradetra.ExternalCommunication.LanvitorDvd;
using Xunit;

namespace Dradetra.ExternalCommunication.Lan.Tests
{
    public class DvdTests
    {
        /// <summary>
        /// All three base URLs share one server, and the path prefix (/results, /events, /dedlink)
        /// shows which endpoint a recorded request reached. The path assertions below depend on
        /// this.
        /// </summary>
        private static LanvitorDvdOptions Options(LoopbackServer s) => new LanvitorDvdOptions
        {
            AuthToken = "tok",
            ResultsBaseUrl = s.BaseUrl + "/results",
            EventsBaseUrl = s.BaseUrl + "/events",
            DedLinkBaseUrl = s.BaseUrl + "/dedlink"
        };

        /// <summary>
        /// Builds a one-event document in which only EventCancelled varies. "false" lets the link
        /// push go ahead and "true" stops it.
        /// </summary>
        private static string EventXml(string cancelled) =>
            "<Events><Event><DateStart>2024-06-01</DateStart><EventCancelled>" + cancelled +
            "</EventCancelled><Approval><Nation>APPROVED</Nation></Approval></Event></Events>";

        [Fact]
        public async Task UploadReplacesOnlyOwnFileOfSameNameAndType()
        {
            var newGuid = Guid.NewGuid();
            // Three files share the name. a1 matches on both type XML and system DRADETRA, b2
            // differs only in system, and c3 differs only in type. So a1 is the only file that
            // should be deleted.
            const string listing = "[{\"guid\":\"a1\",\"type\":\"XML\",\"name\":\"Ergebnisliste\",\"system\":\"DRADETRA\"}," +
                                   "{\"guid\":\"b2\",\"type\":\"XML\",\"name\":\"Ergebnisliste\",\"system\":\"OTHER\"}," +
                                   "{\"guid\":\"c3\",\"type\":\"PDF\",\"name\":\"Ergebnisliste\",\"system\":\"DRADETRA\"}]";
            using (var s = new LoopbackServer((m, p) =>
                       m == "GET" ? (200, listing) : m == "POST" ? (200, "{\"guid\":\"" + newGuid + "\"}") : (200, "")))
            {
                var dvd = new DvdCommunicator(new HttpClient(), Options(s));
                var guid = await dvd.UploadFileAndDeletePrevious("<r/>", DvdCommunicator.XML_RESULT, DvdFileType.XML, "E7");

                Assert.Equal(newGuid, guid);
                // Order matters here: the listing is read first, the new file is posted next, and
                // the old one is deleted last. The DELETE must follow a successful POST.
                Assert.Equal(new[] { "GET /results/E7?Format=format2023", "POST /results/E7", "DELETE /results/E7/a1" },
                    s.Requests.Select(r => r.Method + " " + r.Path));
                // Every request, the listing and the delete included, must carry the token from
                // Options.
                Assert.All(s.Requests, r => Assert.Equal("tok", r.Token));
                var upload = s.Requests[1].Body;
                Assert.Contains("Ergebnisliste.xml", upload);
                Assert.Contains("<r/>", upload);
            }
        }

        [Fact]
        public async Task RejectedUploadKeepsThePreviousFile()
        {
            const string listing = "[{\"guid\":\"a1\",\"type\":\"XML\",\"name\":\"Ergebnisliste\",\"system\":\"DRADETRA\"}]";
            // The POST is answered with 500, so the upload fails after the listing has been read.
            using (var s = new LoopbackServer((m, p) => m == "GET" ? (200, listing) : m == "POST" ? (500, "rejected") : (200, "")))
            {
                var dvd = new DvdCommunicator(new HttpClient(), Options(s));
                // A failed upload yields null instead of a Guid, and the test expects no DELETE to
                // follow it.
                Assert.Null(await dvd.UploadFileAndDeletePrevious("<r/>", DvdCommunicator.XML_RESULT, DvdFileType.XML, "E7"));
                Assert.DoesNotContain(s.Requests, r => r.Method == "DELETE");
            }
        }

        [Fact]
        public async Task PushDedLinkPostsLinksAfterEventCheck()
        {
            using (var s = new LoopbackServer((m, p) => m == "GET" ? (200, EventXml("false")) : (200, "ok")))
            {
                var counting = new CountingHandler();
                var client = new DvdDedLinkClient(new HttpClient(counting), Options(s));
                Assert.True(await client.PushDedLink("E7", new DateTime(2024, 6, 1, 9, 0, 0), "http://live", "http://res"));
                // The event check goes through the shared client too, not a new one per push.
                Assert.Equal(2, counting.Calls);

                Assert.Equal("GET /events/E7?Format=format2023", s.Requests[0].Method + " " + s.Requests[0].Path);
                Assert.Equal("POST /dedlink/E7", s.Requests[1].Method + " " + s.Requests[1].Path);
                // The POST body carries exactly these two link fields, in this order.
                Assert.Equal("{\"ded_live_result_url\":\"http://live\",\"ded_result_url\":\"http://res\"}", s.Requests[1].Body);
            }
        }

        private sealed class CountingHandler : DelegatingHandler
        {
            /// <summary>
            /// Counts every request that passes through the HttpClient it is given. The test reads
            /// the count only after the awaited push has finished.
            /// </summary>
            public int Calls;
            public CountingHandler() : base(new HttpClientHandler()) { }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken token)
            {
                Calls++;
                return base.SendAsync(request, token);
            }
        }

        [Fact]
        public async Task PushDedLinkRefusesCancelledEvent()
        {
            using (var s = new LoopbackServer((m, p) => m == "GET" ? (200, EventXml("true")) : (200, "ok")))
            {
                var client = new DvdDedLinkClient(new HttpClient(), Options(s));
                Assert.False(await client.PushDedLink("E7", new DateTime(2024, 6, 1), "http://live", "http://res"));
                Assert.DoesNotContain(s.Requests, r => r.Method == "POST");
            }
        }

        [Fact]
        public async Task PullXmlReportsUnknownEventId()
        {
            // Every request gets a 404 with an empty body, whatever its path.
            using (var s = new LoopbackServer((m, p) => (404, "")))
            {
                var loader = new DvdXmlLoader(Options(s));
                Assert.Equal(DvdXmlLoader.ID_INVALID, await loader.PullXml("nope"));
                // After a pull that found no event, the test expects the approval check to report
                // false.
                Assert.False(loader.CheckApproval());
            }
        }
    }
}
