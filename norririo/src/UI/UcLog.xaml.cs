/*
 * Shows a newest-first log list fed by two paths: ILogSource objects registered through
 * AddLogSource, and handled exceptions raised by ExceptionHandler, which also start the "sberror"
 * storyboard on the list. Both paths end in AddLogItem, which wraps each entry in a
 * ListViewItemData for display. Once the list holds more than 500 items it is emptied in one step
 * rather than trimmed one entry at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using BRARETEC.Logging;
using BRARETEC.Exceptions;
using System.Xml.Serialization;
using System.CodeDom;
using Exception = BRARETEC.Exceptions.HandledException;


namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for UcLog.xaml
    /// </summary>
    public partial class ucLog : ucNorririoBase
    {
        private readonly Storyboard _sberror;
        public ucLog()
        {
            InitializeComponent();
            _logsources = new List<ILogSource>();
            ExceptionHandler.Exceptions += ExceptionHandler_Exceptions;
            // FindResource throws when the key cannot be found, so the control's XAML or its
            // resource scope must supply a Storyboard named sberror.
            _sberror = (Storyboard)FindResource("sberror");
        }
        private List<ILogSource> _logsources { get; }
        public void AddLogSource(ILogSource src)
        {
            _logsources.Add(src);
            src.Log += src_Log;
        }
        public void RemoveLogSource(ILogSource src)
        {
            _logsources.Remove(src);
            // Unsubscribing here pairs with the subscription in AddLogSource, so a removed source
            // no longer adds entries.
            src.Log -= src_Log;
        }

        void ExceptionHandler_Exceptions(Exception obj)
        {
            AddLogItem(obj.TimeStamp, LogLevel.Error, obj.Info, obj);
            _sberror.Begin(lbLog);
        }

        void src_Log(DateTime timestamp, LogLevel level, string info)
        {
            AddLogItem(timestamp, level, info, null);
        }

        void AddLogItem(DateTime timestamp, LogLevel level, string info, Exception ex)
        {
            // The check runs before the insert, so the list can reach 501 items. The next entry
            // then finds 501 > 500, clears everything and leaves only itself.
            if (lbLog.Items.Count > 500)
            {
                lbLog.Items.Clear();
            }

            var lvd = new ListViewItemData { Time = timestamp, Level = level, Info = info, Ex = ex };
            // Inserting at index 0 keeps the newest entry at the top.
            lbLog.Items.Insert(0, lvd);
        }

        private void butHide_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.Settings.ShowLog = false;
        }

    }

    public class ListViewItemData
    {
        public DateTime Time { get; set; }
        public LogLevel Level { get; set; }
        public string Info { get; set; }
        /// <summary>
        /// Holds a HandledException through the file's Exception alias; it is null for entries that
        /// come from log sources.
        /// </summary>
        public Exception Ex { get; set; }
        public string Timeformatted { get { return Time.ToLongTimeString(); } }
    }
}
