/*
 * Downloads competitions, licenses, license organisations, definition files and club/athlete base
 * data from a remote service, for one of two tenants whose base URL comes from the app settings.
 * Competition and license calls use an OIDC login: EnsureLogin first tries the stored refresh
 * token and falls back to an interactive Login in an embedded WPF browser. Definitions and base
 * data instead send a fixed ApiKey header with no login. All requests share one HttpClient and set
 * its default headers before each call, so overlapping calls on one instance can overwrite each
 * other's headers. Most failures show a message box, are logged, and come back as null rather than
 * an exception.
 */
using SyvotoStructure;
using SyvotoStructure.Enums;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using norririo.competition.Syvoto;
using norririo.competition.JsonData;
using norririo.competition.BradaTro;
using norririo.torrazo.AsymmetricLicense;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.ExternalInterfaces.NorteNo;
using norririo.resources.Helper;
using norririo.UI.BradaTroConnection;
using WPFLocalizeExtension.Extensions;
using Hc = System.Net.Http.HttpContent;
using Hm = System.Net.Http.HttpMethod;
using Hrm = System.Net.Http.HttpRequestMessage;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using CType = SyvotoStructure.Enums.SyvotoClubType;
using CClubType = Dradetra.Athletics.Enums.ClubType;
using GType = SyvotoStructure.Enums.SyvotoGender;
using Gender = Dradetra.Athletics.Enums.Gender;
using SyvotoCompetition = norririo.competition.Syvoto.SyvotoCompetition;

namespace norririo.ExternalInterface
{
    /// <summary>
    /// Keeps the access token in memory and the refresh token and user name in the app settings, so
    /// a login can outlive the instance.
    /// </summary>
    public class BradaTro3Connector
    {
        /// <summary>
        /// Selects which settings URL BaseUrl returns. It is NorteNo from the constructor and can
        /// be changed by SetTenantForCurrentLicense.
        /// </summary>
        public BradaTro3ConnectorTenant Tenant
        {
            get => _tenant;
            set => _tenant = value;
        }

        private BradaTro3ConnectorTenant _tenant;

