/*
 * A dialog that searches venues of a remote web service by country and free text and lets the user
 * pick one. The caller reads `SelectedVenue` after the window closes. A search clears `Venues`,
 * builds a GET URL from a fixed sport segment, the lowercase country code and the raw text, sends
 * it with a key header and parses the JSON body as a venue list. Double-clicking a grid row or a
 * row's button sets `SelectedVenue` and closes the window. The save-and-close button closes
 * without setting it.
 */
namespace norririo.UI.Competition_Settings {
    using System.Linq;
    using ExternalInterfaces.WorldAthletics.DataModel;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using competition;
    using jsondata;
    using resources;

    public partial class wdWorldAthleticsVenueSearch : Window {
        /// <summary>
        /// A dependency property, so XAML bindings are notified when the list instance is replaced.
        /// </summary>
        public static readonly DependencyProperty VenuesProperty = DependencyProperty.Register(
            nameof(Venues),
            typeof(ObservableList<WaVenue>),
            typeof(wdWorldAthleticsVenueSearch),
            new PropertyMetadata(null));

        private const string BASE_URL = "https://venues.example/";
        /// <summary>
        /// One client per window, reused for every search.
        /// </summary>
        private HttpClient _httpClient;

        public ObservableList<WaVenue> Venues {
            get { return (ObservableList<WaVenue>) GetValue(VenuesProperty); }
            set { SetValue(VenuesProperty, value); }
        }

        /// <summary>
        /// Null until a venue is chosen.
        /// </summary>
        public WaVenue SelectedVenue { get; set; }

        public wdWorldAthleticsVenueSearch() {
            SelectedVenue = null;
            Venues = new ObservableList<WaVenue>();
            _httpClient = new HttpClient();
            this.InitializeComponent();

            // Set after `InitializeComponent` so the combo exists. If no country has code "SUI",
            // nothing is preselected, and searching does nothing until the user picks one.
            cb_countries.ItemsSource = StaticJsonStore.JCountries.Values;
            cb_countries.SelectedItem = StaticJsonStore.JCountries.Values.FirstOrDefault(v => v.strCode == "SUI");
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private async void btn_Search_Click(object sender, RoutedEventArgs e) {
            await StartSearch();
        }

        private async Task StartSearch() {
            // Cleared first, so old results disappear even when the query fails.
            Venues.Clear();

            var country = cb_countries.SelectedItem as Country;

            if (country != null) {
                string countryCode = country.strCode.ToLowerInvariant();

                // The search text goes into the URL path unescaped.
                string text = tb_searchstring.Text;
                var venues = await QueryVenues(countryCode, text);
                Venues.Add(venues);
            }
        }

        private async Task<IEnumerable<WaVenue>> QueryVenues(string nationIoc, string search) {
            try {

                string sport = "sui";

                // For country code "SUI" and text "stadium", the path becomes
                // "searchvenues/sui/sui/stadium" after the base address.
                string requestUri = BASE_URL + "searchvenues/" + sport + "/" + nationIoc + "/" + search;
                // An invalid URI throws here and is caught by the outer handler, which logs it.
                var request = new HttpRequestMessage {RequestUri = new Uri(requestUri), Method = HttpMethod.Get};
                request.Headers.Add("ApiKey", "YOUR_API_KEY");
                try {
                    // The status code is not checked; the body is read whatever the response.
                    var response = await _httpClient.SendAsync(request);
                    string retVal = null;
                    try {
                        // On a read failure, `retVal` stays null and the method ends by returning
                        // null.
                        retVal = await response.Content.ReadAsStringAsync();
                    } catch (Exception) {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Read Response string");
                    }


                    if (!string.IsNullOrWhiteSpace(retVal)) {
                        GlobalListener.Instance.NotifyGlobalLog(this, "");
                        try {
                            return JsonConvert.DeserializeObject<List<WaVenue>>(retVal);
                        } catch (Exception) {
                            GlobalListener.Instance.NotifyGlobalLog(this, "");
                        }
                    }
                } catch (Exception) {
                    GlobalListener.Instance.NotifyGlobalLog(this, "");
                }
            } catch (Exception) {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to query venues from Service");
            }

            // Reached on any failure or an empty body.
            return null;
        }

        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            var venue = dg_venues.SelectedItem as WaVenue;
            if (venue != null) {
                SelectedVenue = venue;
                this.Close();
            }
        }

        private async void Tb_searchstring_OnKeyDown(object sender, KeyEventArgs e) {
            // Enter in the search box runs the same search as the button.
            if (e.Key == Key.Return) {
                await StartSearch();
            }
        }

        private void butUseVenue_Click(object sender, RoutedEventArgs e) {
            var button = sender as Button;
            if (button == null) return;

            // The button's DataContext is the grid row's item it sits in.
            var venue = (WaVenue) button.DataContext;
            if (venue == null) return;

            SelectedVenue = venue;
            this.Close();
        }
    }
}
