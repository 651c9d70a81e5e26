/*
 * Fetches placing histories for athletes from a remote service and writes a summary into the
 * speaker comment of matching competitors. Import posts a PalmaresRequest as JSON, receives a list
 * of athlete DTOs, matches them to the series' competitors by code and broadcasts only the changed
 * competitors. Each athlete DTO builds its text from an optional international line plus its
 * performances, each rendered by the performance DTO. A download or parse failure is logged and
 * leaves competitors untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using norririo.resources;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.Palmares
{
    public class PalmaresAdapter
    {
        public async Task Import(PalmaresRequest request, Competition comp, PalmaresInternationalOption internationalOption)
        {
            // A null competition or request, or a failed download, ends the import with no change
            // and no notification.
            if (comp == null || request == null)
            {
                return;
            }
            var data = await Download(request);
            if (data == null)
            {
                return;
            }



            List<EntityBase> comps = new List<EntityBase>();
            // Competitors without a code are skipped. A code is matched to the first DTO whose
            // Number equals it exactly, with case counted.
            foreach (Competitor serieCompetitor in comp.Serie.Competitors)
            {
                if (!string.IsNullOrEmpty(serieCompetitor.Code))
                {
                    var competitor = data.FirstOrDefault(s => s.Number == serieCompetitor.Code);
                    if (competitor != null)
                    {
                        serieCompetitor.SpeakerComment = competitor.GetPalmaresString(internationalOption);
                        comps.Add(serieCompetitor);
                    }

                }
            }

            // Only competitors whose comment was set are broadcast, so an import with no matches
            // sends an empty list.
            await GlobalListener.Instance.NotifyNetworkAsync("this", comps);
        }

        private async Task<List<NorriRioRecordAthleteDto>> Download(PalmaresRequest request)
        {
            using (TimeoutWebClient wc = new TimeoutWebClient())
            {
                try
                {
                    // The system default proxy, if any, is given the current user's default
                    // credentials, so the post can pass a proxy that asks for them.
                    IWebProxy defaultWebProxy = WebRequest.DefaultWebProxy;
                    if (defaultWebProxy != null)
                    {
                        defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                        wc.Proxy = defaultWebProxy;
                    }
                    wc.Encoding = Encoding.UTF8;
                    wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                    wc.Headers.Add("ApiKey", "YOUR_API_KEY");
                    string json = JsonConvert.SerializeObject(request);
                    // UploadString posts the JSON body and blocks until the reply arrives or the
                    // 30-minute timeout set by TimeoutWebClient runs out.
                    var message = wc.UploadString("https://records.example/api/NorririoExport", json);
                    try
                    {
                        // A reply that is not a JSON list of athlete DTOs is logged, and the
                        // method falls through to the final null, the same result as a network
                        // error.
                        return JsonConvert.DeserializeObject<List<NorriRioRecordAthleteDto>>(message);
                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to download Palmares data" + Environment.NewLine + e, GlobalLogLevel.Error);
                    }

                }
                catch (Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
                    return null;
                }
            }

            return null;

        }

        /// <summary>
        /// WebClient exposes no timeout, so each request it creates gets 30 minutes, which is
        /// 1,800,000 milliseconds.
        /// </summary>
        private class TimeoutWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = (int)new TimeSpan(0, 30, 0).TotalMilliseconds;
                return w;
            }
        }
    }

    /// <summary>
    /// Serialized as the request body: the culture, the set of event types wanted and the first
    /// year to include.
    /// </summary>
    public class PalmaresRequest
    {
        public string Culture { get; set; }
        public HashSet<PalmaresEventType> EventTypes { get; set; }
        public int FromYear { get; set; }
    }



    public class NorriRioRecordAthleteDto
    {
        public string Number { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }


        public Guid? DradetraGuid { get; set; }
        public string InternationalLong { get; set; }
        public string InternationalShort { get; set; }

        public List<NorriRioRecordPerformanceDto> Performances { get; set; }

        /// <summary>
        /// Builds an optional international line followed by all performances, newest year first
        /// and best rank first within a year, joined by " / ". The Nothing option or blank text
        /// omits the international line. Performances must not be null, since the LINQ ordering
        /// throws on a null source.
        /// </summary>
        public string GetPalmaresString(PalmaresInternationalOption internationalOption)
        {
            string result = "";

            switch (internationalOption)
            {
                case PalmaresInternationalOption.Short:
                    if (!string.IsNullOrWhiteSpace(InternationalShort))
                    {
                        result += InternationalShort + Environment.NewLine;
                    }
                    break;
                case PalmaresInternationalOption.Long:
                    if (!string.IsNullOrWhiteSpace(InternationalLong))
                    {
                        result += InternationalLong + Environment.NewLine;
                    }
                    break;
                case PalmaresInternationalOption.Nothing:
                    break;
            }

            var s = Performances.OrderByDescending(p => p.Year).ThenBy(y => y.Rank).Select(x => x.GetPalmaresString()).ToDelimitedString(" / ", true, true);

            result += s;

            return result;
        }
    }

    public class NorriRioRecordPerformanceDto
    {
        public PalmaresEventType PalamaresEventType { get; set; }
        public int Rank { get; set; }
        public int Year { get; set; }
        public string InternationalEventShortCode { get; set; }

        public string ExportEventCode { get; set; }
        public string NationalClassShortCode { get; set; }
        public string ExportClassCode
        {
            get; set;
        }

        /// <summary>
        /// Renders "rank abbreviation class year event". For example, rank 2,
        /// SwissChampionshipIndoor, class "M", year Y and event "60" give "2 SMi M Y 60". An
        /// unlisted event type leaves a double space after the rank, and a blank event code leaves
        /// a trailing space.
        /// </summary>
        public string GetPalmaresString()
        {
            string result = "";
            result += Rank.ToString() + " ";
            switch (PalamaresEventType)
            {
                case PalmaresEventType.SwissChampionship:
                    result += "SM";
                    break;
                case PalmaresEventType.SwissChampionshipIndoor:
                    result += "SMi";
                    break;
                case PalmaresEventType.RegionalChampionship:
                    result += "RM";
                    break;
                case PalmaresEventType.UbsKidsCup:
                    result += "UKC";
                    break;
                case PalmaresEventType.MilleGruyere:
                    result += "MG";
                    break;
                case PalmaresEventType.VisanaSprint:
                    result += "VIS";
                    break;

                default:
                    break;
            }

            result += " ";

            if (!string.IsNullOrWhiteSpace(ExportClassCode))
            {
                result += ExportClassCode + " ";
            }


            result += Year.ToString() + " ";

            if (!string.IsNullOrWhiteSpace(ExportEventCode))
            {
                result += ExportEventCode;
            }


            return result;

        }

    }

}
