/*
 * A WPF user control that edits the `Club` bound as its DataContext and can fill it from a static
 * list of base clubs. `New` prepares the form for entry by presetting the nation and focusing
 * either the suggestion box or the name box. Typing in the suggestion box runs a delayed search
 * that shows at most 15 matching base clubs. Picking one (double-click, button or command) copies
 * its fields onto the current club and calls `Save`. `Save` writes combo and text values into the
 * club, refreshes its navigation and short IDs, saves the database and sends the club over the
 * network when a network app exists.
 */
namespace norririo.UI.Clubs {
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using resources;
    using resources.Enums;
    using Dradetra.Athletics.Enums;
    using WPFLocalizeExtension.Extensions;
    using competition;
    using resources.Controls;
    using resources.Helper;

    public partial class ucClubDetails {
        private bool _errors;
        /// <summary>
        /// Nation of the last saved club; `New` preselects it and seeds it from the license country
        /// when it is empty.
        /// </summary>
        private string _lastNation;
        private readonly INetworkApp netApp;
        /// <summary>
        /// Each search event restarts this delay, so the search runs 250 ms after the last
        /// keystroke.
        /// </summary>
        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
        private readonly INotifitcationHost notifitcationHost;
        /// <summary>
        /// Created on the first search event and reused for every later one.
        /// </summary>
        private DeferredAction deferredSearchAction;
        /// <summary>
        /// Chooses where `New` puts the focus; it is true only when base club data with at least
        /// one entry was loaded at construction.
        /// </summary>
        private bool isUsingSuggestions;

        public ucClubDetails() {
            // The `as` casts give null when the application does not implement the interface, so
            // later uses check `netApp` and `notifitcationHost` for null.
            netApp = Application.Current as INetworkApp;
            notifitcationHost = Application.Current as INotifitcationHost;

            InitializeComponent();

            if (StaticJsonStore.JBaseClubs != null && StaticJsonStore.JBaseClubs.Values != null && StaticJsonStore.JBaseClubs.Values.Count > 0) {
                isUsingSuggestions = true;
            } else {
                isUsingSuggestions = false;
            }
        }

        /// <summary>
        /// Guesses the town from the club name, but only while the club has no town yet.
        /// </summary>
        private void txtName_TextChanged(object sender, TextChangedEventArgs e) {
            if (((FrameworkElement) sender).DataContext == null) return;
            // `txtTown` is null until `InitializeComponent` has created it, so early `TextChanged`
            // events are ignored.
            if (txtTown == null) return;

            var currentClub = this.DataContext as Club;
            if (currentClub != null && !string.IsNullOrWhiteSpace(currentClub.Town)) {
                return;
            }

            // Split always yields at least one element, so `Last()` cannot throw. Empty text gives
            // one empty token and clears the town. For example, "TSV Berg 07" ends in "07" (2
            // chars), so the second-last token "Berg" becomes the town, while "LG Nord" yields
            // "Nord".
            var splitname = txtName.Text.Split(' ');
            if (splitname.Last().Length > 3) {
                txtTown.Text = splitname.Last();
            } else {
                if (splitname.Count() > 1) {
                    txtTown.Text = splitname[splitname.Length - 2];
                } else {
                    txtTown.Text = "";
                }
            }
        }

        public void New(object sender, ExecutedRoutedEventArgs e) {
            // The license country is used only when no nation is remembered, so after a save the
            // last club's nation wins.
            if (string.IsNullOrWhiteSpace(_lastNation)) {
                if (LicenseHost?.License?.Country != null) {
                    _lastNation = LicenseHost.License.Country;
                } else {
                    _lastNation = "";
                }
            }

            stb_Autocomplete.Text = "";

            if (isUsingSuggestions) {
                stb_Autocomplete.Focus();
            } else {
                txtName.Focus();
            }

            cmbNations.SelectedValue = _lastNation;
        }

        /// <summary>
        /// Also called from `UseSuggestion` with null arguments, which it never reads. The direct
        /// cast throws if DataContext is not a `Club`.
        /// </summary>
        public async Task Save(object sender, ExecutedRoutedEventArgs e) {
            var club = (Club) DataContext;
            // When nothing is selected, the text typed into the editable combo is stored instead,
            // so free entries survive.
            if (cmbAreas.SelectedValue == null) {
                club.Area = cmbAreas.Text;
            } else {
                club.Area = (string) cmbAreas.SelectedValue;
            }
            if (cmbDistricts.SelectedValue == null) {
                club.District = cmbDistricts.Text;
            } else {
                club.District = (string) cmbDistricts.SelectedValue;
            }
            // The club type changes only when a value is selected; otherwise the existing type is
            // kept.
            if (cmbClubType.SelectedValue != null) {
                club.Type = (ClubType) cmbClubType.SelectedValue;
            }
            if (cmbRegions.SelectedValue == null) {
                club.Region = cmbRegions.Text;
            } else {
                club.Region = (string) cmbRegions.SelectedValue;
            }
            if (cmbNations.SelectedValue == null) {
                // The fixed default "GER" is applied only when the club has no nation;
                // `UpdateTarget` then shows it in the combo.
                if (string.IsNullOrWhiteSpace(club.Nation)) {
                    club.Nation = "GER";
                }
                cmbNations.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
            } else {
                club.Nation = (string) cmbNations.SelectedValue;
            }
            // Reloads the combos from the club so they display exactly what was just stored.
            cmbAreas.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
            cmbDistricts.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
            cmbRegions.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
            // Pushes the text boxes into the club; this must happen before `UpdateNavigation` and
            // `SaveChanges` so the edits are included.
            txtCode.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtStreet.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtZip.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTown.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtFax.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtWeb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMail.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtOrgPerc.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            club.UpdateNavigation();

            if (netApp != null) {
                // Short IDs are generated with this client's number before saving, so they are
                // persisted and sent along.
                club?.Competition?.Serie?.GenerateAllShortIDs(netApp.ClientShortNumber);
            }

            DatabaseHost?.DataBase.SaveChanges(true);
            // Remembered for the next `New`.
            _lastNation = club.Nation;
            if (netApp != null) {
                await netApp.SendDataAsync(club);
            }
        }

