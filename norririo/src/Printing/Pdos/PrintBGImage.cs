/*
 * Places the inherited image content as a full-page background: it is pinned at 0,0, stretched to
 * fill, and given to the print preview as a RenderImage that is built once and cloned for each
 * request.
 */
using System;
using C1.C1Preview;
using norririo.resources.Helper;
using norririo.competition;
using System.Runtime.Serialization;
using System.Drawing;
using norririo.UI;

namespace norririo.Printing.Pdos
{
    [Serializable]
    public class PrintBGImage : PrintImage
    {
        private RenderImage rim;

        public PrintBGImage(double scale) : base(scale)
        {
            Level = -100;
            this.X = 0;
            this.Y = 0;
            this.img.Stretch = System.Windows.Media.Stretch.Fill;
            InitRim();
        }

        /// <summary>
        /// Builds rim lazily on first use. The deserialization constructor skips this step, so a
        /// restored object gets its rim on the first getRenderObject call.
        /// </summary>
        private void InitRim()
        {
            if (rim == null)
            {
                Image im = StringToImage(imageContent, 150);
                ImageAlign a = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, true, true, false, false, false);
                rim = new RenderImage(im, a);
            }
        }

        public PrintBGImage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.img.Stretch = System.Windows.Media.Stretch.Fill;
        }

        public override RenderObject getRenderObject(EntrySelectionHelper ent, Competitor comp, CertificationPrintOptions cpo)
        {
            return getRenderObject();
        }

        /// <summary>
        /// Returns a clone so that every caller gets its own RenderImage and rim stays reusable.
        /// </summary>
        public RenderObject getRenderObject()
        {
            InitRim();
            return rim.Clone();
        }


    }
}
