/*
 * Fetches an athlete profile from a remote performance database over HTTP and copies the matching
 * season-best and personal-best values into competition entries. The tenant picks the base URL and
 * the value sent in the "ApiKey" header, and the athlete identifier is appended to that URL. The
 * competitor-level and entry-level update methods choose which identifier and tenant to use, read
 * the profile once, and then apply it to one or all entries. For each entry, the profile's best
 * performances are filtered by type, event short code and indoor or outdoor setting. Season bests
 * are also filtered by season year, and any event with a positive height or weight is filtered by
 * that value. The first match is converted to a single double.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SyvotoStructure;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using norririo.resources;

namespace norririo.Helpers
{
    public class PerfDbCommunicator
    {
        /// <summary>
        /// Each base URL is paired with the key that follows it, and the athlete id is appended
        /// straight after the trailing slash.
        /// </summary>
        private string URL_GER = "https://perfdb.example/api/external/athleteprofiletafcodes/";
        private string API_GER = "<API_KEY_GER>";
        private string URL_NED = "https://perfdb.example/api/external/athleteprofile/nl/";
        private string API_NED = "<API_KEY_NED>";
        private string URL_DRADETRA = "https://perfdb.example/api/external/athleteprofile/native/";
        private string API_DRADETRA = "<API_KEY_NATIVE>";

        /// <summary>
        /// One client instance is reused for every request made through this object.
        /// </summary>
        private HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Returns the first competitor in the deserialized container, or null if the container or
        /// its competitor list is null or empty. Any exception, including an unknown tenant, is
        /// logged as an error rather than passed to the caller.
        /// </summary>
        public async Task<SyvotoCompetitor> ReadAthleteProfile(string id, PdTenant tenant)
        {
            try
            {
                var urlTenant = "";
                var apiKeyTenant = "";

                switch (tenant)
                {
                    case PdTenant.GER:
                        urlTenant = URL_GER;
                        apiKeyTenant = API_GER;
                        break;
                    case PdTenant.NED:
                        urlTenant = URL_NED;
                        apiKeyTenant = API_NED;
                        break;
                    case PdTenant.DRADETRA:
                        urlTenant = URL_DRADETRA;
                        apiKeyTenant = API_DRADETRA;
                        break;
                    default:
                        // This is thrown inside the try, so an unknown tenant ends in a logged
                        // error and a null result.
                        throw new ArgumentOutOfRangeException(nameof(tenant), tenant, null);
                }
                using (var request = new HttpRequestMessage(HttpMethod.Get, urlTenant + id))
                {
                    request.Headers.Add("ApiKey", apiKeyTenant);
                    var response = await _httpClient.SendAsync(request);
                    var jsonString = await response.Content.ReadAsStringAsync();
                    var meetings = JsonConvert.DeserializeObject<SyvotoContainer>(jsonString);


                    return meetings?.Competitors?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }

            return null;
        }

        public async Task UpdateAllCompetitorSbPb(competition.Competitor tafcomp)
        {
            SyvotoCompetitor comp = null;

            // A native-tenant competitor with a non-empty Dradetra guid is looked up in the native
            // tenant. Otherwise GuidCode takes priority over NEDExternalId, and a competitor with
            // neither keeps its current values.
            if (tafcomp.DradetraGuid.HasValue &&
                tafcomp.DradetraGuid.Value != Guid.Empty && 
                tafcomp.Tenant.HasValue &&
                tafcomp.Tenant.IsNativeTenant())
            {
                // HasValue was checked above, so ToString here yields the guid's text rather than
                // an empty string.
                comp = await ReadAthleteProfile(tafcomp.DradetraGuid.ToString(), PdTenant.DRADETRA);
            }
            else
            {
                if (tafcomp.GuidCode != null)
                {
                    comp = await ReadAthleteProfile(tafcomp.GuidCode.ToString(), PdTenant.GER);
                }
                else if (!string.IsNullOrWhiteSpace(tafcomp.NEDExternalId))
                {
                    comp = await ReadAthleteProfile(tafcomp.NEDExternalId, PdTenant.NED);
                }
                else
                {
                    return;
                }
            }
            

            if (comp != null)
            {
                // One profile lookup is shared by all of this competitor's entries.
                await UpdateAllCompetitorSbPb(tafcomp, comp);
            }
        }

        public enum PdTenant
        {
            GER,
            NED,
            DRADETRA
        }

        /// <summary>
        /// Unlike the competitor overload, this one never uses the native tenant: it tries GuidCode
        /// with GER, then NEDExternalId with NED.
        /// </summary>
        public async Task UpdateEntrySbPb(competition.Entry e)
        {
            var c = e.Competitor;

            SyvotoCompetitor comp = null;
            if (c.GuidCode != null)
            {
                 comp = await ReadAthleteProfile(c.GuidCode.ToString(), PdTenant.GER);
            }else if (!string.IsNullOrWhiteSpace(c.NEDExternalId))
            {
                comp = await ReadAthleteProfile(c.NEDExternalId, PdTenant.NED);
            }
            else
            {
                return;
            }

            if (comp != null)
            {
                await UpdateEntrySbPb(e, comp);
            }
        }

        public async Task UpdateAllCompetitorSbPb(competition.Competitor tafcomp, SyvotoCompetitor comp)
        {
            foreach(var e in tafcomp.Entries)
            {
                await UpdateEntrySbPb(e, comp);
            }
        }
        /// <summary>
        /// Each best is written only when a matching performance exists, so an entry keeps its
        /// earlier value when the profile has none.
        /// </summary>
        public async Task UpdateEntrySbPb(competition.Entry e, SyvotoCompetitor comp)
        {
            var seasonBestPerformance =
                await GetValueForEntry(e, comp, SyvotoCompetitorPerformanceType.Seasonbest);

            if (seasonBestPerformance != null)
            {
                e.Seasonbest = GetRawValueForNorririo(seasonBestPerformance);
            }

            var personalBestPerformance =
                await GetValueForEntry(e, comp, SyvotoCompetitorPerformanceType.Personalbest);

            if (personalBestPerformance != null)
            {
                e.Personalbest = GetRawValueForNorririo(personalBestPerformance);
            }
        }

        /// <summary>
        /// Checks distance, then points, then time, and the first non-null one wins. Time becomes
        /// total milliseconds, so 10.5 seconds gives 10500. If none is set, the result is 0.
        /// </summary>
        private double GetRawValueForNorririo(SyvotoCompetitorPerformance syvotoCompetitorPerformance)
        {
            if (syvotoCompetitorPerformance.Performance.DistancePerformance != null)
            {
                return (double)syvotoCompetitorPerformance.Performance.DistancePerformance.Value;
            }
            if (syvotoCompetitorPerformance.Performance.PointsPerformance != null)
            {
                return (double)syvotoCompetitorPerformance.Performance.PointsPerformance.Value;
            }
            if (syvotoCompetitorPerformance.Performance.TimePerformance != null)
            {
                return syvotoCompetitorPerformance.Performance.TimePerformance.Value.TotalMilliseconds;
            }

            return 0;
        }

        public async Task<SyvotoCompetitorPerformance> GetValueForEntry(competition.Entry e, SyvotoCompetitor comp, SyvotoCompetitorPerformanceType type)
        {

            var seasonYear = e.Competitor.Competition.Start.Year;
            // A competition starting in month 11 or 12 of year Y counts toward season Y+1, while
            // month 10 keeps season Y.
            if (e.Competitor.Competition.Start.Month >= 11)
            {
                seasonYear = e.Competitor.Competition.Start.Year + 1;
            }
            // Any environment other than Indoor is treated as Outdoor.
            var envi = e.Round.Event.DynamicCompetitionEnvironment == Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor
                ? SyvotoEnvironment.Indoor
                : SyvotoEnvironment.Outdoor;
            var sp = comp
                .BestPerformances.Where(p => p.Type == type && 
                                       p.EventShortcode == e.Round.Event.InternationalShort && 
                                       p.Environment == envi);


            // Personal bests are not limited to a season.
            if (type == SyvotoCompetitorPerformanceType.Seasonbest)
            {
                sp = sp.Where(p => p.SeasonYear == seasonYear);
            }

            // If no candidate carries a HeightWeight, the candidates are kept unfiltered so the
            // result is not emptied. If any candidate does, those with a missing or different
            // value are dropped.
            if (e.EventClass.GetHeightOrWeight() > 0)
            {
                if (sp.Any(b => b.HeightWeight != null))
                {
                    sp = sp.Where(p => p.HeightWeight == e.EventClass.GetHeightOrWeight());
                }
            }

            // The query runs here and returns null when nothing matches.
            return sp.FirstOrDefault();
        }
    }
}
