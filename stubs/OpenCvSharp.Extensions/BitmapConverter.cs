// Stand-in for OpenCvSharp4.Extensions (not served): BitmapConverter.ToBitmap, which norririo.competition Controls/Webcam
// calls on each captured frame. Copies an 8-bit Mat of 1, 3 or 4 channels (grey, BGR, BGRA) into a Bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Bitmap ToBitmap(this Mat src)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            if (src.Depth() != MatType.CV_8U) throw new NotSupportedException("Only 8-bit images are converted.");

            int channels = src.Channels();
            PixelFormat format = channels == 1 ? PixelFormat.Format8bppIndexed
                : channels == 3 ? PixelFormat.Format24bppRgb
                : channels == 4 ? PixelFormat.Format32bppArgb
                : throw new NotSupportedException("Only 1, 3 or 4 channels are converted.");

            Bitmap bitmap = new Bitmap(src.Width, src.Height, format);
            if (channels == 1)
            {
                ColorPalette palette = bitmap.Palette;
                for (int i = 0; i < 256; i++) palette.Entries[i] = Color.FromArgb(i, i, i);
                bitmap.Palette = palette;
            }

            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, format);
            try
            {
                // GDI+ keeps 24/32-bit pixels as BGR(A), the order OpenCV uses, so each row is copied as it is.
                int rowBytes = src.Width * channels;
                byte[] row = new byte[rowBytes];
                long step = src.Step();
                for (int y = 0; y < src.Height; y++)
                {
                    Marshal.Copy(new IntPtr(src.Data.ToInt64() + y * step), row, 0, rowBytes);
                    Marshal.Copy(row, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }
    }
}
