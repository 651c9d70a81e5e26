/*
 * Gathers the messages raised on GlobalListener's global log into a bindable list, filters the
 * list's view by the chosen level, saves matching entries to a text file, and checks database
 * entries for consistency. The constructor subscribes Instance_GlobalLog, which queues each event
 * onto the UI thread before adding it. A selection change installs a view filter that reads
 * LogLevel each time it tests an item. LogLevel holds either a Filter value or a GlobalLogLevel,
 * and both the view filter and the export branch on which type it is.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.SmallControls;


public partial class ucLogDisplay
{
    public ucLogDisplay()
    {
        // Starts unfiltered, because a Filter value makes both the view filter and the export
        // accept every item.
        LogLevel = resources.Controls.Filter.Everything;

        // Created before the subscription below, since the handler adds to this list.
        LogItems = new ObservableList<GlobalLogEventArgs>();

        InitializeComponent();

        GlobalListener.Instance.GlobalLog += Instance_GlobalLog;

    }

    /// <summary>
    /// The default is null, so the constructor gives each instance its own list rather than sharing
    /// one default object.
    /// </summary>
    public static readonly DependencyProperty LogItemsProperty =
        DependencyProperty.Register("LogItems", typeof(ObservableList<GlobalLogEventArgs>), typeof(ucLogDisplay), new PropertyMetadata(null));

    private ObservableList<GlobalLogEventArgs> LogItems
    {
        get => (ObservableList<GlobalLogEventArgs>)GetValue(LogItemsProperty);
        set => SetValue(LogItemsProperty, value);
    }

    public static readonly DependencyProperty LogLevelProperty =
        DependencyProperty.Register("LogLevel", typeof(object), typeof(ucLogDisplay), new PropertyMetadata(null));

    public object LogLevel
    {
        get => GetValue(LogLevelProperty);
        set => SetValue(LogLevelProperty, value);
    }

    private void Instance_GlobalLog(object sender, GlobalLogEventArgs e)
    {
        // BeginInvoke returns at once, so the raising thread is not blocked; the add runs later on
        // the UI thread at ContextIdle priority.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            LogItems.Add(e);
        }), System.Windows.Threading.DispatcherPriority.ContextIdle, null);

    }

    private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        FilterLogList();
    }

    private void FilterLogList()
    {
        // While the control is hidden, a selection change installs no filter.
        if (!IsVisible)
            return;

        // The view then passes each item it tests to the FilterLogList(object) overload below.
        LogItems.DefaultView.Filter = FilterLogList;
    }

    private bool FilterLogList(object obj)
    {
        var logItem = obj as GlobalLogEventArgs;

        // LogLevel holds either the Filter enum (Everything: no filtering) or a GlobalLogLevel.
        if (LogLevel is resources.Controls.Filter)
            return true;

        // Any value other than a Filter is cast to GlobalLogLevel and compared for equality; for
        // example, with Error selected, only items whose Level is exactly Error pass.
        var tmp = (GlobalLogLevel)LogLevel;
        if (logItem.Level == tmp)
            return true;

        return false;

    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // Shows a Windows Forms save dialog; its filter is the localized label followed by
        // "|*.log".
        var sfd = new System.Windows.Forms.SaveFileDialog();
        sfd.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_LogFile_filterLabel") + "|*.log";
        sfd.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:sfd_LogFile_title");
        // Lets the user type the name of a file that does not exist yet.
        sfd.CheckFileExists = false;

        if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return;

        // Writes a new file or overwrites an existing one, with one line per matching entry in
        // list order, in the form time [level] message.
        StreamWriter tw = new StreamWriter(sfd.FileName);

        foreach (var logItem in LogItems)
        {
            // Any Filter value exports every item, unlike the display filter, which tests only
            // Filter.Everything.
            if (LogLevel is resources.Controls.Filter || (GlobalLogLevel)LogLevel == logItem.Level)
            {
                var sb = new StringBuilder();
                sb.Append(logItem.LogTime);
                sb.Append(" [");
                sb.Append(logItem.Level);
                sb.Append("] ");
                sb.Append(logItem.Message);

                tw.WriteLine(sb.ToString());
            }
        }
        tw.Close();
    }

    private void btn_CheckValid_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Proceeds only when the application object implements IDatabaseHost; otherwise
            // returns without logging anything.
            if (System.Windows.Application.Current is IDatabaseHost dbHost == false)
                return;

            if (dbHost.DataBase?.Serie?.SingleEntries == null)
                return;

            // Iterates over a copied list rather than the live collection.
            var list = dbHost.DataBase.Serie.SingleEntries.ToList();

            foreach (var item in list)
            {
                // Flags an entry whose heat group belongs to a different round than the entry
                // itself; entries with no heat group pass.
                if (item.HeatGroup != null && item.HeatGroup.Round != item.Round)
                {
                    GlobalListener.Instance.NotifyGlobalLog(item, $"{item} not Valid", GlobalLogLevel.Error);
                }
            }

            // Logged after the loop whether or not any entry was flagged.
            GlobalListener.Instance.NotifyGlobalLog(this, "Valid checked");
        }
        catch (Exception exception)
        {
            // Writes the exception to the console, then rethrows it with its original stack trace.
            Console.WriteLine(exception);
            throw;
        }

    }
}
