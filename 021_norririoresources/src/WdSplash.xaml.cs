using System;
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
