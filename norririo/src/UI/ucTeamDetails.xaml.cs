/*
 * Edits a team entry of a competitor. For a new team it fills in defaults, and it proposes a team
 * number and a name from the chosen club and gender. On save it pushes the bound fields into the
 * competitor, resolves or creates its club, stores the database and sends the competitor over the
 * network. The club, gender and number inputs feed SetTeamNumberAndName or rebuild the name from
 * their change handlers, but only while the user is working in that input. The club used in the
 * last save is kept in _lastClub and offered again by the next New call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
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
    /// Interaction logic for ucTeamDetails.xaml
    /// </summary>
    public partial class ucTeamDetails
    {
        /// <summary>
        /// Set at the end of each SaveAsync and preselected by New, so new teams entered one after
        /// another default to the same club.
        /// </summary>
        private Club _lastClub;
        
        /// <summary>
        /// Taken from the running application only when it implements the interface; it can be
        /// null, so every use goes through the null-conditional call.
        /// </summary>
        private readonly INotifitcationHost NotificationHost;
        public ucTeamDetails()
        {
            DataContext = null;
            NotificationHost = Application.Current as INotifitcationHost;
            InitializeComponent();
        }

        public void Reset(object sender, ExecutedRoutedEventArgs e)
        {
            // Reloads these inputs from the bound competitor, discarding what the user typed since
            // the last save.
            BindingOperations.GetBindingExpression(cmbClubs, Selector.SelectedValueProperty).UpdateTarget();
            BindingOperations.GetBindingExpression(txtLastname, TextBox.TextProperty).UpdateTarget();
            BindingOperations.GetBindingExpression(cmbGender, Selector.SelectedItemProperty).UpdateTarget();
            BindingOperations.GetBindingExpression(txtInfo1, TextBox.TextProperty).UpdateTarget();
        }



        //special methods of competitor details
        public void New(Competitor te)
        {
            // Defaults for a fresh team are team type, number 1 and male; the number is then
            // recomputed from the preselected club below.
            te.Type = CompetitorType.Team;
            te.TeamNumber = 1;
            te.Gender = Gender.Male;

            cmbClubs.Focus();
            // Preselects the club of the last save; before any save this is null, and
            // SetTeamNumberAndName then falls back to typed text or leaves the fields unchanged.
            cmbClubs.SelectedItem = _lastClub;
            
            SetTeamNumberAndName();
        }

        public async Task SaveAsync(object sender, ExecutedRoutedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }

            // Pushes the edited values into the competitor before it is read; the club is handled
            // separately below because the combo may hold free text instead of an item.
            BindingOperations.GetBindingExpression(txtLastname, TextBox.TextProperty).UpdateSource();
            BindingOperations.GetBindingExpression(cmbGender, Selector.SelectedItemProperty).UpdateSource();
            BindingOperations.GetBindingExpression(udTeamNumber, Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty).UpdateSource();
            BindingOperations.GetBindingExpression(txtInfo1, TextBox.TextProperty).UpdateSource();

            var te = (Competitor) DataContext;

            // Free text with no matching item: an existing club is looked up by case-insensitive
            // name, e.g. typing "tsv" finds a club named "TSV". A new club is created only when
            // none matches, and a nation already set on the competitor is copied to the club.
            if (cmbClubs.SelectedItem == null && cmbClubs.Text != string.Empty)
            {
                var ce = te.Competition.Clubs.FirstOrDefault(cc => cc.Name.ToLower() == cmbClubs.Text.ToLower());
                if (ce == null)
                {
                    ce = new Club(te.Serie) { Name = cmbClubs.Text, Competition = te.Competition };
                    te.Competition.Clubs.AddIfNotExists(ce);
                    ce.UpdateNavigation();
                }

                if (!string.IsNullOrWhiteSpace(te.Nation))
                {
                    ce.Nation = te.Nation;
                }

                te.Club = ce;
                ce.UpdateNavigation();
                cmbClubs.SelectedItem = ce;
            }
            else if (cmbClubs.SelectedItem != null)
            {
                BindingOperations.GetBindingExpression(cmbClubs, Selector.SelectedItemProperty).UpdateSource();
            }
            else if (te.Club != null)
            {
                // No selection and empty text while the competitor already has a club: the club
                // change is refused with an error and the combo is reloaded from the competitor's
                // club, but the rest of the save still runs.
                NotificationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
                BindingOperations.GetBindingExpression(cmbClubs, Selector.SelectedItemProperty).UpdateTarget();
            }
            else
            {
                // No selection, empty text and no club yet: a club with a fixed name is created
                // and attached, so the competitor leaves this branch with a club, and the user is
                // notified.
                var ce = new Club(te.Serie) { Name = "Namenloser Verein", Competition = te.Competition };
                te.Competition.Clubs.AddIfNotExists(ce);
                ce.UpdateNavigation();

                if (!string.IsNullOrWhiteSpace(te.Nation))
                {
                    ce.Nation = te.Nation;
                }

                te.Club = ce;
                ce.UpdateNavigation();
                cmbClubs.SelectedItem = ce;

                NotificationHost?.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:default_club_generated"));
            }

            // Refreshes the competitor's navigation links after the club change, then persists and
            // sends the data; _lastClub is updated only after both have completed.
            te.UpdateNavigation();

            App.DataBase.SaveChanges(true, false);

            await NetworkApp.SendDataAsync(te);

            _lastClub = te.Club;
        }

        private void txtLastname_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                App.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:teamname_is_required"));
            }
        }

        private void cmbClubs_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                App.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
            }
        }

        private async void butEditClub_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }

            var ucc = new ucClubDetails();
            var d = new wdGenericDisplay(ucc);
            var h = DataContext as Competitor;
            if (cmbClubs.SelectedItem == null)
            {
                var cp = h?.Competition ?? DatabaseHost?.CurrentCompetition;
                var c = new Club(cp?.Serie) {Name = cmbClubs.Text, Competition = cp};
                c.UpdateNavigation();
                cp?.Clubs.AddIfNotExists(c);
              if (h != null) h.Club = c;
                ucc.DataContext = c;
                cmbClubs.SelectedItem = c;
            }
            else
            {
                ucc.DataContext = (Club)cmbClubs.SelectedItem;
            }

            var res = d.ShowDialog();

            if (res.HasValue && res.Value)
            {
                await ucc.Save(null, null);

                cmbClubs.SelectedItem = null;
                cmbClubs.SelectedItem = ucc.DataContext;
            }
        }

        private void cmbClubs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes made by code (bindings, New, Reset) arrive with the drop-down
            // closed and without keyboard focus and are ignored, so only user choices recompute
            // number and name.
            if (cmbClubs.IsDropDownOpen == false && cmbClubs.IsKeyboardFocusWithin == false)
            {
                return;
            }
            SetTeamNumberAndName();
            if (!(cmbClubs.SelectedItem is Club c))
            {
                return;
            }

            _ = c.Nation;
        }

        private void CmbClubs_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (cmbClubs.IsKeyboardFocusWithin == false)
            {
                return;
            }

            // Once a real club item is selected, the selection handler covers it; typing drives
            // the name only while the text matches no item.
            if (cmbClubs.SelectedItem is Club)
            {
                return;
            }

            SetTeamNumberAndName();
        }

        private void CmbGender_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbGender.IsDropDownOpen == false && cmbGender.IsKeyboardFocusWithin == false)
            {
                return;
            }

            SetTeamNumberAndName();
        }

        /// <summary>
        /// Keeps the number the user set and only rebuilds the name, e.g. club "Lions" with number
        /// 3 gives "Lions 3". Without a club name, typed text or a number, the name is left as it
        /// is.
        /// </summary>
        private void UdTeamNumber_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (udTeamNumber.IsKeyboardFocusWithin == false)
            {
                return;
            }

            
            var name = "";
            if (cmbClubs.SelectedItem is Club c)
            {
                name = c.Name;
            }
            else if (!string.IsNullOrWhiteSpace(cmbClubs.Text))
            {
                name = cmbClubs.Text;
            }
            else
            {
                return;
            }

            if (!udTeamNumber.Value.HasValue)
            {
                return;
            }

            txtLastname.Text = name + " " + udTeamNumber.Value.Value.ToString();
        }

        /// <summary>
        /// Returns false without touching the inputs when no gender is chosen or there is neither a
        /// club item nor typed text. With a club, the number is the smallest one not used by the
        /// club's other teams of the same gender; free text always gets 1.
        /// </summary>
        private bool SetTeamNumberAndName()
        {
            if (!(cmbGender.SelectedItem is Gender g))
            {
                return false;
            }

            var first = 1;
            var name = "";
            if (cmbClubs.SelectedItem is Club ch)
            {
                name = ch.Name;
                var nameNumbers = ch.Competitors.Where(cc => cc.Type == CompetitorType.Team && cc != DataContext && cc.Gender == g)
                    .OrderBy(r => r.RelayNumber).ToList();
                if (nameNumbers.Count > 0)
                {
                    // Example: other teams numbered 1, 2 and 4, with the last one in the sorted
                    // list having 4. Range(1, max(5, 4)) yields 1..5, minus {1, 2, 4} leaves 3 as
                    // the first free number. The bound is at least count + 1, so a free number
                    // always exists.
                    first = Enumerable.Range(1, Math.Max(nameNumbers.Last().TeamNumber + 1, nameNumbers.Count + 1))
                        .Except(nameNumbers.Select(r => r.TeamNumber)).First();
                }
            }
            else if (!string.IsNullOrWhiteSpace(cmbClubs.Text))
            {
               name = cmbClubs.Text;
            }
            else
            {
                return false;
            }


            udTeamNumber.Value = first;

            txtLastname.Text = name + " " + first;

            return true;
        }
    }
}
