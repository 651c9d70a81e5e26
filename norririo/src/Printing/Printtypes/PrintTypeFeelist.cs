using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.UI;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Printtypes
{

    /// <summary>
    /// Fee list print type; the overview defaults to on and lists all clubs, with no payment
    /// filter.
    /// </summary>
    public class PrintTypeFeelist : PrintType
    {

        public PrintTypeFeelist()
        {
            this.WithOverview = true;
            this.AllClubsInOverview = true;
            this.FeePaymentState = FeePaymentFilter.All;
        }

        /// <summary>
        /// PrintRegion = is the region printed on the Feelist
        /// </summary>
        public Boolean PrintRegion { get; set; }
        /// <summary>
        /// WithOverview = an overview of all clubs with the total fee will be shown.
        /// </summary>
        public Boolean WithOverview { get; set; }
        /// <summary>
        /// AllClubsInOverview = every club will be displayed in the overview.
        /// </summary>
        public Boolean AllClubsInOverview { get; set; }
        /// <summary>
        /// SignatureLine = string with the signature line for the fee list
        /// </summary>
        public String SignatureLine { get; set; }
        /// <summary>
        /// FeePaid = determines which competitors should be displayed
        /// </summary>
        public FeePaymentFilter FeePaymentState { get; set; }
        /// <summary>
        /// DetailedFeelist = indicates if detailed Feelist or short Feelist 
        /// </summary>
        public Boolean DetailedFeelist { get; set; }


        /// <summary>
        /// Unlike the entry overview, a failure to place the dialog window is not caught here and
        /// ends the preview.
        /// </summary>
        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            wdClubselection clubselection = new wdClubselection(this.CurrentCompetition);
            norririo.Helpers.WindowHelper.SetDefaultWindowStartupLocation(clubselection, true);
            clubselection.ShowDialog();

            if (clubselection.DialogResult == true)
            {
                // All clubs offered in the dialog are passed as well, so the overview can list
                // clubs that were not checked.
                var selectableClubs = clubselection.ClubItems.Select(c => c.Club).ToList();
                var selectedClubs = clubselection.ClubItems.Where(c => c.IsChecked).Select(c => c.Club).ToList();

                PrintOptions printOptions = new PrintOptions();

                printOptions.CompetitorSorting = clubselection.CompetitorSorting;
                printOptions.PrintRegion = PrintRegion;
                printOptions.FeePaymentState = FeePaymentState;
                printOptions.DetailedFeelist = DetailedFeelist;

                // Printing goes ahead with no club checked only when the overview shows every
                // club; otherwise the user is warned, because the list would have no content.
                if ((WithOverview && AllClubsInOverview) || selectedClubs.Any())
                    print.printFeelist(selectableClubs, selectedClubs, WithOverview, AllClubsInOverview, CurrentCompetition, SignatureLine, printOptions, splash, previewer);
                else
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_Feelist_no_content_Warning", (IValueConverter)null, null));
            }
        }
    }
}
