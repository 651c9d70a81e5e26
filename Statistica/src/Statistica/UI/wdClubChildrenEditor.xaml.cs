using System.ComponentModel;
using System.Windows;
using Statistica.Datamodel;

namespace Statistica.UI
{
    /// <summary>
    /// Lists the members of one club (its competitor memberships) with their dates. The caller
    /// saves before opening, so the window saves its own changes when it closes.
    /// </summary>
    public partial class wdClubChildrenEditor : Window
    {
        public static readonly DependencyProperty ClubProperty = DependencyProperty.Register(
            "Club", typeof(Club), typeof(wdClubChildrenEditor), new PropertyMetadata(default(Club)));

        public Club Club
        {
            get { return (Club) GetValue(ClubProperty); }
            set { SetValue(ClubProperty, value); }
        }

        private App App => Application.Current as App;

        public wdClubChildrenEditor()
        {
            InitializeComponent();
        }

        /// <summary>Removes the selected membership from club, competitor and database.</summary>
        private void btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            var compclub = dg_Members.SelectedItem as CompetitorClub;
            if (compclub == null || Club == null)
                return;
            Club.CompetitorClubs.Remove(compclub);
            compclub.Competitor?.CompetitorClubs.Remove(compclub);
            if (compclub.Id != 0)
                App.DataBase.Context.Set<CompetitorClub>().Remove(compclub);
        }

        private void WdClubChildrenEditor_OnClosing(object sender, CancelEventArgs e)
        {
            App?.DataBase?.SaveChanges();
        }
    }
}
