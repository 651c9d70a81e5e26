using System.Windows;

namespace norririo.UI.Entries
{
	public partial class wdCompetitorExtras
	{
		public static readonly DependencyProperty CompetitorProperty = DependencyProperty.Register("Competitor", typeof(norririo.competition.Competitor), typeof(wdCompetitorExtras), new FrameworkPropertyMetadata(OnCompetitorUpdate));

		/// <summary>
		/// The window binds to its competitor by setting it as the DataContext each time the
		/// property changes.
		/// </summary>
		private static void OnCompetitorUpdate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            var competitorWindow = d as wdCompetitorExtras;
			if (competitorWindow != null)
			{
                competitorWindow.DataContext = competitorWindow.Competitor;
			}
		}

		public norririo.competition.Competitor Competitor
		{
			get => (norririo.competition.Competitor)GetValue(CompetitorProperty);
			set => SetValue(CompetitorProperty, value);
		}

        public wdCompetitorExtras()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Writes the edited extra names back to the competitor (its store hands out a copy) and
		/// closes; the opener sends the competitor.
		/// </summary>
		private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
		{
			Competitor.ExtraNames = ucExtra.ExtraNames;
			Close();
		}
	}
}
