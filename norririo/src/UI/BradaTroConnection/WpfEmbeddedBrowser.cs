/*
 * Hosts an OIDC sign-in page in a WPF window with an embedded WebView2 and hands the redirect back
 * to IdentityModel's OidcClient as a browser result. InvokeAsync builds the window and browser,
 * then waits on a semaphore that is released either when navigation reaches the end URL or when
 * the window closes. When navigation reaches the end URL, it cancels that navigation and records
 * the URL as a success. If the window is closed any other way, the result stays UnknownError. The
 * Closed handler disposes the browser and restores cursor visibility.
 */
using IdentityModel.OidcClient.Browser;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace norririo.UI.BradaTroConnection
{
    public class WpfEmbeddedBrowser : IBrowser
    {
        /// <summary>
        /// Kept so the event lambdas and IsBrowserNavigatingToRedirectUri can read StartUrl and
        /// EndUrl after InvokeAsync has set them.
        /// </summary>
        private BrowserOptions _options;

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            _options = options;

            // Starts at zero, so the await near the end blocks until a Release call.
            var signInCompletion = new SemaphoreSlim(0, 1);
            var browserResult = new BrowserResult
            {
                ResultType = BrowserResultType.UnknownError
            };

            var signinWindow = new Window()
            {
                Width = 800,
                Height = 600,
                Title = "Sign In",
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            signinWindow.Closing += (s, e) =>
            {
                signInCompletion.Release();
            };

            var webView = new Microsoft.Web.WebView2.Wpf.WebView2();
            // WebView2 user data goes under the user's Documents folder in NORRIRIO\Temporary.
            var environmentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Temporary");

            webView.NavigationStarting += (s, e) =>
            {
                if (IsBrowserNavigatingToRedirectUri(new Uri(e.Uri)))
                {
                    // Cancelling stops the browser from loading the redirect target; only its URL
                    // is needed.
                    e.Cancel = true;

                    browserResult = new BrowserResult
                    {
                        ResultType = BrowserResultType.Success,
                        Response = new Uri(e.Uri).AbsoluteUri
                    };

                    signInCompletion.Release();
                    signinWindow.Close();
                }
            };

            // ConfigureAwait(true) resumes on the UI thread, where the window and WebView2 are
            // then used.
            var env = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, environmentPath, null).ConfigureAwait(true);

            webView.Loaded += async (sender, e) =>
            {
                // The core must be initialised with the custom environment before CookieManager or
                // Navigate can be used. Cookies are cleared so each sign-in starts without a
                // stored session.
                await webView.EnsureCoreWebView2Async(env);
                webView.CoreWebView2.CookieManager.DeleteAllCookies();
                webView.CoreWebView2.Navigate(_options.StartUrl);
            };

            signinWindow.Closed += (s, e) =>
            {
                webView.Dispose();

                //// Make sure cursor is displayed
                var attempt = 0;
                int result;
                // ShowCursor returns the display counter, and the cursor shows while it is zero or
                // more. From -2, two calls give -1 then 0 and the loop stops; from 0, one call
                // gives 1, and the check below brings it back to 0.
                while ((result = ShowCursor(true)) < 0 && attempt++ < 16)
                {
                    //// Switch cursor visibility on until the cursor is displayed
                }

                if (result > 0)
                {
                    ShowCursor(false);
                }
            };

            signinWindow.Content = webView;

            signinWindow.Show();
            signinWindow.Activate();
            // Toggling Topmost brings the window to the front without leaving it pinned above
            // other windows.
            signinWindow.Topmost = true; // important
            signinWindow.Topmost = false; // important
            signinWindow.Focus();          // important

            await signInCompletion.WaitAsync();

            return browserResult;
        }

        private bool IsBrowserNavigatingToRedirectUri(Uri uri)
        {
            // A prefix match, so query or fragment data after the end URL still counts as the
            // redirect.
            return uri.AbsoluteUri.StartsWith(_options.EndUrl);
        }

        [DllImport("user32.dll", EntryPoint = "ShowCursor")]
        private static extern int ShowCursor(bool bShow);
    }
}
