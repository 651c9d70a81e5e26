using System.Drawing;
using System.Globalization;
using System.Resources;

namespace norririo.resources
{
    /// <summary>
    /// Pictures the print headers place, looked up by name like a resx class: each is a PNG
    /// embedded from Images/&lt;name&gt;.png and comes back as a System.Drawing.Bitmap (null for an
    /// unknown name). The tree holds no logo artwork; the two files are plain white placeholders.
    /// </summary>
    public class images
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ImageResourceManager()); }
        }

        private class ImageResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return GetObject(name, null);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                using (var stream = typeof(images).Assembly.GetManifestResourceStream("norririo.resources.Images." + name + ".png"))
                {
                    if (stream == null)
                    {
                        return null;
                    }
                    using (var image = Image.FromStream(stream))
                    {
                        return new Bitmap(image);
                    }
                }
            }
        }
    }
}
