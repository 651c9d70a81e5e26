/*
 * Previewing calls the QR-code results print for the current competition, bundling the optional
 * previewer and splash window into one PrintOptions object.
 */
using norririo.resources;
using norririo.resources.Printing;

namespace norririo.Printing.Printtypes
{
    public class PrintTypeResultsQR : PrintType
    {
        public PrintTypeResultsQR()
        {
            
        }
        public override void Printpreview(Printings print, wdSplash splash = null, ucPrintpreview previewer = null)
        {
            // Either may be null, since both parameters default to null.
            PrintOptions printOptions = new PrintOptions()
            {
                Previewer = previewer,
                SplashWindow = splash
            };
            print.printResultsQrCode(CurrentCompetition, printOptions);
        }
    }
}
