// Stand-in for ComponentOne C1.C1Preview (not served): C1PrintDocument, its page layout and the hyperlink
// types. The document keeps what the code builds (Body.Children, PageLayout); it is no renderer: the
// preview shows an empty page sequence, Print has no printer to drive, Export writes the document's text
// page by page with the page header, footer and watermark.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using C1.C1Preview.Export;

namespace C1.C1Preview
{
    public class PageSettings
    {
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public bool Landscape { get; set; }
        public Unit LeftMargin { get; set; } = new Unit(2, UnitTypeEnum.Cm);
        public Unit TopMargin { get; set; } = new Unit(2, UnitTypeEnum.Cm);
        public Unit RightMargin { get; set; } = new Unit(2, UnitTypeEnum.Cm);
        public Unit BottomMargin { get; set; } = new Unit(2, UnitTypeEnum.Cm);

        /// <summary>Paper width in mm (A4 unless another paper is set), swapped for landscape.</summary>
        public Unit Width => new Unit(Landscape ? PaperHeightMm : PaperWidthMm, UnitTypeEnum.Mm);

        public Unit Height => new Unit(Landscape ? PaperWidthMm : PaperHeightMm, UnitTypeEnum.Mm);

        private double PaperWidthMm => PaperKind == PaperKind.A3 ? 297 : PaperKind == PaperKind.A5 ? 148 : PaperKind == PaperKind.Letter ? 215.9 : 210;

        private double PaperHeightMm => PaperKind == PaperKind.A3 ? 420 : PaperKind == PaperKind.A5 ? 210 : PaperKind == PaperKind.Letter ? 279.4 : 297;
    }

    public class PageLayout
    {
        public PageSettings PageSettings { get; set; } = new PageSettings();
        public RenderObject Watermark { get; set; }
        /// <summary>Printed at the top and the bottom of every page.</summary>
        public RenderObject PageHeader { get; set; }
        public RenderObject PageFooter { get; set; }
    }

    /// <summary>The document's body: the render objects in print order.</summary>
    public class RenderBody : RenderArea
    {
    }

    public class C1PrintDocument
    {
        private FixedDocumentSequence _fixedDocumentSequence;

        public RenderBody Body { get; } = new RenderBody();
        public PageLayout PageLayout { get; set; } = new PageLayout();

        /// <summary>An empty page sequence: this stand-in lays out no pages.</summary>
        public FixedDocumentSequence FixedDocumentSequence
        {
            get
            {
                if (_fixedDocumentSequence == null) _fixedDocumentSequence = new FixedDocumentSequence();
                return _fixedDocumentSequence;
            }
        }

        /// <summary>Writes the document through the export provider.</summary>
        public void Export(Stream stream, ExportProvider provider, bool showOptions)
        {
            provider.Export(this, stream);
        }

        /// <summary>No printer is driven by this stand-in.</summary>
        public void Print(PrinterSettings printerSettings)
        {
        }

        /// <summary>No print dialog is shown by this stand-in.</summary>
        public bool PrintDialog()
        {
            return false;
        }

        /// <summary>
        /// The body's text lines page by page: a page holds at most linesPerPage lines, and an object
        /// whose BreakAfter ends the page (Page, PageAfter, BottomOnly) starts a new one when more text follows.
        /// </summary>
        public List<List<string>> GetPages(int linesPerPage)
        {
            List<List<string>> pages = new List<List<string>> { new List<string>() };
            bool breakPending = false;
            Walk(Body, line =>
            {
                List<string> page = pages[pages.Count - 1];
                if ((breakPending && page.Count > 0) || page.Count >= linesPerPage)
                    pages.Add(page = new List<string>());
                breakPending = false;
                page.Add(line);
            }, () => breakPending = true);
            return pages;
        }

        /// <summary>The text lines of a render object (a page header, footer or watermark); none for null.</summary>
        public static List<string> GetLines(RenderObject ro)
        {
            List<string> lines = new List<string>();
            if (ro != null)
                Walk(ro, lines.Add, () => { });
            return lines;
        }

        /// <summary>Texts line by line, a table row as one line of its cells' texts, children in order.</summary>
        private static void Walk(RenderObject ro, Action<string> line, Action pageBreak)
        {
            if (ro is RenderText rt && !string.IsNullOrEmpty(rt.Text))
                foreach (string l in rt.Text.Replace("\r", "").Split('\n'))
                    line(l);
            if (ro is RenderTable table)
            {
                foreach (IGrouping<int, TableCell> row in table.Cells.All.Where(c => c.RenderObject != null).GroupBy(c => c.Row).OrderBy(g => g.Key))
                {
                    string text = string.Join("  ", row.OrderBy(c => c.Col).Select(c => string.Join(" ", GetLines(c.RenderObject))).Where(t => t.Length > 0));
                    if (text.Length > 0)
                        line(text);
                }
            }
            foreach (RenderObject child in ro.Children)
                Walk(child, line, pageBreak);
            if (ro.BreakAfter == BreakEnum.Page || ro.BreakAfter == BreakEnum.PageAfter || ro.BreakAfter == BreakEnum.BottomOnly)
                pageBreak();
        }
    }

    public class C1LinkTarget
    {
    }

    public class C1LinkTargetFile : C1LinkTarget
    {
        public C1LinkTargetFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public class C1Hyperlink
    {
        public C1Hyperlink(C1LinkTarget linkTarget)
        {
            LinkTarget = linkTarget;
        }

        public C1LinkTarget LinkTarget { get; }
    }
}
