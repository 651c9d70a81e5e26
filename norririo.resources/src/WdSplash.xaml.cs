using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace norririo.resources
{
    /// <summary>
    /// Interaktionslogik für wdSplash.xaml
    /// </summary>
    public partial class wdSplash : Window
    {
        public wdSplash()
        {
            InitializeComponent();
        }

        /// <summary>Shows a new splash on its own STA thread, so it repaints while the start or a print
        /// blocks the caller's thread, and its LoadComplete ends only that thread.</summary>
        public static wdSplash ShowOnOwnThread()
        {
            wdSplash splash = null;
            using (var shown = new ManualResetEvent(false))
            {
                var thread = new Thread(() =>
                {
                    splash = new wdSplash();
                    splash.Show();
                    shown.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.WaitOne();
            }
            return splash;
        }

        public void SetInfo(string info)
        {
            // Queued rather than run inline, so any thread may call this; the text changes later.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, new Action(() => { tbInfo.Text = info; }));
        }

        public void LoadComplete()
        {
            // This ends the window's dispatcher loop, so a splash sharing the main UI dispatcher
            // would stop that too.
            this.Dispatcher.InvokeShutdown();
        }

        public override string ToString()
        {
            return "wdSplash";
        }
    }
}
