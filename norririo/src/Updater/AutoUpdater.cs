using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using norririo.resources;

namespace norririo.updater
{
    /// <summary>
    /// The published update: its version, the installer to download and the change log page.
    /// </summary>
    public class AutoUpdateConfig
    {
        public string Version { get; set; }
        public string DownloadURL { get; set; }
        public string ChangeLogURL { get; set; }
    }

    public delegate void DownloadProgressChanged(long received, long total);

    /// <summary>
    /// Reads the update configuration, tells whether it names a newer version, and downloads its
    /// installer into the update folder (update_latest.exe, the file the server hands to clients).
    /// </summary>
    public class AutoUpdater
    {
        public AutoUpdater(string updateFolder, string runningVersion)
        {
            UpdateFolder = updateFolder;
            RunningVersion = runningVersion;
        }

        /// <summary>Where the configuration JSON is read from; without one no update is offered.</summary>
        public static string ConfigURL { get; set; }

        public string UpdateFolder { get; }
        public string RunningVersion { get; }
        public AutoUpdateConfig AutoUpdateConfig { get; private set; }
        public string LatestConfigVersion => AutoUpdateConfig?.Version;
        public string lastDownloadedFile { get; private set; }

        public event DownloadProgressChanged OnDownloadProgressChanged;

        /// <summary>True when the configuration names a version above the running one.</summary>
        public async Task<bool> CheckForUpdateAsync()
        {
            if (string.IsNullOrWhiteSpace(ConfigURL)) return false;
            try
            {
                using (var client = new HttpClient())
                    AutoUpdateConfig = JsonConvert.DeserializeObject<AutoUpdateConfig>(await client.GetStringAsync(ConfigURL));
                return Version.TryParse(LatestConfigVersion, out var latest) && Version.TryParse(RunningVersion, out var running)
                       && latest > running;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Update check failed: " + ex.Message, GlobalLogLevel.Error);
                return false;
            }
        }

        /// <summary>Downloads the installer, reporting progress; lastDownloadedFile is set when it is complete.</summary>
        public async Task TryUpdate()
        {
            if (AutoUpdateConfig?.DownloadURL == null) return;
            lastDownloadedFile = null;
            var target = Path.Combine(UpdateFolder, "update_latest.exe");
            try
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(AutoUpdateConfig.DownloadURL, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    long total = response.Content.Headers.ContentLength ?? -1, received = 0;
                    var buffer = new byte[81920];
                    using (var source = await response.Content.ReadAsStreamAsync())
                    using (var file = new FileStream(target, FileMode.Create))
                    {
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await file.WriteAsync(buffer, 0, read);
                            received += read;
                            OnDownloadProgressChanged?.Invoke(received, total);
                        }
                    }
                }
                lastDownloadedFile = target;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Update download failed: " + ex.Message, GlobalLogLevel.Error);
            }
        }
    }
}
