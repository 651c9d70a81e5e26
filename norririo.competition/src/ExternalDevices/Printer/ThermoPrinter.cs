/*
 * Sends text lines to a named printer through RawPrinterHelper; the static strings built from
 * control characters are meant to be prefixed onto a line. StartPrint must run first, because it
 * stores the printer name that every later Print uses and opens the printer; EndPrint closes it.
 * Each Print call appends a carriage-return line feed to its text.
 */
namespace norririo.competition.ExternalDevices.Printer
{
    public class ThermoPrinter
    {
        private RawPrinterHelper prn = new RawPrinterHelper();
        private string PrinterName;
        public static string newLine = "\r\n";
        public static string eClear = (char)27 + "@";
        public static string eCentre = (char)27 + "a" + '1';
        public static string eLeft = (char)27 + "a" + '0';
        public static string eRight = (char)27 + "a" + '2';

        public static string eDrawer = eClear + (char)27 + "p" + (char)0 + (char)46 + (char)125;
        public static string eCut = (char)27 + "i" + newLine;

        public static string eSmlText = (char)27 + "!" + (char)1;
        public static string eNmlText = (char)27 + "!" + (char)0;

        public static string eInit = eNmlText + '\r' + (char)27 + 'c' + '6' + (char)1 + (char)27 + 'R' + '3' + newLine;
        public static string eBigCharOn = (char)27 + "!" + (char)56;
        public static string eBigCharOff = (char)27 + "!" + (char)0;

        public ThermoPrinter()
        {
        }
        public void StartPrint(string printerName)
        {
            PrinterName = printerName;
            prn.OpenPrint(PrinterName);
        }
        /// <summary>
        /// The line is sent as it stands, so any command strings must already be concatenated into
        /// it.
        /// </summary>
        public void Print(string Line)
        {
            prn.SendStringToPrinter(PrinterName, Line + newLine);
        }
       public void PrintDashes()
        {
            // PadRight on a one-character dash yields 42 dashes, which are printed after the
            // left-alignment and normal-text commands.
            Print(eLeft+eNmlText+ "-".PadRight(42, '-'));
        }
        public void EndPrint()
        {
            prn.ClosePrint();
        }
    }
}
