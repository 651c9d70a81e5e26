using System.Linq;
using System.Windows;
using norririo.competition;

namespace norririo.UI
{
    /// <summary>
    /// Registration check: a competitor is found by bib or name, and the entries are shown for
    /// checking with the athlete.
    /// </summary>
    public partial class ucRegCheck : ucNorririoBase
    {
        public ucRegCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A search that is a number matches the bib exactly; any other text matches the name.
        /// Exactly one hit is selected.
        /// </summary>
        private void stb_Search_OnSearch(object sender, RoutedEventArgs e)
        {
            var text = stb_Search.Text?.Trim().ToLowerInvariant() ?? "";
            if (App?.CurrentCompetition == null || text.Length == 0)
            {
                lb_Competitors.ItemsSource = null;
                return;
            }
            var hits = App.CurrentCompetition.Competitors
                .Where(c => text.All(char.IsDigit) ? c.Bib == text : (c.NameSeperated ?? "").ToLowerInvariant().Contains(text))
                .ToList();
            lb_Competitors.ItemsSource = hits;
            if (hits.Count == 1) lb_Competitors.SelectedIndex = 0;
        }
    }
}
