using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using norririo.asynccomm;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Dto.LiveResultsLink;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Pushes the lists of a competition (competitors, entries, results, competition report) to the
    /// results portal, which builds its lists from these entities.
    /// </summary>
    public class FileUploader
    {
        public Task PushCompetitorlist(Competition competition, bool silent)
        {
            return Push(competition, competition?.Competitors.Cast<EntityBase>(), silent, "Competitor list");
        }

        public Task PushEntrylist(Competition competition, bool silent)
        {
            return Push(competition, competition?.Events.SelectMany(ev => ev.Entries).Cast<EntityBase>(), silent, "Entry list");
        }

        public Task PushResultlist(Competition competition, bool silent)
        {
            return Push(competition, competition?.Events.SelectMany(ev => ev.Rounds).SelectMany(r => r.GetRoundDataForNetwork().Concat(r.HeatGroups.SelectMany(hg => hg.GetDataForNetwork(true)))).Distinct(), silent, "Result list");
        }

        public Task PushCompetitionreport(Competition competition, bool silent)
        {
            return Push(competition, competition == null ? null : new List<EntityBase> { competition }, silent, "Competition report");
        }

        /// <summary>
        /// Posts the list at once through the main portal uploader of the broker server (made for
        /// the competition's serie if there is none yet). Unless silent, the user is told the
        /// portal's answer: sent, or not sent and why.
        /// </summary>
        private static async Task Push(Competition competition, IEnumerable<EntityBase> data, bool silent, string what)
        {
            var manager = (Application.Current as App)?.BrokerServer?.LapUploadManager;
            LapApiReturn result = null;
            if (data != null && manager != null)
            {
                if (manager.MainUploader == null)
                {
                    manager.AddNewUploader(competition.Serie, LapUploaderType.Main);
                    manager.MainUploader.LapServer = ((App)Application.Current).Settings.LapServer;
                }
                result = await manager.MainUploader.SendLapInstant(data.ToList(), competition.Serie);
            }
            var sent = result != null && !result.Error;
            if (!sent)
                GlobalListener.Instance.NotifyGlobalLog(null, what + ": not sent " + result?.Message, GlobalLogLevel.LapUploadError);
            if (!silent)
                (Application.Current as INotifitcationHost)?.Notify(sent ? NotificationLevel.Information : NotificationLevel.Warning,
                    what + (sent ? ": sent" : ": not sent " + result?.Message));
        }
    }
}
