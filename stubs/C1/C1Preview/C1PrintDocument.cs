// Stand-in for ComponentOne C1.C1Preview (not served): C1PrintDocument, its page layout and the hyperlink
// types. The document keeps what the code builds (Body.Children, PageLayout); it is no renderer: the
// preview shows an empty page sequence, Print has no printer to drive, Export writes the document's text.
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

        /// <summary>The text of every RenderText in the body, in document order.</summary>
        public IEnumerable<string> GetTexts()
        {
            return GetTexts(Body);
        }

        private static IEnumerable<string> GetTexts(RenderObject ro)
        {
            if (ro is RenderText rt && !string.IsNullOrEmpty(rt.Text)) yield return rt.Text;
            if (ro is RenderTable table)
            {
                foreach (TableCell cell in table.Cells.All.OrderBy(c => c.Row).ThenBy(c => c.Col))
                    if (cell.RenderObject != null)
                        foreach (string s in GetTexts(cell.RenderObject)) yield return s;
            }
            foreach (RenderObject child in ro.Children)
                foreach (string s in GetTexts(child)) yield return s;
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
