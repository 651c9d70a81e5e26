/*
 * Opens the print flow for one round item and returns false when it stops early, true otherwise.
 * For results, a round whose qualification status is not OK first asks Yes/No/Cancel. Yes shows
 * the qualification overview modally and then goes on, No goes on at once, and Cancel returns
 * false. Certificates do not print here but switch the main window to its certificate view. Every
 * other selection builds a printing control with a preselected list type, default filters, a
 * source mode and a loaded preview, and shows it modally.
 */
using norririo.competition;
using System;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using norririo.resources;
using norririo.resources.Helper;
using norririo.UI.Entries;
using System.Windows;
using norririo.Printing.Printtypes;

namespace norririo.UI.Printing
{
    public static class UiPrintHelper
    {
        public static bool OpenPrint(IPrintHost printHost, RoundItem ri, PrintSelection sps)
        {
            if (printHost == null || ri == null)
                return false;
            Round selectedRound = ri.Round;
            if (sps == PrintSelection.Results)
            {
                if (selectedRound.QualificationStatus.ExecutionStatusFlags != competition.UiHelper.ExecutionStatusFlags.OkExecution)
			{
			    string msg = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:toomuchq_check_dialog_question");
                string title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_toomuchq");
                // The default texts cover too many qualifiers; only the missing-qualifiers status
                // swaps in the not-enough texts.
                if (selectedRound.QualificationStatus.ExecutionStatusFlags == competition.UiHelper.ExecutionStatusFlags.ExecutionWithMissingQualifiers)
				{
				    msg = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:notEnoughQ_check_dialog_question");
				    title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_notenoughq");

                }
			    MessageBoxResult result =
			        MessageBox.Show(msg, title, MessageBoxButton.YesNoCancel);

			    if (result == MessageBoxResult.Yes)
			    {
			        wdQualificationOverview wd =
			            new wdQualificationOverview(selectedRound);
			        wd.Owner = Application.Current.MainWindow;
			        wd.ShowDialog();
			    }
			    else if (result == MessageBoxResult.Cancel)
			    {
			        return false;
			    }
			}
            }

		    if (sps == PrintSelection.Certificate)
		    {
		        // Certificates need the concrete App for its main window, so any other print host
		        // returns false here.
		        var app = printHost as App;
		        if (app == null)
		            return false;
					if (app != null && app.wdMain != null)
			{
			   app?.wdMain?.SwitchToCertificates(selectedRound);
			}

		        
			    return true;
			}
            ucPrinting p = new ucPrinting();
            p.Print = printHost.Printings;
            // Certificate never reaches this switch; any selection not listed leaves the list type
            // as the control set it.
            switch (sps)
            {
                case PrintSelection.Startlist:
                    p.cmb_ListType.SelectedItem =
                        p.Settings.PrintTypes.FirstOrDefault(s => s is PrintTypeStartlist);
                    break;
                case PrintSelection.Executionlist:
                    p.cmb_ListType.SelectedItem =
                        p.Settings.PrintTypes.FirstOrDefault(s => s is PrintTypeExecutionlist);
                    break;
                case PrintSelection.Results:
                    // Endurance events select the endurance results list, all other events the
                    // single results list.
                    if (EventTypeHelper.isEndurance(selectedRound.Event.Type))
                    {
                        p.cmb_ListType.SelectedItem =
                            p.Settings.PrintTypes.FirstOrDefault(s => s is PrintTypeEnduranceResults);
                    }
                    else
                    {
                        p.cmb_ListType.SelectedItem =
                            p.Settings.PrintTypes.FirstOrDefault(s => s is PrintTypeSingleresults);
                    }
                    break;
            }

            p.cmb_Classfilter.SelectedIndex = 0;
            p.cmb_EventTypeFilter.SelectedIndex = 0;
            p.rb_Range_Single.IsChecked = true;

            // change chosen printlists
            var chosensource = ri.Squad != null || ri.Timeslot != null;
            // The mode is set on every print type, not just the selected one. For example, a round
            // item with a Squad or a Timeslot gives RoundItem, and one with neither gives Round.
            foreach (var printType in p.Settings.PrintTypes)
            {
                printType.SourceMode = chosensource
                    ? PrintSourceMode.RoundItem
                    : PrintSourceMode.Round;
            }

            // The round item is selected before the preview is loaded.
            p.cmb_From.SelectedItem = ri;
            p.LoadPreview();

            Helper.wdGenericDisplay g = new Helper.wdGenericDisplay(p);
            g.ShowDialog();
		    // Reached after the dialog closes, whatever the user did in it.
		    return true;
        }
    }
}
