/*
 * A window for editing the members of one entry: a relay's runners, or a team's members. Two grids
 * show the same Entry.RelayMembers collection through live-sorted, live-filtered views, one for
 * regular members and one for substitutes. A third grid lists the competition's competitors
 * through FilterCompetitors. Members are added or removed by drag and drop, double click, bib
 * input or the arrow buttons. Each change goes through AddRelayMember or RemoveRelayMember, which
 * update the entry, re-run the competitor filter and send the change to the network app. On close,
 * FinalizeChanges may copy a changed order to the next round, and SendToNetwork sends the entry's
 * data together with that copy.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    public partial class wdRelayMembers : Window, IDropTarget
    {
        /// <summary>
        /// One of three filter flags read by FilterCompetitors. The constructor sets all three to
        /// true, and the competitor view only re-evaluates them when its Filter is reassigned.
        /// </summary>
        public static readonly DependencyProperty FilterClubProperty =
            DependencyProperty.Register("FilterClub", typeof(bool), typeof(wdRelayMembers),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty FilterAgeProperty =
            DependencyProperty.Register("FilterAge", typeof(bool), typeof(wdRelayMembers),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty FilterGenderProperty =
            DependencyProperty.Register("FilterGender", typeof(bool), typeof(wdRelayMembers),
                new PropertyMetadata(default(bool)));

        /// <summary>
        /// True when the entry's competitor is a team in a relay event. The single-entry filter
        /// then lists only competitors who already belong to that team through a team-event entry.
        /// </summary>
        public static readonly DependencyProperty IsTeamRelayProperty =
            DependencyProperty.Register("IsTeamRelay", typeof(bool), typeof(wdRelayMembers),
                new PropertyMetadata(default(bool)));

        /// <summary>
        /// Null when the running application is not an INetworkApp; every send in this window is
        /// skipped then.
        /// </summary>
        private readonly norririo.resources.INetworkApp _brokerApp;
        private readonly ListCollectionView CompetitorView;

        private readonly IDatabaseHost DatabaseHost;

        /// <summary>
        /// Upper bound on Entry.RelayMembers.Count, substitutes included. It is fixed in the
        /// constructor and checked by DragOver and CheckMaxMemberCount.
        /// </summary>
        private readonly int maxMemberCount;

        /// <summary>
        /// Regular members only, sorted by Order; the substitute view below wraps the same
        /// collection with the opposite filter.
        /// </summary>
        private readonly ListCollectionView MembersView;

        private readonly ListCollectionView SubstituteMembersView;

        private readonly Competition CurrentCompetition;

        public ObservableList<Competitor> _search;

        public bool IsTeamRelay
        {
            get { return (bool) GetValue(IsTeamRelayProperty); }
            set { SetValue(IsTeamRelayProperty, value); }
        }

        /// <summary>
        /// Set to true in the constructor; a caller can clear it so that closing skips
        /// FinalizeChanges and the network send.
        /// </summary>
        public bool FinalizeChangesAndSendToNetworkWhenClosed { get; set; }

        public wdRelayMembers(Entry entry)
        {
            FinalizeChangesAndSendToNetworkWhenClosed = true;
            SetCurrentValue(FilterAgeProperty, true);
            SetCurrentValue(FilterGenderProperty, true);
            SetCurrentValue(FilterClubProperty, true);
            _search = new ObservableList<Competitor>();
            Entry = entry;
            // Snapshot of the member lineup before any edits. GetOrderChanged and FinalizeChanges
            // compare against it.
            InitialCompetitorsOrdered = entry?.GetRelayMembersOrdered().Select(rm => rm.Competitor).ToList();
            DataContext = Entry;
            _brokerApp = Application.Current as norririo.resources.INetworkApp;
            DatabaseHost = Application.Current as IDatabaseHost;
            CurrentCompetition = entry.Competitor.Competition;
            // Must run before the XAML-named controls such as UcCompetitorDetails and dgMembers
            // are used below.
            InitializeComponent();
            UcCompetitorDetails.DetailsSaved += UcCompetitorDetails_DetailsSaved;
            Closed += WdRelayMembers_Closed;
            Title = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:relay_members_for"),
                entry?.Competitor?.Name);
            // Example limits: a plain relay allows 6 members. A relay event with MinRelayMembers 4
            // allows 4 + 4 = 8. A team entry allows 200, or the event's MaxMembers for a Kila team
            // event.
            maxMemberCount = 6;
            IsTeamRelay = Entry.Competitor.Type == CompetitorType.Team && Entry.Round.Event.IsRelayEvent;
            if (Entry.isTeamEntry)
            {
                Title = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:team_members_for"),
                    entry?.Competitor?.Name);
                maxMemberCount = 200;

                if (EventTypeHelper.isKilaTeamEvent(Entry.Round.Event.Type)) maxMemberCount = Entry.Round.Event.MaxMembers;
            }
            else if (Entry?.Round != null && Entry.Round.Event != null && Entry.Round.Event.MinRelayMembers > 0)
            {
                maxMemberCount = Entry.Round.Event.MinRelayMembers + 4;
            }


            // Keeps the assigned-count header in step with every add or remove.
            Entry.RelayMembers.CollectionChanged += RelayMembers_CollectionChanged;
            MembersView = new ListCollectionView(Entry.RelayMembers);
            // Live sorting re-sorts rows as soon as an Order value changes, so the reordering in
            // Drop, butUp and butDown needs no Refresh.
            MembersView.IsLiveSorting = true;
            MembersView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            // Live filtering on IsSubstitute moves a member between the two grids when its flag
            // changes.
            MembersView.IsLiveFiltering = true;
            MembersView.LiveFilteringProperties.Add("IsSubstitute");
            MembersView.Filter = ob =>
            {
                if (ob is RelayMember rm && !rm.IsSubstitute)
                    return true;
                return false;
            };

            dgMembers.ItemsSource = MembersView;

            SubstituteMembersView = new ListCollectionView(Entry.RelayMembers);
            SubstituteMembersView.IsLiveSorting = true;
            SubstituteMembersView.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            SubstituteMembersView.IsLiveFiltering = true;
            SubstituteMembersView.LiveFilteringProperties.Add("IsSubstitute");
            SubstituteMembersView.Filter = ob =>
            {
                if (ob is RelayMember rm && rm.IsSubstitute)
                    return true;
                return false;
            };

            dgSubstituteMembers.ItemsSource = SubstituteMembersView;

            CompetitorView = new ListCollectionView(CurrentCompetition.Competitors);
            dgCompetitors.ItemsSource = CompetitorView;
            CompetitorView.Filter = FilterCompetitors;
            // Sets the header once at start; later updates come from
            // RelayMembers_CollectionChanged.
            setAssignedText();

            // Multi entries have no substitutes, so that grid and its header are hidden.
            if (Entry is MultiEntry)
            {
                th_Subsitutes.Visibility = Visibility.Collapsed;
                dgSubstituteMembers.Visibility = Visibility.Collapsed;
            }
        }

        private async void WdRelayMembers_Closed(object sender, System.EventArgs e)
        {
            if (FinalizeChangesAndSendToNetworkWhenClosed)
            {
                // FinalizeChanges runs on the UI thread before the await. Its result is sent in
                // the same batch as the entry's own data.
                List<EntityBase> ebl = FinalizeChanges();
                await SendToNetwork(ebl).ConfigureAwait(false);
            }
        }

        public Entry Entry { get; protected set; }
        /// <summary>
        /// Null when the window was created without an entry.
        /// </summary>
        public List<Competitor> InitialCompetitorsOrdered { get; protected set; }

        public bool FilterClub
        {
            get { return (bool) GetValue(FilterClubProperty); }
            set { SetValue(FilterClubProperty, value); }
        }

        public bool FilterAge
        {
            get { return (bool) GetValue(FilterAgeProperty); }
            set { SetValue(FilterAgeProperty, value); }
        }

        public bool FilterGender
        {
            get { return (bool) GetValue(FilterGenderProperty); }
            set { SetValue(FilterGenderProperty, value); }
        }

        /// <summary>
        /// Decides whether a drop is allowed. A competitor dropped back onto the competitor grid is
        /// refused. A competitor dropped anywhere once the member count, substitutes included, has
        /// reached maxMemberCount is refused too, with the too-many adorner. Everything else,
        /// including reordering an existing RelayMember, is accepted as Copy with an insert marker.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var visualDropTarget = dropInfo.VisualTarget as DataGrid;
            if (dropInfo.Data is Competitor dc)
            {
                if (visualDropTarget.Name == "dgCompetitors")
                {
                    dropInfo.DropTargetAdorner = null;
                    dropInfo.Effects = DragDropEffects.None;
                    return;
                }

                if (Entry.RelayMembers.Count >= maxMemberCount)
                {
                    dropInfo.DropTargetAdorner = typeof(DropTargetTooMuchAdorner);
                    dropInfo.Effects = DragDropEffects.None;
                    return;
                }
            }

            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            dropInfo.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Handles drops by source type and target grid. A RelayMember can be removed, moved
        /// between the regular and substitute grids, or reordered. A Competitor is added as a new
        /// member.
        /// </summary>
        public async void Drop(IDropInfo dropInfo)
        {
            var visualDropTarget = dropInfo.VisualTarget as DataGrid;

            if (dropInfo.Data is RelayMember dropRm)
            {
                // A member dragged back to the competitor list is removed from the entry.
                if (visualDropTarget.Name == "dgCompetitors")
                {
                    await RemoveRelayMember(Entry, dropRm);
                }
                else if (visualDropTarget.Name == "dgSubstituteMembers")
                {
                    if (dropRm.SingleEntry == null)
                        return;

                    var comp = dropRm.Competitor;
                    await RemoveRelayMember(Entry, dropRm);
                    await AddRelayMember(comp, isSubstitute: true);
                }
                else if (visualDropTarget.Name == "dgMembers" && dropRm.IsSubstitute)
                {
                    if (dropRm.SingleEntry == null)
                        return;

                    var comp = dropRm.Competitor;
                    await RemoveRelayMember(Entry, dropRm);
                    await AddRelayMember(comp, dropInfo.InsertIndex);
                }
                else if (dropRm.Order - 1 < dropInfo.InsertIndex)
                {
                    foreach (var ce in Entry.RelayMembers.Where(ce =>
                        ce.Order > dropRm.Order && ce.Order - 1 < dropInfo.InsertIndex && ce != dropRm)) ce.Order--;
                    dropRm.Order = dropInfo.InsertIndex;
                }
                else if (dropRm.Order - 1 > dropInfo.InsertIndex)
                {
                    foreach (var ce in Entry.RelayMembers.Where(ce =>
                        ce.Order < dropRm.Order && ce.Order - 1 >= dropInfo.InsertIndex && ce != dropRm)) ce.Order++;
                    dropRm.Order = dropInfo.InsertIndex + 1;
                }
            }

            if (dropInfo.Data is Competitor dc)
            {
                if (visualDropTarget.Name == "dgCompetitors")
                    return;
                // Only single entries honour the substitute grid as a target; for multi entries
                // every dropped competitor is added as a regular member.
                if (Entry is SingleEntry)
                    await AddRelayMember(dc, dropInfo.InsertIndex,
                        visualDropTarget.Name == "dgSubstituteMembers");
                else
                    await AddRelayMember(dc, dropInfo.InsertIndex);
            }
        }

        /// <summary>
        /// Decides which competitors are offered for adding. Anyone who is already a member of this
        /// entry is always hidden, so callers reassign the Filter after each add or remove to make
        /// the list re-run.
        /// </summary>
        private bool FilterCompetitors(object obj)
        {
            var comp = (Competitor) obj;

            var anyMember = Entry.RelayMembers.Any(rm => rm.Competitor == comp);

            if (anyMember)
                return false;

            if (Entry is SingleEntry)
            {
                if (comp.Type != CompetitorType.Single)
                    return false;

                // For a team relay the team-membership test is the whole answer; the club, age and
                // gender filters are not applied.
                if (IsTeamRelay)
                    return comp.RelayMembers.Any(rm =>
                        rm.MultiEntry != null && rm.MultiEntry.Competitor == Entry.Competitor &&
                        rm.MultiEntry.Round.Event.IsTeamEvent);


                if (FilterClub)
                    if (Entry.Competitor == null || comp.Club != Entry.Competitor.Club)
                        return false;
                if (FilterAge)
                {
                    // Age bounds are inclusive. With a class of 12–13, only ClassAge 12 and 13
                    // pass. Without a class, the event's Startage and Endage bounds are used.
                    if (Entry.Class != null)
                    {
                        if (comp.ClassAge > Entry.Class.End || comp.ClassAge < Entry.Class.Start)
                            return false;
                    }
                    else if (comp.ClassAge > Entry.Round.Event.Endage() || comp.ClassAge < Entry.Round.Event.Startage())
                    {
                        return false;
                    }
                }

                // A Mixed entry accepts either gender. An entry without a competitor hides
                // everyone while this filter is on.
                if (FilterGender &&
                    (Entry.Competitor == null ||
                     (comp.Gender != Entry.Competitor.Gender && Entry.Competitor.Gender != Gender.Mixed)))
                    return false;
            }
            else if (Entry is MultiEntry me)
            {
                // Multi entries accept single and relay competitors, but never teams.
                if (comp.Type == CompetitorType.Team)
                    return false;

                // In a Kila team event, a competitor already in any team entry of the same round
                // is hidden.
                if (EventTypeHelper.isKilaTeamEvent(me.Round.Event.Type) &&
                    comp.RelayMembers.Any(r => r.MultiEntry != null && r.MultiEntry.Round == me.Round))
                    return false;

                if (FilterClub)
                    if (Entry.Competitor == null || comp.Club != Entry.Competitor.Club)
                        return false;

                if (FilterGender)
                    if (Entry.Competitor == null ||
                        (comp.Gender != Entry.Competitor.Gender && Entry.Competitor.Gender != Gender.Mixed))
                        return false;


                if (FilterAge)
                {
                    if (comp.Type == CompetitorType.Single)
                    {
                        if (Entry.Class != null)
                        {
                            if (comp.ClassAge > Entry.Class.End || comp.ClassAge < Entry.Class.Start)
                                return false;
                        }
                        else if (comp.ClassAge > Entry.Round.Event.Endage() ||
                                 comp.ClassAge < Entry.Round.Event.Startage())
                        {
                            return false;
                        }
                    }
                    else if (comp.Type == CompetitorType.Relay)
                    {
                        // A relay passes the age filter only if one of its single entries has a
                        // class inside the range. With a range of 14–15, a class of 14–15 passes
                        // and 12–15 fails. A relay with no single entries always passes.
                        if (comp.SingleEntries.Any())
                        {
                            int start = Entry.Round.Event.Startage();
                            int end = Entry.Round.Event.Endage();
                            if (Entry.Class != null)
                            {
                                start = Entry.Class.Start;
                                end = Entry.Class.End;
                            }

                            if (comp.SingleEntries.Any(re => re.Class.End <= end && re.Class.Start >= start) == false)
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the assigned-count header. The relay version also shows the event's
        /// MinRelayMembers. The count includes substitutes.
        /// </summary>
        private void setAssignedText()
        {
            if (Entry?.Round?.Event == null)
                return;

            if (Entry.isTeamEntry)
            {
                th_Assigned.HeaderContent = string.Format(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:assigned_team"),
                    Entry.RelayMembers.Count);
            }
            else
            {
                th_Assigned.HeaderContent = string.Format(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:assigned_relay"),
                    Entry.RelayMembers.Count, Entry.Round.Event.MinRelayMembers);
            }
        }

        private void RelayMembers_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            setAssignedText();
        }

        /// <summary>
        /// Loads the clicked row's competitor into the details editor and makes sure the editor is
        /// shown.
        /// </summary>
        private void butEdit_Click(object sender, RoutedEventArgs e)
        {
            object item = ((Button) sender).DataContext;

            if (item != null && item is RelayMember)
            {
                var comp = ((RelayMember) item).Competitor;

                UcCompetitorDetails.DataContext = comp;
            }

            if (cb_showEditor.IsChecked.Value == false)
                cb_showEditor.IsChecked = true;
        }

        /// <summary>
        /// Prepares a new competitor in the entry's series and the event's competition, prefilled
        /// with the entry's club. When it is saved, UcCompetitorDetails_DetailsSaved adds it as a
        /// member.
        /// </summary>
        private void ButNew_OnClick(object sender, RoutedEventArgs e)
        {
            var comp = new Competitor(Entry.Serie)
            {
                Competition = Entry.Round.Event.Competition,
                Club = Entry?.Competitor?.Club
            };
            comp.UpdateNavigation();
            UcCompetitorDetails.New(comp);
            UcCompetitorDetails.DataContext = comp;
            var networkApp = Application.Current as norririo.resources.INetworkApp;
            // Regenerates short IDs using this client's number so the new competitor gets one.
            if (networkApp != null)
                Entry.Serie?.CurrentCompetition.Serie.GenerateAllShortIDs(networkApp.ClientShortNumber);
        }

        /// <summary>
        /// Any competitor saved in the editor becomes a member unless it already is one; this
        /// covers both edited and newly created competitors.
        /// </summary>
        private async void UcCompetitorDetails_DetailsSaved(Competitor c)
        {
            if (c != null)
                if (!Entry.RelayMembers.Any(rm => rm.Competitor == c))
                    await AddRelayMember(c);
        }

        private async void ButSave_OnClick(object sender, RoutedEventArgs e)
        {
            await UcCompetitorDetails.SaveAsync(this, null);
        }

        private void ButReset_OnClick(object sender, RoutedEventArgs e)
        {
            UcCompetitorDetails.Reset(this, null);
        }

        /// <summary>
        /// Saves the database before closing; the Closed handler then finalizes and sends.
        /// </summary>
        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            Close();
        }

        /// <summary>
        /// Reassigning the same predicate forces the competitor view to re-run it with the current
        /// filter flags.
        /// </summary>
        private void chShowAll_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CompetitorView.Filter = FilterCompetitors;
        }

        private async void dgCompetitors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgCompetitors.SelectedItem == null)
                return;

            if (CheckMaxMemberCount())
                await AddRelayMember((Competitor) dgCompetitors.SelectedItem);
        }

        /// <summary>
        /// Adds a member by typing a bib and pressing Return. The bib is looked up in the whole
        /// competition, not only in the filtered view: team entries accept any non-team competitor,
        /// other entries only singles.
        /// </summary>
        private async void txtBib_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            if (string.IsNullOrEmpty(txtBib.Text))
                return;

            var comp = Entry.isTeamEntry
                ? CurrentCompetition.Competitors.Where(t => !(t.Type == CompetitorType.Team))
                    .FirstOrDefault(s => s.Bib == txtBib.Text)
                : CurrentCompetition.Competitors.Where(t => t.Type == CompetitorType.Single)
                    .FirstOrDefault(s => s.Bib == txtBib.Text);

            if (comp == null)
                return;

            CompetitorView.IndexOf(comp);

            if (Entry.RelayMembers.Any(rm => rm.Competitor == comp))
            {
                MessageBox.Show(
                    string.Format(LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:ui:relayMembers_competitor_already_member"),
                        comp.Name));
                return;
            }

            if (!CheckMaxMemberCount())
                return;

            // The bib box is cleared only when the add succeeded. Selecting its text lets the user
            // type the next bib straight over it.
            if (await AddRelayMember(comp) != null)
                txtBib.Text = "";
            txtBib.SelectAll();
        }

        /// <summary>
        /// Returns false and shows a message when adding numToAdd members would exceed
        /// maxMemberCount. For a batch, with a limit of 6 and 4 members, adding 3 gives 7 &gt; 6
        /// and is refused. For one member, or zero, it refuses once the count has already reached
        /// the limit.
        /// </summary>
        private bool CheckMaxMemberCount(int numToAdd = 1)
        {
            if (numToAdd > 1)
            {
                if (Entry.RelayMembers.Count + numToAdd > maxMemberCount)
                {
                    MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>(
                        "norririo.resources:ui:relayMembers_maxMemberCount_reached"), maxMemberCount));
                    return false;
                }
            }
            else if (Entry.RelayMembers.Count >= maxMemberCount)
            {
                MessageBox.Show(
                    string.Format(
                        LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:ui:relayMembers_maxMemberCount_exceed"),
                        maxMemberCount));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The exception is caught and logged here; otherwise it would escape the async void
        /// handler and be raised on the dispatcher.
        /// </summary>
        private async void dgMembers_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgMembers.SelectedItem == null)
                    return;
                await RemoveRelayMember(Entry, (RelayMember) dgMembers.SelectedItem);
            }
            catch (System.Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Returns true when adding may go ahead. When duplicate entries are not allowed and the
        /// competitor already sits in another single entry of the same round, the user is asked.
        /// Yes removes the competitor from that other entry, and No cancels the add. A null
        /// competitor returns false.
        /// </summary>
        private async Task<bool> EnsureNotInOtherRelay(Competitor comp)
        {
            if (comp == null)
                return false;

            if (comp.Competition == null || comp.Competition.AllowDuplicateEntries)
                return true;

            var se = Entry as SingleEntry;
            if (se == null)
                return true;

            var otherMember = comp.RelayMembers.FirstOrDefault(r =>
                r.SingleEntry != null && r.SingleEntry.Round == se.Round && r.SingleEntry != Entry);

            if (otherMember == null)
                return true;

            // Falls back to a generic relay label when the other entry has no competitor.
            var otherName = otherMember.SingleEntry.Competitor?.Name ?? LocExtension.GetLocalizedValue<string>(
                "norririo.resources:ui:relay");

            var message = string.Format(
                LocExtension.GetLocalizedValue<string>(
                    "norririo.resources:ui:relayMembers_competitor_already_member_of_other_relay"),
                comp.Name, otherName);
            var caption = LocExtension.GetLocalizedValue<string>(
                "norririo.resources:ui:relayMembers_competitor_already_member_of_other_relay_caption");

            if (MessageBox.Show(message, caption,
                MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return false;

            await RemoveRelayMember(otherMember.SingleEntry, otherMember);

            return true;
        }

        /// <summary>
        /// Adds a competitor and sends the change. It returns null when EnsureNotInOtherRelay
        /// cancels the add.
        /// </summary>
        private async Task<RelayMember> AddRelayMember(Competitor comp, int orderIndex = -1, bool isSubstitute = false)
        {
            if (await EnsureNotInOtherRelay(comp) == false)
                return null;

            List<EntityBase> ebl = new List<EntityBase>();

            // Substitutes always go after every current member: with 5 members the new substitute
            // gets Order 6, whatever index was passed in.
            if (isSubstitute)
                orderIndex = Entry.RelayMembers.Count + 1;

            var rm = Entry.AddRelayMember(comp, ref ebl, orderIndex, isSubstitute);
            CompetitorView.Filter = FilterCompetitors;

            // When Entry.AddRelayMember reports more than one changed entity, the whole list is
            // sent; otherwise only the new member is sent.
            if (ebl != null && ebl.Count > 1)
            {
                if (_brokerApp != null)
                    await _brokerApp.SendDataAsync(ebl);
            }
            else if (_brokerApp != null)
            {
                await _brokerApp.SendDataAsync(rm);
            }

            return rm;
        }

        /// <summary>
        /// The entry is a parameter because EnsureNotInOtherRelay removes members from another
        /// relay. That entry is the one sent, and the competitor list is re-filtered afterwards.
        /// </summary>
        private async Task RemoveRelayMember(Entry ent, RelayMember rm)
        {
            ent.RemoveRelayMember(rm);

            if (_brokerApp != null) await _brokerApp.SendDataAsync(ent);

            CompetitorView.Filter = FilterCompetitors;
        }

        /// <summary>
        /// The whole selection is checked against the limit first. It is then copied to a list
        /// because each add re-filters the view and changes SelectedItems during the loop. Each add
        /// can still be cancelled on its own.
        /// </summary>
        private async void butRight_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckMaxMemberCount(dgCompetitors.SelectedItems.Count))
                return;
            var comps = dgCompetitors.SelectedItems.Cast<Competitor>().ToList();
            foreach (var c in comps) await AddRelayMember(c);
        }

        private async void butLeft_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copied for the same reason: each removal changes the member view.
                var rms = dgMembers.SelectedItems.Cast<RelayMember>().ToList();
                foreach (var rm in rms) await RemoveRelayMember(Entry, rm);
            }
            catch (System.Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private void butUp_Click(object sender, RoutedEventArgs e)
        {
            if (dgMembers.SelectedItem == null)
                return;
            // This swaps Order with the previous regular member, which the sorted views show.
            var sel = (RelayMember) dgMembers.SelectedItem;
            // Substitutes are skipped; if the selected member is already first, other is null and
            // nothing changes.
            var other = Entry.RelayMembers.Where(r => !r.IsSubstitute && r.Order < sel.Order)
                .OrderByDescending(r => r.Order).FirstOrDefault();
            if (other != null)
            {
                var o = other.Order;
                other.Order = sel.Order;
                sel.Order = o;
            }
        }

        /// <summary>
        /// Mirrors butUp_Click: swaps Order with the next regular member, and does nothing for the
        /// last one.
        /// </summary>
        private void butDown_Click(object sender, RoutedEventArgs e)
        {
            if (dgMembers.SelectedItem == null)
                return;
            var sel = (RelayMember) dgMembers.SelectedItem;
            var other = Entry.RelayMembers.Where(r => !r.IsSubstitute && r.Order > sel.Order)
                .OrderBy(r => r.Order).FirstOrDefault();
            if (other != null)
            {
                var o = other.Order;
                other.Order = sel.Order;
                sel.Order = o;
            }
        }

        /// <summary>
        /// Sends the entry's network data and any extra entities in one call; nothing is sent when
        /// the list is empty or there is no network app.
        /// </summary>
        protected async Task SendToNetwork(List<EntityBase> extraEbl)
        {
            List<EntityBase> ebl = new List<EntityBase>();

            if (Entry != null)
                ebl.AddRange(Entry.GetDataForNetwork(false));

            if (extraEbl != null)
                ebl.AddRange(extraEbl);

            if (ebl.Any() && _brokerApp != null)
                await _brokerApp.SendDataAsync(ebl).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns extra entities to send. The list is non-empty only for a relay competitor's
        /// single entry whose lineup changed. In that case the new lineup is copied to the matching
        /// entry of the next round, but only if that entry has no heat group yet and still holds
        /// exactly the lineup this window started with.
        /// </summary>
        public List<EntityBase> FinalizeChanges()
        {
            var ebl = new List<EntityBase>();
            if (Entry is SingleEntry singleEntry)
            {
                if (singleEntry.Competitor.Type == CompetitorType.Relay)
                {
                    if (GetOrderChanged())
                    {
                        if (Entry.Round.NextRound is Round nextRound && nextRound != null)
                        {
                            var nextRoundEntry = singleEntry.GetCorrespondingSingleEntryForRound(nextRound);
                            if (nextRoundEntry != null)
                            {
                                var relayMembers = nextRoundEntry.GetRelayMembersOrdered().Select(rm => rm.Competitor)
                                    .ToList();
                                if (nextRoundEntry.HeatGroup == null &&
                                    relayMembers.SequenceEqual(InitialCompetitorsOrdered))
                                {
                                    singleEntry.CopyRelayMembersToEntry(nextRoundEntry);
                                    ebl.AddRange(nextRoundEntry.GetDataForNetwork(false));
                                }
                            }
                        }
                    }
                }
            }

            return ebl;
        }

        /// <summary>
        /// Compares competitor sequences, so adding, removing or reordering members all count as a
        /// change.
        /// </summary>
        public bool GetOrderChanged()
        {
            if (Entry == null)
                return false;

            List<Competitor> relayMembers =
                Entry.GetRelayMembersOrdered().Select(rm => rm.Competitor).ToList();

            return !InitialCompetitorsOrdered.SequenceEqual(relayMembers);
        }
    }
}
