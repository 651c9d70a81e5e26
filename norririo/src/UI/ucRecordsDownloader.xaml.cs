/*
 * Lets the user find record sets of a chosen organization, pick sets, download their records and
 * attach those records to the current competition. A search replaces RecordDbRecordSets with a new
 * paged API object that lists sets. Ticking a set, ticking all sets or pressing the pull button
 * fetches each chosen set's records through a second paged API, converts them and adds them to
 * RecordDbRecords. Unticking removes the records whose OriginalRecordSetId matches that set. A
 * search must run first, because the download handlers return early while RecordDbRecordSets is
 * null. Transmitting then links every collected record not already in the competition.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using norririo.competition;
using norririo.torrazo;
using norririo.Helpers.PagedApi;
using norririo.resources;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;

namespace norririo.UI
{
    /// <summary>
    ///     Interaction logic for ucRecordsDownloader.xaml
    /// </summary>
    public partial class ucRecordsDownloader : ucNorririoBase
    {
        /// <summary>
        /// All three dependency properties default to null. The constructor fills RecordDbRecords,
        /// but RecordDbRecordSets stays null until the first search.
        /// </summary>
        public static readonly DependencyProperty CompetitionProperty = DependencyProperty.Register("Competition",
            typeof(norririo.competition.Competition), typeof(ucRecordsDownloader), new PropertyMetadata(default(Competition)));

        public static readonly DependencyProperty RecordDbRecordSetsProperty = DependencyProperty.Register(
            "RecordDbRecordSets", typeof(PagedApi<RecordDbRecordSet>),
            typeof(ucRecordsDownloader), new PropertyMetadata(default(PagedApi<RecordDbRecordSet>)));

        public static readonly DependencyProperty RecordDbRecordsProperty = DependencyProperty.Register(
            "RecordDbRecords", typeof(ObservableList<norririo.competition.Record>), typeof(ucRecordsDownloader),
            new PropertyMetadata(default(ObservableList<norririo.competition.Record>)));

        private const string HOST = "https://service.athletics-records.example";
        /// <summary>
        /// BASEURL, without an organization id, is used only when the chosen organization is
        /// neither Germany nor Switzerland.
        /// </summary>
        private const string BASEURL = HOST + "/api/norririo3/recordset/orgrecordsets";

        public ObservableList<norririo.competition.Record> RecordDbRecords
        {
            get => (ObservableList<norririo.competition.Record>)GetValue(RecordDbRecordsProperty);
            set => SetValue(RecordDbRecordsProperty, value);
        }

        public PagedApi<RecordDbRecordSet> RecordDbRecordSets
        {
            get => (PagedApi<RecordDbRecordSet>)GetValue(RecordDbRecordSetsProperty);
            set => SetValue(RecordDbRecordSetsProperty, value);
        }

        public norririo.competition.Competition Competition
        {
            get => (norririo.competition.Competition)GetValue(CompetitionProperty);
            set => SetValue(CompetitionProperty, value);
        }

        public ucRecordsDownloader()
        {
            InitializeComponent();
            RecordDbRecords = new ObservableList<norririo.competition.Record>();
        }

        private async void Btn_StartRecordSearch_OnClick(object sender, RoutedEventArgs e)
        {
            await StartRecordSetSearch();
        }

        private async Task StartRecordSetSearch()
        {
            string url = BASEURL;
            // Set organization
            RecordOrganization org = RecordOrganization.Switzerland;
            // The organization defaults to Switzerland. The combo box choice overrides it only
            // when the web records-download module is licensed.
            if (App.License.IsModuleLicensed(NorririoModule.RECORDSDOWNLOADER_WEB))
            {
                if (cmbRecordOrganization.SelectedItem is RecordOrganization organizationSelected)
                {
                    org = organizationSelected;
                }
            }

            if (org == RecordOrganization.Germany)
            {
                url = $"{HOST}/api/norririo3/recordset/orgrecordsets/4dfa9c23-d158-46b5-bbff-96b0126b97e8";
            }
            else if (org == RecordOrganization.Switzerland)
            {
                url = $"{HOST}/api/norririo3/recordset/orgrecordsets/3a52190a-07f8-460a-b451-b93d4256ee8d";
            }

            // Each search builds a new API object, so sets from the previous search and their
            // UseForDownload ticks are dropped. Records already pulled into RecordDbRecords stay.
            RecordDbRecordSets = new PagedApi<RecordDbRecordSet>(url, HttpMethod.Get,
                new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("ApiKey",
                        "YOUR_API_KEY")
                });
            // The paging state is reset before reading, with pages of 10 sets each.
            RecordDbRecordSets.Entities.Clear();
            RecordDbRecordSets.Metadata.CurrentPage = 0;
            RecordDbRecordSets.Metadata.TotalCount = 0;
            RecordDbRecordSets.Metadata.TotalPages = 0;
            RecordDbRecordSets.Metadata.PageSize = 10;

            // The filter text is sent in lower case. When the box is blank the parameter is
            // removed, so the search lists every set for the organization.
            if (!string.IsNullOrWhiteSpace(tb_recordset_filter.Text))
            {
                RecordDbRecordSets.ExtraQueryParams["FreetextSearch"] =
                    tb_recordset_filter.Text.ToLower();
            }
            else
            {
                RecordDbRecordSets.ExtraQueryParams.Remove("FreetextSearch");
            }


            await RecordDbRecordSets.ReadAllPages();
        }

        private async void btn_PullRecords_Click(object sender, RoutedEventArgs e)
        {
            if (RecordDbRecordSets == null) return;
            // Ticked sets are pulled one after another, each awaited before the next starts.
            foreach (RecordDbRecordSet recordSet in RecordDbRecordSets.Entities.Where(en => en.UseForDownload))
            {
                await PullRecords(recordSet);
            }
        }

        private async Task PullRecords(RecordDbRecordSet recordDbRecordSet)
        {
            // Records are requested per set by the set's Id, with the same API key header as the
            // set search.
            var recordApi =
                new PagedApi<RecordDbRecord>(
                    HOST + $"/api/norririo3/record/recordsetrecords/{recordDbRecordSet.Id}",
                    HttpMethod.Get,
                    new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                    {
                        new System.Collections.Generic.KeyValuePair<string, string>("ApiKey",
                            "YOUR_API_KEY")
                    }
                );
            await recordApi.ReadAllPages();
            // Each converted record carries the set's Id in OriginalRecordSetId. Unticking a set
            // relies on that Id to remove exactly that set's records.
            foreach (RecordDbRecord recordDbRecord in recordApi.Entities)
            {
                var rec = recordDbRecord.ToNorririoRecord(recordDbRecordSet);
                RecordDbRecords.AddIfNotExists(rec);
            }
        }

        private void btn_TransmitRecords_Click(object sender, RoutedEventArgs e)
        {
            // Content equality is used here because converted records are new instances that would
            // never match existing ones by reference.
            var recordEqualityComparer = new RecordEqualityComparer();
            foreach (var record in RecordDbRecords)
            {
                // Records already present in the competition are skipped.
                if (App.CurrentCompetition.Records.Contains(record, recordEqualityComparer)) continue;
                // When the option is ticked, a record is kept only if some competition event has
                // the same short name and one of that event's classes matches the record's class.
                if (cb_onlyexisitingevents.IsChecked.Value &&
                    !App.CurrentCompetition.Events.Any(ev =>
                        record.EventShort == ev.Short &&
                        ev.Classes.Select(c => c.Short)
                            .Contains(record.ClassShort)))
                    continue;
                // A record is attached by setting its Serie and Competition and then calling
                // UpdateNavigation. The confirmation message appears even when every record was
                // skipped.
                record.Serie = App.CurrentCompetition.Serie;
                record.Competition = App.CurrentCompetition;
                record.UpdateNavigation();
            }

            MessageBox.Show("All transmitted!");
        }


        private async void cb_CheckAllSets_Click(object sender, RoutedEventArgs e)
        {
            if (RecordDbRecordSets == null) return;
            // Ticking sets every flag and pulls each set in turn. Unticking clears every flag and
            // removes each set's records.
            if (cb_CheckAllSets.IsChecked.Value)
            {
                foreach (var recordDbRecordSet in RecordDbRecordSets.Entities)
                {
                    recordDbRecordSet.UseForDownload = true;
                    await PullRecords(recordDbRecordSet);
                }
            }
            else
            {
                foreach (var evi in RecordDbRecordSets.Entities)
                {
                    evi.UseForDownload = false;
                    RecordDbRecords.RemoveAll((r) => r.OriginalRecordSetId == evi.Id, true);
                }
            }
        }

        private async void Cb_UseSet_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is CheckBox cb)) return;
            // Each row's checkbox has its record set as DataContext, which identifies the set to
            // pull or remove.
            if (!(cb.DataContext is RecordDbRecordSet rsb)) return;
            // An indeterminate checkbox (null) is treated as unticked and removes the set's
            // records.
            if (cb.IsChecked.GetValueOrDefault())
            {
                await PullRecords(rsb);
            }
            else
            {
                RecordDbRecords.RemoveAll((r) => r.OriginalRecordSetId == rsb.Id, true);
            }
        }

        private async void Tb_recordset_filter_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Return in the filter box runs the same search as the search button.
            if (e.Key == Key.Return)
            {
                await StartRecordSetSearch();
            }
        }
    }
}
