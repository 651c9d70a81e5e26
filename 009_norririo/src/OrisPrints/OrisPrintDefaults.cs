using System.Drawing;

namespace norririo.OrisPrints
{
    /// <summary>
    /// The fonts every ORIS document uses: column headings, plain text, and the somewhat larger
    /// result text (names, marks, times), each also in bold; the smallest font is for footnotes.
    /// </summary>
    public static class OrisPrintDefaults
    {
        public static Font HeaderFont = new Font("Arial", 8f, FontStyle.Bold);
        public static Font TextFont = new Font("Arial", 8f);
        public static Font TextFontBold = new Font("Arial", 8f, FontStyle.Bold);
        public static Font TextResultFont = new Font("Arial", 9f);
        public static Font TextResultFontBold = new Font("Arial", 9f, FontStyle.Bold);
        public static Font SmallestFont = new Font("Arial", 6f);
    }
}
