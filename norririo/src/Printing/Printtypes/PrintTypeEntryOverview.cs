/*
 * Lets the user pick clubs of the current competition in a club selection dialog, then prints an
 * entry overview for the checked clubs. The dialog's competitor sorting is passed along with this
 * type's page break and region flags, and with the splash window and previewer from the caller.
 */
using System;
using System.Linq;
using norririo.competition.Helper;
using norririo.resources;
using norririo.UI;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeEntryOverview : PrintType
    {
        public Boolean PrintRegion { get; set; }

        /// <summary>
        /// Entry for each club be printed on new page or one page for all.
        /// </summary>
        public Boolean PageBreak { get; set; }

        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            wdClubselection clubselection = new wdClubselection(this.CurrentCompetition);
            
            // A failure while positioning the dialog is swallowed, so the dialog still opens at
            // its default location.
            try
            {
                norririo.Helpers.WindowHelper.SetDefaultWindowStartupLocation(clubselection, true);
            }
            catch (Exception)
            {
            }

            clubselection.ShowDialog();


            // DialogResult is a nullable bool, so closing or cancelling the dialog leaves it false
            // or null and nothing is printed.
            if (clubselection.DialogResult == true)
            {
                var clublist = clubselection.ClubItems.Where(c => c.IsChecked).Select(c => c.Club).ToList();
                // If no club is checked, printing is skipped without a message.
                if (clublist.Any())  
                {
                    print.printEntryOverviewlist(clublist, CurrentCompetition, this.PageBreak, clubselection.CompetitorSorting, PrintRegion, splash, previewer);
                }
            }
        }
    }
}
