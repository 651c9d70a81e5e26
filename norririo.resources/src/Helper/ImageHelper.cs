/*
 * Decodes an image byte array into a frozen BitmapImage, returning null for null or empty input.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace norririo.resources.Helper
{
    public static class ImageHelper
    {
        public static BitmapImage LoadImage(byte[] imageData)
        {
            if (imageData == null || imageData.Length == 0) return null;
            var image = new BitmapImage();
            using (var mem = new MemoryStream(imageData))
            {
                mem.Position = 0;
                image.BeginInit();

                image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad reads all the pixels during EndInit, which lets the stream be disposed
                // when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = null;
                image.StreamSource = mem;
                image.EndInit();
            }
            // Freezing makes the image read-only and usable from threads other than the one that
            // created it.
            image.Freeze();
            return image;
        }
    }
}
