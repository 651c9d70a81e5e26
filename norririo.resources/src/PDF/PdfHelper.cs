/*
 * Concatenates the pages of several PDF files, in the order given, into one new file using
 * PdfSharp.
 */
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace norririo.resources.PDF
{
    public static class PdfHelper
    {

        /// <summary>
        /// Every path must open; a failing PdfReader.Open throws before Save, so nothing is written
        /// then. Save runs without checking the page count, unlike the IgnoreNonExistent overloads.
        /// </summary>
        public static void MergePDFs(string targetPath, params string[] pdfs)
        {
            using (var outFile = new PdfDocument())
            {
                foreach (string file in pdfs)
                {
                    // Import mode is what PdfSharp needs for copying pages into another document;
                    // each source is disposed right after its pages are added.
                    using (var inFile = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                    {
                        for (var i = 0; i < inFile.PageCount; i++)
                        {
                            outFile.AddPage(inFile.Pages[i]);
                        }
                    }
                }

                outFile.Save(targetPath);
            }
        }

        /// <summary>
        /// Skips paths that do not exist and saves only when at least one page was collected, so
        /// with no existing input no target file is written and any old file there stays as it was.
        /// </summary>
        public static void MergePDFsIgnoreNonExistent(string targetPath, List<string> pdfs)
        {
            using (var outFile = new PdfDocument())
            {
                foreach (string file in pdfs)
                {
                    if (File.Exists(file))
                    {
                        using (var inFile = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                        {
                            for (var i = 0; i < inFile.PageCount; i++)
                            {
                                outFile.AddPage(inFile.Pages[i]);
                            }
                        }
                    }
                }

                if (outFile.PageCount > 0)
                {
                    outFile.Save(targetPath);
                }
            }
        }

        /// <summary>
        /// Same behaviour as the list overload, taking the paths as a params array.
        /// </summary>
        public static void MergePDFsIgnoreNonExistent(string targetPath, params string[] pdfs)
        {
            using (var outFile = new PdfDocument())
            {
                foreach (var file in pdfs)
                {
                    if (File.Exists(file))
                    {
                        using (var inFile = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                        {
                            for (var i = 0; i < inFile.PageCount; i++)
                            {
                                outFile.AddPage(inFile.Pages[i]);
                            }
                        }
                    }
                }

                if (outFile.PageCount > 0)
                {
                    outFile.Save(targetPath);
                }
            }
        }
    }
}
