using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Diagnostics;
using ZXing.Common;
using ZXing.OneD;

namespace norririo.Printing.Pdos
{
    /// <summary>
    /// Renderer used to render a barcode according to a BitMatrix.
    /// The following renderer properties can be set:
    ///       - Foreground - color of the barcode
    ///       - Background - color of the rendered image's background
    ///       - TextFont - font used to paint the barcode together with content
    ///       
    ///       All other properties are available through EncodingOptions:
    ///       - PureBarcode - if set to true, no text will be painted together with the barcode
    ///       - Height - barcode height
    ///       - Width - barcode width
    /// </summary>
    public class NORRIRIOBitmapRenderer : ZXing.Rendering.IBarcodeRenderer<Bitmap>
    {
        /// <summary>
        /// Shared by every renderer whose TextFont is null. It stays null if Arial cannot be
        /// created, and then no caption is drawn.
        /// </summary>
        private static readonly Font DefaultTextFont;

        static NORRIRIOBitmapRenderer()
        {
            // A missing font is logged rather than thrown, so barcodes still render, only without
            // text.
            try
            {
                DefaultTextFont = new Font("Arial", 40, FontStyle.Regular);
            }
            catch (Exception e)
            {
                Trace.TraceError("default text font (Arial, 40, regular)" + " couldn't be loaded: {0}", e.Message);
            }
        }

        public NORRIRIOBitmapRenderer()
        {
            Foreground = Color.Black;
            Background = Color.White;
            TextFont = DefaultTextFont;
        }

        public Color Foreground { get; set; }

        public Color Background { get; set; }

        public Font TextFont { get; set; }

