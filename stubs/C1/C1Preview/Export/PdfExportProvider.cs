// Stand-in for ComponentOne C1.C1Preview.Export (not served): the PDF export provider. With no layout
// engine it writes a plain PDF of the document's texts, one line each, A4 pages.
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
        private const int LinesPerPage = 60;

        public override void Export(C1PrintDocument document, Stream stream)
        {
            Encoding latin1 = Encoding.GetEncoding(1252);
            List<string> lines = document.GetTexts().SelectMany(t => t.Replace("\r", "").Split('\n')).ToList();
            List<List<string>> pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            // Objects: 1 catalog, 2 pages, 3 font, then a page and its content stream for each page.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            string kids = string.Join(" ", pages.Select((p, i) => (4 + 2 * i).ToString(CultureInfo.InvariantCulture) + " 0 R"));
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder content = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
                foreach (string line in pages[i])
                    content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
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
    }
}
