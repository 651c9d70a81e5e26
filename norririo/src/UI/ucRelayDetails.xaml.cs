/*
 * Edits a relay team, which is a Competitor with type Relay held in DataContext, and moves values
 * between the controls and that object by explicit binding calls: Reset reads from the object, and
 * SaveAsync writes back. SaveAsync also finds or creates the club, adds a first entry when the
 * competition has a single event, saves the database and sends the changed entities over the
 * network. Selection, text and number handlers suggest a free relay number and build the team name
 * from the club name plus that number. The club of the last save is kept so New can preselect it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI.Clubs;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    ///     Interaktionslogik für ucRelayDetails.xaml
    /// </summary>
    public partial class ucRelayDetails : ucNorririoBase
    {
        /// <summary>
        /// Set at the end of every completed SaveAsync and used by New as the preselected club.
        /// </summary>
        private Club _lastClub;
        /// <summary>
        /// Null when the running Application does not implement the interface, which is why every
        /// Notify call here uses ?.
        /// </summary>
        private readonly INotifitcationHost NotificationHost;
        /// <summary>
        /// Set true by the nation and club validation handlers and reset to false at the start of
        /// SaveAsync.
        /// </summary>
        public static readonly DependencyProperty HasErrorsProperty =
            DependencyProperty.Register(nameof(HasErrors), typeof(bool), typeof(ucRelayDetails),
                new PropertyMetadata(false));

        public static readonly DependencyProperty WithTransponderProperty =
           DependencyProperty.Register(nameof(WithTransponder), typeof(bool), typeof(ucRelayDetails),
               new PropertyMetadata(false));

        public bool WithTransponder
        {
            get => (bool)GetValue(WithTransponderProperty);
            set => SetValue(WithTransponderProperty, value);
        }
        public ucRelayDetails()
        {
            // With no DataContext, SaveAsync and butEditClub_Click return at once until a
            // competitor is assigned.
            DataContext = null;
            NotificationHost = Application.Current as INotifitcationHost;
            InitializeComponent();
        }

        public bool HasErrors
        {
            get => (bool)GetValue(HasErrorsProperty);
            set => SetValue(HasErrorsProperty, value);
        }

        /// <summary>
        /// Drops unsaved edits by reading each bound source value back into its control; the nation
        /// combo and the extra names are not refreshed here.
        /// </summary>
        public void Reset(object sender, ExecutedRoutedEventArgs e)
        {
            cmbGender.GetBindingExpression(FilterEnumComboBox.SelectedItemProperty)?.UpdateTarget();
            cmbClubs.GetBindingExpression(ComboBox.SelectedItemProperty)?.UpdateTarget();
            txtLastname.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
            udRelayNumber.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty)?.UpdateTarget();
            txtTransponder.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
        }

        /// <summary>
        /// Throws InvalidCastException if DataContext holds something other than a Competitor.
        /// </summary>
        public async Task SaveAsync(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }

            var co = (Competitor)DataContext;
            co.ExtraNames = ucExtra.ExtraNames;
            HasErrors = false;
            // With no nation selected, an empty nation becomes "GER" and the combo is refreshed to
            // show it; otherwise the selected value is copied directly.
            if (cmbNations.SelectedValue == null)
            {
                if (string.IsNullOrEmpty(co.Nation))
                {
                    co.Nation = "GER";
                }
                cmbNations.GetBindingExpression(ComboBox.SelectedValueProperty)?.UpdateTarget();
            }
            else
            {
                co.Nation = (string)cmbNations.SelectedValue;
            }

            cmbGender.GetBindingExpression(FilterEnumComboBox.SelectedItemProperty)?.UpdateSource();

            // Four club cases: typed text with no selection is matched or created; a selected item
            // is written through its binding; an empty combo with an existing club on the
            // competitor reports an error and shows that club again; an empty combo with no club
            // gets a generated placeholder club.
            if (cmbClubs.SelectedItem == null && cmbClubs.Text != string.Empty)
            {
                //New 
                var newClub = co.Competition.Clubs.FirstOrDefault(cc => cc.Name.ToLower() == cmbClubs.Text.ToLower());
                // Matching ignores case, so typed text "tv nord" reuses an existing club named "TV
                // Nord" instead of adding a second one.
                if (newClub == null)
                {
                    newClub = new Club(co.Serie)
                    {
                        Name = cmbClubs.Text,
                        Competition = co.Competition
                    };

                    co.Competition.Clubs.AddIfNotExists(newClub);
                    newClub.UpdateNavigation();
                }

                // The competitor's nation is also written onto a club found by name, replacing
                // whatever nation it had.
                if (!string.IsNullOrWhiteSpace(co.Nation))
                {
                    newClub.Nation = co.Nation;
                }


                co.Club = newClub;
                newClub.UpdateNavigation();
                // Selecting the resolved club makes the combo show the new or matched club rather
                // than the raw text.
                cmbClubs.SelectedItem = newClub;
            }
            else if (cmbClubs.SelectedItem != null)
            {
                cmbClubs.GetBindingExpression(ComboBox.SelectedItemProperty)?.UpdateSource();
            }
            else if (co.Club != null)
            {
                // The save continues after this notification and keeps the competitor's current
                // club.
                NotificationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
                cmbClubs.GetBindingExpression(ComboBox.SelectedItemProperty)?.UpdateTarget();
            }
            else
            {
                //No club is entered, so a default club is generated
                var defClub = new Club(co.Serie)
                {
                    Name = "Namenloser Verein",
                    Competition = co.Competition
                };

                // The placeholder starts as "Namenloser Verein" and is renamed to the nation
                // combo's display text when the competitor has a nation.
                co.Competition.Clubs.AddIfNotExists(defClub);
                defClub.UpdateNavigation();

                if (!string.IsNullOrEmpty(co.Nation))
                {
                    defClub.Nation = co.Nation;
                    defClub.Name = cmbNations.Text;
                }
                co.Club = defClub;
                defClub.UpdateNavigation();
                cmbClubs.SelectedItem = defClub;
                NotificationHost?.Notify(NotificationLevel.Error,
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:default_club_generated"));
            }

            // These bindings are written after the club is resolved; the relay name in txtLastname
            // was built from that club.
            txtLastname.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
         
            udRelayNumber.GetBindingExpression(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty)?.UpdateSource();
            txtTransponder.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

            //Check Entries
            SingleEntry firstentry = null;
            // Only with exactly one event is an entry created automatically, using the class that
            // fits the competitor best for the first round; an existing entry for that round
            // prevents a duplicate when the same team is saved again.
            if (co.Competition.Events.Count == 1)
            {
                var ev = co.Competition.Events[0];
                var firstclass = ev.GetBestFittingClass(co);
                var existingEntry = co.SingleEntries.FirstOrDefault(ee => ee.Round == ev.FirstRound);
                if (existingEntry == null)
                {
                    firstentry = new SingleEntry(ev.Serie)
                    {
                        Competitor = co,
                        Round = ev.FirstRound,
                        Class = firstclass,
                        Type = co.GetEntryTypeForClass(firstclass),
                    };
                    co.SingleEntries.Add(firstentry);
                }
            }

            // Short IDs are generated before SaveChanges so they are stored and sent with the
            // entities.
            co.Serie.GenerateAllShortIDs(NetworkApp.ClientShortNumber);
            co.UpdateNavigation();
            DatabaseHost?.DataBase.SaveChanges(true);
            // The club is listed before the competitor that references it, and the new entry after
            // its competitor.
            var toSend = new List<EntityBase>();
            if (co.Club != null)
            {
                toSend.Add(co.Club);
            }
            toSend.Add(co);
            if (firstentry != null)
            {
                toSend.Add(firstentry);
            }
            // After ConfigureAwait(false) the rest of the method may run off the UI thread; it
            // only assigns a field and touches no control.
            await NetworkApp.SendDataAsync(toSend).ConfigureAwait(false);
            _lastClub = co.Club;
        }

        /// <summary>
        /// Starts with number 1; SetRelayNumberAndName then replaces it with the first free number
        /// when a gender and club are present, and also builds the name.
        /// </summary>
        public void New(Competitor c)
        {
            c.Type = CompetitorType.Relay;
            c.RelayNumber = 1;
            cmbClubs.Focus();
            cmbClubs.SelectedItem = _lastClub;
            SetRelayNumberAndName();
        }

        /// <summary>
        /// Opens the club editor as a dialog, creating a club from the typed text first when
        /// nothing is selected.
        /// </summary>
        private async void butEditClub_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }
            var ucc = new ucClubDetails();
            var w = new wdGenericDisplay(ucc);
            // The new club is added to the competition and assigned to the competitor before the
            // dialog opens, so it remains even if the dialog is cancelled.
            if (cmbClubs.SelectedItem == null)
            {
                var myCompetitor = DataContext as Competitor;
                // Falls back to the host's current competition when no competitor is bound.
                var c = myCompetitor?.Competition ?? DatabaseHost?.CurrentCompetition;
                var newClub = new Club(c?.Serie)
                {
                    Name = cmbClubs.Text,
                    Competition = c
                };
                newClub.UpdateNavigation();
                c?.Clubs.AddIfNotExists(newClub);
                if (myCompetitor != null)
                {
                    myCompetitor.Club = newClub;
                }

                ucc.DataContext = newClub;
                cmbClubs.SelectedItem = newClub;
            }
            else
            {
                ucc.DataContext = (Club)cmbClubs.SelectedItem;
            }

            var res = w.ShowDialog();
            if (res.HasValue && res.Value)
            {
                await ucc.Save(null, null);
                // Clearing the selection first makes the combo show the edited club again even
                // though the instance is the same.
                cmbClubs.SelectedItem = null;
                cmbClubs.SelectedItem = ucc.DataContext;
            }
        }

        private void cmbClubs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reacts only while the user is working in the combo, so a selection set in code while
            // the control is unfocused does not rewrite the number and name.
            if (!cmbClubs.IsDropDownOpen && !cmbClubs.IsKeyboardFocusWithin)
            {
                return;
            }

            SetRelayNumberAndName();
            var club = cmbClubs.SelectedItem as Club;
            if (club == null)
            {
                return;
            }

            // A club without a nation leaves the current nation selection unchanged.
            if (club.Nation != null)
            {
                cmbNations.SelectedValue = club.Nation;
            }
        }
        private void CmbClubs_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!cmbClubs.IsKeyboardFocusWithin) return;
            // Typed text renames the team only while no existing club is selected; the number
            // stays 1 because no team of that club is known.
            if (cmbClubs.SelectedItem is Club) return;
            SetRelayNumberAndName();
        }
        private void CmbGender_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same user-interaction guard as for the club combo.
            if (!cmbGender.IsDropDownOpen && !cmbGender.IsKeyboardFocusWithin)
            {
                return;
            }

            SetRelayNumberAndName();
        }

        /// <summary>
        /// Returns false and changes nothing when no gender is selected or when there is neither a
        /// club nor club text.
        /// </summary>
        private bool SetRelayNumberAndName()
        {
            if (!(cmbGender.SelectedItem is Gender))
            {
                return false;
            }

            var sg = (Gender)cmbGender.SelectedItem;
            var goodNr = 1;

            string clubName;
            var club = cmbClubs.SelectedItem as Club;
            if (club != null)
            {
                clubName = club.Name;
                // Other relay teams of the same club and gender, leaving out the team being
                // edited, sorted by number.
                var competitors = club.Competitors
                    .Where(cc => cc.Type == CompetitorType.Relay && cc != DataContext && cc.Gender == sg)
                    .OrderBy(r => r.RelayNumber)
                    .ToList();
                if (competitors.Count > 0)
                {
                    // Takes the lowest unused number: with numbers 1 and 3 the range is 1..4 and
                    // the result is 2; with 1 and 2 the range is 1..3 and the result is 3. The
                    // range has more numbers than there are teams, so First always finds one.
                    goodNr = Enumerable.Range(1, Math.Max(competitors.Last().RelayNumber + 1, competitors.Count + 1))
                        .Except(competitors.Select(r => r.RelayNumber))
                        .First();
                }
            }
            else if (!string.IsNullOrWhiteSpace(cmbClubs.Text))
            {
                clubName = cmbClubs.Text;
            }
            else
            {
                return false;
            }

            udRelayNumber.Value = goodNr;
            // For example club "TV Nord" with number 2 gives "TV Nord 2".
            txtLastname.Text = clubName + " " + goodNr;
            return true;
        }

        /// <summary>
        /// Only a number typed by the user renames the team, and the number is not checked against
        /// numbers already in use, so club "TV Nord" with value 5 gives "TV Nord 5".
        /// </summary>
        private void UdRelayNumber_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!udRelayNumber.IsKeyboardFocusWithin)
            {
                return;
            }

            string clubName;
            var club = cmbClubs.SelectedItem as Club;
            if (club != null)
            {
                clubName = club.Name;
            }
            else if (!string.IsNullOrWhiteSpace(cmbClubs.Text))
            {
                clubName = cmbClubs.Text;
            }
            else
            {
                return;
            }

            if (!udRelayNumber.Value.HasValue)
            {
                return;
            }

            txtLastname.Text = clubName + " " + udRelayNumber.Value.Value;
        }

        private void cmbNations_Error(object sender, ValidationErrorEventArgs e)
        {
            // Only newly added errors count, and the nation is required only while the "no nation"
            // checkbox is unchecked.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                if (cb_NoNation.IsChecked == false)
                {
                    NotificationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:nation_is_required"));
                    HasErrors = true;
                }
            }
        }

        private void cmbClubs_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                NotificationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
                HasErrors = true;
            }
        }
        /// <summary>
        /// The checkbox hides or shows both the nation label and the combo.
        /// </summary>
        private void NoNation_Click(object sender, RoutedEventArgs e)
        {
            if (cb_NoNation.IsChecked.GetValueOrDefault())
            {
                tb_Nations.Visibility = Visibility.Collapsed;
                cmbNations.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_Nations.Visibility = Visibility.Visible;
                cmbNations.Visibility = Visibility.Visible;
            }
        }

        private void txtLastname_Error(object sender, ValidationErrorEventArgs e)
        {
            // This handler only notifies and leaves HasErrors unchanged, and it uses App.Notify
            // rather than NotificationHost.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                App.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:relayname_is_required"));
            }
        }
    }
}
