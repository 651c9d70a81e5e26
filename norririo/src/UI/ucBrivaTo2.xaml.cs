/*
 * Runs the live-results upload panel: it lists field-event heat groups, picks a hub server, and
 * connects, sends or resets data through App.BrivaTo2. A multi-binding built on each competition
 * change fills HeatListCollectionView, and its property callback installs live sorting and
 * FilterHeatList. The day combo box and the local-heats checkbox re-run that filter by assigning
 * it again. Both the visibility handler and the competition handler rebuild the header and may
 * switch Server, and ConnectSignalR reads Server when the activate checkbox is ticked.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using norririo.resources.Annotations;
using norririo.competition;
using norririo.interop;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Helper;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;


namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucBrivaTo2.xaml
    /// </summary>
    public partial class ucBrivaTo2 : ucNorririoBase, INotifyPropertyChanged
    {

        /// <summary>
        /// Hub server chosen for the connection; it defaults to Tec2 and can be switched by the
        /// header logic below.
        /// </summary>
        public static readonly DependencyProperty ServerProperty = DependencyProperty.Register(
            "Server", typeof(BrivaTo2Server), typeof(ucBrivaTo2), new PropertyMetadata(BrivaTo2Server.Tec2));
     

        /// <summary>
        /// Heat-group view shown in the list; each time a new value is set,
        /// OnHeatListColletionChanged configures it.
        /// </summary>
        public static readonly DependencyProperty HeatListCollectionViewProperty = DependencyProperty.Register(
            "HeatListCollectionView", typeof(ListCollectionView), typeof(ucBrivaTo2),
            new PropertyMetadata(null, OnHeatListColletionChanged));

        public ListCollectionView HeatListCollectionView
        {
            get => (ListCollectionView)GetValue(HeatListCollectionViewProperty);
            set => SetValue(HeatListCollectionViewProperty, value);
        }

        public BrivaTo2Server Server
        {
            get => (BrivaTo2Server)GetValue(ServerProperty);
            set => SetValue(ServerProperty, value);
        }

        /// <summary>
        /// Runs only when the property gets a new value, so each new view receives live filtering
        /// on State and Round.State, ascending sort by Time, and FilterHeatList; a null value is
        /// skipped.
        /// </summary>
        private static void OnHeatListColletionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ucBrivaTo2;
            var collectionView = control.HeatListCollectionView;
            if (collectionView == null) return;
            collectionView.IsLiveFiltering = true;
            collectionView.IsLiveSorting = true;
            collectionView.LiveFilteringProperties.Add("State");
            collectionView.LiveFilteringProperties.Add("Round.State");
            collectionView.SortDescriptions.Add(new SortDescription("Time", ListSortDirection.Ascending));
            collectionView.Filter = control.FilterHeatList;
        }

        /// <summary>
        /// Keeps a heat group only if it has a round, is not a run event and is not a KiLa single
        /// event. If a date is selected in cmbDays, its round date must match by day. With the
        /// local-heats box checked, the state must lie between StartlistOfficial and InProgress
        /// inclusive, by enum order; a state below StartlistOfficial is hidden.
        /// </summary>
        private bool FilterHeatList(object obj)
        {
            if (!(obj is HeatGroup hg)) return false;
            if (hg.Round == null) return false;

            if (EventTypeHelper.isRun(hg.Round.Event.Type)) return false;

            if (hg.Round.Event.IsKiLaSingleEvent) return false;

            if (cmbDays.SelectedItem is DateTime dateSelected)
            {
                if (hg.Round.Date.Date != dateSelected.Date) return false;
            }

            if (cb_FilterLocalHeats.IsChecked.HasValue)
            {
                if (cb_FilterLocalHeats.IsChecked.Value)
                {
                    // startbereit oder bereit
                    if (hg.State < HeatgroupState.StartlistOfficial || hg.State > HeatgroupState.InProgress) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Subscribes to competition changes so the view, password and header follow the active
        /// competition.
        /// </summary>
        public ucBrivaTo2()
        {
            InitializeComponent();
            App.CurrentCompetitionChanged += App_CurrentCompetitionChanged;

            // to update header each framework switch
            IsVisibleChanged += UcBrivaTo2_IsVisibleChanged;
        }

        /// <summary>
        /// Rebuilds the header as localized text plus a server note. If the competition country is
        /// "NED", a Server of Tec2 becomes TecAu, and otherwise TecAu becomes Tec2. A manual choice
        /// of Localhost or TecBak2 is left as it is. A null App or competition takes the else
        /// branch.
        /// </summary>
        private void UcBrivaTo2_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            string header = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato2", null, null);
            if (App?.CurrentCompetition?.Country == "NED")
            {
                header += " (https://tecau.liveresults.example)";
                if (Server != BrivaTo2Server.Localhost && Server != BrivaTo2Server.TecBak2)
                {
                    Server = BrivaTo2Server.TecAu;
                }
            }
            else
            {
                header += " (https://tec2.liveresults.example)";
                if (Server != BrivaTo2Server.Localhost && Server != BrivaTo2Server.TecBak2)
                {
                    Server = BrivaTo2Server.Tec2;
                }
            }

            th_Header.HeaderContent = header;
        }

        /// <summary>
        /// Rebinds the heat view, restores the saved password and refreshes the header and server
        /// for the newly active competition.
        /// </summary>
        private void App_CurrentCompetitionChanged(norririo.competition.Events.CurrentCompetitionChangedEventArgs e)
        {
            {
                // Three source paths feed one multi-binding, so a change to the default view, the
                // event list or the heat-group count makes WPF re-run the converter and can set a
                // new view.
                var multiBinding = new MultiBinding();
                multiBinding.Converter = new Converter.FirstObjectRouterConverter();

                var binding1 = new Binding();
                binding1.Source = App;
                binding1.Path = new PropertyPath("CurrentCompetition.Serie.HeatGroups.DefaultView");
                var binding2 = new Binding();
                binding2.Source = App;
                binding2.Path = new PropertyPath("CurrentCompetition.Events");
                var binding3 = new Binding();
                binding3.Source = App;
                binding3.Path = new PropertyPath("CurrentCompetition.Serie.HeatGroups.Count");
                multiBinding.Bindings.Add(binding1);
                multiBinding.Bindings.Add(binding2);
                multiBinding.Bindings.Add(binding3);

                BindingOperations.SetBinding(this, HeatListCollectionViewProperty, multiBinding);
            }

            // Live filtering also tracks Name here, on top of the settings the property callback
            // adds.
            if (HeatListCollectionView != null)
            {
                HeatListCollectionView.IsLiveFiltering = true;
                HeatListCollectionView.IsLiveSorting = true;
                HeatListCollectionView.LiveFilteringProperties.Add("Name");
                HeatListCollectionView.LiveFilteringProperties.Add("State");
                HeatListCollectionView.LiveFilteringProperties.Add("Round.State");
                HeatListCollectionView.SortDescriptions.Add(
                    new SortDescription("Time", ListSortDirection.Ascending));
            }

            // Restores the password saved when the upload was last activated for this competition.
            if (App.CurrentCompetition != null)
            {
                tb_linkPass.Text = App.CurrentCompetition.LastBrivaToPassword;
            }

            string header = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato2", null, null);
            if (App.CurrentCompetition?.Country == "NED")
            {
                header += " (https://tecau.liveresults.example)";
                if (Server != BrivaTo2Server.Localhost && Server != BrivaTo2Server.TecBak2)
                {
                    Server = BrivaTo2Server.TecAu;
                }
            }
            else
            {
                header += " (https://tec2.liveresults.example)";
                if (Server != BrivaTo2Server.Localhost && Server != BrivaTo2Server.TecBak2)
                {
                    Server = BrivaTo2Server.Tec2;
                }
            }

            th_Header.HeaderContent = header;
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        #region Privates

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Uploads the whole current competition, tagged with the UI culture's ISO string.
        /// </summary>
        private async void btn_SendCompetition(object sender, RoutedEventArgs e)
        {
            await App.BrivaTo2.SendCompetition(App.CurrentCompetition,
                App.Settings.Culture.ToIsoString());
        }

        /// <summary>
        /// A cancelled dialog or an empty text sends nothing.
        /// </summary>
        private async void btn_SendMessageToAll_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new wdInputbox();
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_send_operator_message_promt", null, null);
            dlg.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_send_message", null, null);
            if (dlg.ShowDialog() == true)
            {
                if (!string.IsNullOrEmpty(dlg.InputText))
                {
                    await App.BrivaTo2.SendMessage(dlg.InputText);
                }
            }
        }

        /// <summary>
        /// Sends the groups one at a time, each awaited before the next, so they are sent in the
        /// collection's order.
        /// </summary>
        private async void btn_SendAllHeats_Click(object sender, RoutedEventArgs e)
        {
            var heats = App.CurrentCompetition.NonKiLaTechnicalGroups;
            foreach (var hg in heats)
            {
                await App.BrivaTo2.SendHeatGroup(hg);
            }
        }

        /// <summary>
        /// Assigning Filter again makes the view re-evaluate every item against the new checkbox
        /// state.
        /// </summary>
        private void Cb_FilterLocalHeats_OnClick(object sender, RoutedEventArgs e)
        {
            if (HeatListCollectionView != null)
            {
                HeatListCollectionView.Filter = this.FilterHeatList;
            }
        }

        private async void DisconnectSignalR()
        {
            await this.App.BrivaTo2.Disconnect();
        }

        /// <summary>
        /// Maps Server to its hub endpoint and connects with the password box text and the
        /// culture's ISO string. If no case matches, the URL stays empty.
        /// </summary>
        private async Task ConnectSignalR()
        {
            string url = "";
            switch (Server)
            {
                case BrivaTo2Server.Tec2:
                    url = "https://tec2.liveresults.example/api/serverHub";
                    break;
                case BrivaTo2Server.TecAu:
                    url = "https://tecau.liveresults.example/api/serverHub";
                    break;
                case BrivaTo2Server.TecBak2:
                    url = "https://tecbak2.liveresults.example/api/serverHub";
                    break;
                case BrivaTo2Server.Localhost:
                    url = "https://localhost:44330/api/serverHub";
                    break;

            }
            App.BrivaTo2.SetHubUrl(url);
            await App.BrivaTo2.Connect(tb_linkPass.Text, App.Settings.Culture.ToIsoString());
        }

        // this also puts it to generic
        private async void cb_ActivateBrivaTo_Click(object sender, RoutedEventArgs e)
        {
            // it would cause a race condition/circular update if another client sends updates in the same time
            if (App.BrokerClient.IsConnected || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_webtecupload_as_client", null, null));
                cb_ActivateBrivaTo.IsChecked = false; // will automatically deactivate generic
                return;
            }

            if (string.IsNullOrWhiteSpace(tb_linkPass.Text))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_webtecupload_without_password", null, null));
                cb_ActivateBrivaTo.IsChecked = false; // will automatically deactivate generic
                return;
            }

            // Checked: locks the password box, saves the password on the competition for later
            // restore, and connects. Unchecked: unlocks the box and disconnects.
            if (cb_ActivateBrivaTo.IsChecked.HasValue && cb_ActivateBrivaTo.IsChecked.Value == true)
            {
                tb_linkPass.IsEnabled = false;
                App.CurrentCompetition.LastBrivaToPassword = tb_linkPass.Text;
                await ConnectSignalR();
            }
            else
            {
                tb_linkPass.IsEnabled = true;
                DisconnectSignalR();
            }
        }

        /// <summary>
        /// Unchecking asks for confirmation, and answering No re-checks the box. The final checkbox
        /// state is then copied to LiveResultTransfer.
        /// </summary>
        private void Cb_ActivateLiveResultTransfer_OnClick(object sender, RoutedEventArgs e)
        {
            if (cb_ActivateLiveResultTransfer.IsChecked != true)
            {
                if (MessageBox.Show(
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_live_transfer_warning_text", null, null),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_live_transfer_warning_caption", null, null),
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    cb_ActivateLiveResultTransfer.IsChecked = true;
                }
            }
            App.BrivaTo2.LiveResultTransfer = cb_ActivateLiveResultTransfer.IsChecked == true;
        }

        /// <summary>
        /// Needs a live connection; otherwise it shows a message and logs an error. After
        /// confirmation it asks the server to clear data for this competition's ObjId.
        /// </summary>
        private async void btn_ClearServerCache_Click(object sender, RoutedEventArgs e)
        {
            if (App.BrivaTo2.ConnectionState != BrivaTo2ConnectionState.Connected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_msg_not_connected", null, null));
                GlobalListener.Instance.NotifyGlobalLog(this, "Hub not Connected on HeatListRequest", GlobalLogLevel.Error);
                return;
            }
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_warning_text", null, null), 
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_warning_caption", null, null) , MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var meeting = await App.BrivaTo2.ClearServerCache(App.CurrentCompetition.ObjId);
                // A negative result means the reset failed. Otherwise each non-run heat group with
                // a round gets its transfer counter set to 0 and fresh heat information, and the
                // returned number is shown in the message.
                if (meeting >= 0)
                {
                    // reset all known heattransfers
                    var heatGroups = App.CurrentCompetition.Serie.HeatGroups.Where(hg => hg.Round != null && EventTypeHelper.isRun(hg.Round.Event.Type) == false);
                    foreach (var hg in heatGroups)
                    {
                        hg.LastBrivaToTransfer = 0;
                        hg.BrivaToHeatInformation = new HeatInformation();
                    }

                    MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_done", null, null), meeting.ToString()));
                    
                }
                else
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:brivato_server_reset_error", null, null));
                }
            }
        }

        /// <summary>
        /// Changing the day re-applies the filter so only heats on the selected date remain.
        /// </summary>
        private void CmbDays_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (HeatListCollectionView != null)
            {
                HeatListCollectionView.Filter = this.FilterHeatList;
            }
        }
    }
}
