/*
 * Provides a printable layout element that shows a QR code with an optional link caption under it.
 * In the designer it shows a QR code for the text "NOTHING" above a fixed sample competitions
 * link. At print time, getRenderObject encodes the competitor's own link into a two-row table.
 * FontSize and the three link flags raise PropertyChanged, and a handler keeps the preview caption
 * in step. Both constructors build the same writer, settings control and preview; the
 * serialization constructor first restores the four values that GetObjectData writes.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.ComponentModel;
using C1.C1Preview;
using norririo.UI;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using ZXing;
using ZXing.QrCode.Internal;
using ZXing.Rendering;

namespace norririo.Printing.Pdos
{
    [Serializable]
    public class PrintDigiRegmanQRCode : PrintDrawObject
    {
       
        /// <summary>
        /// Preview image in the designer; it holds only the placeholder QR code, never a
        /// competitor's link.
        /// </summary>
        protected System.Windows.Controls.Image img;
        /// <summary>
        /// One writer serves both the preview and printing: 200x200 pixels, no quiet-zone margin,
        /// error correction level Q.
        /// </summary>
        protected BarcodeWriter writer;
        private int _fontSize;
        /// <summary>
        /// Preview caption; PrintDigiRegmanQRCode_PropertyChanged rewrites its text and font size.
        /// </summary>
        private TextBlock tb;

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged from firing, so the
                // preview is not rebuilt for nothing.
                if (value == _fontSize)
                {
                    return;
                }
                _fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// The three flags are independent bools. The caption is chosen by precedence: ShortLink
        /// first, then NoLink, else the full link. FullLink itself is never read when rendering.
        /// </summary>
        private bool _fullLink;

        public bool FullLink
        {
            get { return _fullLink; }
            set
            {
                if (value == _fullLink)
                {
                    return;
                }
                _fullLink = value;
                OnPropertyChanged("FullLink");
            }
        }

        private bool _shortLink;

        public bool ShortLink
        {
            get { return _shortLink; }
            set
            {
                if (value == _shortLink)
                {
                    return;
                }
                _shortLink = value;
                OnPropertyChanged("ShortLink");
            }
        }

        private bool _noLink;

        public bool NoLink
        {
            get { return _noLink; }
            set
            {
                if (value == _noLink)
                {
                    return;
                }
                _noLink = value;
                OnPropertyChanged("NoLink");
            }
        }

        /// <summary>
        /// Q lets a scanner recover a code that is partly damaged or smudged, at the cost of a
        /// denser code.
        /// </summary>
        private readonly ErrorCorrectionLevel level = ErrorCorrectionLevel.Q;

        public PrintDigiRegmanQRCode(double scale = 1) : base(scale)
        {
            // Set before the handler is attached at the end of the constructor. Otherwise the
            // handler would run while tb is still null.
            FontSize = 30;
            writer = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new ZXing.QrCode.QrCodeEncodingOptions
                {
                    Height = 200,
                    Width = 200,
                    Margin = 0,
                    ErrorCorrection = level
                },
                Renderer = new BitmapRenderer()
            };

            //create settings UC and add link
            var st = new ucDigiRegmanQRCode(this);
            this.SettingsUC = st;
            st.txt_FontSize.Text = FontSize.ToString();
            // Only the settings control is checked here. All three flags stay false, which already
            // falls back to the full-link caption.
            st.rb_fulllink.IsChecked = true;

            img = new System.Windows.Controls.Image();
            var stack = new StackPanel();
            stack.Children.Add(img);

            string backendLink = "https://registration.example/competitions/00000000-0000-0000-0000-000000000000"; 
            // Outside the App, for example in a designer host, the hard-coded sample link above is
            // kept.
            if(Application.Current is App app){
                backendLink = app.Settings.GetDigiregFrontend() + "/competitions/00000000-0000-0000-0000-000000000000"; 
            }
            tb = new TextBlock() { Text = backendLink };
            tb.TextWrapping = TextWrapping.Wrap;
            tb.FontSize = FontSize;
            stack.Children.Add(tb);

            this.Container.Child = stack;
            // No competitor is known while designing, so the preview encodes a fixed placeholder
            // text.
            img.Source = loadBitmap(writer.Write("NOTHING"));
            this.PropertyChanged += PrintDigiRegmanQRCode_PropertyChanged;

        }

        public PrintDigiRegmanQRCode(
            SerializationInfo info,
            StreamingContext context
            ) : base(info, context)
        {
            // Default for streams that carry no FontSize entry. Walking the entries instead of
            // calling info.GetInt32 tolerates missing keys, and unknown names are ignored.
            FontSize = 30;

            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;

                switch (entry.Name)
                {
                    case "FontSize":
                        FontSize = Convert.ToInt32(entry.Value);
                        break;
                    case "FullLink":
                        FullLink = Convert.ToBoolean(entry.Value);
                        break;
                    case "ShortLink":
                        ShortLink = Convert.ToBoolean(entry.Value);
                        break;
                    case "NoLink":
                        NoLink = Convert.ToBoolean(entry.Value);
                        break;
                }
            }

            // Attached only after the loop, so restoring the values above never reaches the
            // handler while tb is null.
            this.PropertyChanged += PrintDigiRegmanQRCode_PropertyChanged;


            //create settings
            var st = new ucDigiRegmanQRCode(this);
            this.SettingsUC = st;
            st.txt_FontSize.Text = FontSize.ToString();
            st.rb_fulllink.IsChecked = FullLink;
            st.rb_shortlink.IsChecked = ShortLink;
            st.rb_nolink.IsChecked = NoLink;


            writer = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new ZXing.QrCode.QrCodeEncodingOptions
                {
                    Height = 200,
                    Width = 200,
                    Margin = 0,
                    ErrorCorrection = level
                },
                Renderer = new BitmapRenderer()
            };
            img = new System.Windows.Controls.Image();
            var stack = new StackPanel();
            stack.Children.Add(img);

            string backendLink = "https://registration.example/competitions/00000000-0000-0000-0000-000000000000"; 
            if(Application.Current is App app){
                backendLink = app.Settings.GetDigiregFrontend() + "/competitions/00000000-0000-0000-0000-000000000000"; 
            }
            tb = new TextBlock() { Text = backendLink };
            // Same precedence as the handler: ShortLink beats NoLink, and the full link is the
            // fallback.
            if (ShortLink)
            {
                tb.Text = "registration.example";
            }
            else if (NoLink)
            {
                tb.Text = "";
            }
            else
            {
                tb.Text = backendLink;
            }
            tb.TextWrapping = TextWrapping.Wrap;
            tb.FontSize = FontSize;
            stack.Children.Add(tb);

            this.Container.Child = stack;
            img.Source = loadBitmap(writer.Write("NOTHING"));
        }
        
        
        /// <summary>
        /// Runs on every PropertyChanged of this object, including ones raised by the base class.
        /// It recomputes the caption from the flags and rereads the frontend setting each time.
        /// </summary>
        void PrintDigiRegmanQRCode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            tb.FontSize = FontSize;
            if (ShortLink)
            {
                tb.Text = "registration.example";
            }
            else if (NoLink)
            {
                tb.Text = "";
            }
            else
            {
                string backendLink = "https://registration.example/competitions/00000000-0000-0000-0000-000000000000"; 
                if(Application.Current is App app){
                    backendLink = app.Settings.GetDigiregFrontend() + "/competitions/00000000-0000-0000-0000-000000000000"; 
                }
                tb.Text = backendLink;
            }
        }

        /// <summary>
        /// renderes bitmap to bitmapsource
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static BitmapSource loadBitmap(Bitmap source)
        {
            // GetHbitmap creates an unmanaged GDI bitmap handle. The finally block releases it
            // through DeleteObject whether or not the conversion throws.
            IntPtr ip = source.GetHbitmap();
            BitmapSource bs = null;
            try
            {
                bs = Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(ip);
            }

            return bs;
        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// The print options are not consulted; printing always goes through the per-competitor
        /// card path.
        /// </summary>
        public override C1.C1Preview.RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp,
            norririo.UI.CertificationPrintOptions cpo)
        {
            return getRenderObject(ent, comp, norririo.UI.RegCardType.PerCompetitor);
        }

        public C1.C1Preview.RenderObject getRenderObject(norririo.resources.Helper.EntrySelectionHelper ent, norririo.competition.Competitor comp, norririo.UI.RegCardType type)
        {
            return getRenderObject(ent.Entry, comp, type);
        }

        public C1.C1Preview.RenderObject getRenderObject(norririo.competition.Entry entry, norririo.competition.Competitor comp, norririo.UI.RegCardType type)
        {
            var re = new RenderImage();

            string digiregLink = ((comp != null) ? comp.ObjId : entry.Competitor.ObjId).ToString();
            string backendLink = "https://registration.example"; 
            if(Application.Current is App app){
                // A null frontend setting becomes an empty string, so the url degrades to a
                // relative "/competitions/42" rather than throwing.
                backendLink = app.Settings.GetDigiregFrontend() ?? ""; 
            }
            var url = backendLink + "/competitions/" + digiregLink;
            var shortLink = "";
            // Only the visible text is shortened. The hyperlink below always targets the full url.
            if (ShortLink)
            {
                shortLink = "registration.example";
            }
            else
            {
                shortLink = url;
            }

            var rt = new RenderText(shortLink);

            rt.Hyperlink = new C1.C1Preview.C1Hyperlink(new C1.C1Preview.C1LinkTargetFile(url));

            // If encoding fails, re stays the empty RenderImage created above, so the table still
            // gets a first cell.
            try
            {
                re = new RenderImage(writer.Write(url));
            }
            catch (Exception)
            {
            }

            // Row 0 holds the QR image. Row 1 holds the caption and is left unset when NoLink is
            // true.
            RenderTable tbl = new RenderTable();

            tbl.Cells[0, 0].RenderObject = re;
            if (!NoLink)
            {
                tbl.Cells[1, 0].RenderObject = rt;
            }

            return tbl;
        }

        public override string ToString()
        {
            // The localized label prefixes the base description, for example in lists of layout
            // elements.
            return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:digiregman_qr_code") + " " + base.ToString();
        }

        /// <summary>
        /// The key names must match the cases in the serialization constructor, or the values are
        /// silently dropped on load.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("FontSize", FontSize); 
            info.AddValue("FullLink", FullLink);
            info.AddValue("ShortLink", ShortLink);
            info.AddValue("NoLink", NoLink); 
        }
    }
}
