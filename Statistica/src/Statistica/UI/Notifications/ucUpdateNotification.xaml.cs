/*
 * A notification panel that offers an available application update. The constructor prepares a
 * browser window that loads the changelog URL, titled with the latest version. One button
 * announces the download and starts the update. The other button shows the changelog.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.UI.Helper;
using norririo.resources.Controls;
using WPFLocalizeExtension.Extensions;

namespace Statistica.UI.Notifications
{
    /// <summary>
    /// Interaktionslogik für ucUpdateNotification.xaml
    /// </summary>
    public partial class ucUpdateNotification : Statistica.UI.ucPerformanceBase
    {
        public wdWebbrowser wdb;
        
        public ucUpdateNotification()
        {
            InitializeComponent();
            wdb = new wdWebbrowser();
            // The browser window is built and starts loading here, so the changelog is ready by
            // the time the user opens it.
            wdb.wb_Browser.Navigate(App.AutoUpdater.AutoUpdateConfig.ChangeLogURL);
            wdb.Title = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:changelog_in_version", null, null),App.AutoUpdater.LatestConfigVersion);
        }

        private void btn_UpdateNow_Click(object sender, RoutedEventArgs e)
        {
            App.Notify(NotificationLevel.Information, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:start_update_download_notification", null, null));
            // The information notice is raised before TryUpdate runs, so the user sees it even if
            // the update call takes a while.
            App.AutoUpdater.TryUpdate();
        }

        private void btn_ViewChangelog_Click(object sender, RoutedEventArgs e)
        {
            wdb.ShowDialog();
            // A WPF window cannot be shown again once it has closed. After the modal dialog
            // returns, wdb is replaced with a freshly loaded window so the next click still works.
            wdb = new wdWebbrowser();
            wdb.wb_Browser.Navigate(App.AutoUpdater.AutoUpdateConfig.ChangeLogURL);
            wdb.Title = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:changelog_in_version", null, null), App.AutoUpdater.LatestConfigVersion);


        }
    }
}