        /// <summary>
        /// Bearer token set by Login or a successful refresh and cleared by ResetLogin. Each
        /// authenticated download copies it into the Authorization header.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Endpoint paths such as "api/tafexport/competitions" are joined to this value by plain
        /// string concatenation, so the configured URL has to end with a slash. Any tenant value
        /// not listed gives an empty string.
        /// </summary>
        public string BaseUrl
        {
            get
            {
                switch (Tenant)
                {
                    case BradaTro3ConnectorTenant.NorteNo:
                        return _app.Settings.NorteNo_Base_Url;
                    case BradaTro3ConnectorTenant.Volta:
                        return _app.Settings.NorteNo_Volta_Base_Url;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Shared by every request. Its default headers are mutable state: each method sets
        /// Authorization or the ApiKey header just before it sends. Each request may take up to two
        /// minutes before it times out.
        /// </summary>
        private readonly HttpClient http = new HttpClient()
        {
            Timeout = TimeSpan.FromMinutes(2)
        };
        /// <summary>
        /// Source of the settings that hold the tenant URLs, the refresh token and the logged-in
        /// user name.
        /// </summary>
        private App _app;

        /// <summary>
        /// The cast needs Application.Current to be the App type; any other application object
        /// throws InvalidCastException here.
        /// </summary>
        public BradaTro3Connector()
        {
            Tenant = BradaTro3ConnectorTenant.NorteNo;
            _app = (App) Application.Current;
        }

        /// <summary>
        /// A new client is built on each call so that it always uses the current BaseUrl, which
        /// means a tenant change takes effect on the next login. The offline_access scope asks for
        /// the refresh token that Login and EnsureLogin save to settings.
        /// </summary>
        private OidcClient getClient()
        {
            return new OidcClient(new OidcClientOptions
            {
                Authority = BaseUrl,
                ClientId = "<client-id>",
                ClientSecret = "<client-secret>",
                Scope = "NORRIRIO3API openid profile offline_access",
                RedirectUri = "http://127.0.0.1/norririo3sso",
                Browser = new WpfEmbeddedBrowser(),
                Policy = new Policy()
                {
                    RequireIdentityTokenSignature = false,
                    Discovery = new DiscoveryPolicy()
                    {
                        ValidateIssuerName = false,
                        ValidateEndpoints = false
                    }
                }

            });
        }

        /// <summary>
        /// Returns true once AccessToken holds a usable token. A stored refresh token is tried
        /// first. If that throws, a general error is shown and the method still goes on to the
        /// interactive Login. If the refresh returns an error, it is logged and Login runs. With no
        /// stored token, Login runs straight away.
        /// </summary>
        private async Task<bool> EnsureLogin(wdSplash? _splash)
        {
            if (!string.IsNullOrWhiteSpace(_app.Settings.LAN3Token))
            {
                var client = getClient();
                RefreshTokenResult? result = null;
                try
                {
                    _splash?.SetInfo(
                        "norririo.resources:ui:norteno_dataflow".LocExt()!);
                    result = await client.RefreshTokenAsync(_app.Settings.LAN3Token);
                }
                catch(Exception ex)
                {
                    MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                    GlobalListener.Instance.NotifyGlobalLog(this,$"Unable to Ensure Login: {ex}",GlobalLogLevel.Error);
                }
                if (result != null && !result.IsError)
                {
                    // The refresh response's refresh token replaces the stored one, so the next
                    // start refreshes with this newer value.
                    _app.Settings.LAN3Token = result.RefreshToken!;
                    AccessToken = result.AccessToken!;
                    return true;
                }

                if (result != null && result.IsError)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Refresh Token" + result.Error, GlobalLogLevel.Error);
                }

            }

            return await Login();
        }

        /// <summary>
        /// Blanking LAN3Token makes the next EnsureLogin skip the refresh step and open the
        /// interactive login.
        /// </summary>
        public void ResetLogin()
        {
            _app.Settings.LAN3Token = "";
            _app.Settings.LAN3User = "";
            AccessToken = "";
        }

        /// <summary>
        /// Opens the login dialog through the OIDC client. An exception whose inner exception is an
        /// HttpRequestException gets the connection-error message; any other exception gets the
        /// general message. Both return false.
        /// </summary>
        private async Task<bool> Login()
        {
            
            var client = getClient();
            LoginResult result;
            try
            {
                result = await client.LoginAsync();
            }
            catch (Exception ex)
            {
                if (ex.InnerException is HttpRequestException)
                {
                    MessageBox.Show("norririo.resources:ui:norteno_connection_error".LocExt());
                    GlobalListener.Instance.NotifyGlobalLog(this, $"unable to Load OIDC to Norteno Connection Error: {ex}", GlobalLogLevel.Error);

                    return false;
                }
                else
                {
                    MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                    GlobalListener.Instance.NotifyGlobalLog(this, $"unable to Load OIDC to Norteno: {ex}", GlobalLogLevel.Error);

                    return false;
                }
            }

            if (result.IsError)
            {
                // A user who closes the dialog is only logged, with no message box, and the caller
                // gets false.
                if (result.Error == "UserCancel")
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "unable to Load OIDC: User Canceled", GlobalLogLevel.Error);
                    return false;
                }

                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "unable to Load OIDC, Result Problem:  " + result.Error, GlobalLogLevel.Error);

                return false;
            }

            // On success the access token, the refresh token and the user name are all saved, so
            // later calls can refresh without showing the dialog.
            AccessToken = result.AccessToken!;
            _app.Settings.LAN3Token = result.RefreshToken!;
            _app.Settings.LAN3User = result.User.Identity.Name;
            return true;
        }

