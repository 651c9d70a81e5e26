/*
 * Lists a competition's external IDs, adds new ones by provider and deletes existing ones. The
 * provider picker is filled once in the constructor from the ExternalIdProvider enum names,
 * narrowed by the modules the license holds. Adding and deleting act on the bound Competition at
 * once, through SetExternalId and DeleteNavigations, so the save button only closes the window.
 * Deletion comes from a per-row button, which asks first, and from the grid's Delete command,
 * which does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MoreLinq;
using norririo.competition;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Controls;

namespace norririo.UI.Competition_Settings
{
    /// <summary>
    /// Interaction logic for wdCompetitionExternalIdEditor.xaml
    /// </summary>
    
    public partial class wdCompetitionExternalIdEditor
    {
        #region Dependency Properties

        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register("Competition", typeof(Competition), typeof(wdCompetitionExternalIdEditor),
                                        new FrameworkPropertyMetadata(OnCompetitionChange));

        private static void OnCompetitionChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Competition Competition
        {
            get
            {
                return (Competition)GetValue(CompetitionProperty);
            }
            set
            {
                SetValue(CompetitionProperty, value);
            }
        }

        #endregion

        public wdCompetitionExternalIdEditor()
        {
            InitializeComponent();
            // The filter is built only when the application implements ILicenseHost; otherwise
            // FilterString and SelectedIndex are left as they are.
            if (System.Windows.Application.Current is ILicenseHost tApp)
            {
                var possibleOptions = Enum.GetNames(typeof(Dradetra.Athletics.Enums.ExternalIdProvider)).ToList();
                string[] alwaysHidden = {
                            "PerfDb",
                            "LANVITOR_DSD",
                            "SelleLix",
                            "Helon",
                            "SelleLix_EXR",
                        };
                // WorldAthletics is removed in every case; each license check below then removes a
                // group of names by substring, e.g. every name containing "LANVITOR_" once that
                // module is licensed.
                possibleOptions.Remove(Dradetra.Athletics.Enums.ExternalIdProvider.WorldAthletics.ToString());
                if (tApp.License.IsModuleLicensed(NorririoModule.GARNEMEX_Meldung))
                {
                    possibleOptions.RemoveAll(r => r.Contains("GARNEMEX_"));
                }
                if (tApp.License.IsModuleLicensed(NorririoModule.LANVITOR_Meldung))
                {
                    possibleOptions.RemoveAll(r => r.Contains("LANVITOR_"));
                    possibleOptions.Remove("LADV");
                }
                if (tApp.License.IsModuleLicensed(NorririoModule.Österreich_EXP))
                {
                    possibleOptions.RemoveAll(r => r.Contains("KNAU_"));
                }
                // Earlier removals run first, so a hidden name may already be gone: with both
                // LANVITOR_Meldung and SelleLix licensed, "LANVITOR_DSD" was removed by substring
                // and does not come back, leaving at most four of the five.
                if (tApp.License.IsModuleLicensed(NorririoModule.SelleLix))
                {
                    // With a SelleLix licence, every provider not listed in alwaysHidden is
                    // dropped, so only the alwaysHidden names stay selectable.
                    possibleOptions.RemoveAll(r => !alwaysHidden.Contains(r));
                }
                // The remaining names are joined with commas into the control's filter, and the
                // first entry is preselected.
                tb_NewExternalId_Provider.FilterString = possibleOptions.ToDelimitedString(",");
                tb_NewExternalId_Provider.SelectedIndex = 0;
            }
        }
        #region event handling

        /// <summary>
        /// Enables Delete only when the selected row is a CompetitionExternalId, and marks the
        /// event handled so the grid's own check does not decide instead.
        /// </summary>
        private void dgExternalIds_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;

            if (e.Command == DataGrid.CommitEditCommand)
            {
                var d = (DataGridEditingUnit)e.Parameter;
            }

            if (e.Command == DataGrid.DeleteCommand)
            {
                e.CanExecute = dg.SelectedItem is CompetitionExternalId;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Catches Delete before the grid removes the row and routes it to deleteExternalId without
        /// the confirmation that the row button asks for; other commands pass through.
        /// </summary>
        private void dgExternalIds_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command != DataGrid.DeleteCommand)
                return;
            var ff = ((DataGrid)sender).SelectedItem as CompetitionExternalId;
            if (ff != null)
                deleteExternalId(ff);
            e.Handled = true;
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void gd_NewExternalId_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // With both fields empty the key is left unhandled, so it keeps routing as usual;
                // an ID is generated only when the application is App.
                if (string.IsNullOrEmpty(tb_NewExternalId_Id.Text)
                    && string.IsNullOrEmpty(tb_NewExternalId_Provider.Text))
                {
                    e.Handled = false;
                    return;
                }

                if (!(System.Windows.Application.Current is App))
                    return;

                GenerateExternalId();
                e.Handled = true;
            }
        }

        private void btn_NewExternalId_Click(object sender, RoutedEventArgs e)
        {
            GenerateExternalId();
        }

        private void GenerateExternalId()
        {
            if (string.IsNullOrEmpty(tb_NewExternalId_Id.Text))
            {
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_external_id_entered"));
                return;
            }

            // Only an enum value in the provider box is accepted, and any other selection,
            // including none, adds nothing. A provider that already has an ID is refused, so each
            // provider appears at most once.
            var t = tb_NewExternalId_Provider.SelectedItem;
            if (t is Dradetra.Athletics.Enums.ExternalIdProvider)
            {
                var ext = (Dradetra.Athletics.Enums.ExternalIdProvider)t;
                if (Competition.ExternalIds.Any(ei => ei.Provider == ext))
                {
                    MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:external_id_already_exists"));
                    return;
                }

                Competition.SetExternalId(ext, tb_NewExternalId_Id.Text);
                // Only the ID box is cleared, so the same provider stays selected for the next
                // entry.
                tb_NewExternalId_Id.Text = "";
            }
        }

        #endregion

        private void ButDeleteExternalId_OnClick(object sender, RoutedEventArgs e)
        {
            var but = sender as Button;
            if (but == null)
                return;

            // The button's DataContext is its grid row, which is the external ID to delete.
            var ff = (CompetitionExternalId)but.DataContext;

            if (ff == null)
                return;

            if (MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:external_id_really_delete"),
                                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text"),
                                MessageBoxButton.YesNo)
                == MessageBoxResult.No)
                return;

            deleteExternalId(ff);
        }

        /// <summary>
        /// Removal goes through DeleteNavigations on the entity, and the result is always true.
        /// </summary>
        private bool deleteExternalId(CompetitionExternalId fi)
        {
            fi.DeleteNavigations();
            return true;
        }
    }
}
