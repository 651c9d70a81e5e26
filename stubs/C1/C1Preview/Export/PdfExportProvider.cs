// Stand-in for ComponentOne C1.C1Preview.Export (not served): the PDF export provider. With no layout
// engine it writes a plain PDF of the document's texts, one line each, on pages of the document's paper:
// every page gets the page header at the top, the page footer at the bottom ([PageNo] and [PageCount]
// filled in) and the watermark across its middle; the body breaks pages where its objects ask for it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.C1Preview.Export
{
    public abstract class ExportProvider
    {
        public abstract void Export(C1PrintDocument document, Stream stream);
    }

    public class PdfExportProvider : ExportProvider
    {
        private const double Leading = 12;
        private const double WatermarkSize = 48;

        public override void Export(C1PrintDocument document, Stream stream)
        {
            Encoding latin1 = Encoding.GetEncoding(1252);
            PageSettings ps = document.PageLayout.PageSettings;
            double width = ps.Width.Value * 72 / 25.4, height = ps.Height.Value * 72 / 25.4;
            double left = Points(ps.LeftMargin), top = height - Points(ps.TopMargin), bottom = Points(ps.BottomMargin);
            List<string> header = C1PrintDocument.GetLines(document.PageLayout.PageHeader);
            List<string> footer = C1PrintDocument.GetLines(document.PageLayout.PageFooter);
            List<string> watermark = C1PrintDocument.GetLines(document.PageLayout.Watermark);
            int bodyLines = (int)((top - bottom) / Leading) - header.Count - footer.Count - 1;
            List<List<string>> pages = document.GetPages(bodyLines < 1 ? 1 : bodyLines);

            // Objects: 1 catalog, 2 pages, 3 and 4 fonts, then a page and its content stream for each page.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            string kids = string.Join(" ", pages.Select((p, i) => (5 + 2 * i).ToString(CultureInfo.InvariantCulture) + " 0 R"));
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                string PageTags(string line) => line.Replace("[PageNo]", (i + 1).ToString(CultureInfo.InvariantCulture))
                    .Replace("[PageCount]", pages.Count.ToString(CultureInfo.InvariantCulture));
                StringBuilder content = new StringBuilder();
                // The watermark first, light grey and centred, so the page's text prints over it.
                for (int w = 0; w < watermark.Count; w++)
                {
                    double x = (width - watermark[w].Length * WatermarkSize * 0.6) / 2;
                    double y = height / 2 + (watermark.Count / 2.0 - w - 1) * WatermarkSize;
                    content.Append("BT 0.8 g /F2 ").Append(Num(WatermarkSize)).Append(" Tf ").Append(Num(x < 0 ? 0 : x)).Append(' ').Append(Num(y))
                        .Append(" Td (").Append(Escape(watermark[w])).Append(") Tj ET\n");
                }
                content.Append("0 g\n");
                Lines(content, header.Select(PageTags).Concat(new[] { "" }).Concat(pages[i]), left, top - Leading);
                Lines(content, footer.Select(PageTags), left, bottom + (footer.Count - 1) * Leading);
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(width) + " " + Num(height) + "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }

            MemoryStream ms = new MemoryStream();
            List<long> offsets = new List<long>();
            void Write(string text)
            {
                byte[] b = latin1.GetBytes(text);
                ms.Write(b, 0, b.Length);
            }
            Write("%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(ms.Position);
                Write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = ms.Position;
            Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in offsets) Write(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            ms.Position = 0;
            ms.CopyTo(stream);
        }

        /// <summary>One text line under the other in 10 pt Helvetica, the first at (x, y).</summary>
        private static void Lines(StringBuilder content, IEnumerable<string> lines, double x, double y)
        {
            content.Append("BT /F1 10 Tf ").Append(Num(Leading)).Append(" TL ").Append(Num(x)).Append(' ').Append(Num(y)).Append(" Td\n");
            foreach (string line in lines)
                content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
            content.Append("ET\n");
        }

        /// <summary>A margin in points; a margin in another unit than cm, mm, inch or point counts as 2 cm.</summary>
        private static double Points(Unit unit)
        {
            switch (unit?.Units)
            {
                case UnitTypeEnum.Cm: return unit.Value * 72 / 2.54;
                case UnitTypeEnum.Mm: return unit.Value * 72 / 25.4;
                case UnitTypeEnum.Inch: return unit.Value * 72;
                case UnitTypeEnum.Point: return unit.Value;
                default: return 2 * 72 / 2.54;
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private static string Num(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
