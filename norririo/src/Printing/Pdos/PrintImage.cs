using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;
using norririo.UI;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace norririo.Printing.Pdos
{
    #region Image

    /// <summary>
    /// A picture chosen from a file when the element is created. The file content is kept as a
    /// base64 string, so the design file carries the picture and no longer needs the original.
    /// </summary>
    [Serializable]
    public class PrintImage : PrintDrawObject
    {
        protected Image img;
        protected string imageContent;

        /// <summary>
        /// Opens a file dialog. When it is cancelled or the file cannot be read, Container.Child
        /// stays null, which the editor takes as "nothing to add".
        /// </summary>
        public PrintImage(double scale) : base(scale)
        {
            img = new Image { Stretch = Stretch.Uniform };
            var dlg = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            try
            {
                imageContent = Convert.ToBase64String(File.ReadAllBytes(dlg.FileName));
                ReloadHandle();
                Container.Child = img;
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog("PrintImage", "Unable to load image: " + e, GlobalLogLevel.Error);
            }
        }

        public PrintImage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            img = new Image { Stretch = Stretch.Uniform };
            foreach (var entry in info)
            {
                if (entry.Name == "Image")
                {
                    imageContent = Convert.ToString(entry.Value);
                }
            }
            ReloadHandle();
            Container.Child = img;
        }

        /// <summary>
        /// Drops the shown bitmap while the editor is not visible; ReloadHandle builds it again
        /// from the stored content.
        /// </summary>
        public void ReleaseHandle()
        {
            img.Source = null;
        }

        public void ReloadHandle()
        {
            if (string.IsNullOrEmpty(imageContent))
            {
                return;
            }
            var bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.StreamSource = new MemoryStream(Convert.FromBase64String(imageContent));
            bi.EndInit();
            bi.Freeze();
            img.Source = bi;
        }

        /// <summary>
        /// Decodes the stored picture for printing at the given resolution in dpi.
        /// </summary>
        public static System.Drawing.Image StringToImage(string content, int dpi)
        {
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }
            var bmp = new System.Drawing.Bitmap(new MemoryStream(Convert.FromBase64String(content)));
            bmp.SetResolution(dpi, dpi);
            return bmp;
        }

        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            var a = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);
            return new RenderImage(StringToImage(imageContent, 150), a);
        }

        public override string ToString()
        {
            return "Image " + base.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Image", imageContent, typeof(string));
        }
    }

    #endregion Image

    #region Rectangle

    /// <summary>
    /// A black frame of the element's size, also used by RegistrationcardPrint for card borders.
    /// </summary>
    [Serializable]
    public class PrintRectangle : PrintDrawObject
    {
        private readonly Rectangle rect;

        public PrintRectangle(double scale) : base(scale)
        {
            rect = new Rectangle { Stroke = Brushes.Black, StrokeThickness = 1 };
            Container.Child = rect;
        }

        public PrintRectangle(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            rect = new Rectangle { Stroke = Brushes.Black, StrokeThickness = 1 };
            Container.Child = rect;
        }

        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            return new RenderRectangle(new Unit(Width, UnitTypeEnum.Mm), new Unit(Height, UnitTypeEnum.Mm), thinLine);
        }

        public override string ToString()
        {
            return "Rectangle " + base.ToString();
        }
    }

    #endregion Rectangle
}
