/*
 * Builds one printable document that holds many certificates. Build checks that design elements
 * (pdos) and entries are loaded and sets A4 paper with zero margins. Every certificate is then
 * placed in a single render area. Each certificate asks every design element for a render object
 * and positions it by that element's millimetre values, shifted down by a running page offset. An
 * empty object that forces a page break follows each certificate. If the first entry is a team
 * entry, one certificate is made per single-type relay member of each entry. Otherwise one
 * certificate is made per entry.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using norririo.competition;
using norririo.resources.Helper;
using norririo.resources.Printing;
using norririo.UI;

namespace norririo.Printing
{
    public class CertificatePrint : Printdocument
    {
        static private System.Drawing.Font defaultfont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
        static private System.Drawing.Font bigFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14);
        static private System.Drawing.Font bigBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14, System.Drawing.FontStyle.Bold);
        static private System.Drawing.Font boldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10, System.Drawing.FontStyle.Bold);

        public CertificatePrint() : base("GenericPrint")
        {
            
        }

        /// <summary>
        /// Design elements of the certificate. Each one supplies a render object and its own X, Y,
        /// Width and Height in millimetres. Build throws if this list is null or empty.
        /// </summary>
        public System.Collections.Generic.List<norririo.Printing.Pdos.PrintDrawObject> pdos { get; set; }
        public norririo.UI.CertificationPrintOptions CertificationPrintOptions { get; set; }

        /// <summary>
        /// Entries to print. Build throws if this list is null or empty. The first item alone
        /// decides whether the whole list is printed as team or as normal certificates.
        /// </summary>
        public System.Collections.Generic.List<norririo.resources.Helper.EntrySelectionHelper> entries { get; set; }

        public override void Build()
        {
            // Base setup runs first, and the paper, margin and watermark settings below are
            // applied on top of it.
            base.Build();

            Document.PageLayout.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;

            // All four margins are zero, so element coordinates are taken against the whole sheet
            // rather than an inset area.
            Pagesettings.BottomMargin = new Unit(0, UnitTypeEnum.Mm);
            Pagesettings.TopMargin = new Unit(0, UnitTypeEnum.Mm);
            Pagesettings.LeftMargin = new Unit(0, UnitTypeEnum.Mm);
            Pagesettings.RightMargin = new Unit(0, UnitTypeEnum.Mm);

            if (Watermark != null)
                Document.PageLayout.Watermark = Watermark;

            // These checks come after the page setup, so a failed build has already changed the
            // layout settings before it throws.
            if (pdos == null || pdos.Count == 0)
                throw new Exception("No Design Elements loaded");
            if (entries == null || entries.Count == 0)
                throw new Exception("No Entries loaded");

            if (Watermark != null)
                Document.PageLayout.Watermark = Watermark;

            // One shared area receives the objects for every certificate. Page breaks and the Y
            // offset split them into pages.
            RenderArea renderArea = new RenderArea();
            renderArea.Width = Pagesettings.Width;
            renderArea.Style.FlowAlign = FlowAlignEnum.BestFit;

            Document.Body.Children.Add(renderArea);

            // Grows by one page height per printed certificate. For example, an element with Y =
            // 20 on the third certificate is placed at 20 + 2 × the page height value.
            double deltaY = 0;

            // A null Entry on the first item falls through to normal certificates. Only the first
            // item is checked, so later entries follow its mode.
            if (entries.First().Entry != null && entries.First().Entry.isTeamEntry)
            { //printing out a team certificate for each relay member
                foreach (EntrySelectionHelper ent in entries)
                {
                    // Only relay members whose competitor is of the Single type get a certificate.
                    // Other member types are passed over.
                    foreach (RelayMember relaymember in ent.Entry.RelayMembers.Where(rm => rm.Competitor.Type == Dradetra.Athletics.Enums.CompetitorType.Single))
                    {
                        // A member is skipped only when none of their single entries has a heat
                        // group and none of their relay participations has a parent whose
                        // MultiEntry is this entry. Passing either test keeps the member.
                        if (CertificationPrintOptions.PrintOnlyHeatEntries)
                        {
                            //if athlete had no heat assigned to him (not even a relay), the athlete will not be printed
                            if (relaymember.Competitor.SingleEntries.All(se => se.HeatGroup == null) && //has no heatgroup
                                !relaymember.Competitor.getRelayParticipations().Any(r => r.Parents.FirstOrDefault(p => p.MultiEntry == ent.Entry) != null ) ) //is not part of the team
                            { //Don't print
                                // A skipped member adds no objects, no page break and no page
                                // offset, so the next certificate takes the same page slot.
                                continue;
                            }
                        }

                        foreach (Pdos.PrintDrawObject p in pdos)
                        {
                            // The member's competitor is passed so each element can print that
                            // person alongside the team entry.
                            RenderObject ro = p.getRenderObject(ent, relaymember.Competitor, CertificationPrintOptions);
                            ro.Width = new Unit(p.Width, UnitTypeEnum.Mm);
                            ro.Height = new Unit(p.Height, UnitTypeEnum.Mm);
                            ro.X = new Unit(p.X, UnitTypeEnum.Mm);
                            ro.Y = new Unit(p.Y + deltaY, UnitTypeEnum.Mm);
                            renderArea.Children.Add(ro);
                        }

                        RenderEmpty endObject = new RenderEmpty();
                        // Forces the next certificate onto a new page.
                        endObject.BreakAfter = BreakEnum.Page;
                        renderArea.Children.Add(endObject);
                        // Must follow the page break so that the next certificate's Y values point
                        // at the next page.
                        deltaY += Pagesettings.Height.Value;
                    }
                }
            }
            else
            {//Printing out a normal certificate
                foreach (EntrySelectionHelper ent in entries)
                {
                    foreach (Pdos.PrintDrawObject p in pdos)
                    {
                        // No competitor is passed, so elements draw only from the entry.
                        RenderObject ro = p.getRenderObject(ent, null, CertificationPrintOptions);
                        ro.Width = new Unit(p.Width, UnitTypeEnum.Mm);
                        ro.Height = new Unit(p.Height, UnitTypeEnum.Mm);
                        ro.X = new Unit(p.X, UnitTypeEnum.Mm);
                        ro.Y = new Unit(p.Y + deltaY, UnitTypeEnum.Mm);
                        renderArea.Children.Add(ro);
                    }

                    RenderEmpty endObject = new RenderEmpty();
                    endObject.BreakAfter = BreakEnum.Page;
                    renderArea.Children.Add(endObject);
                    deltaY += Pagesettings.Height.Value;
                }
            }
        }
    }
}
