/*
 * Provides a printable Code 39 barcode whose preview and printed output both come from encoding
 * text with Code39Writer and painting it through NORRIRIOBitmapRenderer. Both constructors and the
 * property-change handler render a fixed sample value into a WPF Image for the preview.
 * getRenderObject encodes the real ShortID of an entry or competitor for printing. FontSize and
 * Rotate are saved through GetObjectData and read back by name in the serialization constructor.
 * Any change to them, or to Height or Width, renders the preview again.
 */
using System;
using C1.C1Preview;
using System.Drawing;
using norririo.resources.Helper;
using System.Runtime.InteropServices;
using norririo.competition;
using norririo.resources.Internationalization;
using ZXing.Common;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;
using norririo.UI;

namespace norririo.Printing.Pdos
{
    [Serializable]
    public class PrintBarcode : PrintDrawObject
    {
        private static readonly ZXing.BarcodeFormat BC_FORMAT = ZXing.BarcodeFormat.CODE_39;
        /// <summary>
        /// Frees the GDI bitmap handle that loadBitmap gets from GetHbitmap.
        /// </summary>
        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);
        private int _fontSize;
        private bool _rotate;
        protected System.Windows.Controls.Image img;
        protected NORRIRIOBitmapRenderer renderer;
        protected ZXing.OneD.Code39Writer writer;

        /// <summary>
        /// Pixel size passed to the encoder and the renderer. height is reset to 200 before each
        /// render and width is derived from it, so these starting values are overwritten.
        /// </summary>
        int height = 150;
        int width = 400;

        public PrintBarcode(double scale = 1) : base(scale)
        {
            FontSize = 40;
            var ui = new ucBarcode(this);
            this.SettingsUC = ui;
            ui.txt_FontSize.Text = FontSize.ToString();
            // Initialize the writer with basic settings
            writer = new ZXing.OneD.Code39Writer();
            // Initialize the image, renderer and set the renderer settings manually
            img = new System.Windows.Controls.Image();
            renderer = new NORRIRIOBitmapRenderer();
            renderer.TextFont = new Font("Arial",FontSize, FontStyle.Regular);
            Container.Child = img;

            double factor;

            // Rotation happens after rendering, so the ratio is inverted when Rotate is set to
            // make the turned image fit the object's box. For example, a ratio of 2 gives width =
            // 400 pixels at height 200.
            if (this.Rotate)
            {
                factor = (this.Height / this.Width);
            }
            else
            {
                factor = (this.Width / this.Height);
            }

            height = 200;
            width = (int)(height * factor);
            // Create BitMatrix and render it into a bitmap
            var bm = writer.encode("1234578", BC_FORMAT, width, height);
            // The bitmap is disposed at the end of the using block, after loadBitmap has copied
            // its pixels into a WPF source.
            using (var bmp = renderer.Render(bm, BC_FORMAT, "1234578", new EncodingOptions() { Height = this.height, Width = this.width, Margin = 0 }))
            {
                if (Rotate)
                {
                    bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                img.Source = loadBitmap(bmp);
            }

            // Uniform stretch scales the preview to its container without distorting the bars.
            img.Stretch = System.Windows.Media.Stretch.Uniform;

            // The handler is attached after FontSize is first set, so that first assignment does
            // not cause a second render.
            PropertyChanged += PrintBarcode_PropertyChanged;

        }

        public PrintBarcode(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FontSize = 40;
            // Values are read by name, so missing entries leave FontSize at 40 and Rotate at its
            // default of false.
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                SerializationEntry info1 = enumerator.Current;
                switch (info1.Name)
                {
                    case "FontSize":
                        FontSize = Convert.ToInt32(info1.Value);
                        break;
                    case "Rotate":
                        Rotate = Convert.ToBoolean(info1.Value);
                        break;
                }
            }

            var ui = new ucBarcode(this);
            this.SettingsUC = ui;
            ui.txt_FontSize.Text = FontSize.ToString();

            // The handler is attached before renderer exists and returns early until renderer is
            // assigned below.
            PropertyChanged += PrintBarcode_PropertyChanged;

            writer = new ZXing.OneD.Code39Writer();
            img = new System.Windows.Controls.Image();
            renderer = new NORRIRIOBitmapRenderer();
            renderer.TextFont = new Font("Arial", FontSize, FontStyle.Regular);
            Container.Child = img;

            double factor;

            if (this.Rotate)
            {
                factor = (this.Height / this.Width);
            }
            else
            {
                factor = (this.Width / this.Height);
            }

            height = 200;
            width = (int)(height * factor);
            // Create BitMatrix and render it into a bitmap
            var bm = writer.encode("1234578", BC_FORMAT, width, height);
            using (var bmp = renderer.Render(bm, BC_FORMAT, "1234578", new EncodingOptions() { Height = this.height, Width = this.width, Margin = 0 }))
            {
                if (Rotate)
                {
                    bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                img.Source = loadBitmap(bmp);
            }

            img.Stretch = System.Windows.Media.Stretch.Uniform;
        }

        public int FontSize { get => _fontSize; set { _fontSize = value; OnPropertyChanged("FontSize"); } }
        public bool Rotate { get => _rotate; set { _rotate = value; OnPropertyChanged("Rotate"); } }

        private void PrintBarcode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes that affect the text size or the image shape cause a new preview
            // render.
            if (e.PropertyName == "FontSize" || e.PropertyName == "Rotate" || e.PropertyName == "Height" || e.PropertyName == "Width")
            {
                if (renderer == null)
                {
                    return;
                }
                // Disposes the previous font before replacing it. TextFont may be null after a
                // print render, and the null-conditional call allows for that.
                renderer.TextFont?.Dispose();
                renderer.TextFont = new Font("Arial", FontSize, FontStyle.Regular);

                double factor;

                if (Rotate)
                {
                    factor = (Height / Width);
                }
                else
                {
                    factor = (Width / Height);
                }

                height = 200;
                width = (int)(height * factor);
                // Create BitMatrix and render it into a bitmap
                var bm = writer.encode("1234578", BC_FORMAT, width, height);
                using (var bmp = renderer.Render(bm, BC_FORMAT, "1234578", new EncodingOptions() { Height = this.height, Width = this.width, Margin = 0 }))
                {
                    if (Rotate)
                    {
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    img.Source = loadBitmap(bmp);
                }
            }
        }

        public static System.Windows.Media.Imaging.BitmapSource loadBitmap(System.Drawing.Bitmap source)
        {
            // GetHbitmap allocates a GDI handle that the garbage collector does not free, so it is
            // deleted in the finally block even if the conversion throws. The BitmapSource keeps
            // its own copy of the pixels.
            IntPtr ip = source.GetHbitmap();
            System.Windows.Media.Imaging.BitmapSource bs = null;
            try
            {
                bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(ip);
            }

            return bs;
        }


        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, norririo.UI.CertificationPrintOptions cpo)
        {
            // Certification printing always uses the per-entry identifier rule.
            return getRenderObject(ent, comp, norririo.UI.RegCardType.PerEntry);
        }

