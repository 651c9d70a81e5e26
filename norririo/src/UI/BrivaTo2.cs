using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using norririo.competition;
using norririo.interop;
using norririo.competition.Utility;
using norririo.resources;
using norririo.resources.Controls;
using Link = norririo.competition.BrivaTo2LinkObjects;
using ReceivedHeatGroup = BrivaTo2.LinkObjects.HeatGroup;

namespace norririo.UI
{
    /// <summary>
    /// The program's BrivaTo2 live link: turns the competition and heat groups into link objects
    /// and hands them to the hub client (norririo.interop.BrivaTo2Communicator); heat groups and
    /// messages the link sends back are taken into the competition and shown.
    /// </summary>
    public class BrivaTo2 : INotifyPropertyChanged
    {
        private readonly BrivaTo2Communicator _communicator = new BrivaTo2Communicator();
        private bool _hubCreated;
        private readonly HashSet<Guid> _requested = new HashSet<Guid>();

        public BrivaTo2()
        {
            _communicator.ConnectionStateChanged += s => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectionState)));
            _communicator.LogError += m => GlobalListener.Instance.NotifyGlobalLog(this, m, GlobalLogLevel.BrivaToError);
            _communicator.LogInfo += m => GlobalListener.Instance.NotifyGlobalLog(this, m, GlobalLogLevel.BrivaTo);
            // The hub calls in on its own threads; the competition belongs to the UI thread.
            _communicator.HeatGroupReceived += hg => Application.Current.Dispatcher.BeginInvoke(new Func<Task>(() => ApplyHeatGroup(hg)));
            _communicator.MessageReceived += (text, heatGroupId) => Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                ((App)Application.Current).Notify(NotificationLevel.Information, text)));
        }

        /// <summary>Results entered on the link are taken into the competition as they come (ucBrivaTo2's live result transfer).</summary>
        public bool LiveResultTransfer { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Disconnected until a hub URL has been set.</summary>
        public BrivaTo2ConnectionState ConnectionState => _hubCreated ? _communicator.ConnectionState : BrivaTo2ConnectionState.Disconnected;

        public void SetHubUrl(string url)
        {
            _communicator.RecreateHubConnection(url);
            _hubCreated = true;
        }

        /// <summary>Connects for the current competition's serie and announces the competition with its password.</summary>
        public async Task Connect(string password, string cultureIso)
        {
            var comp = ((App)System.Windows.Application.Current).CurrentCompetition;
            await _communicator.Connect(comp.Serie.ObjId);
            await _communicator.SendCompetition(Link.Competition.FromCompetition(comp, password, cultureIso));
        }

        public Task Disconnect() => _communicator.Disconnect();

        public Task SendCompetition(Competition comp, string cultureIso) =>
            _communicator.SendCompetition(Link.Competition.FromCompetition(comp, comp.LastBrivaToPassword, cultureIso));

        public Task<bool> SendHeatGroup(HeatGroup hg) => _communicator.SendHeatgroup(Link.HeatGroup.FromHeatGroup(hg));

        /// <summary>Asks for the link's state of a heat group; the answer is taken in even without live transfer.</summary>
        public Task RequestHeatgroup(HeatGroup hg)
        {
            _requested.Add(hg.ObjId);
            return _communicator.RequestHeatGroup(hg.ObjId);
        }

        /// <summary>
        /// A heat group from the link, when it was asked for or live transfer is on: its heights,
        /// state and results go into the local heat group, which is then saved and sent on to the
        /// network clients.
        /// </summary>
        private async Task ApplyHeatGroup(ReceivedHeatGroup received)
        {
            var app = (App)Application.Current;
            var hg = app.CurrentCompetition?.Serie?.HeatGroups.FirstOrDefault(h => h.ObjId == received.Id);
            if (hg == null || !(_requested.Remove(received.Id) || LiveResultTransfer)) return;
            try
            {
                NorririoMapper.Initialize();
                var link = NorririoMapper.mapper.Map<Link.HeatGroup>(received);
                await link.TransferHeightsAsync(hg);
                await link.TransferContentAsync(hg);
                hg.LastBrivaToTransfer = (received.LastRemoteChange ?? DateTime.Now).Ticks;
                app.DataBase.SaveChanges(true);
                await app.SendDataAsync(hg.GetDataForNetwork());
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to take heat group " + received.Id + " from BrivaTo2: " + ex, GlobalLogLevel.BrivaToError);
            }
        }

        public Task SendMessage(string text) => _communicator.SendMessage(text, null);

        public Task SendMessage(string text, Guid heatGroupId) => _communicator.SendMessage(text, heatGroupId);

        public Task ResetCursors(Guid heatGroupId) => _communicator.ResetCursors(heatGroupId);

        public Task<long> ClearServerCache(Guid competitionId) => _communicator.ClearServerCache(competitionId);
    }
}