        /// <summary>
        /// Discards unsaved text edits by reloading each text box from the club; the combo boxes
        /// are left as they are.
        /// </summary>
        public void Reset(object sender, ExecutedRoutedEventArgs e) {
            txtCode.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtStreet.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtZip.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTown.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTel.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtFax.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtWeb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtMail.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtOrgPerc.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        private void txtName_Error(object sender, ValidationErrorEventArgs e) {
            // Only an added error is handled; removing the error does not reset `_errors`.
            if (e.Action == ValidationErrorEventAction.Added) {
                _errors = true;
                notifitcationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:name_is_required"));
            }
        }

        private void Autocomplete_OnSearch(object sender, RoutedEventArgs e) {
            if (deferredSearchAction == null) {
                deferredSearchAction = DeferredAction.Create(ApplySearchCriteria);
            }
            deferredSearchAction.Defer(searchDelay);
        }

        /// <summary>
        /// Case-insensitive AND search: every whitespace-separated term must occur in the name. For
        /// "sv berg", "TSV Bergheim" matches because its lowercase name contains both "sv" and
        /// "berg".
        /// </summary>
        private void ApplySearchCriteria() {
            string inputString = stb_Autocomplete.Text.ToLowerInvariant();
            // Empty input clears the list, while a single character leaves the previous results
            // shown.
            if (string.IsNullOrEmpty(inputString)) {
                lst_ClubSuggestion.ItemsSource = null;
                return;
            }

            if (inputString.Length < 2) {
                return;
            }
            // Split() separates on whitespace; doubled spaces yield empty terms, which match every
            // name and so filter nothing.
            var strings = inputString.Split();
            if (strings.Length == 0) {
                return;
            }

            var term = strings[0];
            var clubs = StaticJsonStore.JBaseClubs.Values.Where(jb => jb.Name != null && jb.Name.ToLowerInvariant().Contains(term));
            if (strings.Length > 1) {
                for (int i = 1; i < strings.Length; i++) {
                    // Copied into a local because the query is lazy; capturing `i` would make
                    // every filter use its final value.
                    var tempterm = strings[i];
                    clubs = clubs.Where(jb => jb.Name != null && jb.Name.ToLowerInvariant().Contains(tempterm));
                }
            }

            // Up to 15 results are shown, and the first is preselected so the use command acts on
            // the top hit.
            lst_ClubSuggestion.ItemsSource = clubs.Take(15);
            lst_ClubSuggestion.SelectedIndex = 0;
        }

        private async void Lst_ClubSuggestion_OnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
            await UseSuggestion();
        }

        private async Task UseSuggestion() {
            // Set before the checks, so later `New` calls focus the suggestion box even if this
            // call returns early.
            isUsingSuggestions = true;
            if (lst_ClubSuggestion.SelectedItem == null) return;

            var selected = (resources.ExternalInterfaces.InternalFormats.BaseData.Club) lst_ClubSuggestion.SelectedItem;

            if (selected == null) return;
            if (this.DataContext == null) return;

            var current = (competition.Club) this.DataContext;

            // Asks only when the club already has a name or town; answering No leaves it
            // unchanged.
            if (!string.IsNullOrEmpty(current.Name) || !string.IsNullOrEmpty(current.Town)) {
                var result = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:override_club_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:override_club_caption"), MessageBoxButton.YesNo);
                if (result == MessageBoxResult.No) {
                    return;
                }
            }

            // These fields are overwritten unconditionally, even with empty values from the
            // suggestion.
            current.Town = selected.Town;
            current.Name = selected.Name;
            current.SecondaryName = selected.ShortName;
            current.BradaTroIds.AddIfNotExists(selected.ExternalId);
            current.Nation = selected.Nation;
            // The suggestion's `Code` is written to both `BaseId` and `Code`.
            current.BaseId = selected.Code;
            current.Region = selected.LV;
            current.Code = selected.Code;

            // `Area` and `District` are replaced only when the suggestion has a value, keeping
            // what the club already had.
            if (!string.IsNullOrEmpty(selected.Area)) {
                current.Area = selected.Area;
            }
            if (!string.IsNullOrEmpty(selected.District)) {
                current.District = selected.District;
            }

            // Persists and sends the club at once through the same path as the save command.
            await Save(null, null);
        }

        private void SuggestionUp(object sender, ExecutedRoutedEventArgs e) {
            // Stops at the first item; scrolling keeps the selection visible.
            if (lst_ClubSuggestion.SelectedIndex > 0) {
                lst_ClubSuggestion.SelectedIndex--;
            }

            lst_ClubSuggestion.ScrollIntoView(lst_ClubSuggestion.SelectedItem);
        }

        private void SuggestionDown(object sender, ExecutedRoutedEventArgs e) {
            // Stops at the last item, so pressing down at the end changes nothing.
            if (lst_ClubSuggestion.SelectedIndex < lst_ClubSuggestion.Items.Count - 1) {
                lst_ClubSuggestion.SelectedIndex++;
            }

            lst_ClubSuggestion.ScrollIntoView(lst_ClubSuggestion.SelectedItem);
        }

        private async void btn_SubmitUseSuggestion(object sender, RoutedEventArgs e) {
            await UseSuggestion();
        }

        private async void SuggestionUse(object sender, ExecutedRoutedEventArgs e) {
            await UseSuggestion();
        }
    }
}
