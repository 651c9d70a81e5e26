using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Pushes the lists of a competition (competitors, entries, results, competition report) to the
    /// results portal. The data goes out through the broker server's LAP uploaders, which queue it
    /// for every connected portal; the portal builds its lists from these entities.
    /// </summary>
    public class FileUploader
    {
        public Task PushCompetitorlist(Competition competition, bool silent)
        {
            return Push(competition?.Competitors.Cast<EntityBase>(), silent, "Competitor list");
        }

        public Task PushEntrylist(Competition competition, bool silent)
        {
            return Push(competition?.Events.SelectMany(ev => ev.Entries).Cast<EntityBase>(), silent, "Entry list");
        }

        public Task PushResultlist(Competition competition, bool silent)
        {
            return Push(competition?.Events.SelectMany(ev => ev.Rounds).SelectMany(r => r.GetRoundDataForNetwork()), silent, "Result list");
        }

        public Task PushCompetitionreport(Competition competition, bool silent)
        {
            return Push(competition == null ? null : new List<EntityBase> { competition }, silent, "Competition report");
        }

        /// <summary>
        /// Without a running broker server (no LAP uploader) nothing is sent. Unless silent, the
        /// user is told whether the list was handed on.
        /// </summary>
        private static async Task Push(IEnumerable<EntityBase> data, bool silent, string what)
        {
            var manager = (Application.Current as App)?.BrokerServer?.LapUploadManager;
            if (data == null || manager == null || manager.MainUploader == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(null, what + ": no portal uploader, nothing sent", GlobalLogLevel.LapUploadError);
                if (!silent) (Application.Current as INotifitcationHost)?.Notify(NotificationLevel.Warning, what + ": not sent");
                return;
            }
            await manager.SendToSelleLix(data);
            if (!silent) (Application.Current as INotifitcationHost)?.Notify(NotificationLevel.Information, what + ": sent");
        }
    }
}
