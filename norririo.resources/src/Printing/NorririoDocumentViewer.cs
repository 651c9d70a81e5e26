/*
 * A WPF DocumentViewer that shows a Printdocument's fixed document sequence and handles the print
 * command with its own dialog logic, honouring page ranges and a preset orientation.
 */
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;

namespace norririo.resources.Printing
{
    public class NorririoDocumentViewer : DocumentViewer
    {
        public NorririoDocumentViewer()
        {
            Orientation = PageOrientation.Portrait;
        }

        private Printdocument _printdocument;
        public Printdocument Printdocument
        {
            get { return _printdocument; }
            set 
            {
                _printdocument = value;
                // Setting Printdocument keeps the viewer's displayed document in step; null clears
                // it.
                base.Document = (Printdocument == null) ? null : Printdocument.Document.FixedDocumentSequence;
            }
        }

        public PageOrientation Orientation { get; set; }

        /// <summary>
        /// Static, so the choice applies to every viewer in the process.
        /// </summary>
        public static bool UseLegacyPrintSpooler = false;

        protected override void OnPrintCommand()
        {
            // The legacy path is taken only when a Printdocument is set; otherwise the WPF dialog
            // below runs even with the flag on.
            if(Printdocument != null && UseLegacyPrintSpooler)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Printing with Legacy Dialog", GlobalLogLevel.Core);
                Printdocument.Document.PrintDialog();
                return;
            }

            var _PrintDialog = new PrintDialog();

            _PrintDialog.UserPageRangeEnabled = true;

            var fds = Document as FixedDocumentSequence;
            _PrintDialog.PrintTicket.PageOrientation = Orientation;
            if (_PrintDialog.ShowDialog() == true)
            {
                DocumentPaginator paginator = Document.DocumentPaginator;

                // For a user page range the paginator is wrapped so only the selected pages are
                // sent to the printer.
                if (_PrintDialog.PageRangeSelection == PageRangeSelection.UserPages)
                {
                    paginator = new PageRangeDocumentPaginator(
                        Document.DocumentPaginator, _PrintDialog.PageRange);
                }

                fds.PrintTicket = _PrintDialog.PrintTicket;
                _PrintDialog.PrintDocument(paginator, "Track and Field Print");
            }
        }
    }
}
