using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.C1Preview;
using C1.C1Preview.Export;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Base of the list printers: print lays a list of print blocks out on pages under the given
    /// page header and footer and shows the document in the preview, or writes it to a PDF.
    /// </summary>
    public class Printmanager
    {
        public Printmanager(ISynchronizeInvoke sync, string documentpath, string imagepath)
        {
            Sync = sync;
            Documentpath = documentpath;
            Imagepath = imagepath;
        }

        /// <summary>Text the page headers print under the list name (e.g. a correction note); empty for none.</summary>
        public static string WatermarkText { get; set; } = "";

        public ISynchronizeInvoke Sync { get; }
        public string Documentpath { get; }
        public string Imagepath { get; }

        /// <summary>Lays text across every page of the document; an empty text lays none.</summary>
        public void dynamicAttachWatermark(string text, Printdocument document)
        {
            if (string.IsNullOrEmpty(text))
            {
                document.Watermark = null;
                return;
            }
            RenderText watermark = new RenderText(text, new Font(FontFamily.GenericSansSerif, 60f, FontStyle.Bold), AlignHorzEnum.Center);
            watermark.Style.TextAlignVert = AlignVertEnum.Center;
            watermark.Style.TextColor = System.Windows.Media.Colors.LightGray;
            document.Watermark = watermark;
        }

        /// <summary>
        /// Lays the blocks out and hands the document on: to pdfOut when a path is given, else to
        /// the previewer, else to a preview window of its own. watermark is laid over every page
        /// when not empty.
        /// </summary>
        public void print(List<PrintBlock> blocklist, RenderObject header, RenderObject footer, string watermark, wdSplash splash, ucPrintpreview previewer, string pdfOut)
        {
            BlockPrintdocument document = new BlockPrintdocument(blocklist, header, footer);
            dynamicAttachWatermark(watermark, document);

            if (!string.IsNullOrEmpty(pdfOut))
            {
                document.Build();
                using (FileStream stream = new FileStream(pdfOut, FileMode.Create))
                {
                    document.Document.Export(stream, new PdfExportProvider(), false);
                }
                return;
            }

            if (previewer != null)
                document.Preview(previewer);
            else
                document.Preview();
        }

        /// <summary>The document print lays out: the blocks are laid out once, on the first Build.</summary>
        private class BlockPrintdocument : Printdocument
        {
            private readonly List<PrintBlock> _blocks;
            private readonly RenderObject _header;
            private readonly RenderObject _footer;
            private bool _built;

            public BlockPrintdocument(List<PrintBlock> blocks, RenderObject header, RenderObject footer) : base("Printmanager")
            {
                _blocks = blocks;
                _header = header;
                _footer = footer;
            }

            public override void Build()
            {
                if (_built)
                    return;
                _built = true;
                base.Build();

                Pagesettings.Landscape = _blocks.Exists(IsLandscape);
                Document.PageLayout.PageHeader = _header;
                Document.PageLayout.PageFooter = _footer;
                if (Watermark != null)
                    Document.PageLayout.Watermark = Watermark;

                double available = (RenderMeasure.ToMm(Pagesettings.Height) ?? 0)
                                   - (RenderMeasure.ToMm(Pagesettings.TopMargin) ?? 0) - (RenderMeasure.ToMm(Pagesettings.BottomMargin) ?? 0)
                                   - RenderMeasure.Height(_header) - RenderMeasure.Height(_footer);

                List<RenderArea> pages = new PageLayouter(available).Layout(_blocks);
                for (int i = 0; i < pages.Count; i++)
                {
                    if (i < pages.Count - 1)
                        pages[i].BreakAfter = BreakEnum.Page;
                    Document.Body.Children.Add(pages[i]);
                }
            }

            private static bool IsLandscape(PrintBlock block)
            {
                return block.Landscape || (block is PrintBlockGroup group && group.Blocks.Exists(IsLandscape));
            }
        }
    }
}
