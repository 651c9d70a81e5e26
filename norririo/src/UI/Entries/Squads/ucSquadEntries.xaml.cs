/*
 * Lets the user assign the multi entries of a chosen multi event's first round to squads, either
 * by dragging entries onto a squad in lbSquads or by typing a bib while a squad is selected in
 * cmbSquadManual. Each assignment collects the changed entities in ChangedEntities: the results of
 * SetSquad and, after recounting, every squad with a positive Number. The list is sent through
 * GlobalListener.NotifyNetwork and then replaced with an empty one. ChangedEntities is first
 * created by the Loaded handler. Context-menu handlers rename a squad or toggle it enabled, and
 * each sends that squad on its own.
 */
using C1.WPF;
using GongSolutions.Wpf.DragDrop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.torrazo;
using norririo.resources.Controls;
using norririo.resources;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Entries.Squads
{
    public partial class ucSquadEntries : ucNorririoBase, IDropTarget
    {
        private ListCollectionView _itemssource;
        /// <summary>
        /// Holds the entities changed since the last network notification; it is created on load
        /// and replaced after each send.
        /// </summary>
        private ObservableList<EntityBase> ChangedEntities;

        public ucSquadEntries()
        {
            InitializeComponent();
        }

        public void DragOver(IDropInfo dropInfo)
        {
            // A drop target whose DataContext is not a SquadStart returns early, leaving the drop
            // effects untouched.
            var target = (dropInfo.VisualTarget as FrameworkElement)?.DataContext as SquadStart;
            if (target == null)
            {
                return;
            }
            // DragOver reads IsEnabled, so a squad disabled through the context menu refuses drops
            // by showing no adorner and the None effect.
            if (target.IsEnabled)
            {
                dropInfo.DropTargetAdorner = typeof(NorririoHightlightAdorner);
                dropInfo.Effects = DragDropEffects.Move;
            }
            else
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            // Accepts a single MultiEntry or the MultiEntry items of a dragged collection; any
            // other items in the collection are skipped.
            List<MultiEntry> entries = new List<MultiEntry>();

            // get entry / entries
            if (dropInfo.Data is MultiEntry)
            {
                entries.Add((MultiEntry)dropInfo.Data);
            }

            if (dropInfo.Data is IEnumerable)
            {
                foreach (var item in ((IEnumerable)dropInfo.Data).OfType<MultiEntry>())
                {
                    entries.Add(item);
                }
            }

            if (entries.Count == 0)
            {
                return;
            }

            // get squad
            FrameworkElement target = dropInfo.VisualTarget as FrameworkElement;
            if (target == null)
            {
                return;
            }
            SquadStart squad = target.DataContext as SquadStart;
            if (squad == null)
            {
                return;
            }

            // set it.
            foreach (MultiEntry me in entries)
            {
                // A squad numbered -1 is not sent itself, but each entry's SetSquad result is
                // always collected.
                if (squad.Number != -1)
                {
                    ChangedEntities.AddIfNotExists(squad);
                }
                ChangedEntities.Add(me.SetSquad(squad));
            }
            // Recounts every listed squad numbered above zero, not only the target, so a squad
            // that lost an entry also shows its new count; an exception from SetCountInfo is
            // swallowed so the remaining squads are still recounted.
            foreach (var sq in lbSquads.Items.Cast<SquadStart>().Where(ss => ss.Number > 0))
            {
                try
                {
                    sq.SetCountInfo();
                }
                catch (Exception)
                {
                }
                if (sq.Number != -1)
                {
                    ChangedEntities.AddIfNotExists(sq);
                }
            }

            // Sends all collected changes in one notification, then starts a new list so the next
            // drop does not resend them.
            if (ChangedEntities != null && ChangedEntities.Count > 0)
            {
                GlobalListener.Instance.NotifyNetwork("this", ChangedEntities);
                ChangedEntities = new ObservableList<EntityBase>();
            }
        }

        private void gdSquad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private bool FilterSquads(object obj)
        {
            return true;
        }

        /// <summary>
        /// Shows the squads of the chosen event's first round (in number order) and that round's
        /// multi entries, which are dragged onto a squad or assigned by bib.
        /// </summary>
        private void cmbMultiEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ev = cmbMultiEvent.SelectedItem as Event;
            // A null event or a missing first round sets both sources to null, which empties both
            // lists.
            lbSquads.ItemsSource = ev?.FirstRound?.RoundSquads.Select(rs => rs.SquadStart).OrderBy(sq => sq.Number).ToList();
            dgEntries.ItemsSource = ev?.FirstRound?.MultiEntries;
        }

        private void txtAssignManual_KeyDown(object sender, KeyEventArgs e)
        {
            // Nothing happens while the grid is empty or no squad is chosen for manual assignment.
            if (dgEntries.Items.Count == 0 || cmbSquadManual.SelectedItem == null)
            {
                return;
            }
            // Any key other than Return returns here.
            if (e.Key != Key.Return || e.Key != Key.Return)
            {
                return;
            }
            // Matches the first grid entry whose competitor bib equals the typed text exactly.
            // With no match the text is kept, but the squads are still recounted and sent.
            var item = dgEntries.Items.OfType<MultiEntry>().FirstOrDefault(en => en.Competitor.Bib == txtAssignManual.Text);
            if (item != null)
            {
                // assign squad
                ChangedEntities.AddIfNotExists(item.SetSquad(((SquadStart)cmbSquadManual.SelectedItem).Number));
                txtAssignManual.Text = "";
            }
            foreach (var sq in lbSquads.Items.Cast<SquadStart>().Where(ss => ss.Number > 0))
            {
                try
                {
                    sq.SetCountInfo();
                }
                catch (Exception)
                {
                }
                if (sq.Number != -1)
                {
                    ChangedEntities.AddIfNotExists(sq);
                }
            }
            if (ChangedEntities != null && ChangedEntities.Count > 0)
            {
                // Distinct drops duplicate references, because the same squad can be added by both
                // this handler and a drop.
                GlobalListener.Instance.NotifyNetwork("this", ChangedEntities.Distinct());
                ChangedEntities = new ObservableList<EntityBase>();
            }
            // Selecting the text lets the next typed bib overwrite it.
            txtAssignManual.SelectAll();
        }

        private void cm_RenameClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
            {
                return;
            }
            SquadStart ss = fe.DataContext as SquadStart;
            if (ss == null)
            {
                return;
            }
            var dlg = new wdInputbox();
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:squad_enter_name");
            dlg.InputText = ss.Name;
            dlg.ShowDialog();
            // Only a confirmed, non-empty name is applied and sent; cancelling keeps the old name.
            if (dlg.DialogResult == true && dlg.InputText != null && dlg.InputText != "")
            {
                ss.Name = dlg.InputText;
                // notify about structural change.
                GlobalListener.Instance.NotifyNetwork("this", ss);
            }
            // Refreshes in every case so the list shows any new name.
            lbSquads.Items.Refresh();
        }

        private void cm_DisableEnableClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
            {
                return;
            }
            SquadStart ss = fe.DataContext as SquadStart;
            if (ss == null)
            {
                return;
            }
            // Flips IsEnabled and sends the squad right away, without using ChangedEntities.
            ss.IsEnabled = !ss.IsEnabled;
            GlobalListener.Instance.NotifyNetwork("this", ss);
        }

        private void cm_DeleteClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe == null)
            {
                return;
            }
            SquadStart ss = fe.DataContext as SquadStart;
            if (ss == null)
            {
                return;
            }
            // A squad that still has multi entries only gets a localized message.
            if (ss.MultiEntries.Count > 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:squad_delete_has_entries"));
                return;
            }
        }

        private void UcSquads_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Creates the list that Drop and the manual bib assignment add to.
            ChangedEntities = new ObservableList<EntityBase>();
        }

        private void UcSquads_OnUnloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
