using System;
using System.ComponentModel;
using System.Threading.Tasks;
using norririo.competition;
using norririo.interop;
using norririo.resources;
using Link = norririo.competition.BrivaTo2LinkObjects;

namespace norririo.UI
{
    /// <summary>
    /// The program's BrivaTo2 live link: turns the competition and heat groups into link objects
    /// and hands them to the hub client (norririo.interop.BrivaTo2Communicator).
    /// </summary>
    public class BrivaTo2 : INotifyPropertyChanged
    {
        private readonly BrivaTo2Communicator _communicator = new BrivaTo2Communicator();
        private bool _hubCreated;

        public BrivaTo2()
        {
            _communicator.ConnectionStateChanged += s => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectionState)));
            _communicator.LogError += m => GlobalListener.Instance.NotifyGlobalLog(this, m, GlobalLogLevel.BrivaToError);
            _communicator.LogInfo += m => GlobalListener.Instance.NotifyGlobalLog(this, m, GlobalLogLevel.BrivaTo);
        }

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

        public Task RequestHeatgroup(HeatGroup hg) => _communicator.RequestHeatGroup(hg.ObjId);

        public Task SendMessage(string text) => _communicator.SendMessage(text, null);

        public Task SendMessage(string text, Guid heatGroupId) => _communicator.SendMessage(text, heatGroupId);

        public Task ResetCursors(Guid heatGroupId) => _communicator.ResetCursors(heatGroupId);

        public Task<long> ClearServerCache(Guid competitionId) => _communicator.ClearServerCache(competitionId);
    }
}
