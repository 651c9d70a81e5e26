using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dradetra.Athletics.Enums;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Registration check: a competitor is found by bib or name (or by the camera entry), the
    /// entries are shown for checking with the athlete, and the check-in is recorded as the
    /// confirmed start of the entry, as the registration desk does.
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

        /// <summary>Shows the competitor (found by a scan) with the given entry selected.</summary>
        public void ShowCompetitor(Competitor competitor, Entry entry = null)
        {
            lb_Competitors.ItemsSource = new List<Competitor> { competitor };
            lb_Competitors.SelectedIndex = 0;
            ucEditor.lbEntries.SelectedItem = entry;
        }

        private async void btnConfirmStart_OnClick(object sender, RoutedEventArgs e)
        {
            await ConfirmStart(ucEditor.lbEntries.SelectedItem as Entry);
        }

        /// <summary>
        /// Confirms the start of the entry (a multi entry together with its single entries), saves
        /// and sends the changed entries. An entry already confirmed changes nothing.
        /// </summary>
        public async Task ConfirmStart(Entry entry)
        {
            if (entry == null) return;
            var changed = entry.SetStartFlag(true, EntryEditor.NORRIRIO);
            App.Notify(NotificationLevel.Information, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RegMan_Info_StartConfirmed") + ": " + entry.Competitor?.Name + " " + entry.Round?.Event?.Name);
            if (changed.Count == 0) return;
            DatabaseHost.DataBase.SaveChanges();
            await NetworkApp.SendDataAsync(changed);
        }
    }
}
