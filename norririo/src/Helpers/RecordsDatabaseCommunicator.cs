using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dradetra.Athletics.Enums;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;

namespace norririo.Helpers
{
    /// <summary>
    /// Reads record sets and their records from the records service of the performance database
    /// (same service and key header as PerfDbCommunicator). Failures are thrown to the caller,
    /// which shows them.
    /// </summary>
    public class RecordsDatabaseCommunicator
    {
        /// <summary>
        /// Addresses of the records service: public record sets, password-released sets, and the records
        /// of one set ({0} = set id). The code names none of them, so they start empty and must be set
        /// before use; with an empty address a request fails and the caller shows the error.
        /// </summary>
        public static string RecordSetsUrl { get; set; } = "";
        public static string ProtectedRecordSetsUrl { get; set; } = "";
        public static string RecordSetRecordsUrl { get; set; } = "";
        private string API_KEY = "<API_KEY_NATIVE>";

        private readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Public record sets of one validity; code narrows national and regional sets to a country
        /// or region (null for all), freetext searches names and codes.
        /// </summary>
        public Task<IEnumerable<RecordSetDto>> GetRecordSets(UI.RecordValidity validity, string code, string freetext)
        {
            var query = new Dictionary<string, string> { { "validity", ((int)validity).ToString() } };
            if (!string.IsNullOrWhiteSpace(code))
            {
                query.Add("qualifier", code);
            }
            if (!string.IsNullOrWhiteSpace(freetext))
            {
                query.Add("freetext", freetext);
            }
            return GetList<RecordSetDto>(RecordSetsUrl, query);
        }

        /// <summary>
        /// Non-public record sets released with a password.
        /// </summary>
        public Task<IEnumerable<RecordSetDto>> GetRecordSets(string password)
        {
            return GetList<RecordSetDto>(ProtectedRecordSetsUrl, new Dictionary<string, string> { { "password", password } });
        }

        public Task<IEnumerable<RecordDto>> PullRecords(Guid recordSetId)
        {
            return GetList<RecordDto>(string.Format(RecordSetRecordsUrl, recordSetId), new Dictionary<string, string>());
        }

        private async Task<IEnumerable<T>> GetList<T>(string url, Dictionary<string, string> query)
        {
            var build = new UriBuilder(url);
            if (query.Count > 0)
            {
                build.Query = await new FormUrlEncodedContent(query).ReadAsStringAsync().ConfigureAwait(false);
            }
            using (var request = new HttpRequestMessage(HttpMethod.Get, build.Uri))
            {
                request.Headers.Add("ApiKey", API_KEY);
                var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<List<T>>(json) ?? new List<T>();
            }
        }
    }

    /// <summary>
    /// One record of a record set as the records service sends it.
    /// </summary>
    public class RecordDto
    {
        public Guid Id { get; set; }
        public string AthleteFirstname { get; set; }
        public string AthleteLastname { get; set; }
        public string AthleteIocCode { get; set; }
        public Gender Gender { get; set; }
        public int? YearOfBirth { get; set; }
        public string WorldAthleteNumber { get; set; }
        public string InternationalEventShort { get; set; }
        public string RecordCountry { get; set; }
        public string RecordTown { get; set; }
        public decimal? HeightWeight { get; set; }
        public decimal? WindSpeed { get; set; }
        public DateTime Date { get; set; }
        public decimal Value { get; set; }

        /// <summary>
        /// Builds a competition record (as RecordDbRecord.ToNorririoRecord does), taking class,
        /// environment, qualifier and code from the set. The set's class code is a national one, so
        /// it is only taken when the set belongs to the competition's own federation (tenant).
        /// </summary>
        public competition.Record ToNorririoRecord(RecordSetDto recordSet, TenantIdentifier tenant)
        {
            var rec = new competition.Record();
            rec.BradaTroIds.AddIfNotExists(Id.ToString());
            rec.OriginalRecordSetId = recordSet.Id;
            rec.Gender = Gender;
            var ev = competition.StaticJsonStore.JEvents.Values.FirstOrDefault(v =>
                string.Equals(v.ShortnameInternational, InternationalEventShort, StringComparison.InvariantCultureIgnoreCase));
            if (ev != null)
            {
                rec.EventShortInternational = ev.ShortnameInternational;
                rec.EventShort = ev.Shortname;
            }
            if (recordSet.OwnerTenant == tenant)
            {
                rec.ClassShort = recordSet.ClassCode;
            }
            rec.CompetitorFirstName = AthleteFirstname;
            rec.CompetitorLastName = AthleteLastname;
            rec.CompetitorNation = AthleteIocCode;
            rec.CompetitorWorldAthleticsId = WorldAthleteNumber;
            if (YearOfBirth != null)
            {
                rec.CompetitorYob = YearOfBirth.Value;
            }
            rec.Environment = recordSet.CompetitionEnvironment;
            rec.Date = Date;
            rec.Location_Nation = RecordCountry;
            rec.Location_Town = RecordTown;
            rec.TypeValue = recordSet.ValidityQualifier;
            rec.Value = (double)Value;
            rec.Wind = WindSpeed;
            rec.HeightWeight = HeightWeight;
            rec.Code = recordSet.Code;
            return rec;
        }
    }
}
