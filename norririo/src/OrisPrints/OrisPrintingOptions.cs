/*
 * Groups a splash window, a print-preview control and a PDF output path for printing.
 */
using System.Windows;
using norririo.resources;

namespace norririo.OrisPrints
{
    public class OrisPrintingOptions
    {
        public wdSplash SplashWindow { get; set; }

        public ucPrintpreview Previewer { get; set; }

        public string PdfOut { get; set; }

    }
}
