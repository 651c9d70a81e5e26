/*
 * Collects global log messages into a list box, one line per message made of the long time, the
 * level and the text. Each message is marshalled onto the UI thread at background priority, so
 * messages raised on other threads can still be added. The button asks the broker client for a
 * serie, but only while the database is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for UcLiteLog.xaml
    /// </summary>
    public partial class ucLiteLog : ucNorririoBase
    {
        public ucLiteLog()
        {
            InitializeComponent();
            GlobalListener.Instance.GlobalLog += Instance_GlobalLog;
        }

        void Instance_GlobalLog(object sender, GlobalLogEventArgs e)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                var s = DateTime.Now.ToLongTimeString() + " ";
                s += e.Level.ToString() + " ";
                s += e.Message;
                lst_LiteLog.Items.Add(s);
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.DatabaseIsOpen)
            {
                App.BrokerClient.RequestSerie();
            }
        }
    }
}
