using System.Windows;
using norririo.competition;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Late entry into a heat group from the result entry screens. In a run heat the new entry can
    /// only take a position of this heat; in a technical event any position of the round is
    /// offered. After each entry the row is cleared for the next one.
    /// </summary>
    public partial class wdLatesubmit : Window
    {
        public wdLatesubmit(HeatGroup heatGroup, bool isTechnicalEvent)
        {
            InitializeComponent();
            ucLateEntryRow.LoadData(heatGroup.Round, heatGroup.Squad, heatGroup, !isTechnicalEvent);
            ucLateEntryRow.ResetView(true);
        }

        private void UcLateEntryRow_OnEntryCreated(Entry entry)
        {
            ucLateEntryRow.ResetView(true);
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
