using System;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI.Execution.ExecutionGrid.LineElements;

public partial class ucExecRightLine
{
    private INetworkApp _networkApp;

    public ucExecRightLine()
    {
        InitializeComponent();
        try
        {
            // The cast fails when the application does not implement INetworkApp; the field then
            // stays null and the sends below throw.
            _networkApp = (INetworkApp)Application.Current;
        }
        catch (Exception e)
        {
            GlobalListener.Instance.NotifyGlobalLog(this, "Error creating NetworkApp in Base " + e, GlobalLogLevel.Error);
        }
    }

    private async void mi_pointCorrection_Click(object sender, RoutedEventArgs e)
    {
        wdPointsCorrection dlgPointCorrection = new();

        SingleEntry entry = this.DataContext as SingleEntry;
        if (entry != null)
        {
            dlgPointCorrection.Entry = entry;
            dlgPointCorrection.ShowDialog();
            // Recalculates even if the dialog was cancelled.
            await entry.RecalcResultChange(null, null, false);
        }
    }

    private async void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        object tagOfSender = ((FrameworkElement)sender).Tag;
        if (tagOfSender is EntryState)
        {
            SingleEntry entry = this.DataContext as SingleEntry;
            EntryState state = (EntryState) tagOfSender;

            if (entry != null)
            {
                // An athlete injured after a valid nonzero best mark keeps state OK so that mark
                // still counts.
                if (state == EntryState.Dnf && entry.Best != null && entry.Best.Value != 0)
                {
                    entry.State = EntryState.Set;
                }
                else
                {
                    entry.State = state;
                }

                // Recalculate and mark dirty before the rule dialog and send, so the network data
                // includes the new state.
                await entry.RecalcResultChange(null, null, true);

                entry.HeatGroup.hasDirtyResults = true;
                if (state == EntryState.Dsq)
                {
                    wdApplyRule dlgApplyRule = new()
                    { Entry = entry };
                    dlgApplyRule.ShowDialog();
                }

                await _networkApp.SendDataAsync(entry.GetDataForNetwork(false));
            }
        }

        if (tagOfSender is EntryType)
        {
            SingleEntry entry = this.DataContext as SingleEntry;
            EntryType type = (EntryType)tagOfSender;

            if (entry != null)
            {
                entry.Type = type;

                // Switching back to OFFICIAL drops any manually overridden group rank.
                if (entry.GrouprankObj != null)
                {
                    // if we switched back to OFFICIAL entry , but rankObj was overriden, we discard it!
                    if (entry.Type == EntryType.NO && entry.GrouprankObj.IsOverriden)
                    {
                        entry.GrouprankObj.IsOverriden = false;
                        entry.GrouprankObj.RankValue = null;
                    }
                }

                await entry.RecalcResultChange(null, null, false);

                entry.HeatGroup.hasDirtyResults = true;

                await _networkApp.SendDataAsync(entry.GetDataForNetwork(false));
            }
        }
    }

    private async void btn_DqRule_Click(object sender, RoutedEventArgs e)
    {
        FrameworkElement fe = sender as FrameworkElement;
        if (fe != null)
        {
            // Uses the button's own DataContext, which must be an Entry; anything else is ignored.
            Entry entry = fe.DataContext as Entry;
            if (entry != null)
            {
                wdApplyRule dlgApplyRule = new()
                { Entry = entry };
                dlgApplyRule.ShowDialog();
                await _networkApp.SendDataAsync(entry);
            }

        }
    }
}
