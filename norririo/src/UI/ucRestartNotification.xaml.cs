/*
 * Offers to install a downloaded update: it starts the downloaded file, if one exists, and then
 * closes the main window so the installer can run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucRestartNotification.xaml
    /// </summary>
    public partial class ucRestartNotification : ucNorririoBase
    {
        public ucRestartNotification()
        {
            InitializeComponent();
        }


        private void btn_InstallNow_Click(object sender, RoutedEventArgs e)
        {
            // Any failure to start the file is swallowed, and the main window closes in either
            // case.
            if (App.AutoUpdater.lastDownloadedFile != null)
            {
                try
                {
                    Process.Start(App.AutoUpdater.lastDownloadedFile);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            App.MainWindow.Close();
        }
    }
}
