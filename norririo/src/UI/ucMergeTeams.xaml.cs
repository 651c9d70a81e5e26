/*
 * Merges one team competitor into another. Every multi entry of the removed team is reassigned to
 * the kept team. Where the kept team then holds more than one multi entry in the same event, the
 * later entries hand their relay members to the first one and are deleted. Teams of different
 * gender become Mixed. The kept team is announced to the network first, then the removed team and
 * the deleted entries are announced as deletions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public partial class ucMergeTeams
    {
        public ucMergeTeams()
        {
            InitializeComponent();
        }

        private void butMerge_Click(object sender, RoutedEventArgs e)
        {
            // Get competitors
            var cmpToMerge = cmbTeams.SelectedItem as Competitor;
            var cmpToMergeWith = cmbMergeWith.SelectedItem as Competitor;

            // No competitor selected
            if (cmpToMerge == null || cmpToMergeWith == null)
            {
                App.Notify(NotificationLevel.Error, "norririo.resources:ui:merge_error_no_team".Translate());
                return;
            }
            // Same competitor selected
            if (cmpToMerge == cmpToMergeWith)
            {
                App.Notify(NotificationLevel.Error, "norririo.resources:ui:merge_error_same_team".Translate());
                return;
            }

            var changedEntities = new List<EntityBase>();
            var removedEntities = new List<EntityBase>();

            // Move "to be removed" competitor's Entries to "to be kept" competitor
            cmpToMerge.MultiEntries.ForEach(en =>
            {
                en.Competitor = cmpToMergeWith;
            });
            cmpToMergeWith.MultiEntries.AddIfNotExists(cmpToMerge.MultiEntries);
            
            // Check for duplicate MultiEntries in the same Event (such duplicates have no relaymemebers)
            // Duplicates can occur after moving multientries from one competitor to another
            // These MultiEntries will be removed from both events and the corresponding (assumingly identical) relaymemebers will only be attached once
            var duplicateKeys = cmpToMergeWith.MultiEntries
                .GroupBy(x => x.Round.Event)
                .Where(group => group.Count() > 1)
                .Select(group => group.Key);

            // Example: kept-team entries E1 and E2 both in event R give one key R; E1 becomes the
            // target and E2 is folded into it.
            foreach (var duplicateKey in duplicateKeys)
            {
                MultiEntry target = cmpToMergeWith.MultiEntries.FirstOrDefault(en => en.Round.Event == duplicateKey);
                if (target != null)
                {
                    var duplicates = cmpToMergeWith.MultiEntries.Where(en => en.Round.Event == duplicateKey && en != target);
                    if (duplicates.Any())
                    {
                        foreach (MultiEntry duplicate in duplicates)
                        {
                            foreach (RelayMember relayMemer in duplicate.RelayMembers)
                            {
                                // Each relay member is repointed to the kept entry and recorded as
                                // changed.
                                relayMemer.MultiEntry = target;
                                relayMemer.UpdateNavigation();
                                changedEntities.Add(relayMemer);
                            }
                            target.RelayMembers.AddIfNotExists(duplicate.RelayMembers);
                            // Cleared after copying, so the duplicate carries no relay members
                            // when it is deleted.
                            duplicate.RelayMembers.Clear();

                            // The duplicate leaves the event's entry list and is queued for
                            // deletion after the network update.
                            duplicateKey.MultiEntries.Remove(duplicate);
                            removedEntities.Add(duplicate);
                        }
                        // Runs once per kept entry, after all of its duplicates have been folded
                        // in.
                        target.SetOrderRelaymembers();
                    }
                }
            }

            // Special case: Merging a Male and Female competitor to a Mixed competitor
            if (cmpToMerge.Gender != cmpToMergeWith.Gender)
            {
                // Example: a kept Male team and a removed Female team give a Mixed kept team;
                // equal genders leave it unchanged.
                cmpToMergeWith.Gender = Gender.Mixed;
            }

            // Update Network
            changedEntities.Add(cmpToMergeWith);
            changedEntities.AddRange(cmpToMergeWith.SingleEntries);
            changedEntities.AddRange(cmpToMergeWith.MultiEntries);
            changedEntities.AddRange(cmpToMergeWith.MultiEntries.SelectMany(me => me.RelayMembers));
            // The changes are sent before any deletion, so the kept team's new state is announced
            // first.
            GlobalListener.Instance.NotifyNetwork("this", changedEntities);

            // Delete for Network
            cmpToMerge.Competition.Competitors.Remove(cmpToMerge);
            removedEntities.Add(cmpToMerge);
            foreach (EntityBase entity in removedEntities)
            {
                entity.DeleteNavigations();
                GlobalListener.Instance.NotifyNetwork("delete", entity, null, null, NetworkChangeHandleType.Delete);
            }

            // Show notification
            App.Notify(NotificationLevel.Information, "norririo.resources:ui:team_merge_successful".Translate());
        }

        private void TeamsLcv_OnFilter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            // Only team competitors pass the view filter.
            e.Accepted = e.Item is Competitor c && c.Type == CompetitorType.Team;
        }

        private void cmbClubs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var srcTeam = cmbTeams.SelectedItem as Competitor;
            // The merge-with list is rebuilt from all teams except the one chosen first; with no
            // competition, its source becomes null.
            cmbMergeWith.ItemsSource = App.CurrentCompetition?.Competitors?.Where(c => c.Type == CompetitorType.Team && c != srcTeam);
        }
    }
}
