/*
 * Modal window for editing one official communication, chiefly which event, round or heat it
 * concerns. Setting either Competition or OfficialCommunication rebuilds the combo box of
 * choosable objects from the competition's events, rounds and heat groups, and preselects the one
 * whose id matches ConcernedStructureGuid. Choosing an entry writes its id back, asking first
 * before replacing a different existing id. A normal close copies the competition onto the
 * communication and updates its navigations, while deleting removes navigations and closes without
 * that step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI {
    /// <summary>
    /// Interaction logic for wdOfficialCommunicationEditor.xaml
    /// </summary>
    public partial class wdOfficialCommunicationEditor : Window {
        /// <summary>
        /// Competition must be assigned before this property, as the shared change callback reads
        /// Competition.Events without a null check; both callers set it first.
        /// </summary>
        public static readonly DependencyProperty OfficialCommunicationProperty =
            DependencyProperty.Register("OfficialCommunication", typeof(Communication),
                typeof(wdOfficialCommunicationEditor),
                new FrameworkPropertyMetadata(OnCompetitionOrCommChanged));

        public Communication OfficialCommunication {
            get => (Communication) GetValue(OfficialCommunicationProperty);
            set => SetValue(OfficialCommunicationProperty, value);
        }

        /// <summary>
        /// Runs for both properties, so the list is rebuilt on each assignment; entries come as all
        /// events, then all rounds, then all heat groups, e.g. two events with one round of three
        /// heats each give 2 + 2 + 6 = 10 entries.
        /// </summary>
        private static void OnCompetitionOrCommChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is wdOfficialCommunicationEditor comed) {
                List<AffectedObject> affectedObjects = new List<AffectedObject>();
                foreach (var ev in comed.Competition.Events) {
                    affectedObjects.Add(new AffectedObject{ Id = ev.ObjId, Name = $"Event:{ev.Name}"});
                }
                foreach (var ro in comed.Competition.Events.SelectMany(r => r.Rounds)) {
                    affectedObjects.Add(new AffectedObject{ Id = ro.ObjId, Name = $"Round:{ro.ToString()}"});
                }
                foreach (var hg in comed.Competition.Events.SelectMany(r=> r.Rounds).SelectMany(r => r.HeatGroups)) {
                    affectedObjects.Add(new AffectedObject{ Id = hg.ObjId, Name = $"Heat:{hg.FullInfoNameLined}"});
                }

                // The entries are new objects on every rebuild, so a previous selection cannot
                // carry over and is matched again below.
                comed.cb_AffectedObjects.ItemsSource = affectedObjects;

                if (comed.OfficialCommunication != null) {
                    if (comed.OfficialCommunication.ConcernedStructureGuid != null) {
                        // No match leaves nothing selected; assigning a match raises
                        // SelectionChanged, where the equal ids skip the overwrite prompt.
                        comed.cb_AffectedObjects.SelectedItem =
                            affectedObjects.FirstOrDefault(af => af.Id == comed.OfficialCommunication.ConcernedStructureGuid);
                    }
                }
            }
        }

        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register("Competition", typeof(Competition),
                typeof(wdOfficialCommunicationEditor),
                new FrameworkPropertyMetadata(OnCompetitionOrCommChanged));

        

        public Competition Competition {
            get => (Competition) GetValue(CompetitionProperty);
            set => SetValue(CompetitionProperty, value);
        }

        public wdOfficialCommunicationEditor() {
            this.InitializeComponent();

            this.Closing += WdOfficialCommunicationEditor_Closing;
        }

        /// <summary>
        /// Runs on every close except after deletion, including the window's own close button, so the
        /// competition link and navigations are written back.
        /// </summary>
        private void WdOfficialCommunicationEditor_Closing(object sender, CancelEventArgs e) {
            OfficialCommunication.Competition = this.Competition;
            OfficialCommunication.UpdateNavigation();
        }

        /// <summary>
        /// Saving is simply closing: the write-back lives in the Closing handler.
        /// </summary>
        private void btn_SaveAndClose(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btn_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_OfficialCommunication"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"), MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                OfficialCommunication.DeleteNavigations();
                // The Closing handler is removed first so the deleted communication is not given
                // its competition link and navigations again.
                this.Closing -= WdOfficialCommunicationEditor_Closing;
                this.Close();
            }
        }

        private void Cb_AffectedObjects_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (sender is ComboBox cb) {
                if (cb.SelectedItem is AffectedObject aff) {
                    // Replacing a set id with a different one needs confirmation, while choosing
                    // the same id or a first id goes straight through; answering No keeps the old
                    // id even though the combo box still shows the new entry.
                    if (OfficialCommunication.ConcernedStructureGuid != null && aff.Id !=
                        OfficialCommunication.ConcernedStructureGuid) {
                        if (MessageBox.Show("Overwrite the object id?", "Overwrite the object id?",
                                MessageBoxButton.YesNo) == MessageBoxResult.No) {
                            return;
                        }
                    }

                    OfficialCommunication.ConcernedStructureGuid = aff.Id;
                }
            }
        }
    }

    /// <summary>
    /// One combo box entry: the id of an event, round or heat group and a label prefixed with its
    /// kind.
    /// </summary>
    public class AffectedObject {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
