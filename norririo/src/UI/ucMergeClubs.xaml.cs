/*
 * Merges one club into another. The source club is picked first, and the target comes from a list
 * that excludes it. The merge moves every competitor to the target and broadcasts them, then
 * removes the source club and broadcasts its deletion.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI {
    /// <summary>
    /// Interaction logic for ucMergeClubs.xaml
    /// </summary>
    public partial class ucMergeClubs : ucNorririoBase {
        public ucMergeClubs() {
            InitializeComponent();
            this.Loaded += UcMergeClubs_Loaded;
        }

        /// <summary>
        /// Refreshes the club list's collection view each time the control loads, so it reflects
        /// clubs added or removed since it was last shown.
        /// </summary>
        private void UcMergeClubs_Loaded(object sender, RoutedEventArgs e) {
            var collectionView = cmbClubs.ItemsSource as ListCollectionView;
            if(collectionView != null)
                collectionView.Refresh();
        }

        private void butMerge_Click(object sender, RoutedEventArgs e) {
            Club fromclub = cmbClubs.SelectedItem as Club;
            Club toclub = cmbMergeWith.SelectedItem as Club;
            // Picking the same club in both boxes, or none in either, is reported as an error and
            // nothing changes.
            if (fromclub == toclub) {
                App.Notify(resources.Controls.NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:merge_error_same_club"));
                return;
            }
            if (toclub == null)
                return;
            List<EntityBase> lcompetitors = new List<EntityBase>();
            // Iterates over a copy, since reassigning each competitor's club may change the source
            // club's collection.
            foreach (Competitor c in fromclub.Competitors.ToList()) {
                c.Club = toclub;
                c.UpdateNavigation();
                lcompetitors.Add(c);
            }
            GlobalListener.Instance.NotifyNetwork("this", lcompetitors, handleType: NetworkChangeHandleType.Instance);
            // The source club is removed only after its competitors have been moved and broadcast.
            fromclub.Competition.Clubs.Remove(fromclub);
            fromclub.DeleteNavigations();
            GlobalListener.Instance.NotifyNetwork("delete", fromclub, handleType: NetworkChangeHandleType.Delete);
        }

        private void cmbClubs_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            Club fromclub = cmbClubs.SelectedItem as Club;
            cmbMergeWith.ItemsSource = App.CurrentCompetition?.Clubs?.Where(c => c != fromclub).OrderBy(c => c.Name);
        }
    }
}
