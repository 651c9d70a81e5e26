/*
 * Backs a WPF control for editing one competitor and, optionally, filling it from a base-athlete
 * list. New prefills bib and nation. SaveAsync then pushes every bound field into the competitor,
 * resolves or creates its club, and may add an entry for a single-event competition. After that it
 * saves the database, sends the changed entities over the network and warns about duplicate bibs
 * or codes. The last saved club and nation are kept in fields and reused by the next New. A
 * debounced text search filters the base athletes, and a chosen suggestion is copied into the
 * competitor and saved through the same SaveAsync path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using MoreLinq;
using norririo.competition;
using norririo.competition.ExternalInterfaces.WorldAthletics;
using norririo.Helpers;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Clubs;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using norririo.competition.Helper;
using norririo.UI.Entries;

namespace norririo.UI
{
	/// <summary>
	/// Interaktionslogik für ucCompetitorDetails.xaml
	/// </summary>
	public partial class ucCompetitorDetails : ucNorririoBase
	{
		/// <summary>
		/// Set only at the end of a successful SaveAsync and read by New to preselect the club and
		/// nation for the next competitor.
		/// </summary>
		private Club _lastClub;
		private string _lastNation;
		/// <summary>
		/// Debounce interval for the suggestion search: ApplySearchCriteria is deferred by this
		/// much on each search event.
		/// </summary>
		private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
		/// <summary>
		/// Created lazily on the first search event and reused afterwards.
		/// </summary>
		private DeferredAction deferredSearchAction;
		/// <summary>
		/// Null when the application object does not implement the interface, which is why every
		/// notification goes through the null-conditional call.
		/// </summary>
		private readonly INotifitcationHost NotificationHost;
		/// <summary>
		/// Decides where New puts keyboard focus; SaveAsync and UseSuggestionAsync overwrite it on
		/// each call.
		/// </summary>
		private bool isUsingSuggestions;

		public ucCompetitorDetails()
		{
			DataContext = null;
			NotificationHost = Application.Current as INotifitcationHost;

			// Suggestions are enabled only when the base-athlete store holds at least one athlete.
			if (StaticJsonStore.JBaseAthletes != null && StaticJsonStore.JBaseAthletes.Values != null && StaticJsonStore.JBaseAthletes.Values.Count > 0)
			{
				isUsingSuggestions = true;
			}
			else
			{
				isUsingSuggestions = false;
			}

			// The named controls exist only after InitializeComponent, so the grid rows can be
			// moved only after this call.
			InitializeComponent();
			// Try to get data safe
			if (App != null)
			{
				// Subscribing keeps the name order in step when the setting changes later; at
				// construction only the firstname-first case moves rows, and tab indexes are not
				// touched here.
				App.Settings.PropertyChanged += Settings_PropertyChanged;

				if (App.Settings.FirstnameFirst)
				{
					Grid.SetRow(txtFirstname, 3);
					Grid.SetRow( tbFirstname, 3);

					Grid.SetRow( txtLastname, 5);
					Grid.SetRow( tbLastname, 5);
				}
			}
		}

		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Swaps the firstname and lastname fields between rows 3 and 5 and sets TabIndex 4 or
			// 6 to match, so tab order follows the visual order.
			if (e.PropertyName == nameof(Settings.FirstnameFirst))
			{
				if (App.Settings.FirstnameFirst)
				{
					Grid.SetRow(txtFirstname, 3);
					Grid.SetRow(tbFirstname, 3);

					Grid.SetRow(txtLastname, 5);
					Grid.SetRow(tbLastname, 5);

					txtFirstname.TabIndex = 4;
					txtLastname.TabIndex = 6;
				}
				else
				{
					Grid.SetRow(txtFirstname, 5);
					Grid.SetRow(tbFirstname, 5);

					Grid.SetRow(txtLastname, 3);
					Grid.SetRow(tbLastname, 3);

					txtFirstname.TabIndex = 6;
					txtLastname.TabIndex = 4;
				}
			}
		}

		/// <summary>
		/// Reset to false at the start of SaveAsync and set to true by the validation error
		/// handlers below; no handler sets it back to false.
		/// </summary>
		public bool HasErrors
		{
			get { return (bool)GetValue(HasErrorsProperty); }
			set { SetValue(HasErrorsProperty, value); }
		}

		public bool WithoutCode
		{
			get { return (bool)GetValue(WithoutCodeProperty); }
			set { SetValue(WithoutCodeProperty, value); }
		}

		public static readonly DependencyProperty WithoutCodeProperty =
			DependencyProperty.Register("WithoutCode", typeof(bool), typeof(ucCompetitorDetails), new PropertyMetadata(false));

		/// <summary>
		/// When true, cmbNations_Error raises no notification and leaves HasErrors unchanged.
		/// </summary>
		public bool WithoutNation
		{
			get { return (bool)GetValue(WithoutNationProperty); }
			set { SetValue(WithoutNationProperty, value); }
		}

		public static readonly DependencyProperty WithoutNationProperty =
			DependencyProperty.Register("WithoutNation", typeof(bool), typeof(ucCompetitorDetails), new PropertyMetadata(false));

		public bool WithTransponder
		{
			get { return (bool)GetValue(WithTransponderProperty); }
			set { SetValue(WithTransponderProperty, value); }
		}

		public static readonly DependencyProperty WithTransponderProperty =
			DependencyProperty.Register("WithTransponder", typeof(bool), typeof(ucCompetitorDetails), new PropertyMetadata(false));

		public static readonly DependencyProperty HasErrorsProperty =
			DependencyProperty.Register("HasErrors", typeof(bool), typeof(ucCompetitorDetails), new PropertyMetadata(false));

		/// <summary>
		/// Raised at the very end of SaveAsync with the saved competitor.
		/// </summary>
		public event DetailsSave DetailsSaved;

		public void New(Competitor c)
		{
			// The license country is used only when no nation has been remembered from an earlier
			// save, so a previously saved nation always wins.
			if (string.IsNullOrWhiteSpace(this._lastNation))
			{
				if (LicenseHost?.License?.Country != null)
				{
					this._lastNation = this.LicenseHost.License.Country;
				}
				else
				{
					this._lastNation = "";
				}
			}

			this.stb_Autocomplete.Text = "";
			if (c != null)
			{
				// Falls back to the current competition for a competitor not yet attached to one.
				var competition = c.Competition ?? DatabaseHost?.CurrentCompetition;
				// Takes the other single competitor with the highest numeric bib. With bibs 7, 12
				// and 30 already present, the new competitor gets "31".
				var ccc = competition?.Competitors.Where(cc => !ReferenceEquals(cc, c) && cc.Type == CompetitorType.Single).OrderByDescending(cc => cc.NumericBib).FirstOrDefault();
				if (ccc != null)
				{
					c.Bib = (ccc.NumericBib + 1).ToString();
				}
				else
				{
					// Reached only when no other single competitor exists, so the count is 0 and
					// the bib becomes "1". Without any competition the nullable sum is null and
					// ToString gives an empty string.
					c.Bib = (competition?.Competitors.Count(cc => !ReferenceEquals(cc, c) && cc.Type == CompetitorType.Single) + 1).ToString();
				}

				c.Nation = _lastNation;
			}

			// Must be called before this.cmbClubs.SelectedItem
			if (isUsingSuggestions)
			{
				this.stb_Autocomplete.Focus();
			}
			else
			{
				this.txtLastname.Focus();
			}

			// Restores the club and nation used in the last save.
			this.cmbClubs.SelectedItem = this._lastClub;
			this.cmbNations.SelectedValue = this._lastNation;
		}

		public void Reset(object sender, ExecutedRoutedEventArgs e)
		{
			// Re-reads every listed control from its binding source, discarding edits that were
			// not yet written back to the competitor.
			this.cmbClubs.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
			this.cmbGender.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
			this.txtFirstname.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtLastname.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtInfix.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtPostfix.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtPrefix.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtBib.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtBirthdate.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtCode.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtTransponder.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtSecondaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtTertiaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtQuaternaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			this.txtParaClassification.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}

		public async Task SaveAsync(object sender, ExecutedRoutedEventArgs e)
		{
			// Without a competitor as DataContext there is nothing to save.
			if (DataContext == null)
			{
				return;
			}

			// A null argument marks a programmatic call, as from UseSuggestionAsync, which keeps
			// suggestion mode. Otherwise suggestion mode stays on only if focus is inside the
			// suggestion border.
			if (e == null)
			{
				this.isUsingSuggestions = true;
			}
			else
			{
				this.isUsingSuggestions = false;
				var focused = FocusManager.GetFocusedElement(this.bd_Suggestions);
				if (this.bd_Suggestions.IsKeyboardFocusWithin || focused != null)
				{
					this.isUsingSuggestions = true;
				}
			}

			Competitor c = (Competitor)DataContext;
			// Cleared here so that only errors raised during this save count.
			HasErrors = false;
			// With no nation selected, the fallback order is the competitor's own nation, then the
			// last saved nation, then the license country, then "GER". The result is then shown in
			// the combo box.
			if (cmbNations.SelectedValue == null)
			{
				if (string.IsNullOrEmpty(c.Nation))
				{
					if (!string.IsNullOrWhiteSpace(this._lastNation))
					{
						c.Nation = this._lastNation;
					}
					else
					{
						if (LicenseHost?.License?.Country != null)
						{
							c.Nation = this.LicenseHost.License.Country;
						}
						else
						{
							c.Nation = "GER";
						}
					}
				}

				cmbNations.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
			}
			else
			{
				c.Nation = (string)cmbNations.SelectedValue;
			}

			cmbGender.GetBindingExpression(Selector.SelectedItemProperty).UpdateSource();

			// this.HasErrors is still false at this point, if we're using suggestions
			if (cmbClubs.SelectedItem == null && cmbClubs.Text != string.Empty)
			{
				// Typed club names are matched case-insensitively against the competition's clubs
				// before a new club is created.
				var found = c.Competition.Clubs.FirstOrDefault(cc => cc.Name.ToLower() == cmbClubs.Text.ToLower());
				if (found == null)
				{
					// generate new club
					found = new Club(c.Serie) { Name = cmbClubs.Text, Competition = c.Competition };
					c.Competition.Clubs.AddIfNotExists(found);
					found.UpdateNavigation();
				}

				// A non-blank competitor nation is also written to an existing club that matched
				// by name.
				if (!string.IsNullOrWhiteSpace(c.Nation))
				{
					found.Nation = c.Nation;
				}

				c.Club = found;
				found.UpdateNavigation();
				cmbClubs.SelectedItem = found;
			}
			else if (cmbClubs.SelectedItem != null)
			{
				// A selected club reaches the competitor only through the binding.
				cmbClubs.GetBindingExpression(Selector.SelectedItemProperty).UpdateSource();
			}
			else
			{
                // Try to fall back
                if (c.Club != null)
                {
                    // A competitor that already has a club keeps it; the combo box is reset to
                    // that club and an error is shown.
                    this.NotificationHost?.Notify(NotificationLevel.Error,
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
                    cmbClubs.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
                }
                else
                {
                    string natCode = "";
                    string natName = "";
                    Club nClub = null;
                    if (!string.IsNullOrEmpty(c.Nation))
                    {
                        natCode = c.Nation;
                        // natName is the nation's display text in the combo box, while natCode is
                        // the stored nation code.
                        natName = cmbNations.Text;
                        // use the first generic nat club or the club with the right def. name
                        nClub = c.Competition.Clubs.FirstOrDefault( exnc => exnc.Name == natName || (exnc.Nation == natCode && string.IsNullOrEmpty(exnc.Name)));
                    }

                    if (nClub != null)
                    {
                        c.Club = nClub;
                        cmbClubs.SelectedItem = nClub;
                    }
                    else
                    {
                        // The generated club starts with a fixed default name. That name is
                        // replaced by the nation's display text when there is one, and the user is
                        // notified that a default club was made.
                        var generatedClub = new Club(c.Serie) { Name = "Namenloser Verein", Competition = c.Competition };
                        c.Competition.Clubs.AddIfNotExists(generatedClub);
                        generatedClub.UpdateNavigation();
                        generatedClub.Nation = natCode;
                        if (!string.IsNullOrWhiteSpace(natName))
                        {
                            generatedClub.Name = natName;
                        }
                        c.Club = generatedClub;
                        generatedClub.UpdateNavigation();
                        cmbClubs.SelectedItem = generatedClub;
                        NotificationHost?.Notify(NotificationLevel.Error,
                            LocExtension.GetLocalizedValue<string>("norririo.resources:ui:default_club_generated"));
                    }
                }
            }

			// Free text typed into the region box is used when nothing is selected, so regions
			// outside the list can be stored.
			if (cmbRegions.SelectedValue == null)
			{
				c.Region = cmbRegions.Text;
			}
			else
			{
				c.Region = (string)cmbRegions.SelectedValue;
			}

			cmbRegions.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();

			// All text fields are written into the competitor before the class lookup and database
			// save below, so those steps see the values just edited.
			txtFirstname.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtLastname.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtInfix.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtPostfix.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtPrefix.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtParaClassification.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtBib.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtBirthdate.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtCode.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtTransponder.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtSecondaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtTertiaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			txtQuaternaryTransponder.GetBindingExpression(TextBox.TextProperty).UpdateSource();

			SingleEntry entry = null;
			// An entry is created automatically only when the competition has exactly one event.
			if (c.Competition.Events.Count == 1 )
			{
				Event ev = c.Competition.Events[0];

				// Called with the competitor after its fields were written back, so the chosen
				// class reflects the edited data; no class means no entry.
				var cl = ev.GetBestFittingClass(c);
				if (cl != null)
				{
					if (!ev.IsTeamEvent)
					{
						// Single competitors go only into non-relay events and relay competitors
						// only into relay events. Team events never get an automatic entry.
						if ((c.Type == CompetitorType.Single && !ev.IsRelayEvent) ||
							(c.Type == CompetitorType.Relay && ev.IsRelayEvent))
						{
							// Checking the first round keeps repeated saves from adding a second
							// entry for the same round.
							if (c.SingleEntries.FirstOrDefault(ee => ee.Round == ev.FirstRound) == null)
							{
								entry = new SingleEntry(c.Competition.Serie)
								{
									Competitor = c,
									Round = ev.FirstRound,
									Class = cl,
									Type = c.GetEntryTypeForClass(cl),
								};

								c.SingleEntries.Add(entry);
							}
						}
					}
				}
			}

			// Short IDs are generated with this client's number before the save and network send,
			// so the sent entities carry them.
			c.Serie?.GenerateAllShortIDs(NetworkApp.ClientShortNumber);
			c.UpdateNavigation();

			DatabaseHost?.DataBase?.SaveChanges(true, false);

			// The list is sent in this order: club (if any), competitor, and the new entry (only
			// when one was created in this call).
			List<EntityBase> syncList = new List<EntityBase>();
			if (c.Club != null)
			{
				syncList.Add(c.Club);
			}

			syncList.Add(c);
			if (entry != null)
			{
				syncList.Add(entry);
			}

			await NetworkApp.SendDataAsync(syncList).ConfigureAwait(false);

			// An overlong code only produces a warning after the data has already been saved and
			// sent.
			if (c.Code != null && c.Code.Length > 15)
			{
				string errMsg = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitor_code_length_error");
				NotificationHost?.Notify(NotificationLevel.Warning, errMsg);
			}

			// check duplicate bibs
			List<Competitor> dupeCheck = c.Competition.Competitors.Where(c2 => c2.Bib == c.Bib).ToList();
			// The list includes the competitor itself, so more than one match means at least one
			// other shares the bib. The message lists pairs such as "12-Miller,12-Smith".
			if (dupeCheck.Count > 1)
			{
				string errMsg = $"{LocExtension.GetLocalizedValue<string>("norririo.resources:ui:athlete_bib_duplicate")}: {MoreEnumerable.ToDelimitedString(dupeCheck.Select(c2 => $"{c2.Bib}-{c2.Name}"), ",")}";
				NotificationHost?.Notify(NotificationLevel.Warning, errMsg);
			}

			if (c.Club != null && c.Club.RegionObj != null && !string.IsNullOrEmpty(c.Code))
			{
				// Codes count as duplicates only among single competitors whose clubs share the
				// same region object.
				List<Competitor> dupeCheck2 = c.Competition.Competitors.Where(cc =>
					cc.Type == CompetitorType.Single && cc.Club != null && cc.Club.RegionObj != null &&
					cc.Club.RegionObj == c.Club.RegionObj && cc.Code == c.Code).ToList();

				if (dupeCheck2.Count > 1)
				{
					string errMsg = $"{LocExtension.GetLocalizedValue<string>("norririo.resources:ui:athlete_code_duplicate")}: {MoreEnumerable.ToDelimitedString(dupeCheck2.Select(c2 => $"{c2.Bib}-{c2.Name}"), ",")}";
					NotificationHost?.Notify(NotificationLevel.Warning, errMsg);
				}
			}

			// Remembered for the next call to New.
			_lastClub = c.Club;
			_lastNation = c.Nation;

			if (DetailsSaved != null)
			{
				DetailsSaved(c);
			}
		}

		private async void butEditClub_Click(object sender, RoutedEventArgs e)
		{
			if (DataContext == null)
			{
				return;
			}

			ucClubDetails ucc = new ucClubDetails();
			wdGenericDisplay wc = new wdGenericDisplay(ucc);

			// With no selected club, a club named from the typed text is created, added to the
			// competition and assigned to the competitor before the editor opens.
			if (cmbClubs.SelectedItem == null)
			{
				Competitor c = this.DataContext as Competitor;
				var competition = c?.Competition ?? DatabaseHost?.CurrentCompetition;
				Club neuClub = new Club(competition?.Serie) { Name = cmbClubs.Text, Competition = competition };
				competition?.Clubs.AddIfNotExists(neuClub);

				if (c != null)
				{
					c.Club = neuClub;
				}

				neuClub.UpdateNavigation();
				ucc.DataContext = neuClub;
			}
			else
			{
				ucc.DataContext = (Club)cmbClubs.SelectedItem;
			}

			// Nothing is saved when the dialog is cancelled.
			bool? show = wc.ShowDialog();

			if (show.HasValue && show.Value)
			{
				// this is necessary, because WPF does not magnificently databind comboboxes
				await ucc.Save(null, null);
				// Clearing first makes the next assignment a real change even when it is the same
				// club object.
				this.cmbClubs.SelectedItem = null;
				this.cmbClubs.SelectedItem = ucc.DataContext;
			}
		}

		private void txtBib_Error(object sender, ValidationErrorEventArgs e)
		{
			// A null argument is accepted, so this can be invoked directly as well as from a
			// validation event.
			if (e == null || e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:bib_is_required"));
				HasErrors = true;
			}
		}

		private void txtLastname_Error(object sender, ValidationErrorEventArgs e)
		{
			// Only newly added errors are reported; removed errors leave HasErrors as it is.
			if (e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lastname_is_required"));
				HasErrors = true;
			}
		}

		private void txtInfix_Error(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lastname_is_required"));
				HasErrors = true;
			}
		}

		private void txtFirstname_Error(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:firstname_is_required"));
				HasErrors = true;
			}
		}

		private void txtBirthdate_Error(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:birthdate_is_required"));
				HasErrors = true;
			}
		}

		private void cmbNations_Error(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added && !WithoutNation)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:nation_is_required"));
				HasErrors = true;
			}
		}

		private void cmbClubs_Error(object sender, ValidationErrorEventArgs e)
		{
			if (e.Action == ValidationErrorEventAction.Added)
			{
				NotificationHost?.Notify(NotificationLevel.Error,
					LocExtension.GetLocalizedValue<string>("norririo.resources:ui:club_is_required"));
				HasErrors = true;
			}
		}

		#region Suggestions

		private void SuggestionUp(object sender, ExecutedRoutedEventArgs e)
		{
			// The selection stops at the first and last item instead of wrapping, and the current
			// item is scrolled into view either way.
			if (this.lst_AthleteSuggestion.SelectedIndex > 0)
			{
				this.lst_AthleteSuggestion.SelectedIndex--;
			}

			this.lst_AthleteSuggestion.ScrollIntoView(this.lst_AthleteSuggestion.SelectedItem);
		}

		private void SuggestionDown(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.lst_AthleteSuggestion.SelectedIndex < this.lst_AthleteSuggestion.Items.Count - 1)
			{
				this.lst_AthleteSuggestion.SelectedIndex++;
			}

			this.lst_AthleteSuggestion.ScrollIntoView(this.lst_AthleteSuggestion.SelectedItem);
		}

		/// <summary>
		/// Button, command and double click all lead to the same UseSuggestionAsync.
		/// </summary>
		private async void btn_SubmitUseSuggestion(object sender, RoutedEventArgs e)
		{
			await this.UseSuggestionAsync();
		}

		private async void SuggestionUse(object sender, ExecutedRoutedEventArgs e)
		{
			await this.UseSuggestionAsync();
		}

		private async void Lst_AthleteSuggestion_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			await this.UseSuggestionAsync();
		}

		private async void cb_UseFeeItem_click(object sender, RoutedEventArgs e)
		{
			// The checkbox's DataContext is the fee item it stands for.
			var checkbox = (CheckBox)sender;

			var feeItem = checkbox.DataContext as FeeItem;
			var competitor = this.DataContext as Competitor;

			var bValue = (bool)checkbox.IsChecked;

			if (feeItem == null || competitor == null)
			{
				return;
			}

			List<EntityBase> changes = new List<EntityBase>();
			// The competitor is always sent, and a newly created fee item is sent with it. When
			// unchecking, only the competitor goes into the list after the item's navigations are
			// removed.
			changes.Add(competitor);

			if (bValue)
			{
				// Checking an already linked fee item creates no second link.
				if (!competitor.CompetitorFeeItems.Any(f => f.FeeItem == feeItem))
				{
					var neu = new CompetitorFeeItem(competitor.Serie);
					neu.FeeItem = feeItem;
					neu.Competitor = competitor;
					neu.UpdateNavigation();
					changes.Add(neu);
				}
			}
			else
			{
				var found = competitor.CompetitorFeeItems.FirstOrDefault(c => c.FeeItem == feeItem);
				found?.DeleteNavigations();
			}


			await NetworkApp.SendDataAsync(changes).ConfigureAwait(false);
		}

		private void ApplySearchCriteria()
		{
			// The search is case-insensitive because both the text and the compared fields are
			// lowercased.
			var st = this.stb_Autocomplete.Text.ToLowerInvariant();

			if (string.IsNullOrEmpty(st))
			{
				// An empty box clears the list, but text with one or two characters leaves the
				// previous results showing.
				this.lst_AthleteSuggestion.ItemsSource = null;
				return;
			}

			if (st.Length < 3)
			{
				return;
			}

			// Splitting on whitespace leaves empty pieces for repeated spaces; the loop below
			// drops them.
			var term = st.Split();
			var terms = term.ToList();
			if (terms.Count <= 0)
			{
				return;
			}

			for (int i = terms.Count - 1; i >= 0; i--)
			{
				if (terms[i].Length < 1)
				{
					terms.Remove(terms[i]);
				}
			}

			// Matches up to two letters followed by digits. For "ab123" the letters "ab" filter
			// the LV field and "123" is used as bib or code. The match is not anchored, so "ax12"
			// inside "max12" also counts.
			Regex regex = new Regex(@"([a-zA-Z]{0,2})(\d+)");
			// Only athletes with an active license and a non-blank lastname can be suggested.
			IEnumerable<resources.ExternalInterfaces.InternalFormats.BaseData.Competitor> jb = StaticJsonStore.JBaseAthletes.Values.Where(v => v.ActiveLicense);
			jb = jb.Where(r => !string.IsNullOrWhiteSpace(r.Lastname));
			// Each term narrows the previous result, so all terms must match.
			foreach (var term2 in terms)
			{
				Match match = regex.Match(term2);
				if (match.Success)
				{
					if (match.Groups.Count == 3)
					{
						if (!string.IsNullOrEmpty(match.Groups[1].Value))
						{
							jb = jb.Where(jbit => jbit.LV != null && jbit.LV.ToLowerInvariant() == match.Groups[1].Value);
						}

						var jb2 = jb.Where(r => r.Bib == match.Groups[2].Value);
						// A single exact bib match replaces the result outright. Otherwise
						// athletes whose code contains the digits or whose bib equals them are
						// kept.
						if (jb2.Count() == 1)
						{
							jb = jb2.ToList();
						}
						else
						{
							jb = jb.Where(jbit => (jbit.Code != null && jbit.Code.Contains(match.Groups[2].Value)) ||
							                      (jbit.Bib != null && jbit.Bib == match.Groups[2].Value));
						}
					}
				}
				else
				{
					// Terms without digits match as substrings of the first or last name.
					jb = jb.Where(jbit => (jbit.Firstname != null && jbit.Firstname.ToLowerInvariant().Contains(term2)) ||
					                      (jbit.Lastname != null && jbit.Lastname.ToLowerInvariant().Contains(term2)));
				}
			}

			// Shows at most 15 hits sorted by last then first name, with the first one preselected
			// for keyboard use.
			this.lst_AthleteSuggestion.ItemsSource = jb.OrderBy(r => r.Lastname).ThenBy(r => r.Firstname).Take(15);
			this.lst_AthleteSuggestion.SelectedIndex = 0;
		}

		private void Autocomplete_OnSearch(object sender, RoutedEventArgs e)
		{
			if (this.deferredSearchAction == null)
			{
				// ApplySearchCriteria runs only through this deferred action, each search event
				// deferring it again by searchDelay.
				this.deferredSearchAction = DeferredAction.Create(this.ApplySearchCriteria);
			}

			this.deferredSearchAction.Defer(this.searchDelay);
		}

		private async Task UseSuggestionAsync()
		{
			// Set before the checks, so even an aborted attempt leaves suggestion mode on.
			this.isUsingSuggestions = true;
			if (this.lst_AthleteSuggestion.SelectedItem == null)
			{
				return;
			}

			var jba = (resources.ExternalInterfaces.InternalFormats.BaseData.Competitor)this.lst_AthleteSuggestion.SelectedItem;
			if (jba == null)
			{
				return;
			}

			if (this.DataContext == null)
			{
				return;
			}

			Competitor competitor = (Competitor)this.DataContext;
			// An athlete counts as already present when its external id is in a competitor's id
			// list or its Dradetra GUID matches. The user sees the bibs of those competitors and
			// can cancel.
			var foundCompetitors = competitor.Competition.Competitors.Where(c => (jba.ExternalId != null && c.BradaTroIds.Contains(jba.ExternalId)) || (jba.DradetraGuid != null && c.DradetraGuid == jba.DradetraGuid)).ToList();
			if (foundCompetitors.Any())
			{
				string foundComp = foundCompetitors.Select(d => d.Bib).ToDelimitedString(",");
				if (MessageBox.Show(
					    string.Format(LocExtension.GetLocalizedValue<string>(
						    "norririo.resources:ui:duplicate_competitor_text_bibs"), foundComp),
					    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:duplicate_competitor_caption"),
					    MessageBoxButton.YesNo) == MessageBoxResult.No)
				{
					return;
				}
			}

			// Asks before overwriting a competitor that already has a first or last name.
			if (!string.IsNullOrEmpty(competitor.Lastname) || !string.IsNullOrEmpty(competitor.Firstname))
			{
				if (MessageBox.Show(
					    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:override_competitor_text"),
					    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:override_competitor_caption"),
					    MessageBoxButton.YesNo) == MessageBoxResult.No)
				{
					return;
				}
			}

			BaseDataHelper.CopyBaseDataCompetitorToNorririoCompetitor(jba, competitor);

			// The null event argument keeps suggestion mode on inside SaveAsync.
			await this.SaveAsync(this, null);

			// Entry values are recomputed after the save, once the copied data is in place, for
			// every entry that has a class.
			foreach (var entry in competitor.Entries)
			{
				if (entry.Class != null)
				{
					EntryHelper.SetAllEntryValues(entry, entry.Class, competitor);
				}
			}
		}

		private async void btn_ExtraData_Click(object sender, RoutedEventArgs e)
		{
			Competitor comp = this.DataContext as Competitor;
			// Names are generated first when the competitor has none, so the editor has fields to fill.
			if (comp.ExtraNames == null) comp.SetExtraNames();
			// The dialog is modal, and the competitor is sent afterwards whatever the dialog
			// returned.
			wdCompetitorExtras dlg = new wdCompetitorExtras();
			dlg.Competitor = comp;
			dlg.Owner = Application.Current.MainWindow;
			dlg.ShowDialog();
			await NetworkApp.SendDataAsync(comp).ConfigureAwait(false);
		}

		private async void ExplainFee_OnClick(object sender, RoutedEventArgs e)
		{
			Competitor comp = this.DataContext as Competitor;
			if (comp != null)
			{
				wdFeeExplainer dlg = new wdFeeExplainer();
				dlg.Competitor = comp;
				dlg.Owner = Application.Current.MainWindow;
				dlg.ShowDialog();
				List<EntityBase> ebList = new List<EntityBase>();
				ebList.Add(comp);
				// Besides the competitor, every entry, extra fee and fee item referenced by a
				// payment item is sent, since the dialog can change them.
				ebList.AddRange(comp.PaymentItems.Where(p => p.Entry != null).Select(p => p.Entry));
				ebList.AddRange(comp.PaymentItems.Where(p => p.EntryExtraFee != null).Select(p => p.EntryExtraFee));
				ebList.AddRange(comp.PaymentItems.Where(p => p.CompetitorFeeItem != null)
					.Select(p => p.CompetitorFeeItem));
				await NetworkApp.SendDataAsync(ebList).ConfigureAwait(false);
			}
		}

		#endregion

		private async void btn_PullSbPb(object sender, RoutedEventArgs e)
		{
			var competitor = this.DataContext as Competitor;
			if (competitor != null)
			{
                // The splash is shown without blocking and is closed in the finally block, whether
                // the update succeeds or throws.
                var wds = new wdSplash();
                wds.Owner = this.App.MainWindow;
                wds.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:loading_sb_pb"));
                wds.Show();

                try
                {
                    // The performance database is used when the competitor has a GUID code, a NED
                    // id, or a non-empty Dradetra GUID outside the World tenant. World Athletics
                    // is used only otherwise, and only with its id.
                    if (competitor.GuidCode != null || !string.IsNullOrWhiteSpace(competitor.NEDExternalId) ||
                        (competitor.DradetraGuid != null && competitor.DradetraGuid != Guid.Empty &&
                         competitor.Tenant.GetValueOrDefault() != TenantIdentifier.World))
                    {
                        PerfDbCommunicator communicator = new PerfDbCommunicator();
                        await communicator.UpdateAllCompetitorSbPb(competitor);
                    }
                    else if (!string.IsNullOrWhiteSpace(competitor.WorldAthleticsId))
                    {
                        await new WorldAthleticsConnector().UpdateAllCompetitorSbPb(competitor);
                    }

                    // The competitor and all its entries are sent even when neither source applied
                    // and nothing was fetched.
                    var send = new List<EntityBase>();
                    send.Add(competitor);
                    send.AddRange(competitor.Entries);
                    await NetworkApp.SendDataAsync(send);
                }
                catch (Exception ex)
                {
                    // Failures from either source or from sending are only logged, not shown to
                    // the user.
                    GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                }
                finally
                {
                    wds.Close();
                }
            }
        }
    }
}
