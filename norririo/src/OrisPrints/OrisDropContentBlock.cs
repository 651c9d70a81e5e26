/*
 * Wraps the drop start-order table from OrisHeaderFooterHelper.getDropInfo for one heat group into
 * a content print block with 7 mm spacing.
 */
using C1.C1Preview;
using System;
using norririo.Printing.OrisPrints;
using norririo.resources;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints
{
   public class OrisDropContentBlock : BlockbasedPrintBlock
   {



      public OrisDropContentBlock(HeatGroup hg = null)
      {
         this.Type = PrintBlockType.Content;
         // The heat group must be set before getContentBlock runs, since getDropInfo reads its
         // Round straight away.
         this.HeatGroup = hg;
      }

      public HeatGroup HeatGroup { get; set; }

      public override RenderObject getContentBlock()
      {
         RenderArea ra = new RenderArea();

         RenderTable rta = OrisHeaderFooterHelper.getDropInfo(this.HeatGroup);

         rta.Style.Spacing = new Offsets(new Unit(7, UnitTypeEnum.Mm));
         ra.Children.Add(rta);
         return ra;
      }
   }
}
