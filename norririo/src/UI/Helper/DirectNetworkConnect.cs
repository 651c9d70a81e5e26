/*
 * Asks the user for a server IP address and starts a direct network connection through the
 * application's INetworkApp implementation. It returns true only when the address parses and
 * StartUpToLocal finishes without throwing; every other path returns false after logging.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using norririo.resources;

namespace norririo.UI.Helper
{
    public static class DirectNetworkConnect
    {
        


        /// <summary>
        /// Opening the Input Dialog and connecting to direct IP
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> ShowServerIpDialog(object sender)
        {
            // When the application is not an INetworkApp, the method returns false without showing
            // the dialog.
            var app = Application.Current as INetworkApp;
            if (app == null)
            {
                return false;
            }


            var inputWindow = new wdInputbox();

            inputWindow.Title = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:directConnect");
            inputWindow.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:enter_ip");
            inputWindow.ButtonText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:connect");
            // Pre-filled so the user only edits the address.
            inputWindow.InputText = "192.168.0.1";

            var result = inputWindow.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true goes on, while false or
            // null falls through to return false.
            if (result.HasValue && result.GetValueOrDefault())
            {
                try
                {
                    if (System.Net.IPAddress.TryParse(inputWindow.InputText, out var ipAddr))
                    {
                        // Passes the parsed address's string form rather than the raw input text.
                        await app.StartUpToLocal(ipAddr.ToString());
                        return true;
                    }
                    // The raw input is logged so an unparseable entry can be seen.
                    GlobalListener.Instance.NotifyGlobalLog(sender, "Unable to Parse IP Address, Input was: " + inputWindow.InputText, GlobalLogLevel.Error);
                    MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_parse_ip"));
                }
                catch (SocketException ex)
                {
                    // Socket failures are logged and reported to the user.
                    GlobalListener.Instance.NotifyGlobalLog(sender, "Unable to Connect " + ex, GlobalLogLevel.Error);
                    MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_connect"));
                }
                catch (Exception ex)
                {
                    // Any other failure is only logged, with no message box; the method still
                    // returns false.
                    GlobalListener.Instance.NotifyGlobalLog(sender, "Unable to Connect " + ex, GlobalLogLevel.Error);
                }
            }

            return false;
        }
    }
}