        public Bitmap Render(BitMatrix matrix, ZXing.BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public virtual Bitmap Render(BitMatrix matrix, ZXing.BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            // PrintBarcode sets TextFont to null after each print render, so the next render falls
            // back to this shared font.
            Font textFont = TextFont ?? DefaultTextFont;
            int textHeight = 0;

            // A caption is drawn only for the listed one-dimensional formats, only when content is
            // non-empty, and never when PureBarcode is set.
            bool hasText = textFont != null && (options == null || !options.PureBarcode) && !string.IsNullOrEmpty(content) &&
                    (format == ZXing.BarcodeFormat.UPC_A || format == ZXing.BarcodeFormat.CODE_128
                    || format == ZXing.BarcodeFormat.CODE_39 || format == ZXing.BarcodeFormat.EAN_13 || format == ZXing.BarcodeFormat.EAN_8
                     || format == ZXing.BarcodeFormat.CODE_93 || format == ZXing.BarcodeFormat.ITF ||
                        format == ZXing.BarcodeFormat.UPC_E ||
                        format == ZXing.BarcodeFormat.MSI ||
                        format == ZXing.BarcodeFormat.PLESSEY || format == ZXing.BarcodeFormat.CODABAR);

            // increase the parameters if they are too small to display the text
            if (options != null)
            {
                // Requested sizes can only enlarge the bitmap. A smaller request keeps the matrix
                // size, so each scale factor below is at least 1.
                if (options.Width > width)
                {
                    width = options.Width;
                }
                if (options.Height > height)
                {
                    height = options.Height;
                }
            }

            // calculating the scaling factor
            int pixelsizeX = width / matrix.Width;
            // Integer scale per module. For example, a 120-module matrix in a 400 px width gives 3
            // px per module: 360 px of bars, and the last 40 columns are filled with background.
            int pixelsizeY = height / matrix.Height;

            //create the bitmap and lock the bits because we need the stride
            //which is the width of the image
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            // If only one DPI is set, it is used for both axes. If either is set, both results are
            // non-null, so the cast below cannot fail.
            float? xResolution = DpiX != null ? DpiX : DpiY;
            float? yResolution = DpiY != null ? DpiY : DpiX;
            if (xResolution != null)
            {
                bitmap.SetResolution((float)xResolution, (float)yResolution);
            }
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The bytes are written while the bits are locked. Text is drawn only after
                // UnlockBits, so the copy cannot overwrite it.
                BitmapData bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                try
                {
                    //create the byte array which will hold all the bytes for the barcode and fill it with the background color
                    byte[] pixels = new byte[bmpData.Stride * height];
                    // GDI+ rounds each row's stride up to a multiple of 4 bytes. For example,
                    // width 401 gives 1203 bytes of pixels, a stride of 1204 and padding 1.
                    // Padding bytes are skipped and stay zero.
                    int padding = bmpData.Stride - (3 * width);

                    int index = 0;
                    Color c = this.Background;

                    //render the given bit matrix into a Bitmap
                    for (int matrixY = 0; matrixY < matrix.Height; matrixY++)
                    {
                        // Each matrix row is repeated pixelsizeY times to scale it vertically.
                        for (int pixelsizeHeightCount = 0; pixelsizeHeightCount < pixelsizeY; pixelsizeHeightCount++)
                        {
                            for (int matrixX = 0; matrixX < matrix.Width; matrixX++)
                            {
                                c = matrix[matrixX, matrixY] ? this.Foreground : this.Background;
                                for (int pixelsizeWidthCount = 0; pixelsizeWidthCount < pixelsizeX; pixelsizeWidthCount++)
                                {
                                    pixels[index++] = c.B; // blue
                                    pixels[index++] = c.G; // green
                                    pixels[index++] = c.R; // red
                                }
                            }
                            // fill up the rest of the line with background if the barcode isn't fully covering it
                            for (int x = pixelsizeX * matrix.Width; x < width; x++)
                            {
                                pixels[index++] = this.Background.B;
                                pixels[index++] = this.Background.G;
                                pixels[index++] = this.Background.R;
                            }
                            // Skips the stride padding so the next row starts on its aligned
                            // boundary.
                            index += padding;
                        }
                    }
                    // fill up rest of the picture with background
                    for (int y = (pixelsizeY * matrix.Height); y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            pixels[index++] = this.Background.B;
                            pixels[index++] = this.Background.G;
                            pixels[index++] = this.Background.R;
                        }
                        index += padding;
                    }

                    //generate the barcode with text
                    if (hasText)
                    {
                        // calculate the minimum height for the text (font + 1 line)
                        int textMinHeight = textFont.Height;
                        // A text strip one font line high is reserved only when the font height is
                        // below the bitmap height plus 10. Otherwise textHeight stays 0 and no
                        // caption is drawn.
                        textHeight = (height + 10) > textMinHeight ? textMinHeight : 0;

                        if (textHeight > 0)
                        {
                            // Calculate the start of the last line
                            index = ((width * 3) + padding) * (height - textHeight);
                            // fill it with background
                            for (int y = height - textHeight; y < height; y++)
                            {
                                for (int x = 0; x < width; x++)
                                {
                                    pixels[index++] = this.Background.B;
                                    pixels[index++] = this.Background.G;
                                    pixels[index++] = this.Background.R;
                                }
                                index += padding;
                            }
                        }
                    }
                    //copy the bytes created above into the bitmap data by using an IntPtr
                    Marshal.Copy(pixels, 0, bmpData.Scan0, pixels.Length);
                }
                finally
                {
                    //unlock the bits so they can be handled by something else
                    bitmap.UnlockBits(bmpData);
                }
                if (hasText)
                {
                    if (textHeight > 0)
                    {
                        // Draw the text
                        switch (format)
                        {
                            case ZXing.BarcodeFormat.EAN_8:
                                // A 7-digit EAN-8 gets its mod-10 check digit appended, so the
                                // caption shows all 8 encoded digits. Spaces then split it into
                                // its two halves.
                                if (content.Length < 8)
                                {
                                    content = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(content);
                                }
                                content = content.Insert(4, "   ");
                                break;
                            case ZXing.BarcodeFormat.EAN_13:
                                if (content.Length < 13)
                                {
                                    content = OneDimensionalCodeWriter.CalculateChecksumDigitModulo10(content);
                                }
                                // Inserting at 7 before 1 keeps the first index valid. For
                                // example, "4006381333931" becomes "4   006381   333931".
                                content = content.Insert(7, "   ");
                                content = content.Insert(1, "   ");
                                break;
                        }

                        using (SolidBrush foregroundBrush = new SolidBrush(this.Foreground))
                        {
                            using (var stringFormat = new StringFormat()
                            {
                                Alignment = StringAlignment.Center,
                            })
                            {
                                // Centred on the drawn bar width, not the full bitmap width, with
                                // the top of the text at the start of the cleared strip.
                                g.DrawString(content, textFont, foregroundBrush, pixelsizeX * matrix.Width / 2, height - textHeight, stringFormat);
                            }
                        }
                    }
                }
            }
            // The caller owns the returned bitmap and must dispose it.
            return bitmap;
        }
        
        public float? DpiX { get; set; }
        public float? DpiY { get; set; }
    }
}