        /// <summary>
        /// Returns the competitions between start and end, or null when login or the request fails.
        /// Both dates are sent in the sortable "s" format (yyyy-MM-ddTHH:mm:ss) with no time-zone
        /// part, so DateTime.Kind has no effect on what the server receives.
        /// </summary>
        public async Task<List<BradaTro3Competition>?> DownloadCompetitions(DateTime start, DateTime end, wdSplash? _splash)
        {
            if (!await EnsureLogin(_splash))
                return null;

            // Set again on every call because DownloadDefinitions and GetBaseData clear
            // Authorization on the shared client.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);

            try
            {
                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/tafexport/competitions");

                // The builder starts without a query, so this gives an empty collection; its
                // ToString URL-encodes the added values.
                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);
                query["start"] = start.ToString("s");
                query["end"] = end.ToString("s");
                uriBuilder.Query = query.ToString();

                var url = uriBuilder.ToString();
                return JsonConvert.DeserializeObject<List<BradaTro3Competition>>(await http.GetStringAsync(url));
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download CompList: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }
        
        /// <summary>
        /// Fetches one competition by id and returns it deserialized. The id is appended to the
        /// path without escaping. The raw JSON is also saved as syvoto.json in NORRIRIO/Temporary
        /// under the user's personal folder, replacing any earlier copy.
        /// </summary>
        public async Task<SyvotoCompetition?> DownloadCompetition(string id, wdSplash? _splash)
        {
            if (!await EnsureLogin(_splash))
                return null;

            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            try
            {
                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/tafexport/competitions/" + id);

                // The query starts empty, so rebuilding it leaves the URL with no parameters.
                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);
                uriBuilder.Query = query.ToString();
                
                var url = uriBuilder.ToString();
                _splash?.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:norteno_downloading_competition")!);

                var data = await http.GetStringAsync(url);
                // Failure to write the temporary copy is only logged; conversion of the downloaded
                // data still goes ahead.
                try
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Writing Syvoto to Tmp file");
                    var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary");
                    var file = Path.Combine(folder, "syvoto.json");

                    GlobalListener.Instance.NotifyGlobalLog(this, "Set Temporary Folder to: " + folder);

                    if (!Directory.Exists(folder))
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, $"Folder {folder} not exisiting, creating");
                        Directory.CreateDirectory(folder);
                    }

                    File.WriteAllText(file,data);
                }
                catch(Exception ex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to Write Syvoto to File: {ex}", GlobalLogLevel.Error);

                }
                _splash?.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:norteno_converting")!);
                // Invalid JSON throws here and is handled by the outer catch, which returns null.
                return JsonConvert.DeserializeObject<SyvotoCompetition>(data);
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download Competition: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }



        /// <summary>
        /// Downloads the definition data for a federation and language, checks each part, and
        /// writes eleven JSON files into settingsPath/culture. The folder write check comes first,
        /// and its failure is the only error that reaches the caller as an exception. Every later
        /// failure is shown and logged. onSuccess runs only after all files are written. The status
        /// callback gets progress 0 for each step and 100 at the end.
        /// </summary>
        public async Task DownloadDefinitions(string settingsPath, DefinitionFederation federation, string culture, setStatusDelegate? setStatus = null, Action? onSuccess = null, string? baseUrlOverride = null)
        {
            setStatus?.Invoke("norririo.resources:ui:defdownload_probing_folder".LocExt(), 0);
            if (!FilesystemPermissionHelper.hasWriteAccessToFolder(settingsPath))
            {
                GlobalListener.Instance.NotifyGlobalLog(this,  "Settings Folder NOT Writeable, maybe Settings can not by applied!", GlobalLogLevel.Error);
                setStatus?.Invoke("norririo.resources:ui:defdownload_folder_error".LocExt(), 0);
                throw new Exception("Folder not writeable");
            }
            // Clearing the bearer header means only the ApiKey identifies this request. Remove
            // comes before Add because Add would otherwise give the header a second value on
            // repeated calls.
            http.DefaultRequestHeaders.Authorization = null;
            
            http.DefaultRequestHeaders.Remove("ApiKey");
            http.DefaultRequestHeaders.Add("ApiKey", "<api-key>");

            try
            {
                // baseUrlOverride lets a caller point at another server without changing Tenant.
                UriBuilder uriBuilder = new UriBuilder((baseUrlOverride ?? BaseUrl) + "api/SimpleAuthNorririoExport/definitions");

                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);
                query["tenant"] = LanguageHelper.ToTenantCode(federation);
                // The server gets a reduced language code, while the files still go into a folder
                // named after the full culture string.
                query["language"] = ToDefinitionLanguage(culture);
                uriBuilder.Query = query.ToString();

                var url = uriBuilder.ToString();
                setStatus?.Invoke("norririo.resources:ui:defdownload_startinglogin".LocExt(), 0);
                var data = JsonConvert.DeserializeObject<BradaTro3DefinitionsCarrier>(await http.GetStringAsync(url));

                setStatus?.Invoke("norririo.resources:ui:defdownload_jsoncopy".LocExt(), 0);
                // Each entry pairs the target file name with the matching part of the response and
                // the JsonSettings type that reads it.
                var jsonObjects = new List<(string filename, JObject json, JsonSettings jsonSettings)>()
                    {
                        new ($"{BradaTroCommunicator.Requestfiles.Clas}.json", data.Classes, new JsonClasses()),
                        new ($"{BradaTroCommunicator.Requestfiles.Ev}.json", data.Events, new JsonEvents()),
                        new ($"{BradaTroCommunicator.Requestfiles.EvtClas}.json", data.EventsClasses, new JsonEventsClasses()),
                        new ($"{BradaTroCommunicator.Requestfiles.EvaClas}.json", data.EvaluationClasses, new JsonEvaluationClasses()),
                        new ($"{BradaTroCommunicator.Requestfiles.EvaEvt}.json", data.EvaluationEvents, new JsonEvaluationEvents()),
                        new ($"{BradaTroCommunicator.Requestfiles.Mastersfactors}.json", data.Mastersfactors, new JsonMastersfactors()),
                        new ($"{BradaTroCommunicator.Requestfiles.Nations}.json", data.Nations, new JsonNations()),
                        new ($"{BradaTroCommunicator.Requestfiles.Pointtables}.json", data.Pointtables, new JsonPointtables()),
                        new ($"{BradaTroCommunicator.Requestfiles.Points}.json", data.Points, new JsonPoints()),
                        new ($"{BradaTroCommunicator.Requestfiles.Countries}.json", data.Countries, new JsonCountries()),
                        new ($"{BradaTroCommunicator.Requestfiles.IntermediateTimes}.json", data.IntermediateTimes, new JsonIntermediateTimes()),
                    };

                foreach (var jsonObject in jsonObjects)
                {
                    setStatus?.Invoke(string.Format("norririo.resources:ui:defdownload_loadingfile".LocExt(), jsonObject.filename), 0);

                    // Every part is passed to BuildObject before any file is written, so an
                    // exception at this stage leaves the existing files on disk as they were.
                    jsonObject.jsonSettings.BuildObject(jsonObject.json);
                }

                //Copy to file 
                if (!Directory.Exists(Path.Combine(settingsPath, culture)))
                {
                    // The culture subfolder is created on first use; existing files with the same
                    // names are overwritten below.
                    Directory.CreateDirectory(Path.Combine(settingsPath, culture));
                }

                foreach (var jsonObject in jsonObjects)
                {
                    setStatus?.Invoke(string.Format("norririo.resources:ui:defdownload_copyfile".LocExt(), jsonObject.filename), 0);
                    // JObject.ToString writes indented JSON, not the server's original text.
                    File.WriteAllText(Path.Combine(settingsPath, culture, jsonObject.filename), jsonObject.json.ToString());


                }

                setStatus?.Invoke("norririo.resources:ui:defdownload_success".LocExt(), 100);
                onSuccess?.Invoke();
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download Definitions: " + ex, GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// "de-CH" is kept whole. Any other culture is cut at the first dash, with "int" mapped to
        /// "en". For example, "fr-FR" gives "fr", "int-XX" gives "en", and "de" with no dash stays
        /// "de".
        /// </summary>
        private static string ToDefinitionLanguage(string culture)
        {
            return culture == "de-CH" ? culture : culture.Split('-')[0] == "int" ? "en" : culture.Split('-')[0];
        }

        /// <summary>
        /// The server returns a JSON list of strings, and each string is parsed by
        /// AsymmetricLicense.FromContent. Entries that give null are dropped, so the result can be
        /// shorter than the response.
        /// </summary>
        public async Task<List<AsymmetricLicense>?> DownloadAsymetricalLicenses( wdSplash? _splash)
        {
            if (!await EnsureLogin(_splash))
                return null;

            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            try
            {
                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/tafexport/getlicenses");

                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

                uriBuilder.Query = query.ToString();

                var url = uriBuilder.ToString();
                var data = JsonConvert.DeserializeObject<List<string>>(await http.GetStringAsync(url));
                List<AsymmetricLicense> licenses = new List<AsymmetricLicense>();

                foreach(var d in data)
                {
                    var l = AsymmetricLicense.FromContent(d);
                    if (l != null)
                        licenses.Add(l);
                }
                return licenses;
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download CompList: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns the license organisations for the logged-in user, deserialized directly, or null
        /// when login or the request fails.
        /// </summary>
        public async Task<List<BradaTro3LicenseOrg>?> GetAdminOrgList(wdSplash? _splash)
        {
            if (!await EnsureLogin(_splash))
                return null;

            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            try
            {
                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/tafexport/licenseorgs");

                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

                uriBuilder.Query = query.ToString();

                var url = uriBuilder.ToString();
                var data = JsonConvert.DeserializeObject<List<BradaTro3LicenseOrg>>(await http.GetStringAsync(url));
                return data;
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download CompList: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns the response body as raw text with no parsing. orgid is added to the query only
        /// when given, so without it the server decides which license to send.
        /// </summary>
        public async Task<string?> DownloadLicense(wdSplash? _splash, long? orgid = null)
        {
            if (!await EnsureLogin(_splash))
                return null;

            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            try
            {

                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/tafexport/getlicense");

                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

                if (orgid.HasValue)
                    query["orgid"] = orgid.Value.ToString();
                uriBuilder.Query = query.ToString();

                var url = uriBuilder.ToString();
                var data = await http.GetStringAsync(url);
                return data;
            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download CompList: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// A loaded license with country "NED" selects Volta and any other country selects NorteNo.
        /// With no license, Tenant keeps its current value.
        /// </summary>
        public void SetTenantForCurrentLicense()
        {
            if (_app.License != null)
            {
                if (_app.License.Country == "NED")
                    Tenant = BradaTro3ConnectorTenant.Volta;
                else
                    Tenant = BradaTro3ConnectorTenant.NorteNo;
            }
        }

        /// <summary>
        /// Fetches the clubs, each with its competitors, through the ApiKey endpoint and flattens
        /// them into separate Club and Competitor lists. The nation argument is not sent to the
        /// server; it only decides which ID scheme fills each competitor's Code and ExternalId.
        /// ProgressUpdate is called at 10 and at 20 only. Any exception, including a null response
        /// body, is shown and logged, and null is returned.
        /// </summary>
        public async Task<Tuple<List<Competitor>, List<Club>>?> GetBaseData(DefinitionFederation federation, string nation, string region, string license,
            Action<int, string> ProgressUpdate)
        {
            http.DefaultRequestHeaders.Authorization = null;
            http.DefaultRequestHeaders.Remove("ApiKey");
            http.DefaultRequestHeaders.Add("ApiKey", "<api-key>");

            try
            {
                ProgressUpdate(10, "norririo.resources:ui:norteno_loading_basedata".LocExt());
                UriBuilder uriBuilder = new UriBuilder(BaseUrl + "api/SimpleAuthNorririoExport/basedata");

                NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);
                query["tenant"] = LanguageHelper.ToTenantCode(federation);
                // Region and license hash are added only when they are not blank, so the server
                // gets no filter for a missing value.
                if (!string.IsNullOrWhiteSpace(region))
                    query["state"] = region;
                if (!string.IsNullOrWhiteSpace(license))
                    query["licenseHash"] = license;

                // Decoding and then re-escaping turns the '+' that the collection uses for spaces
                // into %20: a region "A B" becomes "state=A+B", then "state=A B", then
                // "state=A%20B".
                uriBuilder.Query = Uri.EscapeUriString(HttpUtility.UrlDecode(query.ToString()));

                var url = uriBuilder.ToString();
                var data = await http.GetStringAsync(url);

                ProgressUpdate(20, "norririo.resources:ui:norteno_basedata_received".LocExt());
                var baseData = JsonConvert.DeserializeObject<List<SyvotoClub>>(data);


                List<Club> clubs = new List<Club>();
                List<Competitor> Competitors = new List<Competitor>();

                foreach (SyvotoClub ac in baseData)
                {
                    // Address fields fall back to null when the club has no address.
                    var club = new Club()
                    {
                        Name = ac.Name,
                        Nation = ac.Nation,
                        Town = ac.Address?.Town,
                        Area = ac.Address?.Area,
                        AreaId = ac._GER_Area,
                        District = ac.Address?.District,
                        DistrictId = ac._GER_District,
                        LV = ac._GER_Region,
                        ShortName = ac.Abbrevation,
                        ExternalId = ac.Id,
                        DradetraGuid = ac._Dradetra_Guid
                    };

                    // Unknown, Nation and RelayAlliance all map to Sonstige. A type not listed
                    // here leaves club.Type at its default.
                    switch (ac.Type)
                    {
                        case CType.Unknown:
                            club.Type = CClubType.Sonstige;
                            break;
                        case CType.Club:
                            club.Type = CClubType.Stammverein;
                            break;
                        case CType.ClubAlliance:
                            club.Type = CClubType.Lg;
                            break;
                        case CType.City:
                            club.Type = CClubType.Ort;
                            break;
                        case CType.Nation:
                            club.Type = CClubType.Sonstige;
                            break;
                        case CType.RelayAlliance:
                            club.Type = CClubType.Sonstige;
                            break;
                    }

                    // The club code comes from the ID field of the club's own nation. A blank
                    // nation is filled from the first non-blank ID, GER before NED; LUX is not
                    // checked there. Clubs of any other nation get no Code.
                    if (club.Nation == "GER")
                        club.Code = ac._GER_Id;
                    else if (club.Nation == "NED")
                        club.Code = ac._NED_Id;
                    else if (club.Nation == "LUX")
                        club.Code = ac._LUX_Id;
                    else if (string.IsNullOrWhiteSpace(club.Nation))
                    {
                        // Find out Nation
                        if (!string.IsNullOrWhiteSpace(ac._GER_Id))
                        {
                            club.Code = ac._GER_Id;
                            club.Nation = "GER";
                        }
                        else if (!string.IsNullOrWhiteSpace(ac._NED_Id))
                        {
                            club.Code = ac._NED_Id;
                            club.Nation = "NED";
                        }

                    }
                    // The club is added before its competitors are read, and its Code is already
                    // final, so every competitor gets the club's resolved code.
                    clubs.Add(club);

                    foreach (SyvotoCompetitor c in ac.Competitors)
                    {
                        // Every competitor is marked with an active license. A missing year of
                        // birth becomes 0, while month and day are copied as they are.
                        var competitor = new Competitor()
                        {
                            ActiveLicense = true,
                            ClubCode = club.Code,
                            DradetraClubGuid = club.DradetraGuid,
                            Yob = c.YoB ?? 0,
                            Mob = c.MoB,
                            Dob = c.DoB,
                            Nation = c.Nation,
                            Firstname = c.Firstname,
                            Lastname = c.Name,
                            Infix = c.Infix,
                            SecondaryFirstname = c.SecondaryFirstname,
                            SecondaryLastname = c.SecondaryName,
                            WorldAthleticsId = c._WA_Id,
                            DradetraGuid = c._Dradetra_Guid,
                            Bib = c.Bib
                        };
                        // NonBinary maps to Mixed. A gender value not listed leaves the Competitor
                        // default.
                        switch (c.Gender)
                        {
                            case GType.Female:
                                competitor.Gender = Gender.Female;
                                break;
                            case GType.Male:
                                competitor.Gender = Gender.Male;
                                break;
                            case GType.Mixed:
                                competitor.Gender = Gender.Mixed;
                                break;
                            case GType.NonBinary:
                                competitor.Gender = Gender.Mixed;
                                break;

                        }

                        // For GER, the club's region code is removed from every place it appears
                        // in the competitor's GER ID. For example, an ID "XY123" with region "XY"
                        // becomes "123". ExternalId is set only when a GER guid exists.
                        if (nation == "GER")
                        {
                            // Competitors and Clubs are from GER

                            competitor.Code = c._GER_Id;
                            competitor.LV = ac._GER_Region;
                            if (!string.IsNullOrWhiteSpace(competitor.LV) && competitor.Code != null && competitor.Code.Contains(competitor.LV))
                                competitor.Code = competitor.Code.Replace(competitor.LV, "");

                            if (c._GER_Guid != null)
                                competitor.ExternalId = c._GER_Guid.ToString();

                        }
                        else if (nation == "NED")
                        {
                            // For NED and LUX, the same federation ID is used both as Code and as
                            // ExternalId.
                            competitor.Code = c._NED_Id!;
                            competitor.ExternalId = c._NED_Id!;
                        }
                        else if (nation == "LUX")
                        {
                            competitor.Code = c._LUX_Id!;
                            competitor.ExternalId = c._LUX_Id!;
                        }
                        else
                        {
                            // No Federation represented, so select the one from Competitor

                            // Find out Nation
                            if (!string.IsNullOrWhiteSpace(c._NED_Id))
                            {
                                // With no federation given, the competitor's own IDs are tried in
                                // the order NED, GER, LUX. This order is not the GER-then-NED
                                // order used for clubs. If all three are blank, Code and
                                // ExternalId stay unset.
                                competitor.Code = c._NED_Id;
                                competitor.ExternalId = c._NED_Id;
                            }
                            else if (!string.IsNullOrWhiteSpace(c._GER_Id))
                            {
                                // Competitors and Clubs are from GER

                                competitor.Code = c._GER_Id;
                                // Same region stripping as the GER branch above, using the club's
                                // region code.
                                competitor.LV = ac._GER_Region;
                                if (!string.IsNullOrWhiteSpace(competitor.LV) && competitor.Code.Contains(competitor.LV))
                                    competitor.Code = competitor.Code.Replace(competitor.LV, "");
                                if (c._GER_Guid != null)
                                    competitor.ExternalId = c._GER_Guid.ToString();
                            }
                            else if (!string.IsNullOrWhiteSpace(c._LUX_Id))
                            {
                                competitor.Code = c._LUX_Id;
                                competitor.ExternalId = c._LUX_Id!;
                            }
                        }
                        Competitors.Add(competitor);
                    }
                }

                // Competitors come first in the tuple and clubs second, in the same order as the
                // response.
                return new Tuple<List<Competitor>, List<Club>>(Competitors, clubs);

            }
            catch (Exception ex)
            {
                MessageBox.Show("norririo.resources:ui:norteno_general_error".LocExt());
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Download Basedata: " + ex, GlobalLogLevel.Error);
                return null;
            }
        }
    }
}
