/*
 * Builds the blocks of an endurance start list: a heat header with start time and column captions,
 * optional club sub-headers, and one content line per entry or relay team. The content block sorts
 * its entries by numeric bib once. The printing base then asks for one line at a time through
 * CurrentLineIndex up to LineCount. Every table here shares one five-column layout, so header,
 * sub-header and data cells line up. The file also provides a height-progression block that lays
 * out a heat group's bar heights in rows of eleven.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using norririo.competition;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.Startlist
{
    /// <summary>
    /// Emits one start-list line per entry. Single competitors fill one row; relay teams fill one
    /// row per member.
    /// </summary>
    public class OrisEnduranceStartlistContentBlock : TableLinebasedPrintBlock
    {
        private readonly List<SingleEntry> orderedEntries;
        public OrisEnduranceStartlistContentBlock(List<SingleEntry> entries)
        {
            Type = PrintBlockType.Content;

            // Sorted once at construction, so GetCurrentLine indexes a stable bib order.
            orderedEntries = entries.OrderBy(e => e.Competitor.NumericBib).ToList();

            // The number of lines the base class iterates over; it equals the number of entries,
            // not the number of printed rows, because a relay entry produces several rows.
            LineCount = orderedEntries.Count;

            // Column widths mirror the header block's table: blank, country, bib, name, date of
            // birth.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Template.Cols[1].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Template.Cols[2].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Template.Cols[3].Width = new Unit(6, UnitTypeEnum.Millimeter);
            rt_Template.Cols[4].Width = new Unit(3, UnitTypeEnum.Millimeter);
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        /// <summary>
        /// Reads the entry at CurrentLineIndex and writes it into rt_Data. Columns 0 and 1 are left
        /// untouched here.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            SingleEntry entry = orderedEntries[CurrentLineIndex];

            int rowIndex = 0;
            if (!entry.Round.Event.IsRelayEvent)
            {
                rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(entry.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);


                string name = entry.Competitor.Name;
                // Any warning flag appends the competitor's warning text after the name.
                if (entry.Competitor.Warnings != CompetitorWarnings.None)
                    name += " " + entry.Competitor.PrintWarningText;


                // Entries of type WE get a localized suffix in brackets after the name.
                if (entry.Type == EntryType.WE) //former or non official
                {
                    rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", OrisPrintDefaults.TextFont, AlignHorzEnum.Left);
                }
                else
                {
                    rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(name, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);
                }

                var dobText = "";

                // A positive year alone prints as the year, e.g. "1998".
                if (entry.Competitor.Yob > 0)

                {
                    dobText = dobText + entry.Competitor.Yob;
                }

                // With month and day also non-zero, the year is replaced by a full date in the
                // current culture, e.g. 5, 3, 1998 gives "5 MAR 1998". The DateTime constructor
                // throws if the month or day is out of range.
                if (entry.Competitor.Yob > 0 && entry.Competitor.Mob != 0 && entry.Competitor.Dob != 0)
                {
                    DateTime dt = new DateTime(entry.Competitor.Yob, entry.Competitor.Mob, entry.Competitor.Dob);
                    dobText = dt.ToString("d MMM yyyy").ToUpper();
                }

                rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(dobText, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            }
            else if (entry.Round.Event.IsRelayEvent &&
                     entry.RelayMembers.Any())
            {
                // MoreLinq's Index pairs each member, sorted by Order, with its zero-based
                // position. Writing to row Key + 1 puts the first member on row 1 and leaves row 0
                // free. A relay entry without members matches neither branch and returns rt_Data
                // as it is.
                foreach (var rel in entry.RelayMembers.OrderBy(r => r.Order).Index())
                {
                    rt_Data.Cells[rel.Key + 1, 2].RenderObject = new RenderText(rel.Value.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);
                    rt_Data.Cells[rel.Key + 1, 3].RenderObject = new RenderText(rel.Value.Competitor.Name, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);

                    var dobstr = "";
                    if (rel.Value.Competitor.Yob > 0)

                    {
                        dobstr = dobstr + rel.Value.Competitor.Yob;
                    }

                    if (rel.Value.Competitor.Yob > 0 && rel.Value.Competitor.Mob != 0 && rel.Value.Competitor.Dob != 0)
                    {
                        DateTime dt = new DateTime(rel.Value.Competitor.Yob, rel.Value.Competitor.Mob, rel.Value.Competitor.Dob);
                        dobstr = dt.ToString("d MMM yyyy").ToUpper();
                    }

                    rt_Data.Cells[rel.Key + 1, 4].RenderObject = new RenderText(dobstr,
                        OrisPrintDefaults.TextFont, AlignHorzEnum.Right);
                }
            }

            return rt_Data;
        }
    }

    /// <summary>
    /// Heading for one heat group: its print name, its start time on the same line, and the
    /// bordered row of column captions.
    /// </summary>
    public class OrisEnduranceStartlistHeaderBlock : BlockbasedPrintBlock
    {
        public HeatGroup hg { set; get; }
        public Round round { set; get; }

        public OrisEnduranceStartlistHeaderBlock(HeatGroup hg)
        {
            this.hg = hg;
            round = hg.Round;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {

            RenderArea ra = new RenderArea();

            // A round with no real competing single entries gets an empty area, so no heading is
            // printed.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ra;
            }

            ra.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Point);

            // hg.ExtraNames.Print must be non-null here; the name is read without a null check.
            RenderText rt = new RenderText(hg.ExtraNames.Print.Name, boldFont10);
            ra.Children.Add(rt);

            //Such nach start Time des heats
            RenderText timeText = new RenderText("Start: " + hg.StartDateTime.TimeOfDay.ToString("hh\\:mm"),
                defaultfont9, AlignHorzEnum.Left);
            // "prev.Y" aligns the start time vertically with the heat name, so both appear on one
            // line; the left spacing separates them.
            timeText.Y = "prev.Y";
            timeText.Style.Spacing.Left = new Unit(5, UnitTypeEnum.Millimeter);
            ra.Children.Add(timeText);


            RenderTable rt_Data = new RenderTable();
            rt_Data.Name = "rttop";
            // Same five widths as the content template, so captions sit above their data columns.
            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[1].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[2].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Millimeter);
            rt_Data.Cols[4].Width = new Unit(3, UnitTypeEnum.Millimeter);
            rt_Data.Rows[0].Style.Borders.All = thinLine;
            rt_Data.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt_Data.Cells[0, 1].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 2].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 3].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rt_Data);
            ra.SplitVertBehavior = SplitBehaviorEnum.Never; // Nie oddelit toto subec
            return ra;
        }
    }

    /// <summary>
    /// Writes one club line, name followed by nation in brackets, e.g. "Club (NOR)". It is placed
    /// in column 1 of the shared five-column layout, so it starts under the country caption.
    /// </summary>
    public class
        OrisEnduranceStartlistSubHeaderBlock : BlockbasedPrintBlock
    {
        private readonly Club Club;

        public OrisEnduranceStartlistSubHeaderBlock(Club club)
        {
            Club = club;

            Type = PrintBlockType.SubHeader;
        }

        public override RenderObject getContentBlock()
        {

            RenderTable rt_Data = new RenderTable();
            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[1].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[2].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Millimeter);
            rt_Data.Cols[4].Width = new Unit(3, UnitTypeEnum.Millimeter);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");

            string textString = Club.Name + " (" + Club.Nation + ")";
            rt_Data.Cells[0, 1].RenderObject = new RenderText(textString, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);

            return rt_Data;
        }
    }

    /// <summary>
    /// Prints a heat group's bar heights as bordered cells after a "Height Progression" label.
    /// </summary>
    public class OrisHeightProgressionBlock : BlockbasedPrintBlock
    {
        public OrisHeightProgressionBlock(HeatGroup hg)
        {
            this.hg = hg;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public HeatGroup hg { set; get; }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // Sorted by Order so heights print in progression order regardless of how the list is
            // stored.
            var OrderedHeights = hg.Heights.OrderBy(r => r.Order).ToList();

            RenderTable rt_Data = new RenderTable();
            rt_Data.Name = "rttop";
            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cells[0, 0].RenderObject = new RenderText("Height Progression", OrisPrintDefaults.TextFont,
                AlignHorzEnum.Center);
            // Column 0 holds the label and columns 1 to 11 hold heights, so each row carries
            // eleven values.
            int perRow = 12;
            for (int i = 1; i < perRow; i++)
            {
                rt_Data.Cols[i].Width = new Unit(1, UnitTypeEnum.Millimeter);
            }

            int activeColumn = 1;
            int activeRow = 0;
            // Wraps to the next row when the column reaches 12. For example, 14 heights fill row 0
            // columns 1 to 11 and row 1 columns 1 to 3. With no heights only the label is printed.
            for (int i = 0; i < hg.Heights.Count; i++)
            {
                // F2 with the invariant culture always prints two decimals with a dot, e.g. 1.8
                // becomes "1.80".
                rt_Data.Cells[activeRow, activeColumn].RenderObject = new RenderText(
                    OrderedHeights[i].Value.ToString("F2", CultureInfo.InvariantCulture), OrisPrintDefaults.TextFont,
                    AlignHorzEnum.Center);
                rt_Data.Cells[activeRow, activeColumn].Style.Borders.All = thinLine;
                activeColumn++;

                if (activeColumn == perRow)
                {
                    activeRow++;
                    activeColumn = 1;
                }
            }

            ra.Children.Add(rt_Data);
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
