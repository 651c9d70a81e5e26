/*
 * Shows a Printdocument passed in at construction in a separate preview window and offers to
 * export it to PDF with the C1 export provider.
 */
using System;
using System.Windows;
using System.IO;
using System.Printing;
using norririo.resources.Printing;

namespace norririo.resources
{
    /// <summary>
    /// Interaktionslogik für wdPrintpreview.xaml
    /// </summary>
    public partial class wdPrintpreview : Window
    {
        public wdPrintpreview(Printdocument doc)
        {
            InitializeComponent();
            Document = doc;
            dvPreview.FitToHeight();
            // doc must not be null, since its page settings are read next. The orientation is only
            // changed for landscape; otherwise the viewer keeps its default.
            dvPreview.Printdocument = Document;
            if (doc.Pagesettings.Landscape)
            {
                dvPreview.Orientation = PageOrientation.Landscape;
            }
        }

        public Printdocument Document { get; set; }

        private void butPDF_Click(object sender, RoutedEventArgs e)
        {
            // The dialog filter offers only .pdf files, and FileMode.Create below overwrites an
            // existing file of the chosen name.
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog { Filter = "*.pdf|*.pdf" };

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    C1.C1Preview.Export.PdfExportProvider pdf = new C1.C1Preview.Export.PdfExportProvider();
                    using (FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create))
                    {
                        Document.Document.Export(fs, pdf, false);
                    }

                    MessageBox.Show(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:ui:print_pdf_success"));
                }
                catch (Exception ex)
                {
                    // Any export failure is reported with the localized error text followed by the
                    // full exception on a new line.
                    MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_pdf_error") + Environment.NewLine + ex);
                }
            }
        }
    }
}
