/*
 * Searches a web service for competitions by country, free text and a date window, shows the hits
 * in a grid and lets the user pick one. A search starts from the button, from Return in the text
 * box, or from a caller through StartSearch, optionally after SetData. Picking by double click or
 * by the row button stores the item in SelectedCompetition and closes. Closing any other way
 * leaves it null, so the caller checks it once the dialog has ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ExternalInterfaces.WorldAthletics.DataModel;
using Newtonsoft.Json;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using WaCompetition = norririo.resources.ExternalInterfaces.WorldAthletics.WaCompetition;

namespace norririo.UI.Competition_Settings
{
    /// <summary>
    /// Interaction logic for wdWorldAthleticsCompetitionSearch.xaml
    /// </summary>
    public partial class wdWorldAthleticsCompetitionSearch : Window
    {
        public static readonly DependencyProperty CompetitionsProperty =
            DependencyProperty.Register("Competitions", typeof(ObservableList<WaCompetition>), typeof(wdWorldAthleticsCompetitionSearch),
                                        new PropertyMetadata());


        public ObservableList<WaCompetition> Competitions
        {
            get => (ObservableList<WaCompetition>)GetValue(CompetitionsProperty);
            set => SetValue(CompetitionsProperty, value);
        }

        public WaCompetition SelectedCompetition { get; set; }

        /// <summary>
        /// Date given at construction; when present, it narrows the default search window around
        /// it.
        /// </summary>
        private readonly DateTime? initStartdate;


        #region  ctor + init

        public wdWorldAthleticsCompetitionSearch(DateTime? startdate)
        {
            SelectedCompetition = null;
            Competitions = new ObservableList<WaCompetition>();
            initStartdate = startdate;

            InitializeComponent();
            // The country list comes from StaticJsonStore, and the entry whose strCode is "SUI" is
            // preselected; if none matches, the selection is empty and a search does nothing.
            cb_countries.ItemsSource = StaticJsonStore.JCountries.Values;
            var m = StaticJsonStore.JCountries.Values.FirstOrDefault(v => v.strCode == "SUI");
            cb_countries.SelectedItem = m;
        }

        public void SetData(string ioc, string search)
        {

            // The code is matched case-insensitively by lowering both sides; an unknown code
            // clears the selection, after which StartSearch() returns without querying.
            cb_countries.SelectedItem = StaticJsonStore.JCountries.Values.FirstOrDefault(v => v.strCode.ToLower() == ioc.ToLower());
            tb_searchstring.Text = search;
        }

        #endregion



        #region List Actions

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void btn_Search_Click(object sender, RoutedEventArgs e)
        {
            await StartSearch();
        }

        public async Task StartSearch(string ioc, string search)
        {
            // Old results are cleared before the query, so the grid never mixes two searches.
            Competitions.Clear();
            // The default window is the current calendar year. A start date D turns it into D-1
            // through D+2, four days. A checked extended search overrides both with the start of
            // last year through the end of next year, three years.
            var startDate = new DateTime(DateTime.Now.Year, 1, 1);
            var endDate = new DateTime(DateTime.Now.Year, 12, 31);
            if (initStartdate != null)
            {
                startDate = initStartdate.Value.AddDays(-1);
                endDate = initStartdate.Value.AddDays(2);
            }

            if (cb_ExtendedSearch.IsChecked.Value)
            {
                startDate = new DateTime(DateTime.Now.Year - 1, 1, 1);
                endDate = new DateTime(DateTime.Now.Year + 1, 12, 31);
            }

            
            // Any exception from the query or from adding its results is shown to the user with
            // its full text.
            try
            {
                var comps = await QueryCompetitions(ioc, search, startDate, endDate);
                Competitions.Add(comps);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Some error happened: " + ex.ToString());
            }
        }

        public async Task StartSearch()
        {
            var country = cb_countries.SelectedItem as Country;
            if (country != null)
            {
                // The code is lowercased before it becomes a path segment of the request.
                var ioc = country.strCode.ToLowerInvariant();
                var search = tb_searchstring.Text;

                await StartSearch(ioc, search);
            }
        }


        #endregion

        #region webservice request

        private const string BASE_URL = "https://watoken.competitions.example/";
        /// <summary>
        /// One client per window, reused by each search made in it.
        /// </summary>
        private HttpClient _httpClient = new HttpClient();
        

        /// <summary>
        /// Builds a GET request whose path segments are a fixed id, the nation code, the search
        /// text and both dates as yyyy-MM-dd, adds the ApiKey header and deserializes the body as a
        /// JSON list. A failure to send, a failure to read, an empty body or JSON that cannot be
        /// parsed is logged and yields null rather than an exception.
        /// </summary>
        private async Task<IEnumerable<WaCompetition>> QueryCompetitions(string nationIoc, string search,
                                                                         DateTime fromDate, DateTime toDate)
        {
            try
            {
                string id = "sui";
                HttpRequestMessage request = new HttpRequestMessage
                {
                    RequestUri = new Uri(BASE_URL + "searchcompetitions/" + id + "/" + nationIoc + "/" + search + "/" + fromDate.ToString("yyyy-MM-dd") + "/" + toDate.ToString("yyyy-MM-dd")),
                    Method = HttpMethod.Get
                };
                request.Headers.Add("ApiKey", "<api-key>");
                try
                {
                    var response = await _httpClient.SendAsync(request);
                    string retVal = null;
                    try
                    {
                        retVal = await response.Content.ReadAsStringAsync();
                    }
                    catch (Exception e)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Read Response string");
                    }

                    // A blank or unread body skips deserialization and falls through to the null
                    // return.
                    if (!String.IsNullOrWhiteSpace(retVal))
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "");
                        try
                        {
                            return JsonConvert.DeserializeObject<List<WaCompetition>>(retVal);
                        }
                        catch (Exception e)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "");
                        }
                    }
                }
                catch (Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "");
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to query Competitions from Service");
            }

            return null;
        }

        #endregion

        #region Cells

        /// <summary>
        /// A double click picks the grid's selected row; with no selection nothing happens and the
        /// window stays open.
        /// </summary>
        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var rr = dg_competitions.SelectedItem as WaCompetition;
            if (rr != null)
            {
                SelectedCompetition = rr;
                Close();
            }
        }

        private void butUseCompetition_Click(object sender, RoutedEventArgs e)
        {
            var but = sender as Button;
            if (but == null)
                return;

            // The row button's DataContext is the competition of its row.
            var rr = (WaCompetition)but.DataContext;

            if (rr == null)
                return;

            SelectedCompetition = rr;
            Close();
        }


        #endregion



        private async void Tb_searchstring_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                await StartSearch();
            }
        }
    }
}
