/*
 * Shows one round inside a Gantt-style schedule. Its context-menu handlers read the RoundItem from
 * the clicked MenuItem's DataContext and create the matching events, start-list or execution
 * control. Double-clicking the start time makes gdRound 10 units taller, and Return restores the
 * height saved in _bufferHeight.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;

namespace norririo.UI
{
    public partial class ucGantRound : UserControl
    {
        public ucGantRound()
        {
            InitializeComponent();
        }

        private void mnuEventSettings_Click(object sender, RoutedEventArgs e)
        {
            // Both casts throw if the sender is not a MenuItem or its DataContext is not a
            // RoundItem.
            var roundItem = (RoundItem)((MenuItem)sender).DataContext;
            var r = roundItem.Round;

            ucEvents secSched = new ucEvents();
            // Preselects the round's event in the new control's events grid.
            secSched.dgEvents.SelectedItem = r.Event;
        }

        private void mnuStartlist_Click(object sender, RoutedEventArgs e)
        {
            var menuitem_DataContext = ((RoundItem)((MenuItem)sender).DataContext);

            var r = menuitem_DataContext.Round;
            ucStartlist secSched = new ucStartlist();
        }

        private void mnuResults_Click(object sender, RoutedEventArgs e)
        {
            var menuitem_DataContext = ((RoundItem)((MenuItem)sender).DataContext);

            var r = menuitem_DataContext.Round;
            UI.Execution.ucExecution execres = new UI.Execution.ucExecution();
        }

        #region Windstart

        /// <summary>
        /// Height of gdRound saved before a double-click enlarged it; Return reads it back.
        /// </summary>
        private double _bufferHeight;

        private void Tb_StartTime_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // Each double-click saves the current height. Example: at 40, one double-click
                // saves 40 and sets 50, and a second saves 50 and sets 60. Return then restores
                // 50.
                _bufferHeight = gdRound.Height;
                gdRound.Height += 10;
            }
        }

        private void Txt_StartTime_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // Before any double-click the field is still 0, so Return would set the height to
                // 0.
                gdRound.Height = _bufferHeight;
            }
        }
        #endregion
    }
}
