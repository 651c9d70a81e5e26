using System.Windows;
using norririo.competition;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Late entry into a heat group from the result entry screens. The competitor is picked (or
    /// created) in the competitor selector; in a run heat the new entry can only take a position of
    /// this heat, in a technical event any position of the round is offered. Add, or Enter in the
    /// value box, places the entry; after each entry the row is cleared for the next one.
    /// </summary>
    public partial class wdLatesubmit : Window
    {
        public wdLatesubmit(HeatGroup heatGroup, bool isTechnicalEvent)
        {
            InitializeComponent();
            ucLateEntryRow.LoadData(heatGroup.Round, heatGroup.Squad, heatGroup, !isTechnicalEvent);
            ucLateEntryRow.ResetView(true);
        }

        private void btn_SelectCompetitor_Click(object sender, RoutedEventArgs e)
        {
            var competition = ucLateEntryRow.Round?.Event?.Competition;
            if (competition == null) return;
            var selector = new wdCompetitorSelector(competition) { Owner = this };
            if (selector.ShowDialog() == true && selector.SelectedCompetitor != null)
            {
                ucLateEntryRow.Competitor = selector.SelectedCompetitor;
                ucLateEntryRow.ResetView(true);
            }
        }

        private async void UcLateEntryRow_OnDataEntryFinished()
        {
            await ucLateEntryRow.ApplyData();
        }

        private async void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            await ucLateEntryRow.ApplyData();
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
