/*
 * Renders one full page that links to live results: a top spacer, a large centered heading, and a
 * QR code for a share URL built from the competition's external id, with a logo stamped into its
 * middle. Every size except the 1 mm spacer width and the 8 mm image offset is scaled by the
 * multiplicator passed to getContentBlock. For example, 0.5 gives an 18 pt heading, a 327 px code
 * and a 100 px logo.
 */
using C1.C1Preview;
using QRCoder;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using norririo.competition;
using norririo.resources.Printing;
using Font = System.Drawing.Font;

namespace norririo.Printing.ResultQR
{
    public class ResultQRContentBlock : FullpagePrintBlock
    {
        private Competition competition;
        public ResultQRContentBlock(Competition comp)
        {
            competition = comp;
        }

        public override RenderObject getContentBlock(double multiplicator)
        {
            RenderArea ra = new RenderArea();

            RenderEmpty emptyBlockStart = new RenderEmpty(new Unit(1, UnitTypeEnum.Mm), new Unit(20 * multiplicator, UnitTypeEnum.Mm));
            ra.Children.Add(emptyBlockStart);

            RenderText overHeading = new RenderText("Live Ergebnisse", new Font(FontFamily.GenericSansSerif, (float)(36 * multiplicator), System.Drawing.FontStyle.Bold), AlignHorzEnum.Center);
            ra.Children.Add(overHeading);

            string resultExternalId = competition.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.NORRIRIO_SHARE);
            var generator = new PayloadGenerator.Url("https://share.results-portal.example/event/" + resultExternalId);
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // Error-correction level H lets the code stay readable even though the logo drawn
            // below covers part of its center.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(generator, QRCodeGenerator.ECCLevel.H);
            ArtQRCode qrCode = new ArtQRCode(qrCodeData);
            Bitmap qrCodeShortBitmap = qrCode.GetGraphic((int)(20 * multiplicator), Color.Black, Color.White, Color.White, null, 0.8, true, ArtQRCode.QuietZoneStyle.Flat, ArtQRCode.BackgroundImageStyle.Fill, null);
            int qrSize = (int)(655 * multiplicator);
            // Resizing to a fixed square (655 px at multiplicator 1) makes the final size
            // independent of the module count. The first bitmap is then no longer needed and is
            // disposed.
            Bitmap qrCodeBitmap = new Bitmap(qrCodeShortBitmap, new Size(qrSize, qrSize));
            qrCodeShortBitmap.Dispose();
            qrCodeBitmap.SetResolution(96, 96);

            BitmapImage bitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/seltanixlogo2.jpg", UriKind.Absolute));

            // The WPF image is re-encoded as JPEG into memory so that it can be read back as a
            // System.Drawing bitmap and drawn with GDI+.
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
            int picSize = (int)(201 * multiplicator);

            using (MemoryStream outStream = new MemoryStream())
            {
                encoder.Save(outStream);
                outStream.Flush();

                using (Bitmap bitmap = new Bitmap(outStream))
                {
                    using (Graphics grfx = Graphics.FromImage(qrCodeBitmap))
                    {
                        // Centers the logo. At multiplicator 1, 655/2 - 201/2 gives 327 - 100 =
                        // 227, so the logo covers pixels 227 to 428 along both axes.
                        grfx.DrawImage(bitmap, (qrCodeBitmap.Width / 2) - (picSize / 2), (qrCodeBitmap.Height / 2) - (picSize / 2), picSize, picSize);
                    }
                }
            }

            RenderImage imageR = new RenderImage(qrCodeBitmap, new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, false, true, false, false));
            imageR.X = new Unit(8, UnitTypeEnum.Mm);
            
            ra.Children.Add(imageR);

            return ra;
        }
    }
}
