/*
 * Raises SingleClick or DoubleClick with the line's SingleEntry, chosen by the press's click
 * count. Presses are ignored when the data context is not a SingleEntry.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace norririo.UI.Execution.ExecutionGrid.LineElements;

public partial class ucExecLeftLine
{
    public event Action<norririo.competition.SingleEntry> SingleClick;
    public event Action<norririo.competition.SingleEntry> DoubleClick;

    public ucExecLeftLine()
    {
        InitializeComponent();
    }

    private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        norririo.competition.SingleEntry entry = this.DataContext as norririo.competition.SingleEntry;
        if( entry == null)
        {
            return;
        }

        // A double click first arrives as a press with ClickCount 1, so SingleClick fires before
        // DoubleClick. A third press raises neither.
        if (e.ClickCount == 1)
        {
            SingleClick?.Invoke(entry);
        }
        else if ( e.ClickCount == 2)
        {
            DoubleClick?.Invoke(entry);
        }
    }
}
