/*
 * Shared font settings for ORIS prints: mostly 7-point sans-serif text in regular and bold, an
 * 8-point bold font for emphasised results, and a 5-point font for the smallest text.
 */
using System.Drawing;

namespace norririo.OrisPrints
{
    public static class OrisPrintDefaults
    {

        public static int DefaultContentFontSize = 7;
        public static int DefaultHeaderFontSize = 7;

        /// <summary>
        /// Created once when the class is first used, so later changes to DefaultHeaderFontSize do
        /// not resize this font.
        /// </summary>
        public static Font HeaderFont = new Font(FontFamily.GenericSansSerif, DefaultHeaderFontSize, FontStyle.Bold);

        public static Font TextFont = new Font(FontFamily.GenericSansSerif, 7.0f, System.Drawing.FontStyle.Regular);
        public static Font TextFontBold = new Font(FontFamily.GenericSansSerif, 7.0f, System.Drawing.FontStyle.Bold);
        public static Font TextResultFont = new Font(FontFamily.GenericSansSerif, 7.0f, System.Drawing.FontStyle.Regular);
        public static Font TextResultFontBold = new Font(FontFamily.GenericSansSerif, 8.0f, System.Drawing.FontStyle.Bold);
        public static Font SmallestFont = new Font(FontFamily.GenericSansSerif, 5.0f, FontStyle.Regular);
    }
}