        public RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, norririo.UI.RegCardType type)
        {
            return getRenderObject(ent.Entry, comp, type);
        }

        public RenderObject getRenderObject(Entry entry, Competitor comp, norririo.UI.RegCardType type)
        {
            RenderImage ob = new RenderImage();

            // Any exception leaves ob as the empty RenderImage created above, so a failed encode
            // gives a blank image instead of an error.
            try
            {
                System.Drawing.Bitmap bm = null;
                string id = "";
                // Per-entry cards use the competitor's ShortID for team entries when a competitor
                // is given, and the entry's own ShortID otherwise. Other card types prefer the
                // given competitor and fall back to the entry's competitor.
                if (type == RegCardType.PerEntry)
                {
                    if (entry.isTeamEntry && comp != null)
                    {
                        id = comp.ShortID.ToString();
                    }
                    else
                    {
                        id = entry.ShortID.ToString();
                    }
                }
                else
                {
                    id = comp != null ? comp.ShortID.ToString() : entry.Competitor.ShortID.ToString();
                }

                double factor;

                if (this.Rotate)
                {
                    factor = (this.Height / this.Width);
                }
                else
                {
                    factor = (this.Width / this.Height);
                }

                height = 200;
                width = (int)(height * factor);
                // A font at the current FontSize is used only for this render, then detached and
                // disposed. While TextFont is null, the renderer falls back to its default font
                // until the next property change sets a new one.
                var fon = new Font("Arial", FontSize, FontStyle.Regular);
                renderer.TextFont = fon;
                // Create BitMatrix and render it into a bitmap
                var bm_ = writer.encode(id, BC_FORMAT, width, height);

                var bmp = renderer.Render(bm_, BC_FORMAT, id, new EncodingOptions() { Height = this.height, Width = this.width, Margin = 0 });
                renderer.TextFont = null;
                fon.Dispose();
                bm = bmp;
                if (Rotate)
                {
                    bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }

                ob = new RenderImage(bm);
                ob.Style.ImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, true, true, false, false, false);
            }
            catch
            {
            }
            return ob;
        }

        public override string ToString()
        {
            // Puts the localized barcode label in front of the base description.
            return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:barcode") + " " + base.ToString();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes FontSize and Rotate under the names that the serialization constructor looks
            // for.
            base.GetObjectData(info, context);
            info.AddValue("FontSize", this.FontSize);
            info.AddValue("Rotate", this.Rotate);
        }

    }
}
