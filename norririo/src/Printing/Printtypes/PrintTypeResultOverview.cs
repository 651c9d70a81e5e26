/*
 * Asks the user to choose clubs in a modal dialog, then prints the result overview for the checked
 * clubs with the dialog's chosen sorting.
 */
using System.Linq;
using norririo.Helpers;
using norririo.resources;
using norririo.UI;
using Xceed.Wpf.Toolkit;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeResultOverview : PrintType
    {
        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            var dlg = new wdClubselection(CurrentCompetition);
            norririo.Helpers.WindowHelper.SetDefaultWindowStartupLocation(dlg, true);
            dlg.ShowDialog();
            // Null or false means the dialog was not confirmed; then nothing is printed.
            if (dlg.DialogResult!=null && (bool)dlg.DialogResult)
            {
                var items = dlg.ClubItems;
                var clubs = items.Where(c => c.IsChecked).Select(c => c.Club).ToList();

                // With no club checked, printing is skipped.
                if (clubs.Any())
                {
                    print.printResultOverviewlist(clubs, CurrentCompetition, dlg.CompetitorSorting, splash, previewer);
                }
            }
        }
    }
}
