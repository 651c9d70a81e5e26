/*
 * Builds a print document of registration cards on A4 with zero margins. Each card is the full set
 * of design elements (`pdos`) drawn for one entry, or for one team member and start. All cards go
 * into one render area and are placed by absolute millimetre offsets. Cards fill a row left to
 * right, then move down a row, then start a new page, whose height is added to a running Y offset.
 * `pdos` and `entries` must be set before `Build`, and whether entries are teams is decided by the
 * first entry alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using C1.C1Preview;
using Printdocument = norririo.resources.Printing.Printdocument;
using norririo.competition;
using norririo.Converter;
using norririo.Printing.Pdos;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.Sorter;
using norririo.UI;
using EntrySelectionHelper = norririo.resources.Helper.EntrySelectionHelper;
using PrintPageEventArgs = System.Drawing.Printing.PrintPageEventArgs;

namespace norririo.Printing
{
    /// <summary>
    /// Prints registration cards.
    /// </summary>
    public class RegistrationcardPrint : Printdocument
    {
        private static Font defaultfont = new Font(FontFamily.GenericSansSerif, 10f);

        private static Font bigFont = new Font(FontFamily.GenericSansSerif, 14f);
        private static Font bigBoldFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
        private static Font boldFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);

        /// <summary>
        /// The pdos.
        /// </summary>
        public List<PrintDrawObject> pdos { get; set; }

        /// <summary>
        /// The entries.
        /// </summary>
        public List<EntrySelectionHelper> entries { get; set; }

        /// <summary>
        /// The left space.
        /// </summary>
        public int LeftSpace { get; set; }

        /// <summary>
        /// The top space.
        /// </summary>
        public int TopSpace { get; set; }

        /// <summary>
        /// The width.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The height.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the team member gender.
        /// </summary>
        public Gender TeamMemberGender { get; set; }

        /// <summary>
        /// Gets or sets the reg card sort type.
        /// </summary>
        public RegCardSort RegCardSortType { get; set; }

        /// <summary>
        /// Passed only to barcode and QR code elements when they render; other elements never see
        /// it.
        /// </summary>
        public RegCardType RegCardType { get; set; }

        /// <summary>
        /// For team entries, true prints cards for relay-type members and false for single-type
        /// members; it has no effect on single entries.
        /// </summary>
        public bool printTeamRelays { get; set; }

        /// <summary>
        /// Starts a new page after each team entry, or when the club changes between single
        /// entries, but only if the current page already holds a card.
        /// </summary>
        public bool breakAfterClub { get; set; }

        /// <summary>
        /// When non-empty, only team members whose `Bib` equals this value exactly get cards;
        /// single entries ignore it.
        /// </summary>
        public string SearchBib { get; set; }

        /// <summary>
        /// The printBorders.
        /// </summary>
        public bool printBorders { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationcardPrint"/> class.
        /// </summary>
        public RegistrationcardPrint() : base("RegistrationcardPrint")
        {
        }

        /// <inheritdoc />
        public override void Build()
        {
            base.Build();
            // With all margins at zero, a card's position is its `LeftSpace`/`TopSpace` offset
            // plus the element's own X/Y, measured from the sheet edge.
            Document.PageLayout.PageSettings.PaperKind = PaperKind.A4;
            Pagesettings.BottomMargin = new Unit(0, UnitTypeEnum.Millimeter);
            Pagesettings.TopMargin = new Unit(0, UnitTypeEnum.Millimeter);
            Pagesettings.LeftMargin = new Unit(0, UnitTypeEnum.Millimeter);
            Pagesettings.RightMargin = new Unit(0, UnitTypeEnum.Millimeter);

            if (Watermark != null)
            {
                Document.PageLayout.Watermark = Watermark;
            }

            // Either empty list aborts the build with a plain `Exception` before anything is added
            // to the document body.
            if (this.pdos == null || this.pdos.Count == 0)
            {
                throw new Exception("No Design Elements loaded");
            }

            if (this.entries == null || this.entries.Count == 0)
            {
                throw new Exception("No Entries loaded");
            }

            // SortiereDesign
            this.pdos = this.pdos.OrderBy(p => p.Level).ToList();

            // The frame spans the whole card from its origin and takes its `Scale` from the first
            // element, which exists because of the check above. It is appended after the sort, so
            // despite its low `Level` it is added last on every card.
            if (this.printBorders)
            {
                var r = new PrintRectangle(this.pdos.FirstOrDefault().Scale);
                r.Width = this.Width;
                r.Height = this.Height;
                r.Level = -100000;
                r.X = 0;
                r.Y = 0;
                this.pdos.Add(r);
            }

            if (this.Watermark != null)
            {
                Document.PageLayout.Watermark = this.Watermark;
            }

            // A single area across the page width holds every card as a positioned child; page
            // changes come only from the `RenderEmpty` breaks added below.
            RenderArea renderArea = new RenderArea();
            renderArea.Width = this.Pagesettings.Width;
            renderArea.Style.FlowAlign = FlowAlignEnum.Start;
            Document.Body.Children.Add(renderArea);
            // `offsetY` is the sum of the heights of the pages already filled, `offsetX` is the
            // current column and `offsetYX` the current row within the page. Example: after one
            // break on a 297-high page, with `TopSpace` 10 and an element at Y 5, the element
            // lands at 5 + 297 + 10 = 312.
            double offsetY = 0;
            var offsetX = this.LeftSpace;
            var offsetYX = this.TopSpace;

            // Club of the previous single entry that had one; null until the first such entry, so
            // the first entry never causes a club break.
            Club lastClub = null;

            // Only the first entry is checked, so a mixed list is handled entirely in whichever
            // mode that entry selects.
            if (this.entries.First().Entry.isTeamEntry)
            {
                foreach (var e in this.entries)
                {
                    IEnumerable<Competitor> members;

                    // With relays on, relay members get the cards; otherwise single members
                    // do. Both lists are sorted by bib.
                    if (this.printTeamRelays)
                    {
                        // Members are taken in bib order, so cards within a team print by bib.
                        members = RegCardSorter.doSort(RegCardSort.Bib, e.Entry.RelayMembers.Where(rm => rm.Competitor.Type == CompetitorType.Relay).Select(c => c.Competitor));
                    }
                    else
                    {
                        members = RegCardSorter.doSort(RegCardSort.Bib, e.Entry.RelayMembers.Where(rm => rm.Competitor.Type == CompetitorType.Single).Select(c => c.Competitor));
                    }

                    IEnumerable<Competitor> membersFiltered;

                    if (!string.IsNullOrEmpty(SearchBib))
                    {
                        membersFiltered = members.Where(rmc => rmc.Bib == this.SearchBib);
                    }
                    else
                    {
                        membersFiltered = members;
                    }

                    foreach (var rmc in membersFiltered)
                    {
                        // `Mixed` prints every member; any other value keeps only members with
                        // that exact gender.
                        if (this.TeamMemberGender == Gender.Mixed || rmc.Gender == this.TeamMemberGender)
                        {
                            // Each member gets one card per allowed start, and a `MaxStarts` of
                            // zero or less counts as one. Example: `MaxStarts` 3 gives three
                            // identical cards in a row.
                            int maxstarts = e.Entry.Round.Event.MaxStarts > 0 ? e.Entry.Round.Event.MaxStarts : 1;
                            for (int i = 0; i < maxstarts; i++)
                            {
                                foreach (var pdo in this.pdos)
                                {
                                    RenderObject ro = null;
                                    // Barcode and QR elements also get the card type, while all
                                    // other elements render from the entry and competitor alone.
                                    switch (pdo)
                                    {
                                        case PrintBarcode p:
                                            {
                                                ro = p.getRenderObject(e, rmc, RegCardType);
                                                break;
                                            }

                                        case PrintQRCode p:
                                            {
                                                ro = p.getRenderObject(e, rmc, RegCardType);
                                                break;
                                            }

                                        default:
                                            {
                                                ro = pdo.getRenderObject(e, rmc);
                                                break;
                                            }
                                    }

                                    // The element's stored size and position are in millimetres
                                    // and are shifted by the card's column, row and page offsets.
                                    ro.Width = new Unit(pdo.Width, UnitTypeEnum.Millimeter);
                                    ro.Height = new Unit(pdo.Height, UnitTypeEnum.Millimeter);
                                    ro.X = new Unit(pdo.X + offsetX, UnitTypeEnum.Millimeter);
                                    ro.Y = new Unit(pdo.Y + offsetY + offsetYX, UnitTypeEnum.Millimeter);
                                    renderArea.Children.Add(ro);
                                }

                                // The next card goes to the right only if another full card still
                                // fits after it. With width 210, LeftSpace 0 and card width 105, 0
                                // + 210 <= 210 holds, so two cards fit per row, as in the
                                // single-entry branch.
                                if (offsetX + (this.Width * 2) <= this.Pagesettings.Width.Value)
                                {
                                    offsetX += this.Width;
                                }
                                else if (offsetYX + (this.Height * 2) <= this.Pagesettings.Height.Value)
                                {
                                    offsetYX += this.Height;
                                    offsetX = this.LeftSpace;
                                }
                                else
                                {
                                    // The empty object forces a page break, and adding the page
                                    // height to `offsetY` keeps later absolute Y values on the new
                                    // page; row and column go back to their start.
                                    RenderEmpty empty = new RenderEmpty();
                                    empty.BreakAfter = BreakEnum.Page;
                                    renderArea.Children.Add(empty);
                                    offsetY += this.Pagesettings.Height.Value;
                                    offsetYX = this.TopSpace;
                                    offsetX = this.LeftSpace;
                                }
                            }
                        }
                    }

                    // Page Break after each Club
                    if (this.breakAfterClub)
                    {
                        // The cursor still at `LeftSpace`/`TopSpace` means the page is empty, so
                        // no break is added and no blank page appears.
                        if (offsetX > this.LeftSpace || offsetYX > this.TopSpace)
                        {
                            RenderEmpty empty = new RenderEmpty();
                            empty.BreakAfter = BreakEnum.Page;
                            renderArea.Children.Add(empty);
                            offsetY += this.Pagesettings.Height.Value;
                            offsetYX = this.TopSpace;
                            offsetX = this.LeftSpace;
                        }
                    }
                }
            }
            else
            {
                foreach (var e in entries)
                {
                    // Page Break after each Club
                    if (this.breakAfterClub)
                    {
                        // Entries without a club skip the check and leave `lastClub` unchanged, so
                        // they never start or end a club group.
                        if (e.Entry?.Competitor?.Club != null)
                        {
                            if (lastClub != null && lastClub != e.Entry.Competitor.Club)
                            {
                                if (offsetX > this.LeftSpace || offsetYX > this.TopSpace)
                                {
                                    RenderEmpty empty = new RenderEmpty();
                                    empty.BreakAfter = BreakEnum.Page;
                                    renderArea.Children.Add(empty);
                                    offsetY += this.Pagesettings.Height.Value;
                                    offsetYX = this.TopSpace;
                                    offsetX = this.LeftSpace;
                                }
                            }

                            lastClub = e.Entry.Competitor.Club;
                        }
                    }

                    foreach (var pdo in this.pdos)
                    {
                        RenderObject ro = null;
                        switch (pdo)
                        {
                            case PrintBarcode p:
                                {
                                    // Single entries have no separate member, so null is passed as
                                    // the competitor.
                                    ro = p.getRenderObject(e, null, RegCardType);
                                    break;
                                }

                            case PrintQRCode p:
                                {
                                    ro = p.getRenderObject(e, null, RegCardType);
                                    break;
                                }

                            default:
                                {
                                    ro = pdo.getRenderObject(e, null);
                                    break;
                                }
                        }

                        ro.Width = new Unit(pdo.Width, UnitTypeEnum.Millimeter);
                        ro.Height = new Unit(pdo.Height, UnitTypeEnum.Millimeter);
                        ro.X = new Unit(pdo.X + offsetX, UnitTypeEnum.Millimeter);
                        ro.Y = new Unit(pdo.Y + offsetY + offsetYX, UnitTypeEnum.Millimeter);
                        renderArea.Children.Add(ro);
                    }

                    // Same placement rule as for team members; a card that exactly meets the
                    // page edge is still allowed.
                    if (offsetX + (this.Width * 2) <= this.Pagesettings.Width.Value)
                    {
                        offsetX += this.Width;
                    }
                    else if (offsetYX + (this.Height * 2) <= this.Pagesettings.Height.Value)
                    {
                        offsetYX += this.Height;
                        offsetX = this.LeftSpace;
                    }
                    else
                    {
                        RenderEmpty empty = new RenderEmpty();
                        empty.BreakAfter = BreakEnum.Page;
                        renderArea.Children.Add(empty);
                        offsetY += this.Pagesettings.Height.Value;
                        offsetYX = this.TopSpace;
                        offsetX = this.LeftSpace;
                    }
                }
            }
        }
    }
}
