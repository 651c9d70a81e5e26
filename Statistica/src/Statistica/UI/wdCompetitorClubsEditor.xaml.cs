using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Statistica.Datamodel;

namespace Statistica.UI
{
    /// <summary>
    /// Edits the club memberships of one competitor (club, from, to). The caller saves after the
    /// window has closed.
    /// </summary>
    public partial class wdCompetitorClubsEditor : Window
    {
        public static readonly DependencyProperty CompetitorProperty = DependencyProperty.Register(
            "Competitor", typeof(Competitor), typeof(wdCompetitorClubsEditor), new PropertyMetadata(default(Competitor)));

        public Competitor Competitor
        {
            get { return (Competitor) GetValue(CompetitorProperty); }
            set { SetValue(CompetitorProperty, value); }
        }

        /// <summary>The clubs of the current performance list, by name.</summary>
        public List<Club> Clubs { get; }

        private App App => Application.Current as App;

        public wdCompetitorClubsEditor()
        {
            Clubs = App?.CurrentPerformancelist?.Clubs.OrderBy(c => c.Name).ToList() ?? new List<Club>();
            InitializeComponent();
        }

        private void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            if (Competitor == null)
                return;
            var compclub = new CompetitorClub { Competitor = Competitor, From = DateTime.Now };
            Competitor.CompetitorClubs.AddIfNotExists(compclub);
        }

        /// <summary>Removes the selected membership from competitor, club and database.</summary>
        private void btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            var compclub = dg_CompetitorClubs.SelectedItem as CompetitorClub;
            if (compclub == null || Competitor == null)
                return;
            Competitor.CompetitorClubs.Remove(compclub);
            compclub.Club?.CompetitorClubs.Remove(compclub);
            if (compclub.Id != 0)
                App.DataBase.Context.Set<CompetitorClub>().Remove(compclub);
        }
    }
}
