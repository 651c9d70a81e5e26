using System;
using System.Runtime.InteropServices;

namespace norririo.competition.ExternalDevices.Printer
{
    /// <summary>
    /// Sends bytes unchanged to a Windows printer queue (winspool RAW data type), so ESC/POS
    /// commands reach the printer as written. A job is opened by OpenPrint, written by PrintString
    /// and closed by ClosePrint; the static SendStringToPrinter does all three for one string.
    /// Each char of a string is sent as one byte (its low byte).
    /// </summary>
    public class RawPrinterHelper
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool OpenPrinter(string printerName, out IntPtr hPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        private IntPtr _printer = IntPtr.Zero;

        public bool OpenPrint(string printerName)
        {
            return OpenPrint(printerName, "POS Print");
        }

        /// <summary>
        /// Opens the queue and starts a document with one page; false when the printer cannot be
        /// opened or the job not started.
        /// </summary>
        public bool OpenPrint(string printerName, string docName)
        {
            ClosePrint();
            if (!OpenPrinter(printerName.Normalize(), out _printer, IntPtr.Zero))
            {
                _printer = IntPtr.Zero;
                return false;
            }
            var di = new DOCINFO { pDocName = docName, pDataType = "RAW" };
            if (!StartDocPrinter(_printer, 1, di) || !StartPagePrinter(_printer))
            {
                ClosePrinter(_printer);
                _printer = IntPtr.Zero;
                return false;
            }
            return true;
        }

        public bool PrintString(string content)
        {
            if (_printer == IntPtr.Zero)
                return false;
            var bytes = ToBytes(content);
            int written;
            return WritePrinter(_printer, bytes, bytes.Length, out written) && written == bytes.Length;
        }

        /// <summary>
        /// Writes into the job opened by OpenPrint; the printer name is that of the open job.
        /// </summary>
        public bool SendStringToPrinter(string printerName, string content)
        {
            return PrintString(content);
        }

        public void ClosePrint()
        {
            if (_printer == IntPtr.Zero)
                return;
            EndPagePrinter(_printer);
            EndDocPrinter(_printer);
            ClosePrinter(_printer);
            _printer = IntPtr.Zero;
        }

        public static bool SendStringToPrinter(string printerName, string docName, string content)
        {
            var helper = new RawPrinterHelper();
            if (!helper.OpenPrint(printerName, docName))
                return false;
            try
            {
                return helper.PrintString(content);
            }
            finally
            {
                helper.ClosePrint();
            }
        }

        private static byte[] ToBytes(string content)
        {
            content = content ?? string.Empty;
            var bytes = new byte[content.Length];
            for (int i = 0; i < content.Length; i++)
                bytes[i] = unchecked((byte)content[i]);
            return bytes;
        }
    }
}
